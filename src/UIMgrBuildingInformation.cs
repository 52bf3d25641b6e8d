/*
 * Fills an information panel with a table of per-level values for a building, a class-based book,
 * a research item or a skill, reading every row from ScriptManager lookups. Each public Set method
 * follows the same path: set the title and description, clear the old header and value rows, and
 * count the ability columns to size them. It then creates one header label per column from the
 * level-1 row, and builds one row per level with a value label for each column. The current level
 * is drawn in yellow. The method only marks the layout dirty, and LateUpdate repositions both
 * tables once.
 */
using System;

using UnityEngine;
using Boomlagoon.JSON;

public class UIMgrBuildingInformation : MonoBehaviour
{
	/// <summary>
	/// Ability or building code from the last Set call. SetRoyalBookData does not change it, so it
	/// keeps the previous value there.
	/// </summary>
	protected int mCode;
	/// <summary>
	/// The level that gets the highlight colour; rows whose index equals it are drawn yellow.
	/// </summary>
	protected int mLevel;
	
	public GameObject goLblValue;
	public GameObject goLblValueHead;
	public GameObject goItemInformation;
	public UITable tblValue;
	public UITable tblHead;

	/// <summary>
	/// Set by each Set method after rows are added, and cleared by LateUpdate after it repositions
	/// the tables.
	/// </summary>
	bool isDirty;

	void	Start ()
	{
	}

	/// <summary>
	/// Repositioning is deferred to here so both tables lay out all rows created in the frame in
	/// one pass, instead of on every instantiation.
	/// </summary>
	void LateUpdate()
	{
		if(isDirty)
		{
			tblValue.Reposition();
			tblHead.Reposition();
			isDirty = false;
		}
	}

