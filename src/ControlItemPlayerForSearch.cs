/*
 * Fills one player search result from a JSON row and opens that player's profile on click. Index 0
 * is the UID, 1 the name, 2 power, 3 last visit and 4 the shogun code, and flags at 5 and 7 are
 * read only when the array is long enough.
 */
using System;
using UnityEngine;

public class ControlItemPlayerForSearch : MonoBehaviour {
	public Boomlagoon.JSON.JSONArray	mData;

	void Start () {
	}
	
	void Update () {
	}

	public void SetData(Boomlagoon.JSON.JSONArray data)
	{
		mData = data;

		String	userName		= data[1].Str;
		long	power			= data[2].Long;
		long	lastVisit		= data[3].Long;
		int		shogunCode		= data[4].Int;
		// The length checks make shorter rows default to false; neither flag is used further in
		// this method.
		bool	isLeader		= data.Length > 5 && data[5].Boolean;
		bool	isAlliance		= data.Length > 7 && data[7].Boolean;

		ShogunIconCard icon = Common.FindChildObject (gameObject, "ShogunIconCard").GetComponent<ShogunIconCard> ();

		GameObject goPanel	= Common.FindChildObject(gameObject, "panel");

		icon.SetShogunCode (shogunCode);

		UILabel lblName			= Common.FindChildObject(goPanel, "lblName").GetComponent<UILabel>();
		UILabel lblPower		= Common.FindChildObject(goPanel, "lblPower").GetComponent<UILabel>();
		UILabel lblLastVisit	= Common.FindChildObject(goPanel, "lblLastVisit").GetComponent<UILabel>();

		lblName.text			= userName;
		lblPower.text			= Common.ConvertCommaNumber(power);
		lblLastVisit.text		= Common.ConvertLastVisitString(lastVisit);

		GameObject goButtonAppoint	= Common.FindChildObject(gameObject, new string[]{"panel", "btnAppoint"});

		// The appoint button is hidden for every search result.
		goButtonAppoint.SetActive(false);
	}

	public void OnClickProfile() {
		GameObject uiprofile = UIMgrMenu.Instance.OpenPanel (Common.UI_ID.PROFILE, 0, null, true);
		UIMgrProfile profileScript = uiprofile.GetComponent<UIMgrProfile> ();
		
		profileScript.mUID = mData [0].Long;
	}
}
