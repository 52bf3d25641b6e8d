/*
 * Renders one board article row from a JSON array and handles its profile, like/boo, delete and
 * report actions. SetData stores the array in mData and fills the author icon, name, date, like
 * and boo counts, the message text and which action button shows. SetDataLikeBad keeps the stored
 * row and copies only indices 7 and 8 from the array the board pop-up hands back, then redraws.
 * Delete and report each ask for confirmation, send the article ID from index 0 and, on a zero
 * error code, ask each open board list (alliance, alliance profile, chat) to reload. SetData must
 * run before any click handler, since they all read mData.
 */
using UnityEngine;

public class ControlItemMessage : MonoBehaviour {

	/// <summary>
	/// Row layout as read here: 0 article ID, 1 author UID, 2 message text, 3 date string, 5 author
	/// name, 6 shogun code, 7 like count, 8 boo count, 9 article tag, 10 language code, 11 and 12
	/// the texts shown for "ja" and "ko".
	/// </summary>
	public Boomlagoon.JSON.JSONArray	mData;

	void Start () {
	}
	
	void Update () {
	}

    /// <summary>
    /// Only indices 7 and 8 come from data, and all other fields come from the row already in
    /// mData, so SetData must have run first. The writes go into that existing array, the same
    /// object that was handed to the board pop-up.
    /// </summary>
    public void SetDataLikeBad(Boomlagoon.JSON.JSONArray data)
    {
        mData[7] = data[7];
        mData[8] = data[8];

        string jp = mData[11].Str;
        string kr = mData[12].Str;

        // 부족장 아이콘 세팅
        ShogunIconCard icon = Common.FindChildObject (gameObject, "ShogunIconCard").GetComponent<ShogunIconCard> ();
        icon.SetShogunCode (mData [6].Int);

        UILabel lblMessage = Common.FindChildObject (gameObject, "Message").GetComponent<UILabel> ();

        UILabel lblName = Common.FindChildObject (gameObject, "lblName").GetComponent<UILabel> ();
        lblName.text = mData [5].Str;

        UILabel lblDate = Common.FindChildObject (gameObject, "date").GetComponent<UILabel> ();
        lblDate.text = mData [3].Str;

        UILabel lblLike = Common.FindChildObject(gameObject, "like").GetComponent<UILabel>();
        lblLike.text = Localization.Get("3130") + ":" + mData[7].Int;

        UILabel lblBoo = Common.FindChildObject(gameObject, "boo").GetComponent<UILabel>();
        lblBoo.text = Localization.Get("3131") + ":" + mData[8].Int;


        string language = mData[10].Str;

        // With trans equal to 1, the index 2 text is shown, followed by the localized name of its
        // source language when that differs from the UI language. Example: language "ko" with an
        // English UI gives the text plus " (" + ConvertLocal("988", "ko") + ")". Otherwise the ja
        // or ko text is picked, and for any other language the label keeps the text it already
        // had.
        if (GameData.sGameData.trans == 1)
        {
            // 번역
            if (language == string.Empty || language == Localization.language)
                lblMessage.text = mData[2].Str;
            else
            {
                lblMessage.text = mData[2].Str;
                lblMessage.text = lblMessage.text + " (" + Common.ConvertLocal("988", language) + ")";
            }
        }
        else
        {
            // 원문
            if (language == "ja")
                lblMessage.text = jp;
            else if (language == "ko")
                lblMessage.text = kr;
        }
        
        GameObject btnReport = Common.FindChildObject(gameObject, "btnReport");
        GameObject btnDelete = Common.FindChildObject(gameObject, "btnDelete");

        string articleTag = mData[9].Str;

        // A tag starting with 'e' hides both buttons. Otherwise the author, whose index 1 matches
        // the player's own UID, gets Delete, and everyone else gets Report, so at most one of the
        // two is visible.
        if (articleTag[0] == 'e' ) //entry out
        {
            btnDelete.SetActive(false);
            btnReport.SetActive(false);
        }
        else if( mData[1].Long == GameData.sGameData.GetMyUID() )
        {
            btnReport.SetActive(false);
            btnDelete.SetActive(true);
        }
        else
        {
            btnReport.SetActive(true);
            btnDelete.SetActive(false);
        }
    }


