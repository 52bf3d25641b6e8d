/*
 * Builds a scrolling scout report of troops from a JSON array by filling a UITable with cloned
 * prefab rows. SetData reads two lists from the data. Index 1 holds flat [unitCode, count] pairs
 * and gets one total header, one row per unit and a spacer. Index 2 holds troop groups that are
 * sorted by direction code. Each direction gets a total header from AddHead1, and each group gets
 * a title from AddHead2 and unit rows from AddItem. Counts show exactly or approximately depending
 * on the player's scout ability or booster state.
 */
using Boomlagoon.JSON;
using System.Collections.Generic;
using UnityEngine;
using System;

public class UIPopUpScoutTroops : UIPopUpRoot
{
	/// <summary>
	/// Stores the array given to SetData; index 1 is the flat troop list and index 2 the list of
	/// troop groups.
	/// </summary>
	private JSONArray mData;

	/// <summary>
	/// goHead1 is cloned for total headers, goHead2 for group titles, goItem1 for each unit row and
	/// goMargin for the spacer after the flat list.
	/// </summary>
	public GameObject goHead1, goHead2, goItem1, goItem2, goItem3,goMargin;

	public GameObject goPanelTroopInBattleReport;

	public GameObject lblNone;

	// Use this for initialization
	void Start()
	{
		// Builds the list at start only when a JSONArray arrived as mParam3; otherwise a caller
		// must call SetData.
		if (mParam3 != null)
		{
			SetData(mParam3);
		}
	}