	/// <summary>
	/// Builds the table for a building. Header columns come from the level-1 building row, and the
	/// value rows cover levels 1 to 30. Slots 1 to 15 are read through the
	/// Reward_code_/Reward_value_ fields, and the same fixed set of codes is skipped in all three
	/// loops, so the headers and values stay aligned.
	/// </summary>
	public void	SetBuildingData(int code, int level)
	{
		mCode = code;
		mLevel = level;

		// Set for the resource-producing cases below; it later adds the per-hour suffix to the
		// second column's header.
		bool isMineBuilding = false;

		UILocalize labelTitle = Common.FindChildObject(gameObject, new string[]{"sprTitle", "labelTitle"}).GetComponent<UILocalize>();

		// Picks a localization key for the title by building code. PRESET and any code not listed
		// leave the title key unchanged.
		switch((Common.BUILDING_CODE)mCode)
		{
			case Common.BUILDING_CODE.TREASURE_HOUSE:	labelTitle.SetKey("3460"); break;
			case Common.BUILDING_CODE.ACADEMY:			labelTitle.SetKey("3451"); break;
			case Common.BUILDING_CODE.ARMORY:			labelTitle.SetKey("3453"); break;
			case Common.BUILDING_CODE.BANK:				labelTitle.SetKey("3461"); break;
			case Common.BUILDING_CODE.BARRACK_INFANTRY:	labelTitle.SetKey("3446"); break;
			case Common.BUILDING_CODE.BARRACK_ARCHERY:	labelTitle.SetKey("3447"); break;
			case Common.BUILDING_CODE.BARRACK_CAVALRY:	labelTitle.SetKey("3448"); break;
			case Common.BUILDING_CODE.BARRACK_ASSASSIN:	labelTitle.SetKey("3449"); break;
			case Common.BUILDING_CODE.CASTLE:			labelTitle.SetKey("3441"); break;
			case Common.BUILDING_CODE.FARM:				labelTitle.SetKey("3454"); isMineBuilding = true; break;
			case Common.BUILDING_CODE.WELL:				labelTitle.SetKey("3455"); isMineBuilding = true; break;
			case Common.BUILDING_CODE.LUMBERCAMP:		labelTitle.SetKey("3456"); isMineBuilding = true; break;
			case Common.BUILDING_CODE.QUARRY:			labelTitle.SetKey("3457"); isMineBuilding = true; break;
			case Common.BUILDING_CODE.IRONMINE:			labelTitle.SetKey("3458"); isMineBuilding = true; break;
			case Common.BUILDING_CODE.SILVERMINE:		labelTitle.SetKey("3459"); isMineBuilding = true; break;
			case Common.BUILDING_CODE.GOLDMINE:			labelTitle.SetKey("3464"); break;
			case Common.BUILDING_CODE.WORKSHOP:			labelTitle.SetKey("3450"); break;
			case Common.BUILDING_CODE.HALLOFWAR:		labelTitle.SetKey("3462"); break;
			case Common.BUILDING_CODE.MARKET:			labelTitle.SetKey("3445"); break;
			case Common.BUILDING_CODE.STORAGE:			labelTitle.SetKey("3463"); break;
			case Common.BUILDING_CODE.WALL:				labelTitle.SetKey("3452"); break;
			case Common.BUILDING_CODE.LOCK_GROUND1:	
			case Common.BUILDING_CODE.LOCK_GROUND2:	
			case Common.BUILDING_CODE.LOCK_GROUND3:	labelTitle.SetKey("471"); break;
			case Common.BUILDING_CODE.WATCHTOWER:			labelTitle.SetKey("3443"); break;
			case Common.BUILDING_CODE.HOSPITAL:			labelTitle.SetKey("4153"); break;
			case Common.BUILDING_CODE.PRESET:			
				break;
		}

		// --------------------------------------------------
		NGUITools.DestroyChildren(tblValue.transform);
		// Keeps the child named "labelLevl" so the level column header survives, and removes only
		// the ability headers from the previous call.
		int i;
		for(i = 0; i < tblHead.gameObject.transform.childCount; i++)
		{
			GameObject go = tblHead.gameObject.transform.GetChild(i).gameObject;
			if(go.name != "labelLevl")
				DestroyObject(go);
		}

		int count = 0;
		int maxWidth = 0;

		// Level-1 data supplies the description and the set of ability columns used as headers.
		JSONObject bdata = ScriptManager.sInstance.GetBuilding(mCode, 1);

		UILabel lblDesc = Common.FindChildObject(gameObject, "lblDesc").GetComponent<UILabel>();
		if(lblDesc != null)
		{
			lblDesc.text = Localization.Get(bdata["Desc_code"].Str);
		}

		count = 0;
		// BuildingTable
		int code_ability;
		// First pass only counts the visible columns, to compute the shared label width. The skip
		// list must match the one in the header and value loops.
		for(i = 1; i <= 15; i++)
		{
			code_ability = bdata["Reward_code_" + i].Int;
			switch(code_ability)
			{
			case 0:
			case 129:
			case 404:
			case 407:
			case 410:
			case 413:
			case 405:
			case 408:
			case 411:
			case 414: continue;
			}
			count++;
		}
		// Capped at 5, so width never drops below 940/5 = 188. For example, 3 visible columns give
		// 940/3 = 313 by integer division.
		if(count > 5)
			count = 5;
		maxWidth = 940 / count;

		// -----------------------
		for(i = 1; i <= 15; i++)
		{
			code_ability = bdata["Reward_code_" + i].Int;
			switch(code_ability)
			{
			case 0:
			case 129:
			case 404:
			case 407:
			case 410:
			case 413:
			case 405:
			case 408:
			case 411:
			case 414: continue;
			}

			JSONObject adata = ScriptManager.sInstance.GetAbility(code_ability);

			GameObject go = Instantiate(goLblValueHead);
			// Ability 385 uses a fixed localization key for its header instead of the ability's
			// Name_code.
			if(code_ability == 385)
				go.GetComponent<UILocalize>().SetKey("2439");
			else
			{
				go.GetComponent<UILocalize>().SetKey(adata["Name_code"].Str);
				// For flagged buildings, the second slot's header gets "/hr" appended. UILocalize
				// is disabled first so it does not replace the edited label text with the plain
				// localized string.
				if(isMineBuilding && i == 2)
				{
					go.GetComponent<UILocalize>().enabled = false;
					go.GetComponent<UILabel>().text = go.GetComponent<UILabel>().text + "/hr";
				}
			}

			// For this building code, column widths are fixed instead of derived from count: the
			// second slot is 564 wide (three times 188), and the others are 188. The same rule is
			// repeated for the value labels, so the columns line up.
			if(mCode == 40100113) // 식민지 무기고 : 업적 보상
			{
				if(i == 2)
					go.GetComponent<UILabel>().width = 564;
				else
					go.GetComponent<UILabel>().width = 188;
			}
			else
				go.GetComponent<UILabel>().width = maxWidth;
			// The false argument keeps the prefab's local transform values under the new parent
			// instead of preserving its world position.
			go.transform.SetParent(tblHead.gameObject.transform, false);
		}
		// --------------------------

		// ****************** Table
		for(i = 1; i <= 30; i++) // Level : 30
		{
			// Each level's row can carry its own codes and values, but the columns shown were
			// fixed from level 1. So a row lines up only if its non-skipped slots match those of
			// level 1.
			JSONObject bldata = ScriptManager.sInstance.GetBuilding(mCode, i);
			string text = string.Empty;
			int abilityCode = 0;
			float val = 0;

			GameObject itemInformation = Instantiate(goItemInformation);
			// Anchoring both sides to this panel with zero offset stretches each row to the
			// panel's width.
			itemInformation.GetComponent<UIWidget>().leftAnchor.target = this.gameObject.transform;
			itemInformation.GetComponent<UIWidget>().leftAnchor.absolute = 0;
			itemInformation.GetComponent<UIWidget>().rightAnchor.target = this.gameObject.transform;
			itemInformation.GetComponent<UIWidget>().rightAnchor.absolute = 0;

			UITable tblValueSub = Common.FindChildObject(itemInformation, "Table").GetComponent<UITable>();
			UILabel labelLevel = Common.FindChildObject(itemInformation, new string[]{"Table", "lblLevel"}).GetComponent<UILabel>();

			// The highlight colour is chosen once per row and reused for the level number and
			// every value label in it.
			Color32 color = new Color32(255,255,255,255);
			if(i == mLevel)
				color = new Color32(255,240,0,255);
			else
				color = new Color32(255,255,255,255);
			labelLevel.color = color;
			labelLevel.text = i.ToString();

			for(int j = 1; j <= 15; j++)
			{
				// Value is read before the skip check, so skipped slots still fetch their
				// Reward_value_ field.
				abilityCode = bldata["Reward_code_" + j].Int;
				val = (float)bldata["Reward_value_" + j].Number;
				switch(abilityCode)
				{
				case 0:
				case 129:
				case 404:
				case 407:
				case 410:
				case 413:
				case 405:
				case 408:
				case 411:
				case 414: continue;
				}

				if(mCode == 40100113  // 식민지 무기고 : 업적 보상
				    && j == 2)
				{
					// The column's ability code is remapped by the current shogun's ability type.
					// When the type is 4, the code moves up by 3, and codes that land between 395
					// and 453 move up a further 59. For example, 400 becomes 403, then 462.
					JSONObject csjson = ScriptManager.sInstance.GetShogunAbil(GameData.sGameData.GetMyShogunCode());
					if(csjson["Type"].Int == 4)
					{
						abilityCode += 3;	// 에 따른 비율상승 어빌 대신 해당 어빌 계열의 어빌로 변경
						if(abilityCode > 394 && abilityCode < 454)
							abilityCode += 59;
					}
				}

				JSONObject abdata = ScriptManager.sInstance.GetAbility(abilityCode);	
				// A type-2 ability with value exactly 1 shows text instead of a number. This
				// building's remapped column shows the ability's own name, and all others show the
				// fixed key "2439".
				if(abdata["Type"].Int == 2 && val == 1) // 어빌타입 - Flag : single count
				{	
					if(mCode == 40100113  // 식민지 무기고 : 업적 보상
						&& j == 2)
					{
						text = Localization.Get(abdata["Name_code"].Str);
					}	
					else
						text = Localization.Get("2439");
				}
				else
				{
					text = string.Empty;
					// The format adds thousands separators and at most two decimals: 1234.5 gives
					// "1,234.5", and 2.0 gives "2".
					text = string.Format("{0:#,0.##}", val);
					// Types 1 and 4 are shown as percentages by appending "%" to the formatted
					// number.
					if(abdata["Type"].Int == 1 || abdata["Type"].Int == 4)		// 어빌타입 - Flag	/ 식민지 무기고 특수어빌 (type = 4) % 추가
						text += "%";
				}
				GameObject goVal = Instantiate(goLblValue);
				goVal.GetComponent<UILabel>().color = color;
				goVal.GetComponent<UILabel>().text = text;

				if(mCode == 40100113) // 식민지 무기고 : 업적 보상
				{
					if(j == 2)
						goVal.GetComponent<UILabel>().width = 564;
					else
						goVal.GetComponent<UILabel>().width = 188;
				}
				else
					goVal.GetComponent<UILabel>().width = maxWidth;

				goVal.transform.SetParent(tblValueSub.gameObject.transform, false);
			}
			// Each row's inner table is laid out right away, while the outer tables wait for
			// LateUpdate.
			tblValueSub.Reposition();
			itemInformation.transform.SetParent(tblValue.transform, false);
		}
		isDirty = true;
	}

