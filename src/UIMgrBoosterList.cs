/*
 * Shows a booster list popup built from two inspector-set ability-code arrays, one per tab. The
 * tab handlers swap the tab sprites and call RefreshList, which rebuilds the grid rows from a
 * shared item prefab and wires each row's click to OnClickBuff. A click is checked by canUseBoost,
 * which leads to either the item-use popup or an info popup with a localized message.
 * SetCastleData must be called before a KINGDOM_SHIELD row is clicked, because its check reads
 * that data.
 */
using Boomlagoon.JSON;
using System;
using UnityEngine;

public class UIMgrBoosterList : UIPopUpRoot
{
    private GameObject grid;

    public int[] mAbilityList1;

    public int[] mAbilityList2;

    public GameObject tab1;

    public GameObject tab1_on;

    public GameObject tab2;

    public GameObject tab2_on;

    public GameObject btn2IconLock;

    private JSONArray mCastleData;

    [SerializeField]
    private GameObject goScrollView;

    public void SetCastleData(JSONArray data)
    {
        this.mCastleData = data;
    }

    private void Start()
    {
        this.grid = Common.FindChildObject(base.gameObject, new string[]
        {
            "sprFrame",
            "Scroll View",
            "Grid"
        });
        // The grid lookup must come first, because RefreshList destroys and adds children under
        // it.
        this.RefreshList(0);
        this.btn2IconLock.SetActive(true);
    }

    private void Update()
    {
    }

    /// <summary>
    /// An index of 0 selects mAbilityList1, and any other value selects mAbilityList2. Old rows are
    /// destroyed first, so switching tabs replaces the list rather than appending to it.
    /// </summary>
    private void RefreshList(int index)
    {
        int[] abilityList;
        if (index == 0)
        {
            abilityList = this.mAbilityList1;
        }
        else
        {
            abilityList = this.mAbilityList2;
        }

        NGUITools.DestroyChildren(grid.transform);
        for (int i = 0; i < abilityList.Length; i++)
        {
            int abilityCode = abilityList[i];
            // SF_POWER entries get no row.
            if (abilityCode == (int)Common.ABILITY_CODE.SF_POWER)
            {
                continue;
            }

            GameObject row = UnityEngine.Object.Instantiate<GameObject>(KOSResources.sKOSResources.gameObjects[(int)Common.GAME_OBJECT.ITEM_BOOSTER]);
            // This tests the array position, not the row count. If entry 0 is SF_POWER, it is
            // skipped and no row gets the tutorial component.
            if (i == 0)
            {
                row.AddComponent<UIMgrTutorialChange>();
            }

            // With 20 and -20, the row stretches across the scroll view with a 20-unit inset from
            // each edge.
            this.AnchorSetting(row, this.goScrollView, 20, -20);
            ControlItemBooster booster = row.GetComponent<ControlItemBooster>();
            booster.SetData(abilityCode);
            EventDelegate eventDelegate = new EventDelegate();
            // The row itself is passed as the argument, so OnClickBuff can read the ability code
            // from its ControlItemBooster.
            eventDelegate.SetEx(this, "OnClickBuff", row);
            EventDelegate.Add(row.GetComponent<UIButton>().onClick, eventDelegate);
            row.transform.SetParent(this.grid.transform, false);
        }

        // The grid is enabled only after all rows are parented, so it arranges the full new set.
        this.grid.GetComponent<UIGrid>().enabled = true;
    }

    private void OnClickBuff(GameObject go)
    {
        ControlItemBooster booster = go.GetComponent<ControlItemBooster>();
        int abilityCode = booster.mAbilityCode;
        UIMgrTutorial.sInstance.Check(base.gameObject.name, "onClickBuff");
        string key;
        if (this.canUseBoost((Common.ABILITY_CODE)abilityCode, out key))
        {
            UIMgrMenu.Instance.AddPopUp(Common.UI_ID.ITEM_FOR_USE, abilityCode.ToString(), "-1", null, new PopUpManager.Callback(this.CallbackConfirmBuyItem));
        }
        else
        {
            UIMgrMenu.Instance.AddInfoPopUp(Localization.Get(key), string.Empty, null);
        }
    }

    /// <summary>
    /// Only KINGDOM_SHIELD is checked. Entries 2 and 3 of mCastleData[2] are read as tile x and y,
    /// and layer 3 is queried there. A positive tile id blocks the boost and sets key to the
    /// localization id "3879". Every other code returns true with an empty key.
    /// </summary>
    private bool canUseBoost(Common.ABILITY_CODE code, out string key)
    {
        key = string.Empty;
        if (code == Common.ABILITY_CODE.KINGDOM_SHIELD)
        {
            Debug.Log("mCastleData = " + this.mCastleData);
            JSONArray castleInfo = this.mCastleData[2].Array;
            int tileX = castleInfo[2].Int;
            int tileY = castleInfo[3].Int;
            int sourceLayerTileId = MonoSingleton<TiledManager>.Instance.getSourceLayerTileId(3, tileX, tileY);
            if (sourceLayerTileId > 0)
            {
                key = "3879";
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Reads the ability code from data[0] and opens the same item-use popup that OnClickBuff
    /// opens.
    /// </summary>
    private void CallbackConfirmDuplicated(JSONArray data)
    {
        int abilityCode = data[0].Int;
        UIMgrMenu.Instance.AddPopUp(Common.UI_ID.ITEM_FOR_USE, abilityCode.ToString(), "-1", null, new PopUpManager.Callback(this.CallbackConfirmBuyItem));
    }

    private void CallbackConfirmBuyItem(JSONArray data)
    {
    }

    /// <summary>
    /// Both tab handlers set all four tab objects before rebuilding, so the on/off sprites never
    /// disagree with the list shown.
    /// </summary>
    public void OnClickPrivateBoost()
    {
        this.tab1.SetActive(false);
        this.tab1_on.SetActive(true);
        this.tab2.SetActive(true);
        this.tab2_on.SetActive(false);
        this.RefreshList(0);
    }

    public void OnClickAllianceBoost()
    {
        this.tab1.SetActive(true);
        this.tab1_on.SetActive(false);
        this.tab2.SetActive(false);
        this.tab2_on.SetActive(true);
        this.RefreshList(1);
    }

    /// <summary>
    /// A relative value of 0 pins the left edge to the anchor's left side, and 1 pins the right
    /// edge to its right side. The absolute values then offset each edge in pixels.
    /// </summary>
    private void AnchorSetting(GameObject settingTarget, GameObject anchorTarget, int leftAbsolute = 0, int rightAbsolute = 0)
    {
        UIWidget widget = settingTarget.GetComponent<UIWidget>();
        widget.leftAnchor.target = anchorTarget.transform;
        widget.leftAnchor.relative = 0f;
        widget.leftAnchor.absolute = leftAbsolute;
        widget.rightAnchor.target = anchorTarget.transform;
        widget.rightAnchor.relative = 1f;
        widget.rightAnchor.absolute = rightAbsolute;
    }
}