	public void SetData(JSONArray data)
	{
		mData = data;

        Debug.Log(data);

        // The table is found by its child path, so renaming sprFrame, Scroll View or Table in the
        // prefab breaks this lookup.
        UITable tbl = Common.FindChildObject(gameObject, "sprFrame", "Scroll View", "Table").GetComponent<UITable>();


		// Either list may be null, and each is checked before use; jsonTroops is also passed on to
		// the direction lookup and the group titles.
		JSONArray jsonTroops = mData[1].Array;
		JSONArray afTroops = mData[2].Array;

		if (jsonTroops != null && jsonTroops.Length > 0)
		{
			// The "none" label is hidden as soon as either list has entries; when both are null or
			// empty it is left as it was.
			lblNone.SetActive(false);

			// 총 합
			int totalNum = 0;
			// Sums the second element of every pair, for example [[101,5],[102,3]] gives 8;
			// nothing is shown for this list when the sum is 0.
			for(int i = 0; i < jsonTroops.Length; i++)
			{
				totalNum += jsonTroops[i].Array[1].Int;
			}

			if (totalNum > 0)
			{
				// 총합 표시
				GameObject goHead = GameObject.Instantiate(goHead1);
				goHead.transform.SetParent(tbl.transform,false);
				// Both anchors target the popup itself; insets of 20 and -20 keep headers 20 units
				// in from each side, while unit rows below use 0 for full width.
				goHead.GetComponent<UIWidget>().leftAnchor.target = gameObject.transform;
				goHead.GetComponent<UIWidget>().rightAnchor.target = gameObject.transform;
				goHead.GetComponent<UIWidget>().leftAnchor.absolute = 20;
				goHead.GetComponent<UIWidget>().rightAnchor.absolute = -20;
				
				UILabel lblName = Common.FindChildObject(goHead,"lblName").GetComponent<UILabel>();
				lblName.text = Localization.Get("292")+" ["+Localization.Get("585")+"]";
				
				UILabel lblValue = Common.FindChildObject(goHead,"lblValue").GetComponent<UILabel>();
				// A nonzero booster value for WT_29 shows the comma-separated exact count;
				// otherwise Common.GetAboutTroop formats the count.
				if (GameData.sGameData.GetBooster(Common.ABILITY_CODE.WT_29) != 0)
				{
					lblValue.text = Common.ConvertCommaNumber(totalNum);
				}
				else
				{
					lblValue.text = Common.GetAboutTroop(totalNum);
				}


				// 병사 리스트 표시
				for (int i = 0; i < jsonTroops.Length; i++)
				{
					JSONArray item = jsonTroops[i].Array;
					// Units with a count of 0 get no row.
					if (item[1].Int == 0)
					continue;
					
					GameObject go = GameObject.Instantiate(goItem1);
					UILabel lblItemName = Common.FindChildObject(go,"lblName").GetComponent<UILabel>();
					UILabel lblItemValue = Common.FindChildObject(go,"lblValue0").GetComponent<UILabel>();
					
					// The unit code is looked up in the unit table, and its Name_code is localized
					// for the row label.
					JSONObject jUnitDB = ScriptManager.sInstance.GetUnit(item[0].Int);
					lblItemName.text = Localization.Get(jUnitDB["Name_code"].Str);
					
					if (GameData.sGameData.GetBooster(Common.ABILITY_CODE.WT_29) != 0)
					{
						lblItemValue.text = Common.ConvertCommaNumber(item[1].Int);
					}
					else
					{
						lblItemValue.text = Common.GetAboutTroop(item[1].Int);
					}
					
					go.transform.SetParent(tbl.transform,false);
					go.GetComponent<UIWidget>().leftAnchor.target = gameObject.transform;
					go.GetComponent<UIWidget>().rightAnchor.target = gameObject.transform;
					go.GetComponent<UIWidget>().leftAnchor.absolute = 0;
					go.GetComponent<UIWidget>().rightAnchor.absolute = 0;
				}


				//여백처리
				GameObject goMarginS = GameObject.Instantiate(goMargin);
				// The spacer separates the flat list from the direction sections that follow.
				goMarginS.transform.SetParent(tbl.transform,false);
				goMarginS.GetComponent<UIWidget>().leftAnchor.target = gameObject.transform;
				goMarginS.GetComponent<UIWidget>().rightAnchor.target = gameObject.transform;
				goMarginS.GetComponent<UIWidget>().leftAnchor.absolute = 20;
				goMarginS.GetComponent<UIWidget>().rightAnchor.absolute = -20;
			}

		}

		if (afTroops != null && afTroops.Length > 0)
		{
			lblNone.SetActive(false);

			Dictionary<Common.DIRECTION_CODE, List<JSONArray>> afTroopsDict = new Dictionary<Common.DIRECTION_CODE, List<JSONArray>>();

			// Groups are split per direction by their element 4; the CENTER list stays empty
			// whenever jsonTroops is non-null.
			List<JSONArray> afTroopsListCenter = GetTroopsListForDir(afTroops, Common.DIRECTION_CODE.CENTER,jsonTroops);
			List<JSONArray> afTroopsListSouth = GetTroopsListForDir(afTroops, Common.DIRECTION_CODE.SOUTH,jsonTroops);
			List<JSONArray> afTroopsListNorth = GetTroopsListForDir(afTroops, Common.DIRECTION_CODE.NORTH,jsonTroops);
			List<JSONArray> afTroopsListWest = GetTroopsListForDir(afTroops, Common.DIRECTION_CODE.WEST,jsonTroops);
			List<JSONArray> afTroopsListEast = GetTroopsListForDir(afTroops, Common.DIRECTION_CODE.EAST,jsonTroops);

			afTroopsDict.Add(Common.DIRECTION_CODE.CENTER, afTroopsListCenter);
			afTroopsDict.Add(Common.DIRECTION_CODE.SOUTH, afTroopsListSouth);
			afTroopsDict.Add(Common.DIRECTION_CODE.NORTH, afTroopsListNorth);
			afTroopsDict.Add(Common.DIRECTION_CODE.WEST, afTroopsListWest);
			afTroopsDict.Add(Common.DIRECTION_CODE.EAST, afTroopsListEast);

			// Every direction gets a header, even with an empty list, in which case its total is
			// 0.
			foreach (Common.DIRECTION_CODE key in afTroopsDict.Keys)
			{
				int numTotal = GetNumTotal(afTroopsDict[key]);
				AddHead1(tbl, key, numTotal);

				foreach (JSONArray item in afTroopsDict[key])
				{
					// Empty group arrays are skipped; otherwise element 1 is the group's name
					// string and element 3 its [unitCode, count] pairs.
					if (0 < item.Length)
					{
						AddHead2(tbl, jsonTroops, item[1].Str);
						AddItem(tbl, item[3].Array);
					}
				}
			}
		}
	}

	/// <summary>
	/// Collects the groups whose element 4 equals the direction code, keeping their input order.
	/// </summary>
	private List<JSONArray> GetTroopsListForDir(JSONArray afTroops, Common.DIRECTION_CODE dirCode, JSONArray troopsInfo)
	{
		List<JSONArray> afTroopsList = new List<JSONArray>();

		// Returns an empty list for CENTER when troopsInfo is present, so no groups are shown
		// under the center header in that case.
		if (dirCode == Common.DIRECTION_CODE.CENTER && troopsInfo != null)
		{
			return afTroopsList;
		}
		
		for (int i = 0; i < afTroops.Length; i++)
		{
			JSONArray troops = afTroops[i].Array;
			int dir = troops[4].Int;

			if (dir == (int)dirCode)
			{
				afTroopsList.Add(troops);
			}
			
		}
		return afTroopsList;
	}

	/// <summary>
	/// Adds the counts of all pairs in element 3 of each group, for example two groups with [[1,4]]
	/// and [[2,6],[3,1]] give 11.
	/// </summary>
	private int GetNumTotal(List<JSONArray> troopsList)
	{
		int numTotal = 0;
		
		foreach (JSONArray item in troopsList)
		{
			JSONArray troops = item[3].Array;
			for(int i = 0; i < troops.Length; i++)
			{
				numTotal += troops[i].Array[1].Int;
			}
		}

		return numTotal;
	}

