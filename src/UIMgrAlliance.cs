using UnityEngine;
using Boomlagoon.JSON;

/// <summary>
/// The alliance panel (UI_ID.ALLIANCE): my alliance's profile, asked for when it opens and again
/// when the alliance changes.
/// </summary>
public class UIMgrAlliance : UIMgrRoot
{
	public static UIMgrAlliance sInstance;

	private JSONArray mAllianceInfo;

	void Awake()
	{
		sInstance = this;
	}

	void Start()
	{
		if (GameData.sGameData.GetMyAllianceID() != 0)
			RequestAllianceInfo();
	}

	public void RequestAllianceInfo()
	{
		JSONObject data = new JSONObject();
		data.Add("allianceID", (double)GameData.sGameData.GetMyAllianceID());
		Network.sNetwork.Send("getAllianceProfile", data, CallbackAllianceInfo, gameObject);
	}

	private void CallbackAllianceInfo(JSONArray json)
	{
		if (json[0].Int == 0)
			mAllianceInfo = json[1].Array;
	}
}
