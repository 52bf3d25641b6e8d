/*
 * Builds a scout report from a mail JSONArray. SetData reads the location and timestamp, then
 * takes the local player's scout level from the highest active WT booster. For status 0 it clones
 * goItem rows into the resource table, and at level 4 or more into the trap and troop tables as
 * well. Amounts are approximated with a "~" prefix at low levels. Status 2 shows a red failure
 * result and hides those sections. LateUpdate repositions tblMain every frame so the sections
 * stack as they are filled or hidden.
 */
using UnityEngine;

using System;


using Boomlagoon.JSON;

public class ControlPanelMailScoutReport : MonoBehaviour 
{
	private JSONArray dbMail = null;
	private JSONArray mCurrentTroops = null;
	
	// 共通
	public UILabel lblTime;
	public UILabel lblResult;
	public UILabel lblLocation;	
	// 輸家
	public ShogunIconCard iconShogun;
	public UILabel lblShogunName;
	// 偵察結果的根物件
	public UITable tblMain;
	public UITable tblResource;
	public UITable tblTraps;
	public UITable tblTroops;
	public UITable tblAF;
	public UITable tblGate;
	public UITable tblVIP;
	public UITable tblBurnBoost;
	public UITable tblBuildings;
	// 版型
	public GameObject panelResource;
	public GameObject panelTroops;
	public GameObject panelTraps;
	public GameObject panelAF;
	public GameObject panelGate;
	public GameObject panelVIP;
	public GameObject panelBurnBoost;
	public GameObject panelBuildings;
	// 偵察結果的模版
	public GameObject goItem;
	// Use this for initialization
	void Start () 
	{
	}
	
	/// <summary>
	/// Repositioning every frame lets tblMain follow the section panels switched on or off in
	/// SetData and the rows added to them.
	/// </summary>
	void LateUpdate () 
	{
		tblMain.Reposition();
	}
	
