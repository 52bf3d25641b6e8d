using UnityEngine;
using System;
using System.Collections.Generic;
using Boomlagoon.JSON;

/// <summary>
/// The client's state: the saved account, the login reply and what the server sent since.
/// Rows the getters read:
/// - mLoginResult (login reply): [4] uid, [6] server time in seconds, [8] days logged in in a row.
/// - kingdomData (enterKingdom reply); kingdomInfo = its [1]: [0] level, [1] num,
///   [2] resources [food, water, wood, stone, iron, silver], [3] power, [4] maxNum, [5] gold,
///   [6] change, [7] research, [8] kingdom id, [9] VIP level, [10] VIP exp, [11] VIP end time,
///   [13] kingdom name.
/// - shogunInfo = its [6]: [0] code, [1] level, [2] exp, [3] status, [4] hero point,
///   [5] stamina, [6] stamina max, [7] stamina recovery time.
/// - mMyAllianceInfo = its [8] (null without alliance): [0] id, [1] name, [2] tag, [3] leader uid.
/// - boosters = its [3]: ability code -> value (a percent for speed-ups).
/// - mBuffList = its [16]: rows [id, ability code, fire type, -, -, end time].
/// - troops = its [13]: rows [troop code, number, number being cured].
/// </summary>
public class GameData : MonoBehaviour
{
	public static GameData sGameData;

	// account, kept in PlayerPrefs
	public Common.SITE_CODE siteCode;
	public string siteUID;
	public string passwd;
	public bool isTemporary;		// the _tmp (temporary account) keys are in use
	public string helpshiftId;
	public string language;

	// login and new account
	public JSONArray mLoginResult;
	public bool loggedIn;
	public int mMyEmpireCode;
	public int mKingdomEmpireCode;
	public int mSelectedShogunSkin;
	public int mSelectedShogunCode;
	public Common.CLASS_CODE mMyShogunClass;

	// enterKingdom and pushes
	public JSONArray kingdomData;
	public JSONArray kingdomInfo;
	public JSONArray shogunInfo;
	public JSONArray royalBookInfo;
	public JSONArray inventoryInfo;
	public JSONArray research;
	public JSONArray mAFTroops;
	public JSONArray mSystemGift;
	public JSONArray mMyAllianceInfo;
	public int trans = 1;					// the board's text setting: 1 shows the posts' own text (the default), else their ja/ko text
	public JSONObject boosters;
	public JSONArray[] mMyInventory;		// by Common.INVEN_CODE; rows [id, code, amount, ...]
	public JSONArray myFieldTile;
	public JSONArray mBuffList;
	public JSONArray mNewChat;				// unread chats per chat slot
	public Dictionary<string, int> mNewChatOfPrivateRooms;
	public Dictionary<string, int> mNewChatOfGroupRooms;
	public JSONArray mNumMail;
	public int mNumReward;
	public int mNumRally;
	public int NumAllianceInvite;

	// screens
	public JSONArray currentFieldTile;
	public JSONArray currentTileDetailInfo;
	public JSONArray mCurrentParam;
	public JSONArray bookmarkList;			// the favourites' rows, none until a list is given
	public int[] mTargetCenter;
	public int mCurrentPositionCode;
	public int mRallySelectedTime;			// the rally wait chosen in PANEL_RALLY (0..4)
	public long mTargetMarchID;				// the march READY_TO_MARCH mode 15 attacks
	public int mMaxScoutAbilityCode;		// the highest scout ability the watch tower gives (467 and up: exact counts)
	public bool effectsoundvalue;			// effect sounds muted

	long mDBTimestamp;						// server seconds at mDBTimeAt
	float mDBTimeAt;
	string mUniqID;
	JSONArray mTraps;
	Dictionary<int, long> mTroops;
	Dictionary<int, long> mCureTroops;
	HashSet<string> mBlockUsers;
	Dictionary<string, List<Common.CHAT_LOG_DATA>> mChatLogs;	// by room id
	float mTotalConsume;					// food per hour
	long mConsumeFrom;						// server time the consumption counts from
	long mAccumulateConsume;

