using UnityEngine;
using System.Collections.Generic;
using Boomlagoon.JSON;

/// <summary>
/// Keeps the open popups. Popups made here come from the KOSResources.uiObjects prefabs; the
/// caller re-parents the returned object. A popup added with destroy false (a panel the caller
/// owns) is only hidden when removed.
/// </summary>
public static class PopUpManager
{
	public delegate void Callback(JSONArray data);

	/// <summary>
	/// True while a popup is up (or is being opened); menu input is blocked meanwhile.
	/// </summary>
	public static bool mPopUp;

	static List<GameObject> mPopUpList = new List<GameObject>();
	static List<GameObject> mKeepList = new List<GameObject>();

	/// <summary>
	/// Popups still alive; ones destroyed elsewhere (a scene change) are dropped first.
	/// </summary>
	public static int PopupListCount
	{
		get {
			mPopUpList.RemoveAll(go => go == null);
			mKeepList.RemoveAll(go => go == null);
			return mPopUpList.Count;
		}
	}

	public static void AddCustomPopUp(GameObject popup, bool destroy)
	{
		if (!mPopUpList.Contains(popup))
			mPopUpList.Add(popup);
		if (!destroy && !mKeepList.Contains(popup))
			mKeepList.Add(popup);
		mPopUp = true;
	}

	public static GameObject AddPopUp(Common.UI_ID id, string param1, string param2)
	{
		GameObject popup = Object.Instantiate(KOSResources.sKOSResources.uiObjects[(int)id]);
		AddCustomPopUp(popup, true);
		if (param1 != string.Empty)
			popup.GetComponent<UIPopUpRoot>().SetParam(param1, param2, null);
		return popup;
	}

	public static void RemovePopUp(GameObject popup)
	{
		if (popup == null)
			return;
		mPopUpList.Remove(popup);
		if (mKeepList.Remove(popup))
			popup.SetActive(false);
		else
			Object.Destroy(popup);
		mPopUp = PopupListCount > 0;
	}

	/// <summary>
	/// Removes every popup.
	/// </summary>
	public static void RemovePopUp()
	{
		while (PopupListCount > 0)
			RemovePopUp(mPopUpList[mPopUpList.Count - 1]);
	}

	/// <summary>
	/// Removes popup (when given) and clears mPopUp once no popup is left.
	/// </summary>
	public static void ClosePopUp(GameObject popup = null)
	{
		RemovePopUp(popup);
		mPopUp = PopupListCount > 0;
	}

	public static GameObject CreateInfoPopUp(string desc, string title = "", UIPopUpInfo.OKCallback cbOK = null)
	{
		GameObject popup = AddPopUp(Common.UI_ID.POPUP_INFO, string.Empty, string.Empty);
		popup.GetComponent<UIPopUpInfo>().Init(title, desc, cbOK);
		return popup;
	}

	public static GameObject CreateInfoErrorPopUp(string desc, string title = "", UIPopUpInfo.OKCallback cbOK = null)
	{
		return CreateInfoPopUp(desc, title, cbOK);
	}

	/// <summary>
	/// OK and cancel captions are localization keys "287" and "90".
	/// </summary>
	public static GameObject CreateConfirmPopUp(string title, string desc, UIPopUpConfirm.OKCallback cbOK, JSONArray data)
	{
		return CreateConfirm(title, desc, string.Empty, cbOK, null, data, Localization.Get("287"), Localization.Get("90"));
	}

	public static GameObject CreateConfirmPopUp(string title, string desc, UIPopUpConfirm.OKCallback cbOK, JSONArray data, string strOK, string strCancel)
	{
		return CreateConfirm(title, desc, string.Empty, cbOK, null, data, strOK, strCancel);
	}

	public static GameObject CreateConfirmPopUp(string title, string desc, string comment, UIPopUpConfirm.OKCallback cbOK, JSONArray data, string strOK, string strCancel)
	{
		return CreateConfirm(title, desc, comment, cbOK, null, data, strOK, strCancel);
	}

	public static GameObject CreateConfirmPopUp(string title, string desc, UIPopUpConfirm.OKCallback cbOK, UIPopUpConfirm.OKCallback cbCancel, JSONArray data, string strOK, string strCancel)
	{
		return CreateConfirm(title, desc, string.Empty, cbOK, cbCancel, data, strOK, strCancel);
	}

	public static GameObject CreateConfirmErrorPopUp(string title, string desc, UIPopUpConfirm.OKCallback cbOK, UIPopUpConfirm.OKCallback cbCancel, JSONArray data, string strOK, string strCancel)
	{
		return CreateConfirm(title, desc, string.Empty, cbOK, cbCancel, data, strOK, strCancel);
	}

	static GameObject CreateConfirm(string title, string desc, string comment, UIPopUpConfirm.OKCallback cbOK, UIPopUpConfirm.OKCallback cbCancel, JSONArray data, string strOK, string strCancel)
	{
		GameObject popup = AddPopUp(Common.UI_ID.POPUP_CONFIRM, string.Empty, string.Empty);
		popup.GetComponent<UIPopUpConfirm>().Init(title, desc, comment, cbOK, cbCancel, data, strOK, strCancel);
		return popup;
	}
}
