using UnityEngine;
using Boomlagoon.JSON;

/// <summary>
/// Confirm popup (UI_ID.POPUP_CONFIRM): title, text, optional comment, OK and cancel buttons.
/// Both buttons close it; each hands the data given to Init to its callback first.
/// </summary>
public class UIPopUpConfirm : UIPopUpRoot
{
	public delegate void OKCallback(JSONArray data);

	public UILabel lblTitle;
	public UILabel lblDesc;
	public UILabel lblComment;
	public UILabel lblOK;
	public UILabel lblCancel;

	OKCallback mCBOK;
	OKCallback mCBCancel;
	JSONArray mData;

	public void Init(string title, string desc, OKCallback cbOK, JSONArray data, string strOK, string strCancel)
	{
		Init(title, desc, string.Empty, cbOK, null, data, strOK, strCancel);
	}

	public void Init(string title, string desc, string comment, OKCallback cbOK, OKCallback cbCancel, JSONArray data, string strOK, string strCancel)
	{
		mCBOK = cbOK;
		mCBCancel = cbCancel;
		mData = data;

		lblTitle.text = title;
		lblDesc.text = desc;
		lblComment.text = comment;
		lblOK.text = strOK;
		lblCancel.text = strCancel;
	}

	public void OnClickOK()
	{
		if (mCBOK != null)
			mCBOK(mData);
		OnClose();
	}

	public void OnClickCancel()
	{
		if (mCBCancel != null)
			mCBCancel(mData);
		OnClose();
	}
}
