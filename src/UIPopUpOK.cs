/*
 * A one-button popup: an Init overload fills the title, description, optional comment and button
 * text and stores a callback with its data, which OnClickOK hands back before closing.
 */
using UnityEngine;

public class UIPopUpOK : UIPopUpRoot
{
	public delegate void OKCallback(Boomlagoon.JSON.JSONArray data);
	public OKCallback mCBOK = null;

	public UILabel lblTitle;
	public UILabel lblDesc;
	public UILabel lblOK;
	public UILabel lblComment;

	/// <summary>
	/// Stored by Init and passed unchanged to mCBOK when OK is clicked.
	/// </summary>
	private Boomlagoon.JSON.JSONArray mData;

	// Use this for initialization
	void Start ()
	{

	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	public void Init (string title, string desc, OKCallback cbOK, Boomlagoon.JSON.JSONArray data, string strOK)
	{
		mData = data;
		mCBOK = cbOK;

		lblTitle.text = title;
		lblDesc.text = desc;
		lblOK.text = strOK;
	}

	public void Init (string title, string desc, string comment, OKCallback cbOK, Boomlagoon.JSON.JSONArray data,string strOK)
	{
		mData = data;
		mCBOK = cbOK;
		
		lblTitle.text = title;
		lblDesc.text = desc;
		lblComment.text = comment;
		lblOK.text = strOK;
	}

	public void Init (string title, string desc, OKCallback cbOK, OKCallback cbCancel, Boomlagoon.JSON.JSONArray data,string strOK,string strCancel)
	{
		mData = data;
		mCBOK = cbOK;
		
		lblTitle.text = title;
		lblDesc.text = desc;
		lblOK.text = strOK;
	}

	/// <summary>
	/// The callback runs first, then the tutorial step is re-parented if a tutorial is on, then
	/// OnClose; a null callback is skipped.
	/// </summary>
	public void OnClickOK()
	{
		if (mCBOK != null)
			mCBOK(mData);

		if( UIMgrTutorial.sInstance && UIMgrTutorial.sInstance.on() && UIMgrTutorialStep.inst && UIMgrTutorialStep.inst.gameObject )
			UIMgrTutorialStep.inst.ResetParent();

		OnClose();
	}
}
