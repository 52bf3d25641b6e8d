using UnityEngine;

/// <summary>
/// Message popup (UI_ID.POPUP_INFO): title, text and an OK button that closes it.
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

	public void OnClickOK()
	{
		if (mCBOK != null)
			mCBOK();
		OnClose();
	}
}