	/// <summary>
	/// Same layout as the building table, but the columns come from the royal book rows. The field
	/// names are built from the class code and slot: "Ability_{code}_{slot}" and
	/// "Value_{code}_{slot}", with up to 4 slots and levels 1 to 30. Only codes 0 and 129 are
	/// skipped here.
	/// </summary>
	public void	SetRoyalBookData(Common.CLASS_CODE code, int level)
	{
		mLevel = level;

		UILocalize labelTitle = Common.FindChildObject(gameObject, new string[]{"sprTitle", "labelTitle"}).GetComponent<UILocalize>();
		labelTitle.SetKey("3442");

		// --------------------------------------------------
		NGUITools.DestroyChildren(tblValue.transform);
		int i;
		for(i = 0; i < tblHead.gameObject.transform.childCount; i++)
		{
			GameObject go = tblHead.gameObject.transform.GetChild(i).gameObject;
			if(go.name != "labelLevl")
				DestroyObject(go);
		}

		int count = 0;
		int maxWidth = 0;

		// Level-1 royal book data decides which of the 4 ability slots become header columns for
		// this class.
		JSONObject rdata = ScriptManager.sInstance.GetRoyalBook(1);

		UILabel lblDesc = Common.FindChildObject(gameObject, "lblDesc").GetComponent<UILabel>();
		if(lblDesc != null)
		{
			lblDesc.text = Localization.Get("3444");
		}

		count = 0;
		int code_ability;
		float value;
		for(i = 1; i <= 4; i++)
		{
			// The enum is cast to int to build the key, so class code 2, slot 3 reads
			// "Ability_2_3".
			code_ability = rdata["Ability_" + (int)code + "_" + i].Int;
			if(code_ability == 0 || code_ability == 129)
				continue;
			count++;
		}
		if(count > 5)
			count = 5;
		maxWidth = 940 / count;

		// -----------------------
		for(i = 1; i <= 4; i++)
		{
			code_ability = rdata["Ability_" + (int)code + "_" + i].Int;
			if(code_ability == 0 || code_ability == 129)
				continue;

			JSONObject adata = ScriptManager.sInstance.GetAbility(code_ability);		
			
			GameObject go = Instantiate(goLblValueHead);
			go.GetComponent<UILocalize>().SetKey(adata["Name_code"].Str);
			go.GetComponent<UILabel>().width = maxWidth;
			go.transform.SetParent(tblHead.gameObject.transform, false);
		}
		// --------------------------

		// ****************** Table
		for(i = 1; i <= 30; i++) // Level : 30
		{
			JSONObject rdataSub = ScriptManager.sInstance.GetRoyalBook(i);		
			
			string text = string.Empty;
			code_ability = 0;
			value = 0;			

			GameObject itemInformation = Instantiate(goItemInformation);
			itemInformation.GetComponent<UIWidget>().leftAnchor.target = this.gameObject.transform;
			itemInformation.GetComponent<UIWidget>().leftAnchor.absolute = 0;
			itemInformation.GetComponent<UIWidget>().rightAnchor.target = this.gameObject.transform;
			itemInformation.GetComponent<UIWidget>().rightAnchor.absolute = 0;
			
			UITable tblValueSub = Common.FindChildObject(itemInformation, "Table").GetComponent<UITable>();
			UILabel labelLevel = Common.FindChildObject(itemInformation, new string[]{"Table", "lblLevel"}).GetComponent<UILabel>();

			Color32 color = new Color32(255,255,255,255);
			if(i == mLevel)
				color = new Color32(255,240,0,255);
			else
				color = new Color32(255,255,255,255);
			labelLevel.color = color;
			labelLevel.text = i.ToString();

			for(int j = 1; j <= 4; j++)
			{
				code_ability = rdataSub["Ability_" + (int)code + "_" + j].Int;
				if(code_ability == 0 || code_ability == 129)
					continue;
				// Value is read only after the skip check, unlike in the research and skill loops.
				value = (float)rdataSub["Value_" + (int)code + "_" + j].Number;

				JSONObject abdata = ScriptManager.sInstance.GetAbility(code_ability);	
				if(abdata["Type"].Int == 2 && value == 1) // 어빌타입 - Flag : single count
					text = Localization.Get("2439");
				else
				{
					text = string.Empty;
					// Uses Common.ConvertCommaNumber instead of the format string used in
					// SetBuildingData.
					text += Common.ConvertCommaNumber(value);
					if(abdata["Type"].Int == 1 || abdata["Type"].Int == 4)		// 어빌타입 - Flag	/ 식민지 무기고 특수어빌 (type = 4) % 추가
						text += "%";
				}
				GameObject goVal = Instantiate(goLblValue);
				goVal.GetComponent<UILabel>().color = color;
				goVal.GetComponent<UILabel>().text = text;
				goVal.GetComponent<UILabel>().width = maxWidth;
				goVal.transform.SetParent(tblValueSub.gameObject.transform, false);
			}
			tblValueSub.Reposition();
			itemInformation.transform.SetParent(tblValue.transform, false);
		}
		isDirty = true;
	}
	
