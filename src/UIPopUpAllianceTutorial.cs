using UnityEngine;

/// <summary>
/// Alliance tutorial panel (UI_ID.POPUP_TUTORIAL_PANEL2 with OK, POPUP_TUTORIAL_PANEL3 with OK and
/// cancel). Its text is the prefab's own. Either button closes it after its callback.
/// </summary>
public class UIPopUpAllianceTutorial : UIPopUpRoot
{
	public delegate void OKCallback();

	OKCallback mCBOK;
	OKCallback mCBCancel;

	public void Init(OKCallback cbOK)
	{
		Init(cbOK, null);
	}

	public void Init(OKCallback cbOK, OKCallback cbCancel)
	{
		mCBOK = cbOK;
		mCBCancel = cbCancel;
	}

	public void OnClickOK()
	{
		if (mCBOK != null)
			mCBOK();
		OnClose();
	}

	public void OnClickCancel()
	{
		if (mCBCancel != null)
			mCBCancel();
		OnClose();
	}
}
