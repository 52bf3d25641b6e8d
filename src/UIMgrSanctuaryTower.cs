/*
 * Shows the player's own troop-support marches stationed at a sanctuary tower and lets the player
 * call one back. RefreshAF reads the shared march list from UIMgrMenu twice: once to sum the troop
 * count shown in the top total label, then to rebuild one panel per qualifying march with a row
 * per non-empty troop type. Each panel is named with its march ID so that its return button can
 * recover the march in OnClickReturnAF. Confirming the popup sends a "returnAF" request, and a
 * success code rebuilds the whole list.
 */
using UnityEngine;
using System.Collections.Generic;
using Boomlagoon.JSON;

public class UIMgrSanctuaryTower : UIMgrRoot {
	public GameObject panel2;
	public ShogunIconCard shogunRuler;
	public UILabel lblRulerName;
	public UITable tblAFRoot;
	public GameObject goPanelTroopsSupport;
	public GameObject goItemList;

	public UITable scrollTable;
	public UIScrollView scrollView;

	/// <summary>
	/// Tile type read from the current screen parameters in Awake.
	/// </summary>
	int mTileType;

	void Awake() {
		// Read before RefreshAF so the parameters are taken as they stand when the panel is
		// created.
		mTileType = GameData.sGameData.mCurrentParam[1].Array[0].Int;

		RefreshAF();
	}

	void Start () {
		scrollView.alwaysResetPosition = true;
	}

	/// <summary>
	/// Each time the panel is shown, it points the shared top bar title at this screen's
	/// localization key.
	/// </summary>
	void OnEnable () {
		UILocalize localize	= Common.FindChildObject(Common.FindChildObject(UIMgrMenu.Instance.panelTopBar, "labelTitle"), "Label").GetComponent<UILocalize>();
		localize.SetKey("2498");
	}

	void LateUpdate () {
	}

	public override void OnChangePanel () {
		base.OnChangePanel();
	}

	/// <summary>
	/// Rebuilds the whole list from the current march list, so it can run again after a march
	/// returns without leaving stale panels.
	/// </summary>
	void RefreshAF() {
		long totalValue	= 0;
		long[] troopsCount = new long[ 4 ];

		shogunRuler.SetShogunCode(GameData.sGameData.GetMyShogunCode());
		lblRulerName.text = GameData.sGameData.GetMyName();

		// AF Life
		List<CommonData.MarchInfo> myMarchList	= UIMgrMenu.Instance.mMyMarchList;
		for (int iMarch = 0; iMarch<myMarchList.Count; iMarch++) {
			CommonData.MarchInfo currentMarchInfo = myMarchList[iMarch];
			// Only marches that are troop support, in the WORK state and on a sanctuary tower
			// count; the same filter is repeated in the building loop below so the total and the
			// panels match.
			if(currentMarchInfo.mMarchType != Common.MARCH_TYPE.MARCH_TYPE_TROOPS_SUPPORT ||
			   currentMarchInfo.mMarchState != Common.MARCH_STATE.WORK || 
				currentMarchInfo.mTileType != Common.TILE_TYPE.sanctuary_tower)
				continue;

			long	afMarchId	= currentMarchInfo.mMarchID;
			string	afRulerName	= GameData.sGameData.GetMyName();
			long	kingdomId	= GameData.sGameData.GetMyKingdomID();
			JSONObject2	troops		= currentMarchInfo.mTroops;

			for(int j = 0; j < troops.Count; j++) {
				JSONObject2 aTroop = troops[j];
				int troopTypeCode = aTroop[0].Int;
				int count = aTroop[1].Int;
				
				// Troop type comes from the hundreds digit of the code, for example 1203 / 100 =
				// 12, 12 % 10 = 2, minus 1 gives index 1.
				int troopIndex = Mathf.FloorToInt( troopTypeCode / 100 ) % 10 - 1;
				troopsCount[troopIndex] += count;
				// Zero-count entries add nothing here, though the building loop skips them.
				totalValue += count;
			}
		}
		
		GameObject goTopProfileIconPanel = Common.FindChildObject(panel2, "panelDetail", "panelTop");
		UILabel	lTotalValue = Common.FindChildObject(goTopProfileIconPanel, "lblValue").GetComponent<UILabel>();
		lTotalValue.text = Common.ConvertCommaNumber(totalValue);

		// AF Life End

		// AF cleanup
		UITable table = tblAFRoot;
		// Every child except the one named "total" is destroyed, so the summary row stays in place
		// while the march panels are recreated.
		for(int i = 0; i < table.transform.childCount; i++) {
			Transform aTransform = table.transform.GetChild(i);
			if(aTransform.name != "total") {
				DestroyObject(aTransform.gameObject);
			}
		}
		// AF cleanup End


		GameObject goAFPanel = null;
		GameObject goAFTroopTable = null;
		for (int iMarch = 0; iMarch<myMarchList.Count; iMarch++) {
			CommonData.MarchInfo currentMarchInfo = myMarchList[iMarch];
			if(currentMarchInfo.mMarchType != Common.MARCH_TYPE.MARCH_TYPE_TROOPS_SUPPORT ||
			   currentMarchInfo.mMarchState != Common.MARCH_STATE.WORK || 
			   currentMarchInfo.mTileType != Common.TILE_TYPE.sanctuary_tower)
				continue;

			long	afMarchId	= currentMarchInfo.mMarchID;
			string	afRulerName	= GameData.sGameData.GetMyName();
			long	kingdomId	= GameData.sGameData.GetMyKingdomID();
			JSONObject2	troops		= currentMarchInfo.mTroops;
			
			goAFPanel	= Instantiate(goPanelTroopsSupport);
			goAFTroopTable	= Common.FindChildObject(goAFPanel, "Table");
			UILabel	lLabel	= Common.FindChildObject(goAFTroopTable, new string[]{"Sprite", "Label"}).GetComponent<UILabel>();
			lLabel.text	= Common.ConvertLocal("369", new string[]{afRulerName});
			// The march ID is stored as the object name, and OnClickReturnAF parses it back with
			// long.Parse.
			goAFPanel.name	= afMarchId.ToString();
			goAFPanel.transform.SetParent(table.transform, false);
			
			
			GameObject goBtnReturn	= Common.FindChildObject(goAFPanel, "Table", "Sprite", "btnReturn");
			goBtnReturn.SetActive(true);
			EventDelegate eventDelegate	= new EventDelegate();
			// The panel itself is passed as the click argument, which is how the handler knows
			// which march to return.
			eventDelegate.SetEx(this, "OnClickReturnAF", goAFPanel);
			EventDelegate.Add(goBtnReturn.GetComponent<UIButton>().onClick, eventDelegate);
			
			for(int j = 0; j < troops.Count; j++) {
				JSONObject2 aTroop = troops[j];
				int code = aTroop[0].Int;
				int count = aTroop[1].Int;
				
				// Empty troop types get no row.
				if(count == 0)
					continue;
				
				GameObject goItem	= Instantiate(goItemList);
				UILocalize	lTroopName	= Common.FindChildObject(goItem, "labelTitle").GetComponent<UILocalize>();
				UILabel		lItemCount	= Common.FindChildObject(goItem, "labelValue").GetComponent<UILabel>();
				
				lTroopName.SetKey(Common.ConvertTroopNameKey(code).ToString());
				lItemCount.text	=  Common.ConvertCommaNumber(count);

				goItem.transform.SetParent(goAFTroopTable.transform, false);
			}
			
			// Each inner table is repositioned after its rows are added, and the outer table after
			// all panels, so the layout reflects the final contents.
			goAFTroopTable.GetComponent<UITable>().repositionNow	= true;
		}
		table.GetComponent<UITable>().repositionNow	= true;
	}


