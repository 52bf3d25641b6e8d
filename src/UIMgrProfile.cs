using UnityEngine;
using Boomlagoon.JSON;

/// <summary>
/// The profile panel (UI_ID.PROFILE, Resources "Shogun/panelProfile"). The opener sets whose
/// profile it shows: mUID (a player) or mKingdomID (a kingdom); both 0 = my own. It loads that
/// profile and shows its kingdom name, power and alliance; its manage button opens the user
/// management popup with the profile array.
/// Server command: getProfile {uid, kingdomID}; reply [result, profile], the profile array being
/// [.., .., .., 3 kingdom name, 4 power, 5 alliance id (0 = none), 6 alliance name, .., 8 uid].
/// </summary>
public class UIMgrProfile : UIMgrRoot
{
	public static UIMgrProfile Instance;

	public long mUID;
	public long mKingdomID;

	public UILabel lblKingdomName;
	public UILabel lblPower;
	public UILabel lblAlliance;
	public GameObject btnManage;

	// the shown player's profile, and alliance (0 = none)
	private JSONArray mProfile;
	private long mAllianceID;

	public long GetAllianceID { get { return mAllianceID; } }

	void Awake()
	{
		Instance = this;
	}

	void Start()
	{
		JSONObject data = new JSONObject();
		data.Add("uid", (double)mUID);
		data.Add("kingdomID", (double)mKingdomID);
		Network.sNetwork.Send("getProfile", data, CallbackGetProfile, gameObject);
	}

	void CallbackGetProfile(JSONArray json)
	{
		if (json[0].Int != 0)
			return;

		mProfile = json[1].Array;
		mAllianceID = mProfile[5].Long;
		lblKingdomName.text = mProfile[3].Str;
		lblPower.text = Common.ConvertCommaNumber(mProfile[4].Long);
		lblAlliance.text = mProfile[6].Str;
		btnManage.SetActive(true);
	}

	public void OnClickManage()
	{
		UIMgrMenu.Instance.AddPopUp(Common.UI_ID.POPUP_USER_MANAGE, string.Empty, string.Empty, mProfile);
	}
}