	/// <summary>
	/// The saved account is the temporary one when a _tmp site code is saved.
	/// </summary>
	void Awake()
	{
		sGameData = this;

		isTemporary = PlayerPrefs.GetInt("kos_cbt_site_code_1_tmp", 0) != 0;
		string tmp = isTemporary ? "_tmp" : string.Empty;
		siteCode = (Common.SITE_CODE)PlayerPrefs.GetInt("kos_cbt_site_code_1" + tmp, 0);
		siteUID = PlayerPrefs.GetString("kos_cbt_site_uid_1" + tmp, string.Empty);
		passwd = PlayerPrefs.GetString("kos_cbt_site_passwd_1" + tmp, string.Empty);
		helpshiftId = PlayerPrefs.GetString("pp_key_helpshift_id", Guid.NewGuid().ToString());
		language = PlayerPrefs.GetString("c_kos_cbt_language_1", Common.GetDefaultLanguage());

		Initialize();
	}

	/// <summary>
	/// Forgets the session (logout): everything but the saved account.
	/// </summary>
	public void Initialize()
	{
		mLoginResult = null;
		loggedIn = false;
		mMyEmpireCode = 1;
		mKingdomEmpireCode = 0;
		kingdomData = kingdomInfo = shogunInfo = royalBookInfo = inventoryInfo = research = null;
		mAFTroops = mSystemGift = mMyAllianceInfo = myFieldTile = mNewChat = mNumMail = null;
		boosters = new JSONObject();
		mMyInventory = new JSONArray[(int)Common.INVEN_CODE.NUM_INVEN_CODE];
		mBuffList = new JSONArray();
		mNewChatOfPrivateRooms = new Dictionary<string, int>();
		mNewChatOfGroupRooms = new Dictionary<string, int>();
		mNumReward = mNumRally = NumAllianceInvite = 0;
		currentFieldTile = currentTileDetailInfo = mCurrentParam = null;
		bookmarkList = new JSONArray();
		mTargetCenter = new int[] { -1, -1 };
		mCurrentPositionCode = 0;
		mDBTimestamp = 0;
		mDBTimeAt = Time.realtimeSinceStartup;
		mUniqID = Guid.NewGuid().ToString();
		mTraps = null;
		mTroops = new Dictionary<int, long>();
		mCureTroops = new Dictionary<int, long>();
		mBlockUsers = new HashSet<string>();
		mChatLogs = new Dictionary<string, List<Common.CHAT_LOG_DATA>>();
		mTotalConsume = 0;
		mConsumeFrom = 0;
		mAccumulateConsume = 0;
	}

	#region server time

	public void UpdateDBTimestamp(long timestamp)
	{
		mDBTimestamp = timestamp;
		mDBTimeAt = Time.realtimeSinceStartup;
	}

	/// <summary>
	/// Server time now, in seconds: the login's server time advanced by the time played since.
	/// </summary>
	public long GetDBTimestamp()
	{
		return GetDBTimestampMilliSec() / 1000;
	}

	public long GetDBTimestampMilliSec()
	{
		return mDBTimestamp * 1000 + (long)((Time.realtimeSinceStartup - mDBTimeAt) * 1000);
	}

	#endregion

	#region me

	public long GetMyUID()					{ return mLoginResult[4].Long; }
	public long GetMyKingdomID()			{ return kingdomInfo[8].Long; }
	public string GetMyKingdomName()			{ return kingdomInfo[13].Str; }
	public string GetMyName()				{ return kingdomInfo[13].Str; }	// the player goes by the kingdom's name
	public int GetMyEmpireCode()			{ return mMyEmpireCode; }
	public int GetKingdomEmpireCode()		{ return mKingdomEmpireCode; }
	public long GetMyAllianceID()			{ return mMyAllianceInfo == null ? 0 : mMyAllianceInfo[0].Long; }
	public string GetMyAllianceTag()		{ return mMyAllianceInfo == null ? string.Empty : mMyAllianceInfo[2].Str; }
	public int GetNumNewAlliance()			{ return NumAllianceInvite; }

	/// <summary>
	/// This session's id, which the server uses to tell a second login of the same account.
	/// </summary>
	public string GetUniqID()				{ return mUniqID; }

	public int GetMyVIPLevel()				{ return kingdomInfo[9].Int; }
	public long GetMyVIPExp()				{ return kingdomInfo[10].Long; }
	public long GetVIPTime()				{ return Math.Max(0, kingdomInfo[11].Long - GetDBTimestamp()); }
	public bool IsVIPActive()				{ return kingdomInfo != null && GetVIPTime() > 0; }	// no VIP before the kingdom data
	public int GetNumContinuousLogin()		{ return mLoginResult[8].Int; }	// days logged in in a row
	public long GetMyAllianceLeaderUID()	{ return mMyAllianceInfo == null ? 0 : mMyAllianceInfo[3].Long; }

