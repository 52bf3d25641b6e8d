using UnityEngine;
using Boomlagoon.JSON;

/// <summary>
/// The chat panel (UI_ID.CHAT). Its tabs are the rooms by prefix: 0 empire "e", 1 alliance "a",
/// 2 private "p", 3 group "c", as the unread counts in GameData.mNewChat. It opens on the tab given
/// as the panel's position code.
/// </summary>
public class UIMgrChat : UIMgrRoot
{
	public static UIMgrChat sInstance;

	private static readonly string[] ROOMS = { "e#", "a#", "p#", "c#" };

	public GameObject[] tab;
	public UIGrid gridChat;

	private int mTab;
	private JSONArray mBoardArticles;	// the alliance board's posts shown beside the alliance room

	void Awake()
	{
		sInstance = this;
	}

	void Start()
	{
		OnClickTab(tab[GameData.sGameData.mCurrentPositionCode]);
	}

	/// <summary>
	/// Asks again for my alliance's board posts in my language.
	/// </summary>
	public void RequestBoardArticleList()
	{
		UIMgrAlliance.SendBoardArticleList(gameObject, delegate (JSONArray json)
		{
			if (json[0].Int == 0)
				mBoardArticles = json[1].Array;
		});
	}

	/// <summary>
	/// Shows a tab's room: its kept lines from the game's chat log, and its unread count is cleared.
	/// </summary>
	public void OnClickTab(GameObject go)
	{
		mTab = System.Array.IndexOf(tab, go);
		NGUITools.DestroyChildren(gridChat.transform);
		foreach (Common.CHAT_LOG_DATA data in GameData.sGameData.GetChatLogs(ROOMS[mTab]))
			OnChat(data);
		if (GameData.sGameData.mNewChat != null)
			GameData.sGameData.mNewChat[mTab] = 0;
		UpdateBadgesState(true);
	}

	/// <summary>
	/// Each tab's "badge" child shows while its room has unread lines (never on the open tab).
	/// </summary>
	public void UpdateBadgesState(bool show)
	{
		for (int i = 0; i < tab.Length; i++)
		{
			GameObject badge = Common.FindChildObject(tab[i], "badge");
			if (badge != null)
				badge.SetActive(show && i != mTab && GameData.sGameData.mNewChat != null && GameData.sGameData.mNewChat[i].Int > 0);
		}
	}

	/// <summary>
	/// A line for the open tab's room is added to the list. As on the kingdom's chat bar, the empire tab drops a room
	/// whose number is another empire's.
	/// </summary>
	public void OnChat(Common.CHAT_LOG_DATA data)
	{
		int empireCode;
		if (!data.roomID.StartsWith(ROOMS[mTab]) || mTab == 0 && int.TryParse(data.roomID.Substring(2), out empireCode) && empireCode != GameData.sGameData.GetMyEmpireCode())
			return;

		GameObject item = Instantiate(KOSResources.sKOSResources.gameObjects[(int)Common.PREFAB_IDX.CHAT_ITEM]);
		item.transform.SetParent(gridChat.transform, false);
		item.GetComponent<UILabel>().text = data.name + ": " + data.chat;
		gridChat.Reposition();
	}
}