	public void OnClickReturnAF(GameObject go) {
		// Fails if the panel name is not numeric, which RefreshAF guarantees by naming panels with
		// march IDs.
		long	aMarchID	= long.Parse(go.name);
		string	aTroops		= string.Empty;
		string	aOwner		= string.Empty;
		
		// UI data
		List<CommonData.MarchInfo> myMarchList	= UIMgrMenu.Instance.mMyMarchList;
		for (int i = 0; i<myMarchList.Count; i++) {
			CommonData.MarchInfo aMarchInfo = myMarchList[i];
			long	marchId			= aMarchInfo.mMarchID;
			string	rulerName		= GameData.sGameData.GetMyName();
			long	kingdomId		= GameData.sGameData.GetMyKingdomID();
			JSONObject2	troops			= aMarchInfo.mTroops;
			
			if(marchId == aMarchID) {
				for(int j = 0; j < troops.Count; j++) {
					JSONObject2 aTroop		= troops[j];
					int troopTypeCode  		= aTroop[0].Int;
					int troopCount			= aTroop[1].Int;
					
					JSONObject tbUnitData = ScriptManager.sInstance.GetUnit(troopTypeCode);
					
					// Builds text such as "Name:1,000 " for each troop type of the matching march,
					// using the unit table's name key.
					aTroops	+=	Localization.Get(tbUnitData["Name_code"].Str) + ":" + Common.ConvertCommaNumber(troopCount) + " ";
				}
			}
			
			aOwner	= rulerName;
		}
		// UI data End
		
		JSONArray confirmData	= new JSONArray();
		// The march ID travels through the popup in a JSONArray and is read back as data[0] in
		// CallbackConfirmReturnAF.
		confirmData.Add(aMarchID);
		UIMgrMenu.Instance.AddConfirmPopUp(Localization.Get("367"), Common.ConvertLocal("3903", new string[] {aOwner}), CallbackConfirmReturnAF, confirmData, Localization.Get("366"), string.Empty);
		
	}
	
	public void CallbackConfirmReturnAF(JSONArray data) {
		long aMarchID	= data[0].Long;

		JSONObject _data = new JSONObject();
		_data.Add("AFMarchID", aMarchID);

		Network.sNetwork.Send("returnAF", _data, CallbackReturnAF, null, true, true, false);
	}
	
	/// <summary>
	/// Any non-zero response code leaves the list unchanged.
	/// </summary>
	void CallbackReturnAF(JSONArray json) {
		int code = json[0].Int;
		if (code == 0)
		{
			RefreshAF();
		}
	}

}
