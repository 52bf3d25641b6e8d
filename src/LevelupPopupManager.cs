using UnityEngine;

/// <summary>
/// Shows the level-up popups (POPUP_LEVELUP, the text as its parameter) under the given parent;
/// each one plays in as a UIPopupPanel one popup level up, so several at once stack in depth.
/// </summary>
public class LevelupPopupManager
{
	public void Request(string text, GameObject parent, PopUpManager.Callback cb)
	{
		GameObject popup = UIMgrMenu.Instance.AddPopUp(Common.UI_ID.POPUP_LEVELUP, text, string.Empty, null, cb);
		popup.transform.SetParent(parent.transform, false);
		UIPopupPanelManager.PlayPopup(popup.GetComponent<UIPopupPanel>());
	}
}
