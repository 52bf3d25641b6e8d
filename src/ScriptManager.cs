using UnityEngine;
using System.Collections.Generic;
using Boomlagoon.JSON;

/// <summary>
/// The game tables (Common.scriptFiles), each read through Common.ReadScriptFile the first time it
/// is needed. A table is a JSON object keyed by code; a table with levels holds an object keyed by
/// level under each code. A getter gives null for a row that is not there.
/// </summary>
public class ScriptManager : MonoBehaviour
{
	public static ScriptManager sInstance;

	Dictionary<string, JSONObject> mTables = new Dictionary<string, JSONObject>();

	void Awake()
	{
		sInstance = this;
	}

	JSONObject Table(string name)
	{
		JSONObject table;
		if (!mTables.TryGetValue(name, out table))
		{
			table = JSONObject.Parse(Common.ReadScriptFile(name));
			mTables[name] = table;
		}
		return table;
	}

	JSONObject Row(string table, object key)
	{
		return Obj(Table(table)[key.ToString()]);
	}

	JSONObject Row(string table, int code, int level)
	{
		JSONObject levels = Row(table, code);
		return levels == null ? null : Obj(levels[level.ToString()]);
	}

	static JSONObject Obj(JSONValue row)
	{
		return row == null ? null : row.Obj;
	}

	public JSONObject GetUnit(int code)							{ return Row("db_unit_data", code); }
	public UnitData GetUnitData(int code)						{ return new UnitData(code); }
	public JSONObject GetResearch(int code, int level)			{ return Row("db_research", code, level); }

	/// <summary>
	/// The level-1 row of each research (with its Code, Level, tree place LocR/LocC), by code.
	/// </summary>
	public JSONObject GetResearches()
	{
		JSONObject all = new JSONObject();
		foreach (KeyValuePair<string, JSONValue> research in Table("db_research"))
			all.Add(research.Key, research.Value.Obj["1"]);
		return all;
	}

	/// <summary>
	/// Tables built from the others: "researchRoot" = GetResearches (the research tree).
	/// </summary>
	public JSONObject mData
	{
		get
		{
			JSONObject data = new JSONObject();
			data.Add("researchRoot", GetResearches());
			return data;
		}
	}

	public JSONObject GetBuilding(int code, int level)			{ return Row("db_building_data", code, level); }
	public JSONObject GetEquipment(int code, int level)			{ return Row("db_equipment", code, level); }
	public JSONObject GetSkillData(int code, int level)			{ return Row("db_skill", code, level); }
	public JSONObject GetTitle(int code)						{ return Row("db_titles", code); }
	public JSONObject GetAbility(int code)						{ return Row("db_ability", code); }
	public JSONObject GetItem(int code)							{ return Row("db_item", code); }
	public JSONObject GetRoyalBook(int level)					{ return Row("db_royalbook", level); }
	public JSONObject GetShogunAbil(int shogunCode)				{ return Row("db_shogun_abil", shogunCode); }
	public JSONObject GetSanctuary(string code)					{ return Row("db_sanctuary", code); }
	public JSONObject GetVIP(int level)							{ return Row("db_vip", level); }
	public JSONObject GetNormalQuest(int id)					{ return Row("db_quest_normal", id); }
	public JSONObject GetQuest(int code)						{ return Row("db_quest", code); }
	public JSONObject GetBingoQuest(int code)					{ return Row("db_bingo_quest", code); }
	public JSONObject GetMaterial(int code)						{ return Row("db_material", code); }
	public JSONObject GetResource(int tileType)					{ return Row("db_resource", tileType); }	// capacity by level
	public JSONObject GetEventItemTrade(int eventCode, int step)	{ return Row("db_event_item_trade", eventCode, step); }
	public JSONObject GetOrb(int code, int level)				{ return Row("db_orb", code, level); }
	public JSONObject GetSeries(string key)						{ return Row("db_series", key); }
	public JSONObject GetSeriesList()							{ return Table("db_series"); }
	// Event tables by kind (1, 2, 5, 6, 7; 4 = tower): _1 point tiers 1..5, _2 ranks 1..10.
	public JSONObject GetEventReward11(int tier)				{ return Row("db_event_reward_1_1", tier); }
	public JSONObject GetEventReward21(int tier)				{ return Row("db_event_reward_2_1", tier); }
	public JSONObject GetEventReward51(int tier)				{ return Row("db_event_reward_5_1", tier); }
	public JSONObject GetEventReward61(int tier)				{ return Row("db_event_reward_6_1", tier); }
	public JSONObject GetEventReward71(int tier)				{ return Row("db_event_reward_7_1", tier); }
	public JSONObject GetEventReward12(int rank)				{ return Row("db_event_reward_1_2", rank); }
	public JSONObject GetEventReward22(int rank)				{ return Row("db_event_reward_2_2", rank); }
	public JSONObject GetEventReward52(int rank)				{ return Row("db_event_reward_5_2", rank); }
	public JSONObject GetEventReward62(int rank)				{ return Row("db_event_reward_6_2", rank); }
	public JSONObject GetEventReward72(int rank)				{ return Row("db_event_reward_7_2", rank); }
	public JSONObject GetEventReward42(int level, int rank)		{ return Row("db_event_reward_4_2", level, rank); }
	// Point rules of an event kind: ability id -> {Count, Point}.
	public JSONObject GetEventPoint1()							{ return Table("db_event_point_1"); }
	public JSONObject GetEventPoint2()							{ return Table("db_event_point_2"); }
	public JSONObject GetEventPoint3()							{ return Table("db_event_point_3"); }
	public JSONObject GetEventPoint4()							{ return Table("db_event_point_4"); }
	public JSONObject GetEventPoint5()							{ return Table("db_event_point_5"); }
	public JSONObject GetEventPoint6()							{ return Table("db_event_point_6"); }
	public JSONObject GetEventPoint7()							{ return Table("db_event_point_7"); }