	/// <summary>
	/// The checkMonthlyPaid reply: [result, paid type (Common.PAID_TYPE), gold still chargeable this month].
	/// </summary>
	public JSONArray MonthlyPaidData { get; set; }
	public bool IsPaidTypeAdult				{ get { return MonthlyPaidData != null && MonthlyPaidData[1].Int == (int)Common.PAID_TYPE.OVER_20; } }
	public long PossibleChargeValue			{ get { return MonthlyPaidData == null ? 0 : MonthlyPaidData[2].Long; } }

	/// <summary>
	/// Seconds before its end at which a job may be finished for free: the active VIP level's
	/// FREE_TIME (db_vip "395"), else 0.
	/// </summary>
	public int GetFreeTime()
	{
		if (!IsVIPActive())
			return 0;
		return ScriptManager.sInstance.GetVIP(GetMyVIPLevel())[((int)Common.ABILITY_CODE.FREE_TIME).ToString()].Int;
	}

	public long GetMyGold()					{ return kingdomInfo[(int)Common.KINGDOM_USER_IDX.GOLD].Long; }

	/// <summary>
	/// The level learnt of that research (rows [code, level] of getResearchInfo), 0 when none.
	/// </summary>
	public int GetResearchLevel(int code)
	{
		if (research != null)
			foreach (JSONValue row in research)
				if (row.Array[0].Int == code)
					return row.Array[1].Int;
		return 0;
	}

	/// <summary>
	/// Its prerequisites are learnt: each Pre_N of its level-1 row at level Pre_N_level or more.
	/// </summary>
	public bool CanResearchLearn(int code)
	{
		JSONObject row = ScriptManager.sInstance.GetResearch(code, 1);
		for (int i = 1; i <= 6; i++)
		{
			JSONValue pre = row["Pre_" + i];
			if (pre != null && pre.Int != 0 && GetResearchLevel(pre.Int) < row["Pre_" + i + "_level"].Int)
				return false;
		}
		return true;
	}

	/// <summary>
	/// The shogun's level of a skill: no reply the client keeps carries skill levels, so 0.
	/// </summary>
	public int GetSkillLevel(int code)		{ return 0; }

	/// <summary>
	/// From the kept building rows [positionCode, buildingCode, level], so it holds on the world map too.
	/// </summary>
	public int GetBuildingLevel(Common.BUILDING_CODE code)
	{
		foreach (JSONValue row in kingdomData[2].Array)
			if (row.Array[1].Int == (int)code)
				return row.Array[2].Int;
		return 0;
	}

	#endregion

	#region shogun

	public void SetMyShogunClass(Common.CLASS_CODE classCode)	{ mMyShogunClass = classCode; }
	public Common.CLASS_CODE GetMyShogunClass()	{ return mMyShogunClass; }
	public int GetMyShogunCode()			{ return shogunInfo[0].Int; }
	public int GetMyShogunLevel()			{ return shogunInfo[1].Int; }
	public long GetMyShogunExp()			{ return shogunInfo[2].Long; }
	public void SetShogunCode(int code)		{ shogunInfo[0] = code; }
	public void UpdateShogunExp(int exp)	{ shogunInfo[2] = exp; }

	public void UpdateShogunLevel(int exp, int level, int status, int heroPoint)
	{
		shogunInfo[1] = level;
		shogunInfo[2] = exp;
		shogunInfo[3] = status;
		shogunInfo[4] = heroPoint;
	}

	public void UpdateShogunStamina(int count, int max, long recoveryTime)
	{
		shogunInfo[5] = count;
		shogunInfo[6] = max;
		shogunInfo[7] = recoveryTime;
	}

	#endregion

	#region kingdom

	/// <summary>
	/// The stock of the enterKingdom reply (or the last resource push), less the food the troops
	/// ate since.
	/// </summary>
	public long GetResource(Common.RES_IDX idx)
	{
		long amount = kingdomData[(int)Common.KINGDOM_IDX.KINGDOM_USER].Array[(int)Common.KINGDOM_USER_IDX.RESOURCE].Array[(int)idx].Long;
		if (idx == Common.RES_IDX.FOOD)
			amount = Math.Max(0, amount - mAccumulateConsume);
		return amount;
	}

