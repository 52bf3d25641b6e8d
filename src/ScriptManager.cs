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
	public JSONObject GetResearch(int code, int level)			{ return Row("db_research", code, level); }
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

	/// <summary>
	/// All items, keyed by item code.
	/// </summary>
	public JSONObject GetItems()								{ return Table("db_item"); }

	/// <summary>
	/// All gold packages, keyed by product id.
	/// </summary>
	public JSONObject GetGoldPackages()							{ return Table("db_gold_package"); }

	/// <summary>
	/// The icon number of a building level (build_level_Struct "Struct").
	/// </summary>
	public int GetBuildStruct(int level)						{ return Row("build_level_Struct", level)["Struct"].Int; }

	/// <summary>
	/// The commander experience a level starts at (db_shogun "Exp").
	/// </summary>
	public int GetShogunExp(int level)							{ return Row("db_shogun", level)["Exp"].Int; }

	/// <summary>
	/// The items that speed up a job (Ability_1 = job speed-up), the longest first: each covers
	/// Value_1 seconds for Cost gold.
	/// </summary>
	const int JOB_SPEED_UP = 10;	// the ability of the items ITEM_FOR_USE lists for a job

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
