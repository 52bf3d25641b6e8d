using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Boomlagoon.JSON;

/// <summary>
/// Quest panel (UI_ID.QUEST). Its normal quests come in two sets, the normal one and the VIP one,
/// shown as UIQuestListItem rows: one quest of a set is performed at a time, runs for the quest's
/// time and is then claimed. The kingdom quests are ControlItemQuest cells (gameObjects[ITEM_QUEST])
/// in the scroll view kingdomQuestsScrollParent. Server commands: getQuestList, startNormalQuest,
/// claimNormalQuest.
/// </summary>
public class UIMgrQuest : UIMgrRoot
{
	public static UIMgrQuest sInstance;

	/// <summary>
	/// One set of normal quests.
	/// </summary>
	public class NormalQuestData
	{
		public int normalId;
		public bool isVip;

		public class Quest
		{
			public int id;		// db_quest_normal code
			public int index;	// place in its set
			public UIQuestListItem.State state;
			public long timeLeft;	// seconds left while performing
		}
	}

	// [0] the rows of the normal set, [1] those of the VIP set; null until the panel has made them.
	public IEnumerable<UIQuestListItem>[] normalAndVipQuestListItems = new IEnumerable<UIQuestListItem>[2];

	// the scroll view the kingdom quest cells (ControlItemQuest) stretch across
	public Transform kingdomQuestsScrollParent;

	// the content widgets of the rows of the normal set and of the VIP set
	public UIWidget[] normalQuestRows;
	public UIWidget[] vipQuestRows;

	long mReplyTime;	// when the quests last came (server clock)

	void Awake()
	{
		sInstance = this;
	}

	/// <summary>
	/// Opening the panel makes its rows, numbered over both sets (normal first), and asks for the quests.
	/// </summary>
	void Start()
	{
		normalAndVipQuestListItems[0] = normalQuestRows.Select((row, i) => new UIQuestListItem(row, i)).ToArray();
		normalAndVipQuestListItems[1] = vipQuestRows.Select((row, i) => new UIQuestListItem(row, normalQuestRows.Length + i)).ToArray();
		Common.InitReuseGridData(() => Instantiate(KOSResources.sKOSResources.gameObjects[(int)Common.GAME_OBJECT.ITEM_QUEST]), kingdomQuestsScrollParent.gameObject);
		RefreshQuest();
	}

	/// <summary>
	/// The performing quests count down from the last reply.
	/// </summary>
	void Update()
	{
		foreach (IEnumerable<UIQuestListItem> items in normalAndVipQuestListItems.Where(items => items != null))
			foreach (UIQuestListItem item in items)
				item.UpdateButtonEnabled(GameData.sGameData.GetDBTimestamp() - mReplyTime);
	}

	/// <summary>
	/// Without a reply it asks the server for the quests, and the reply comes back here. A reply [0]
	/// result, [1] normal set, [2] VIP set, each set [normalId, [[questId, state, timeLeft], ...]] in
	/// row order, is given to the rows; rows beyond the set's quests are disabled. [3] holds the
	/// kingdom quests, each [quest row, its reward row to claim or null, bingo letter or ""], one cell each.
	/// </summary>
	public void RefreshQuest(JSONArray json = null)
	{
		if (json == null)
		{
			Network.sNetwork.Send("getQuestList", new JSONObject(), RefreshQuest, null, true);
			return;
		}

		if (json[0].Int != 0)
			return;
		mReplyTime = GameData.sGameData.GetDBTimestamp();

		Common.DeleteReuseGridChild(kingdomQuestsScrollParent.gameObject);
		foreach (JSONValue row in json[3].Array)
		{
			string letter = row.Array[2].Str;
			Common.AddReuseGridChild(kingdomQuestsScrollParent.gameObject, new ItemCellQuestData { quest = row.Array[0].Array, reward = row.Array[1].Array, alphabet = letter == string.Empty ? '\0' : letter[0] });
		}
		Common.UpdateReuseGrid(kingdomQuestsScrollParent.gameObject);

		for (int v = 0; v < 2; ++v)
		{
			if (normalAndVipQuestListItems[v] == null)
				continue;

			JSONArray set = json[1 + v].Array;
			NormalQuestData data = new NormalQuestData { normalId = set[0].Int, isVip = v == 1 };
			JSONArray quests = set[1].Array;

			int i = 0;
			foreach (UIQuestListItem item in normalAndVipQuestListItems[v])
			{
				if (i < quests.Length)
				{
					JSONArray q = quests[i].Array;
					item.SetData(data, new NormalQuestData.Quest { id = q[0].Int, index = i, state = (UIQuestListItem.State)q[1].Int, timeLeft = q[2].Long });
				}
				else
				{
					item.SetState(UIQuestListItem.State.Disabled);
				}
				++i;
			}
		}
	}

	/// <summary>
	/// Starts quest index of the set normalId.
	/// </summary>
	public void OnClickNormalQuest(int normalId, int index, bool isVip)
	{
		JSONObject data = new JSONObject();
		data.Add("normalId", normalId);
		data.Add("index", index);
		data.Add("isVip", isVip ? 1 : 0);
		Network.sNetwork.Send("startNormalQuest", data, CallbackNormalQuest, null, true);
	}

	/// <summary>
	/// Claims the reward of the finished quest questId.
	/// </summary>
	public void OnClickClaimByNormalQuest(int questId, bool isVip)
	{
		JSONObject data = new JSONObject();
		data.Add("questId", questId);
		data.Add("isVip", isVip ? 1 : 0);
		Network.sNetwork.Send("claimNormalQuest", data, CallbackNormalQuest, null, true);
	}

	void CallbackNormalQuest(JSONArray json)
	{
		if (json[0].Int == 0)
		{
			RefreshQuest();
		}
	}

	/// <summary>
	/// A row's button: index counts the rows of the normal set, then those of the VIP set.
	/// </summary>
	public void OnClickQuestListItem(int index)
	{
		UIQuestListItem item = normalAndVipQuestListItems.Where(items => items != null).SelectMany(items => items).ElementAtOrDefault(index);
		if (item != null)
		{
			item.OnClick();
		}
	}

	/// <summary>
	/// A quest cell was touched: its quest row goes to the quest info popup.
	/// </summary>
	public void OnClickQuestDetail(ControlItemQuest cell)
	{
		GameObject popup = UIMgrMenu.Instance.AddPopUp(Common.UI_ID.POPUP_QUEST_INFO, string.Empty, string.Empty);
		popup.GetComponent<UIPopUpQuestInfo>().mQuest = cell.mData;
	}
}
