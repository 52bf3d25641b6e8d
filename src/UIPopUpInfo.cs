using UnityEngine;
using Boomlagoon.JSON;

/// <summary>
/// Message popup (UI_ID.POPUP_INFO, and the popups that only show a text: not available, already
/// at work, upgrade error, empty tile, level up): title, text and an OK button that closes it.
/// </summary>
public class UIPopUpInfo : UIPopUpRoot
{
	public delegate void OKCallback();

	public UILabel lblTitle;
	public UILabel lblDesc;

	OKCallback mCBOK;

	public void Init(string title, string desc, OKCallback cbOK)
	{
		mCBOK = cbOK;
		lblTitle.text = title;
		lblDesc.text = desc;
	}

	/// <summary>
	/// A popup opened with a text key (AddPopUp's first parameter) shows that key's text.
	/// </summary>
	public override void SetParam(string param1, string param2, JSONArray param3, PopUpManager.Callback func = null)
	{
		base.SetParam(param1, param2, param3, func);
		lblDesc.text = Localization.Get(param1);
	}

	public void OnClickOK()
	{
		if (mCBOK != null)
			mCBOK();
		OnClose();
	}
}