	public void SetData(JSONArray data)
	{
		dbMail = data;
		JSONArray dataArray = dbMail[5].Array;
		JSONArray fromArray = dbMail[8].Array;
		// Entry 8 is used as the coordinate triple only when it has exactly three values;
		// otherwise entry 9 is used.
		if(fromArray.Length != 3)
		{
			fromArray = dbMail[9].Array;
		}
		
		lblLocation.text = Common.ConvertLocation(fromArray[0].Int, fromArray[1].Int, fromArray[2].Int);
		// 時間
		double tz = TimeZoneInfo.Local.GetUtcOffset(DateTime.Now).TotalSeconds;
		DateTime dt = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
		dt = dt.AddSeconds(dbMail[3].Long + tz);
		lblTime.text = dt.ToString("yyyy/MM/dd HH:mm:ss");
		int scout_level = 0;
		// The chain checks WT_10 down to WT_2, so the highest active booster wins. For example,
		// with WT_3 and WT_7 active the level is 7; with none active it is 1.
		if (GameData.sGameData.GetBooster(Common.ABILITY_CODE.WT_10) > 0) {scout_level = 10;}
		else if (GameData.sGameData.GetBooster(Common.ABILITY_CODE.WT_9) > 0) {scout_level = 9;}
		else if (GameData.sGameData.GetBooster(Common.ABILITY_CODE.WT_8) > 0) {scout_level = 8;}
		else if (GameData.sGameData.GetBooster(Common.ABILITY_CODE.WT_7) > 0) {scout_level = 7;}
		else if (GameData.sGameData.GetBooster(Common.ABILITY_CODE.WT_6) > 0) {scout_level = 6;}
		else if (GameData.sGameData.GetBooster(Common.ABILITY_CODE.WT_5) > 0) {scout_level = 5;}
		else if (GameData.sGameData.GetBooster(Common.ABILITY_CODE.WT_4) > 0) {scout_level = 4;}
		else if (GameData.sGameData.GetBooster(Common.ABILITY_CODE.WT_3) > 0) {scout_level = 3;}
		else if (GameData.sGameData.GetBooster(Common.ABILITY_CODE.WT_2) > 0) {scout_level = 2;}
		else {scout_level = 1;}
		
		// Status 0 is a full report and status 2 is handled below. Any other status leaves every
		// label and section unchanged.
		if(dataArray[0].Int == 0)
		{
			// For status 0, payload entry 1 is [resource amounts, trap count, troop count],
			// optionally followed by a shogun name and shogun code.
			JSONArray resourceDatas = dataArray[1].Array[0].Array;
			
			int trapDatas = dataArray[1].Array[1].Int;
			int troopsDatas = dataArray[1].Array[2].Int;
			
			// Empty defaults stand in when the payload has no third entry.
			JSONArray buildingDatas = new JSONArray();
			JSONArray enhanceTechDatas = new JSONArray();
			JSONArray magicDatas = new JSONArray();
			
			if(dataArray.Length>2)
			{
				buildingDatas = dataArray[2].Array[0].Array;
				enhanceTechDatas = dataArray[2].Array[1].Array;
				magicDatas = dataArray[2].Array[2].Array;
			}

			// 資源
			for (int i = 0; i < 6; ++i)
			{
				GameObject item = GameObject.Instantiate(goItem);
				ControlItemConsumable csCI = Common.FindChildObject(item, "panelConsumableItem").GetComponent<ControlItemConsumable>();
				UILabel lblItemName = Common.FindChildObject(item,"lblItemName").GetComponent<UILabel>();
				UILabel lblAmount = Common.FindChildObject(item, "lblAmount").GetComponent<UILabel>();
				
				// Anchoring both sides to this panel with zero offsets stretches each cloned row
				// to the panel's width.
				item.GetComponent<UIWidget>().leftAnchor.target = this.gameObject.transform;
				item.GetComponent<UIWidget>().rightAnchor.target = this.gameObject.transform;
				item.GetComponent<UIWidget>().leftAnchor.absolute = 0;
				item.GetComponent<UIWidget>().rightAnchor.absolute = 0;
				
				// Item codes 10100001 to 10100006 supply the icon and name for resource slots 0 to
				// 5, in the same order as resourceDatas.
				csCI.SetCode(10100001+i, false, 0);
				// The item definition for the slot's code supplies the Name_Code key for the row's
				// label.
				JSONObject itemdata = ScriptManager.sInstance.GetItem(10100001+i);
				lblItemName.text = Localization.Get(itemdata["Name_Code"].Str);
				
				
				// Below level 4, amounts are rounded by Common.GetAboutAmount and marked "~ ".
				// From level 4 the exact value is shown.
				if (scout_level < 4) {
					lblAmount.text = "~ " + Common.ConvertCommaNumber(Common.GetAboutAmount(resourceDatas[i].Long));
				}
				else {
					lblAmount.text = Common.ConvertResource(resourceDatas[i].Long);
				}
				
				// Passing false keeps the template's local position and scale under the table.
				item.transform.SetParent(tblResource.gameObject.transform, false);
			}
			// The resource section is shown for every status-0 report, whatever the scout level.
			panelResource.SetActive(true);
			tblResource.Reposition();
			
			// Traps and troops appear only from level 4. Level 4 shows approximate counts, and 5
			// or above shows exact counts.
			if (scout_level >=  4) {
				//陷阱
				if (scout_level == 4) {
					GameObject item_trap_cnt = GameObject.Instantiate(goItem);
					
					item_trap_cnt.GetComponent<UIWidget>().leftAnchor.target = this.gameObject.transform;
					item_trap_cnt.GetComponent<UIWidget>().rightAnchor.target = this.gameObject.transform;
					item_trap_cnt.GetComponent<UIWidget>().leftAnchor.absolute = 0;
					item_trap_cnt.GetComponent<UIWidget>().rightAnchor.absolute = 0;
					
					ControlItemConsumable item_trap_CCI = Common.FindChildObject(item_trap_cnt, "panelConsumableItem").GetComponent<ControlItemConsumable>();
					UILabel item_trap_lblItemName = Common.FindChildObject(item_trap_cnt,"lblItemName").GetComponent<UILabel>();
					UILabel item_trap_lblAmount = Common.FindChildObject(item_trap_cnt, "lblAmount").GetComponent<UILabel>();

					// These rows show plain counts, so the item icon panel is hidden.
					item_trap_CCI.gameObject.SetActive(false);
					item_trap_lblItemName.text = Localization.Get("1044"); //中鏢數
					item_trap_lblAmount.text = "~ " + Common.ConvertCommaNumber(Common.GetAboutAmount(trapDatas));
					item_trap_cnt.transform.SetParent(tblTraps.gameObject.transform, false);
				}
				else {
					GameObject item_trap_cnt = GameObject.Instantiate(goItem);
					
					item_trap_cnt.GetComponent<UIWidget>().leftAnchor.target = this.gameObject.transform;
					item_trap_cnt.GetComponent<UIWidget>().rightAnchor.target = this.gameObject.transform;
					item_trap_cnt.GetComponent<UIWidget>().leftAnchor.absolute = 0;
					item_trap_cnt.GetComponent<UIWidget>().rightAnchor.absolute = 0;
					
					ControlItemConsumable item_trap_CCI = Common.FindChildObject(item_trap_cnt, "panelConsumableItem").GetComponent<ControlItemConsumable>();
					UILabel item_trap_lblItemName = Common.FindChildObject(item_trap_cnt,"lblItemName").GetComponent<UILabel>();
					UILabel item_trap_lblAmount = Common.FindChildObject(item_trap_cnt, "lblAmount").GetComponent<UILabel>();

					item_trap_CCI.gameObject.SetActive(false);
					item_trap_lblItemName.text = Localization.Get("1044"); //中鏢數
					item_trap_lblAmount.text = Common.ConvertCommaNumber(trapDatas);
					item_trap_cnt.transform.SetParent(tblTraps.gameObject.transform, false);
				}
				panelTraps.SetActive(true);
				tblTraps.Reposition();
				
				//部隊
				if (scout_level == 4) {
					GameObject item_troop_cnt = GameObject.Instantiate(goItem);
					
					item_troop_cnt.GetComponent<UIWidget>().leftAnchor.target = this.gameObject.transform;
					item_troop_cnt.GetComponent<UIWidget>().rightAnchor.target = this.gameObject.transform;
					item_troop_cnt.GetComponent<UIWidget>().leftAnchor.absolute = 0;
					item_troop_cnt.GetComponent<UIWidget>().rightAnchor.absolute = 0;
					
					ControlItemConsumable item_troop_CCI = Common.FindChildObject(item_troop_cnt, "panelConsumableItem").GetComponent<ControlItemConsumable>();
					UILabel item_troop_lblItemName = Common.FindChildObject(item_troop_cnt,"lblItemName").GetComponent<UILabel>();
					UILabel item_troop_lblAmount = Common.FindChildObject(item_troop_cnt, "lblAmount").GetComponent<UILabel>();
					
					item_troop_CCI.gameObject.SetActive(false);
					item_troop_lblItemName.text = Localization.Get("317"); //軍勵數
					item_troop_lblAmount.text = "~ " + Common.ConvertCommaNumber(Common.GetAboutAmount(troopsDatas));
					item_troop_cnt.transform.SetParent(tblTroops.gameObject.transform, false);
				}
				else {
					GameObject item_troop_cnt = GameObject.Instantiate(goItem);
					
					item_troop_cnt.GetComponent<UIWidget>().leftAnchor.target = this.gameObject.transform;
					item_troop_cnt.GetComponent<UIWidget>().rightAnchor.target = this.gameObject.transform;
					item_troop_cnt.GetComponent<UIWidget>().leftAnchor.absolute = 0;
					item_troop_cnt.GetComponent<UIWidget>().rightAnchor.absolute = 0;
					
					ControlItemConsumable item_troop_CCI = Common.FindChildObject(item_troop_cnt, "panelConsumableItem").GetComponent<ControlItemConsumable>();
					UILabel item_troop_lblItemName = Common.FindChildObject(item_troop_cnt,"lblItemName").GetComponent<UILabel>();
					UILabel item_troop_lblAmount = Common.FindChildObject(item_troop_cnt, "lblAmount").GetComponent<UILabel>();
					
					item_troop_CCI.gameObject.SetActive(false);
					item_troop_lblItemName.text = Localization.Get("317"); //軍勵數
					item_troop_lblAmount.text = Common.ConvertCommaNumber(troopsDatas);
					item_troop_cnt.transform.SetParent(tblTroops.gameObject.transform, false);
				}
				panelTroops.SetActive(true);
				tblTroops.Reposition();
			}
			
			String fromLocal = Common.ConvertLocal(dbMail[1].Str, dbMail[8].Array);
			String toLocal = Common.ConvertLocal(dbMail[2].Str, dbMail[9].Array);
			
			// Name and code exist only when the entry has at least five values. Otherwise the
			// shogun card and name keep their previous contents.
			if(dataArray[1].Array.Length >= 5)
			{
				lblShogunName.text = dataArray[1].Array[3].Str;
				iconShogun.SetShogunCode(dataArray[1].Array[4].Int);
			}
			lblResult.text = Localization.Get("1042");
			
			
		}
		else if(dataArray[0].Int == 2) //體力或距離不夠
		{
			// For status 2, payload entry 1 is [name, code] instead of the status-0 layout.
			lblShogunName.text = dataArray[1].Array[0].Str;
			iconShogun.SetShogunCode(dataArray[1].Array[1].Int);
			lblResult.text = Localization.Get("3148");
			lblResult.color = new Color32(195, 29, 0, 255);
			
			// All three sections are hidden, so only the header, the shogun and the red result
			// remain.
			panelTroops.SetActive(false);
			panelTraps.SetActive(false);
			panelResource.SetActive(false);
		}
	}
}
