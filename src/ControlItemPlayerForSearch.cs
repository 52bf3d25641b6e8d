using System;
using UnityEngine;

public class ControlItemPlayerForSearch : MonoBehaviour {
	public Boomlagoon.JSON.JSONArray	mData;

	void Start () {
	}
	
	void Update () {
	}

	/// <summary>
	/// Search row layout: 0 UID, 1 name, 2 power, 3 last visit, 4 shogun code. The appoint button
	/// is always hidden in search results.
	/// </summary>
	public void SetData(Boomlagoon.JSON.JSONArray data)
	{
		mData = data;
		Boomlagoon.JSON.JSONArray row = data;

		String	userName		= row[1].Str;
		long	power			= row[2].Long;
		long	lastVisit		= row[3].Long;
		int		shogunCode		= row[4].Int;
		bool	isLeader		= row.Length > 5 && row[5].Boolean;
		bool	isAlliance		= row.Length > 7 && row[7].Boolean;

		GameObject goItem	= gameObject;
		ShogunIconCard icon = Common.FindChildObject (goItem, "ShogunIconCard").GetComponent<ShogunIconCard> ();

		GameObject goPanel	= Common.FindChildObject(goItem, "panel");

		icon.SetShogunCode (shogunCode);

		UILabel lblName			= Common.FindChildObject(goPanel, "lblName").GetComponent<UILabel>();
		UILabel lblPower		= Common.FindChildObject(goPanel, "lblPower").GetComponent<UILabel>();
		UILabel lblLastVisit	= Common.FindChildObject(goPanel, "lblLastVisit").GetComponent<UILabel>();

		lblName.text			= userName;
		lblPower.text			= Common.ConvertCommaNumber(power);
		lblLastVisit.text		= Common.ConvertLastVisitString(lastVisit);

		GameObject goButtonAppoint	= Common.FindChildObject(goItem, new string[]{"panel", "btnAppoint"});

		goButtonAppoint.SetActive(false);
	}

	/// <summary>
	/// Opens the profile for the UID at index 0.
	/// </summary>
	public void OnClickProfile() {
		GameObject uiprofile = UIMgrMenu.Instance.OpenPanel (Common.UI_ID.PROFILE, 0, null, true);
		UIMgrProfile profileScript = uiprofile.GetComponent<UIMgrProfile> ();
		
		profileScript.mUID = mData [0].Long;
	}
}