	/// <summary>
	/// Per hour, of all buildings of that code: the "Reward_value_2" of each one's level.
	/// </summary>
	public long GetTotalProduction(Common.BUILDING_CODE code)
	{
		long total = 0;
		foreach (KingdomGround ground in UIMgrKingdom.Instance.dicGrounds.Values)
			if (ground.BuildingCode == (int)code)
				total += ScriptManager.sInstance.GetBuilding(ground.BuildingCode, ground.BuildingLevel)["Reward_value_2"].Long;
		return total;
	}

	public long GetTotalConsume()			{ return (long)mTotalConsume; }

	/// <summary>
	/// The food eaten counts again from now.
	/// </summary>
	public void InitAccumulateConsume()
	{
		mConsumeFrom = GetDBTimestamp();
		mAccumulateConsume = 0;
	}

	/// <summary>
	/// Food the troops eat per hour: each troop's "Consume" (db_unit_data) times its number.
	/// </summary>
	public void RefreshTotalConsume()
	{
		mTotalConsume = 0;
		foreach (KeyValuePair<int, long> troop in mTroops)
		{
			JSONObject unit = ScriptManager.sInstance.GetUnit(troop.Key);
			if (unit != null)
				mTotalConsume += (float)unit["Consume"].Number * troop.Value;
		}
	}

	public void RefreshAccumulateConsume()
	{
		mAccumulateConsume = (long)(mTotalConsume * (GetDBTimestamp() - mConsumeFrom) / 3600f);
	}

	public void UpdateTroops(JSONArray troops)
	{
		mTroops.Clear();
		mCureTroops.Clear();
		foreach (JSONValue row in troops)
		{
			mTroops[row.Array[0].Int] = row.Array[1].Long;
			mCureTroops[row.Array[0].Int] = row.Array[2].Long;
		}
	}

	/// <summary>
	/// recover: num is the number of that troop being cured, else the number ready.
	/// </summary>
	public void UpdateTroops(int code, int num, bool recover)
	{
		if (recover)
			mCureTroops[code] = num;
		else
			mTroops[code] = num;
	}

	/// <summary>
	/// The troops ready, by troop code.
	/// </summary>
	public Dictionary<int, long> GetTroops()				{ return mTroops; }

	public long GetCureTroopsValue()
	{
		long total = 0;
		foreach (long num in mCureTroops.Values)
			total += num;
		return total;
	}

	public void UpdateTraps(JSONArray traps)				{ mTraps = traps; }

	/// <summary>
	/// The traps owned: rows [trap code, count] (empty before the kingdom's data came).
	/// </summary>
	public JSONArray GetTraps()							{ return mTraps ?? new JSONArray(); }

	/// <summary>
	/// Troops ready by kind: [0] infantry, [1] archers, [2] cavalry, [3] assassins (the code's
	/// hundreds digit: 501001xx infantry ... 501004xx assassins).
	/// </summary>
	public int[] mNumTroops
	{
		get
		{
			int[] num = new int[4];
			foreach (KeyValuePair<int, long> troop in mTroops)
			{
				int kind = troop.Key / 100 % 10 - 1;
				if (kind >= 0 && kind < 4)
					num[kind] += (int)troop.Value;
			}
			return num;
		}
	}
	public void SetSanctuaryInfo(JSONArray sanctuary)		{ }
	public void SetSupportList(JSONArray support)			{ }

	/// <summary>
	/// The amount of the consumable item owned.
	/// </summary>
	public int GetNumConsumables(int code)
	{
		int num = 0;
		JSONArray items = mMyInventory[(int)Common.INVEN_CODE.consumable];
		if (items != null)
			foreach (JSONValue item in items)
				if (item.Array[1].Int == code)
					num += item.Array[2].Int;
		return num;
	}

	/// <summary>
	/// Amount of a material (an equipment) of that grade: rows [id, code, amount, type, grade].
	/// </summary>
	public int GetNumMaterials(int code, int grade)		{ return GetNumItems(Common.INVEN_CODE.material, code, grade); }
	public int GetNumEquipments(int code, int grade)	{ return GetNumItems(Common.INVEN_CODE.equipment, code, grade); }

	int GetNumItems(Common.INVEN_CODE inven, int code, int grade)
	{
		int num = 0;
		JSONArray items = mMyInventory[(int)inven];
		if (items != null)
			foreach (JSONValue item in items)
				if (item.Array[1].Int == code && item.Array[4].Int == grade)
					num += item.Array[2].Int;
		return num;
	}

	#endregion

	#region boosters and buffs