	/// <summary>
	/// Appends a total header inset by 20 units, with a localized name chosen by direction.
	/// </summary>
	private void AddHead1(UITable tbl, Common.DIRECTION_CODE key, int numTotal)
	{
		GameObject goHead = GameObject.Instantiate(goHead1);
		goHead.transform.SetParent(tbl.transform, false);
		goHead.GetComponent<UIWidget>().leftAnchor.target = gameObject.transform;
		goHead.GetComponent<UIWidget>().rightAnchor.target = gameObject.transform;
		goHead.GetComponent<UIWidget>().leftAnchor.absolute = 20;
		goHead.GetComponent<UIWidget>().rightAnchor.absolute = -20;

		string name = string.Empty;
		// A direction not listed in the switch leaves the name empty.
		switch (key)
		{
			case Common.DIRECTION_CODE.CENTER:
				name = Localization.Get("292");
				break;
			case Common.DIRECTION_CODE.EAST:
				name = Localization.Get("551");
				break;
			case Common.DIRECTION_CODE.WEST:
				name = Localization.Get("552");
				break;
			case Common.DIRECTION_CODE.SOUTH:
				name = Localization.Get("553");
				break;
			case Common.DIRECTION_CODE.NORTH:
				name = Localization.Get("554");
				break;
		}
		
		UILabel lblName = Common.FindChildObject(goHead, "lblName").GetComponent<UILabel>();
		lblName.text = name;
		
		UILabel lblValue = Common.FindChildObject(goHead, "lblValue").GetComponent<UILabel>();
		// The exact count is shown only when mMaxScoutAbilityCode is at least the WT_24 value;
		// AddItem uses the same test.
		if (GameData.sGameData.mMaxScoutAbilityCode >= (int)Common.ABILITY_CODE.WT_24)
		{
			lblValue.text = Common.ConvertCommaNumber(numTotal);
		}
		else
		{
			lblValue.text = Common.GetAboutTroop(numTotal);
		}
	}

	/// <summary>
	/// Appends a group title whose text comes from one of two localized templates, each filled with
	/// the group name.
	/// </summary>
	private void AddHead2(UITable tbl, JSONArray troopsInfo, string afName)
	{
		GameObject goHead = GameObject.Instantiate(goHead2);
		goHead.transform.SetParent(tbl.transform,false);
		goHead.GetComponent<UIWidget>().leftAnchor.target = gameObject.transform;
		goHead.GetComponent<UIWidget>().rightAnchor.target = gameObject.transform;
		goHead.GetComponent<UIWidget>().leftAnchor.absolute = 20;
		goHead.GetComponent<UIWidget>().rightAnchor.absolute = -20;
		
		UILocalize lbl = Common.FindChildObject(goHead,"lblName").GetComponent<UILocalize>();
		// UILocalize is disabled first so that it does not replace the text set below with its own
		// localized key.
		lbl.enabled = false;
		UILabel lblName = Common.FindChildObject(goHead,"lblName").GetComponent<UILabel>();

		// A null troopsInfo selects template "3708"; otherwise "2005" is used.
		if (troopsInfo == null)
		{
			lblName.text = Common.ConvertLocal("3708", afName);
		}
		else
		{
			lblName.text = Common.ConvertLocal("2005", afName);
		}
	}

	/// <summary>
	/// Appends one full-width row per unit with a nonzero count, labelled with the unit's localized
	/// name.
	/// </summary>
	private void AddItem(UITable tbl, JSONArray troops)
	{
		for (int i = 0; i < troops.Length; i++)
		{
			JSONArray item = troops[i].Array;
			if (item[1].Int == 0)
				continue;
			
			GameObject go = GameObject.Instantiate(goItem1);
			UILabel lblItemName = Common.FindChildObject(go, "lblName").GetComponent<UILabel>();
			UILabel lblItemValue = Common.FindChildObject(go, "lblValue0").GetComponent<UILabel>();
			
			JSONObject jUnitDB = ScriptManager.sInstance.GetUnit(item[0].Int);
			lblItemName.text = Localization.Get(jUnitDB["Name_code"].Str);
			
			if (GameData.sGameData.mMaxScoutAbilityCode >= (int)Common.ABILITY_CODE.WT_24)
			{
				lblItemValue.text = Common.ConvertCommaNumber(item[1].Int);
			}
			else
			{
				lblItemValue.text = Common.GetAboutTroop(item[1].Int);
			}
			
			go.transform.SetParent(tbl.transform,false);
			go.GetComponent<UIWidget>().leftAnchor.target = gameObject.transform;
			go.GetComponent<UIWidget>().rightAnchor.target = gameObject.transform;
			go.GetComponent<UIWidget>().leftAnchor.absolute = 0;
			go.GetComponent<UIWidget>().rightAnchor.absolute = 0;
		}
	}
}
