/*
 * Shop item row that switches its one UIButton between a usable and a greyed-out state when
 * ControlItemShopBase callers ask.
 */
using UnityEngine;

public class ControlItemMyItem : ControlItemShopBase {
    public GameObject btnUse;
    public UIButton btn;
    public UILocalize local;
    public UILabel lblCount2;
    #region implemented abstract members of ControlItemShopBase

    public override void BtnEnabled ()
    {
        btn.enabled = true;
        // Passing true to SetState applies the state colour at once instead of tweening to it.
        btn.SetState (UIButtonColor.State.Normal, true);
    }

    public override void BtnDisabled ()
    {
        btn.enabled = false;
        btn.SetState (UIButtonColor.State.Disabled, true);
    }

    #endregion
}
