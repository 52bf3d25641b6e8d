using UnityEngine;
using System.Collections.Generic;
using Boomlagoon.JSON;

/// <summary>
/// The alliance panel (UI_ID.ALLIANCE): my alliance's profile and its shop, asked for when it opens
/// and again when the alliance changes or supplies an item. The shop lists the alliance shop's items
/// (db_alliance_shop); a tap opens the supply popup for one. The view's buttons open the dismiss and
/// emblem popups.
/// </summary>
public class UIMgrAlliance : UIMgrRoot
{
	public static UIMgrAlliance sInstance;

	private JSONArray mAllianceInfo;

	// getAllianceShop reply: [result, alliance funds, ...]
	public JSONArray mAllianceShop;

	// the board's posts (getAllianceBoardArticleList rows)
	private JSONArray mBoardArticles;

	// the shop's rows (ControlItemConsumable, UIButton) and their grid
	public GameObject goShopItem;
	public UIGrid gridShop;

	void Awake()
	{
		sInstance = this;
	}

	void Start()
	{
		if (GameData.sGameData.GetMyAllianceID() != 0)
		{
			RequestAllianceInfo();
			RequestAllianceShop(true);
		}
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
		{
			mAllianceShop = json;
			RefreshShop();
		}
	}

	void RefreshShop()
	{
		NGUITools.DestroyChildren(gridShop.transform);
		foreach (KeyValuePair<string, JSONValue> row in ScriptManager.sInstance.GetAllianceShops())
		{
			GameObject item = Instantiate(goShopItem);
			item.name = row.Key;
			item.transform.SetParent(gridShop.transform, false);
			item.GetComponent<ControlItemConsumable>().SetCode(int.Parse(row.Key));

			EventDelegate onClick = new EventDelegate();
			onClick.SetEx(this, "OnClickShopItem", item);
			EventDelegate.Add(item.GetComponent<UIButton>().onClick, onClick);
		}
		gridShop.enabled = true;
	}

	void OnClickShopItem(GameObject go)
	{
		GameObject popup = UIMgrMenu.Instance.AddPopUp(Common.UI_ID.POPUP_SUPPLY_ITEM);
		popup.GetComponent<UIPopUpSupplyItem>().SetData(int.Parse(go.name));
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