    /// <summary>
    /// Replaces mData with data, so every later click handler acts on this article.
    /// </summary>
    public void SetData(Boomlagoon.JSON.JSONArray data)
	{
		mData = data;

		string jp = mData[11].Str;
		string kr = mData[12].Str;

		// 부족장 아이콘 세팅
		ShogunIconCard icon = Common.FindChildObject (gameObject, "ShogunIconCard").GetComponent<ShogunIconCard> ();
		icon.SetShogunCode (data [6].Int);

		UILabel lblMessage = Common.FindChildObject (gameObject, "Message").GetComponent<UILabel> ();
	
		UILabel lblName = Common.FindChildObject (gameObject, "lblName").GetComponent<UILabel> ();
		lblName.text = data [5].Str;

		UILabel lblDate = Common.FindChildObject (gameObject, "date").GetComponent<UILabel> ();
		lblDate.text = data [3].Str;

		UILabel lblLike = Common.FindChildObject(gameObject, "like").GetComponent<UILabel>();
		lblLike.text = Localization.Get("3130") + ":" + data[7].Int;

		UILabel lblBoo = Common.FindChildObject(gameObject, "boo").GetComponent<UILabel>();
		lblBoo.text = Localization.Get("3131") + ":" + data[8].Int;


		string language = data[10].Str;
		 
		// Same choice as in SetDataLikeBad, except that here a language other than ja or ko falls
		// back to the index 2 text.
		if (GameData.sGameData.trans == 1) {
			// 번역
			if (language == string.Empty || language == Localization.language)
				lblMessage.text = data[2].Str;
			else {
				lblMessage.text = data [2].Str;
				lblMessage.text = lblMessage.text + " (" + Common.ConvertLocal ("988", language) + ")";
			}
		} else {
			// 원문
			if (language == "ja")
				lblMessage.text = jp;
			else if  (language == "ko")
				lblMessage.text = kr;
			else
				lblMessage.text = data[2].Str;
		}


		GameObject btnReport = Common.FindChildObject(gameObject, "btnReport");
		GameObject btnDelete = Common.FindChildObject(gameObject, "btnDelete");

		string articleTag = data [9].Str;

		if (articleTag [0] == 'e') //entry out
		{
			btnDelete.SetActive (false);
			btnReport.SetActive (false);
		}
		else if( mData[1].Long == GameData.sGameData.GetMyUID() )
		{
			btnReport.SetActive (false);
			btnDelete.SetActive (true);
		}
		else
		{
			btnReport.SetActive (true);
			btnDelete.SetActive (false);
		}
	}
	/// <summary>
	/// The author's UID, from index 1, goes to the opened profile panel.
	/// </summary>
	public void OnClickProfile() {
		long authorUID = mData[1].Long;

		GameObject uiprofile = UIMgrMenu.Instance.OpenPanel (Common.UI_ID.PROFILE, 0, null, true);
		UIMgrProfile profileScript = uiprofile.GetComponent<UIMgrProfile> ();

		profileScript.mUID = authorUID;
	}
	public void OnClickBoardPop() {
		// The board pop-up receives mData, and when it closes CallbackCloseBoardPop redraws the
		// counts from the array it returns.
		UIMgrMenu.Instance.AddPopUp (Common.UI_ID.POPUP_BOARD_POP, string.Empty, string.Empty, mData, CallbackCloseBoardPop);
	}
	void CallbackCloseBoardPop(Boomlagoon.JSON.JSONArray data) {
        // 팝업창으로 값을 설정했으니, 변경된 값으로 새로 그려라.
		SetDataLikeBad (data);
	}

	public void OnClickDelete() {
		UIMgrMenu.Instance.AddConfirmPopUp (Localization.Get ("285"), Localization.Get ("2048"), CallbackConfirmDelete);
	}
 
	/// <summary>
	/// The data argument from the confirmation pop-up is not read; only the article ID at mData[0]
	/// is sent.
	/// </summary>
	public void CallbackConfirmDelete(Boomlagoon.JSON.JSONArray data) {
		Boomlagoon.JSON.JSONObject jsonData = new Boomlagoon.JSON.JSONObject();
		jsonData.Add("articleID", mData[0].Long);
		Network.sNetwork.Send("deleteBoardArticle", jsonData, CallbackDeleteBoardArticle);
	}

	public void CallbackDeleteBoardArticle(Boomlagoon.JSON.JSONArray json)
	{
		// Zero means success. For any other code nothing is shown and no list is reloaded.
		int error = json[0].Int;
		if (error == 0) 
		{
			UIMgrMenu.Instance.AddInfoPopUp (Localization.Get ("2049"), string.Empty, null);
			// Each list owner is null-checked, so only panels that currently exist are refreshed.
			if (UIMgrAlliance.sInstance != null)
				UIMgrAlliance.sInstance.RequestBoardArticleList ();
			if (UIMgrAllianceProfile.Instance != null)
				UIMgrAllianceProfile.Instance.RequestBoardArticleList ();
			if (UIMgrChat.sInstance != null)
				UIMgrChat.sInstance.RequestBoardArticleList ();
		}

	}

	public void OnClickReport()
	{
		UIMgrMenu.Instance.AddConfirmPopUp (Localization.Get ("285"), Localization.Get ("2051"), CallbackConfirmReport);
	}


	/// <summary>
	/// Mirrors the delete flow, but sends "reportBoardArticle" for the article at mData[0].
	/// </summary>
	public void CallbackConfirmReport(Boomlagoon.JSON.JSONArray data)
	{
		Boomlagoon.JSON.JSONObject jsonData = new Boomlagoon.JSON.JSONObject();
		jsonData.Add("articleID", mData[0].Long);
		Network.sNetwork.Send("reportBoardArticle", jsonData, CallbackReportBoardArticle);
	}

	public void CallbackReportBoardArticle(Boomlagoon.JSON.JSONArray json)
	{
		int error = json[0].Int;
		if (error == 0) 
		{
			UIMgrMenu.Instance.AddInfoPopUp (Localization.Get ("2050"), string.Empty, null);
			if (UIMgrAlliance.sInstance != null)
				UIMgrAlliance.sInstance.RequestBoardArticleList ();
			if (UIMgrAllianceProfile.Instance != null)
				UIMgrAllianceProfile.Instance.RequestBoardArticleList ();
			if (UIMgrChat.sInstance != null)
				UIMgrChat.sInstance.RequestBoardArticleList ();
		}

	}

}
