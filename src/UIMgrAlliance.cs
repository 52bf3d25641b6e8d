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

	// getAllianceShop reply: [result, alliance funds, ...]
	public JSONArray mAllianceShop;

	// the board's posts (getAllianceBoardArticleList rows)
	private JSONArray mBoardArticles;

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

	/// <summary>
	/// Asks for my alliance's shop (its funds at [1]); with the indicator when asked.
	/// </summary>
	public void RequestAllianceShop(bool indicator)
	{
		Network.sNetwork.Send("getAllianceShop", new JSONObject(), CallbackAllianceShop, indicator ? gameObject : null);
	}

	private void CallbackAllianceShop(JSONArray json)
	{
		if (json[0].Int == 0)
			mAllianceShop = json;
	}

	/// <summary>
	/// Asks again for my alliance's board posts in my language.
	/// </summary>
	public void RequestBoardArticleList()
	{
		SendBoardArticleList(gameObject, CallbackBoardArticleList);
	}

	/// <summary>
	/// getAllianceBoardArticleList {allianceID, nationCode} for my alliance in my language (this
	/// panel's and the chat's request); indicatorObj hides while it waits.
	/// </summary>
	public static void SendBoardArticleList(GameObject indicatorObj, Network.ActionCallback cb)
	{
		JSONObject data = new JSONObject();
		data.Add("allianceID", (double)GameData.sGameData.GetMyAllianceID());
		data.Add("nationCode", Localization.language);
		Network.sNetwork.Send("getAllianceBoardArticleList", data, cb, indicatorObj);
	}

	private void CallbackBoardArticleList(JSONArray json)
	{
		if (json[0].Int == 0)
			mBoardArticles = json[1].Array;
	}

	private void CallbackAllianceInfo(JSONArray json)
	{
		if (json[0].Int == 0)
			mAllianceInfo = json[1].Array;
	}
}
