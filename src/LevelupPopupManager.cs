using UnityEngine;

/// <summary>
/// Shows the level-up popups (POPUP_LEVELUP, the text as its parameter) under the given parent;
/// PopUpManager stacks them when several come at once.
/// </summary>
public class LevelupPopupManager
{
	public void Request(string text, GameObject parent, PopUpManager.Callback cb)
	{
		GameObject popup = UIMgrMenu.Instance.AddPopUp(Common.UI_ID.POPUP_LEVELUP, text, string.Empty, null, cb);
		popup.transform.SetParent(parent.transform, false);
	}
}