	/// <summary>
	/// Every equipment grade row (Code, Series, Part, ...), keyed "code_grade".
	/// </summary>
	public JSONObject GetEquipments()
	{
		JSONObject rows = new JSONObject();
		foreach (KeyValuePair<string, JSONValue> code in Table("db_equipment"))
			foreach (KeyValuePair<string, JSONValue> grade in code.Value.Obj)
				rows.Add(code.Key + "_" + grade.Key, grade.Value);
		return rows;
	}

	/// <summary>
	/// The material of a weekly event (db_material "EventKey"), or null.
	/// </summary>
	public JSONObject GetEventMaterial(int eventKey)
	{
		foreach (KeyValuePair<string, JSONValue> row in Table("db_material"))
			if (row.Value.Obj["EventKey"].Int == eventKey)
				return row.Value.Obj;
		return null;
	}

	/// <summary>
	/// All items, keyed by item code.
	/// </summary>
	public JSONObject GetItems()								{ return Table("db_item"); }

	/// <summary>
	/// All gold packages, keyed by product id.
	/// </summary>
	public JSONObject GetGoldPackages()							{ return Table("db_gold_package"); }

	public JSONObject GetAllianceShop(int itemCode)				{ return Row("db_alliance_shop", itemCode); }
	public JSONObject GetAllianceShops()						{ return Table("db_alliance_shop"); }

	/// <summary>
	/// The VIP points for logging in on that day in a row (db_vip_login "Point"); days past the table give its last day's.
	/// </summary>
	public int GetVIPLoginPoint(int day)
	{
		JSONObject table = Table("db_vip_login");
		for (; day > 0; --day)
			if (table[day.ToString()] != null)
				return table[day.ToString()].Obj["Point"].Int;
		return 0;
	}

	/// <summary>
	/// The highest alliance level (db_alliance_level) whose "Power" and "Member" an alliance of that power and
	/// number of members reaches (1 at least).
	/// </summary>
	public int GetAllianceLevel(long power, long members)
	{
		return HighestLevel("db_alliance_level", row => power >= row["Power"].Long && members >= row["Member"].Long);
	}

	/// <summary>
	/// The highest alliance gift level (db_alliance_gift) whose "Exp" that gift experience reaches (1 at least).
	/// </summary>
	public int GetAllianceGiftLevel(long exp)
	{
		return HighestLevel("db_alliance_gift", row => exp >= row["Exp"].Long);
	}

	/// <summary>
	/// The highest level (row key) of a table keyed by level whose row is reached, 1 at least.
	/// </summary>
	int HighestLevel(string table, System.Func<JSONObject, bool> reached)
	{
		int level = 1;
		foreach (KeyValuePair<string, JSONValue> row in Table(table))
			if (reached(row.Value.Obj))
				level = System.Math.Max(level, int.Parse(row.Key));
		return level;
	}

	/// <summary>
	/// The codes of the materials gathering can find in that group (db_material "Collect").
	/// </summary>
	public JSONArray GetCollectableMaterialsID(int group)
	{
		JSONArray codes = new JSONArray();
		foreach (KeyValuePair<string, JSONValue> row in Table("db_material"))
			if (row.Value.Obj["Collect"].Int == group)
				codes.Add(int.Parse(row.Key));
		return codes;
	}

	/// <summary>
	/// The icon number of a building level (build_level_Struct "Struct").
	/// </summary>
	public int GetBuildStruct(int level)						{ return Row("build_level_Struct", level)["Struct"].Int; }

	/// <summary>
	/// The commander experience a level starts at (db_shogun "Exp").
	/// </summary>
	public int GetShogunExp(int level)							{ return Row("db_shogun", level)["Exp"].Int; }

	const int JOB_SPEED_UP = 10;	// the ability of the items ITEM_FOR_USE lists for a job

	/// <summary>
	/// The items that speed up a job (Ability_1 = job speed-up), the longest first: each covers
	/// Value_1 seconds for Cost gold.
	/// </summary>
	public List<KeyValuePair<string, JSONValue>> GetJitanItemDescList()
	{
		List<KeyValuePair<string, JSONValue>> list = new List<KeyValuePair<string, JSONValue>>();
		foreach (KeyValuePair<string, JSONValue> item in GetItems())
			if (item.Value.Obj["Ability_1"].Int == JOB_SPEED_UP)
				list.Add(item);
		list.Sort((a, b) => b.Value.Obj["Value_1"].Int.CompareTo(a.Value.Obj["Value_1"].Int));
		return list;
	}
}