	/// <summary>
	/// Table for a research item. The title, headers and row count come from its level-1 research
	/// row, and the description comes from the row left in dtTitle after the loop.
	/// </summary>
	public void	SetResearchData(int code, int level)	// 연구정보
	{
		mCode = code;
		mLevel = level;

		// 상위 title, desc
		JSONObject dtTitle = ScriptManager.sInstance.GetResearch(mCode, 1);
		
		UILocalize labelTitle = Common.FindChildObject(this.gameObject, new string[]{"sprTitle", "labelTitle"}).GetComponent<UILocalize>();
		// These three research codes get fixed title keys, and all their value cells are replaced
		// by a level-numbered string further down.
		if(mCode == 30103005) labelTitle.SetKey("3484");
		else if(mCode == 30103006) labelTitle.SetKey("3485");
		else if(mCode == 30103007) labelTitle.SetKey("3486");
		else
		{
			labelTitle.SetKey(dtTitle["Name_Code"].Str);
		}

		// --------------------------------------------------
		NGUITools.DestroyChildren(tblValue.transform);
		int i;
		for(i = 0; i < tblHead.gameObject.transform.childCount; i++)
		{
			GameObject go = tblHead.gameObject.transform.GetChild(i).gameObject;
			if(go.name != "labelLevl")
				DestroyObject(go);
		}

		int count = 0;
		int maxWidth = 0;
		count = 0;
		int code_ability = 0;
		float value = 0;
		// Up to 3 ability slots are counted, skipping codes 0 and 129. The cap at 5 cannot be
		// reached with 3 slots.
		for(i = 1; i <= 3; i++) // 3개중 어빌이 있는 갯수
		{
			code_ability = dtTitle["Ability_" + i].Int;
			if(code_ability == 0 || code_ability == 129)
				continue;
			count ++;
		}
		if(count > 5)
			count = 5;
		maxWidth = 940 / count;

		for(i = 1; i <= 3; i++)
		{
			code_ability = dtTitle["Ability_" + i].Int;
			if(code_ability == 0 || code_ability == 129)
				continue;

			JSONObject adata = ScriptManager.sInstance.GetAbility(code_ability);		
			
			GameObject go = Instantiate(goLblValueHead);
			go.GetComponent<UILocalize>().SetKey(adata["Name_code"].Str);
			go.GetComponent<UILabel>().width = maxWidth;
			go.transform.SetParent(tblHead.gameObject.transform, false);
		}
		// --------------------------


		// ****************** Table
		// research , skill 은 Level : ?? (Table 에 있음)
		for(i = 1; i <= dtTitle["MaxLevel"].Int; i++)
		{
			dtTitle = ScriptManager.sInstance.GetResearch(mCode, i);			
			
			string text = string.Empty;
			code_ability = 0;
			value = 0;			

			GameObject itemInformation = Instantiate(goItemInformation);
			itemInformation.GetComponent<UIWidget>().leftAnchor.target = this.gameObject.transform;
			itemInformation.GetComponent<UIWidget>().leftAnchor.absolute = 0;
			itemInformation.GetComponent<UIWidget>().rightAnchor.target = this.gameObject.transform;
			itemInformation.GetComponent<UIWidget>().rightAnchor.absolute = 0;
			
			UITable tblValueSub = Common.FindChildObject(itemInformation, "Table").GetComponent<UITable>();
			UILabel labelLevel = Common.FindChildObject(itemInformation, new string[]{"Table", "lblLevel"}).GetComponent<UILabel>();

			Color32 color = new Color32(255,255,255,255);
			if(i == mLevel)
				color = new Color32(255,240,0,255);
			else
				color = new Color32(255,255,255,255);
			
			labelLevel.color = color;
			labelLevel.text = i.ToString();
			
			for(int j = 1; j <= 3; j++) // 3개중 어빌이 있는 갯수만큼
			{
				code_ability = dtTitle["Ability_" + j].Int;
				value = (float)dtTitle["Value_" + j].Number;
				if(code_ability == 0 || code_ability == 129)
					continue;

				JSONObject abdata = ScriptManager.sInstance.GetAbility(code_ability);	
				if(abdata["Type"].Int == 2 && value == 1) // 어빌타입 - Flag : single count
					text = Localization.Get("2439");
				else
				{
					text = string.Empty;
					text += Common.ConvertCommaNumber(value);
					if(abdata["Type"].Int == 1 || abdata["Type"].Int == 4)		// 어빌타입 - Flag	/ 식민지 무기고 특수어빌 (type = 4) % 추가
						text += "%";
				}
				// For the three special research codes, every cell in the row shows key "3707"
				// formatted with the row's level. The computed number text is discarded.
				if(mCode == 30103005 || mCode == 30103006 || mCode == 30103007) 
				{
					text = Common.ConvertLocal("3707", new string[]{string.Empty + i} );
				}
				GameObject goVal = Instantiate(goLblValue);
				goVal.GetComponent<UILabel>().color = color;
				goVal.GetComponent<UILabel>().text = text;
				goVal.GetComponent<UILabel>().width = maxWidth;
				goVal.transform.SetParent(tblValueSub.gameObject.transform, false);
			}
			tblValueSub.Reposition();
			itemInformation.transform.SetParent(tblValue.transform, false);
		}

		// Runs after the loop, so the description key comes from the last level row loaded, not
		// level 1.
		UILabel lblDesc = Common.FindChildObject(this.gameObject, "lblDesc").GetComponent<UILabel>();
		if(lblDesc != null)
		{
			lblDesc.text = Localization.Get(dtTitle["Desc_Code"].Str);
		}
		isDirty = true;
	}