	public int GetBooster(Common.ABILITY_CODE code)
	{
		JSONValue value = boosters[((int)code).ToString()];
		return value == null ? 0 : value.Int;
	}

	/// <summary>
	/// The booster as a factor: +15 (%) gives 1.15, none 1.
	/// </summary>
	public double GetBoosterRate(Common.ABILITY_CODE code)
	{
		return 1d + GetBooster(code) / 100d;
	}

	/// <summary>
	/// The booster as a share: +15 (%) gives 0.15.
	/// </summary>
	public double GetBoosterRate2(Common.ABILITY_CODE code)
	{
		return GetBooster(code) / 100d;
	}

	/// <summary>
	/// The booster as an absolute value (a carry cap, a tax percent).
	/// </summary>
	public double GetBoosterRate3(Common.ABILITY_CODE code)
	{
		return GetBooster(code);
	}

	/// <summary>
	/// A duration after the speed-up booster of that ability: +X% speed takes it to 100/(100+X).
	/// </summary>
	public int ApplyBooster(int seconds, Common.ABILITY_CODE code)
	{
		return (int)(seconds * (1f - ApplyTroopBooster(code)));
	}

	/// <summary>
	/// The part of a duration the speed-up booster takes off: X/(100+X) for +X%.
	/// </summary>
	public float ApplyTroopBooster(Common.ABILITY_CODE code)
	{
		int booster = GetBooster(code);
		return booster / (100f + booster);
	}

	/// <summary>
	/// Seconds left on the live buff of that ability (the latest end time among its buffs), 0 when
	/// there is none or no buff list.
	/// </summary>
	public int GetBuff(Common.ABILITY_CODE code)
	{
		long left = 0;
		if (mBuffList != null)
			foreach (JSONValue buff in mBuffList)
				if (buff.Array[1].Int == (int)code)
					left = Math.Max(left, buff.Array[5].Long - GetDBTimestamp());
		return (int)left;
	}

	#endregion

	#region chat

	/// <summary>
	/// Keeps the message in its room's log and returns it. timestamp is the server time it was
	/// sent at.
	/// </summary>
	public Common.CHAT_LOG_DATA AddChatLog(string roomID, string name, int shogunCode, string chat, Common.CHAT_TYPE chatType, string allianceTag, string originChat, long kingdomID, long timestamp, int chatID)
	{
		Common.CHAT_LOG_DATA data = new Common.CHAT_LOG_DATA();
		data.roomID = roomID;
		data.name = name;
		data.chat = chat;
		data.shogunCode = shogunCode;
		data.chatType = chatType;
		data.lang = string.Empty;
		data.originChat = originChat;
		data.kingdomID = kingdomID;
		data.diffTime = GetDBTimestamp() - timestamp;
		data.chatID = chatID;

		if (!mChatLogs.ContainsKey(roomID))
			mChatLogs[roomID] = new List<Common.CHAT_LOG_DATA>();
		mChatLogs[roomID].Add(data);
		return data;
	}

	/// <summary>
	/// The kept messages of the rooms whose id starts with that prefix ("e#", "a#", ...).
	/// </summary>
	public List<Common.CHAT_LOG_DATA> GetChatLogs(string prefix)
	{
		List<Common.CHAT_LOG_DATA> lines = new List<Common.CHAT_LOG_DATA>();
		foreach (KeyValuePair<string, List<Common.CHAT_LOG_DATA>> room in mChatLogs)
			if (room.Key.StartsWith(prefix))
				lines.AddRange(room.Value);
		return lines;
	}

	public void ClearChatLog()
	{
		mChatLogs.Clear();
	}

	/// <summary>
	/// The new alliance's room starts with an empty log.
	/// </summary>
	public void AddChatLogListAllianceJoin()
	{
		mChatLogs["a#" + GetMyAllianceID()] = new List<Common.CHAT_LOG_DATA>();
	}

	public bool IsBlockUser(string name)
	{
		return mBlockUsers.Contains(name);
	}

	/// <summary>
	/// Asks the server for the names the player blocked; the reply is [result, [name, ...]].
	/// </summary>
	public void UpdateBlockUserList()
	{
		Network.sNetwork.SendQuiet("getBlockUserList", new JSONObject(), (JSONArray json) => {
			if (json[0].Int != 0)
				return;
			mBlockUsers.Clear();
			foreach (JSONValue name in json[1].Array)
				mBlockUsers.Add(name.Str);
		});
	}

	#endregion
}