	/// <summary>
	/// Same procedure as SetResearchData, but it reads skill rows and first moves the value table
	/// to a fixed local y of 340 (355 - 15), keeping its x and z.
	/// </summary>
	public void	SetSkillData(int code, int level)	// 북정보
	{
		mCode = code;
		mLevel = level;
		
		Transform tr = tblValue.transform;
		// The height set here stays on tblValue for later Set calls, because no other method
		// resets it.
		tr.localPosition = new Vector3(tblValue.transform.localPosition.x, 355 - 15, tblValue.transform.localPosition.z);

		JSONObject dtTitle = ScriptManager.sInstance.GetSkillData(mCode, 1);
		UILocalize labelTitle = Common.FindChildObject(this.gameObject, new string[]{"sprTitle", "labelTitle"}).GetComponent<UILocalize>();
		labelTitle.SetKey(dtTitle["Name_Code"].Str);

		// --------------------------------------------------
		NGUITools.DestroyChildren(tblValue.transform);
		int i;
		for(i = 0; i < tblHead.gameObject.transform.childCount; i++)
		{
			GameObject go = tblHead.gameObject.transform.GetChild(i).gameObject;
			if(go.name != "labelLevl")
				DestroyObject(go);
		}
		
		int count = 0;
		int maxWidth = 0;
		count = 0;
		int code_ability = 0;
		float value = 0;
		for(i = 1; i <= 3; i++) // 3개중 어빌이 있는 갯수
		{
			code_ability = dtTitle["Ability_" + i].Int;
			if(code_ability == 0 || code_ability == 129)
				continue;
			count ++;
		}
		if(count > 5)
			count = 5;
		maxWidth = 940 / count;
		for(i = 1; i <= 3; i++)
		{
			code_ability = dtTitle["Ability_" + i].Int;
			if(code_ability == 0 || code_ability == 129)
				continue;

			JSONObject adata = ScriptManager.sInstance.GetAbility(code_ability);		
			
			GameObject go = Instantiate(goLblValueHead);
			go.GetComponent<UILocalize>().SetKey(adata["Name_code"].Str);
			go.GetComponent<UILabel>().width = maxWidth;
			go.transform.SetParent(tblHead.gameObject.transform, false);
		}
		// --------------------------

		// ****************** Table
		// research , skill 은 Level : ?? (Table 에 있음)
		for(i = 1; i <= dtTitle["MaxLevel"].Int; i++)
		{
			dtTitle = ScriptManager.sInstance.GetSkillData(mCode, i);			
			
			string text = string.Empty;
			code_ability = 0;
			value = 0;			

			GameObject itemInformation = Instantiate(goItemInformation);
			itemInformation.GetComponent<UIWidget>().leftAnchor.target = this.gameObject.transform;
			itemInformation.GetComponent<UIWidget>().leftAnchor.absolute = 0;
			itemInformation.GetComponent<UIWidget>().rightAnchor.target = this.gameObject.transform;
			itemInformation.GetComponent<UIWidget>().rightAnchor.absolute = 0;
			
			UITable tblValueSub = Common.FindChildObject(itemInformation, "Table").GetComponent<UITable>();
			UILabel labelLevel = Common.FindChildObject(itemInformation, new string[]{"Table", "lblLevel"}).GetComponent<UILabel>();
			
			Color32 color = new Color32(255,255,255,255);
			if(i == mLevel)
			{
				color = new Color32(255,240,0,255);
			}
			else
				color = new Color32(255,255,255,255);
			
			labelLevel.color = color;
			labelLevel.text = i.ToString();
			
			for(int j = 1; j <= 3; j++) // 3개중 어빌이 있는 갯수만큼
			{
				code_ability = dtTitle["Ability_" + j].Int;
				// The value is read before the skip check. Zero or 129 codes still skip the cell
				// entirely, so the row has fewer labels than slots.
				value = (float)dtTitle["Value_" + j].Number;
				if(code_ability == 0 || code_ability == 129)
					continue;

				JSONObject abdata = ScriptManager.sInstance.GetAbility(code_ability);	
				if(abdata["Type"].Int == 2 && value == 1) // 어빌타입 - Flag : single count
					text = Localization.Get("2439");
				else
				{
					text = string.Empty;
					text += Common.ConvertCommaNumber(value);
					if(abdata["Type"].Int == 1 || abdata["Type"].Int == 4)		// 어빌타입 - Flag	/ 식민지 무기고 특수어빌 (type = 4) % 추가
						text += "%";
				}
				GameObject goVal = Instantiate(goLblValue);
				goVal.GetComponent<UILabel>().color = color;
				goVal.GetComponent<UILabel>().text = text;
				goVal.GetComponent<UILabel>().width = maxWidth;
				goVal.transform.SetParent(tblValueSub.gameObject.transform, false);
			}
			tblValueSub.Reposition();
			itemInformation.transform.SetParent(tblValue.transform, false);
		}

		// Uses the last skill row loaded by the loop for its Desc_Code.
		UILabel lblDesc = Common.FindChildObject(this.gameObject, "lblDesc").GetComponent<UILabel>();
		if(lblDesc != null)
		{
			lblDesc.text = Localization.Get(dtTitle["Desc_Code"].Str);
		}
		// Marks the tables for the one-time reposition in LateUpdate; without it, the new header
		// and rows keep their unpositioned layout.
		isDirty = true;
	}
}
