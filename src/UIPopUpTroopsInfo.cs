/*
 * Popup that shows one of the player's marches: its map location, type, state, total troop count,
 * a per-unit list and an icon for its target tile, with a button to recall it. Start reads the
 * march ID from mParam, looks up the march info through UIMgrMenu and fills every field once. If
 * the march is unknown, Start closes the popup at once. A recall runs from OnClickReturn through a
 * confirmation popup to CallbackConfirmReturn, which sends returnMarch. CallbackReturnMarch then
 * closes the popup on result 0.
 */
using UnityEngine;
using Boomlagoon.JSON;

public class UIPopUpTroopsInfo : UIPopUpRoot {
	public UILabel	lbl1;
	public UILabel	lbl2;
	public UILabel	lbl3;
	public UILabel	lbl4;
	public UITable tblTroops;
	public GameObject[] goPrefab;
	public UIButton btnReturn;
	/// <summary>
	/// Set in Start only after a successful lookup; the icon setup and the recall path read it.
	/// </summary>
	CommonData.MarchInfo mMarchInfo;

	void Start() {
		// mParam must hold the march ID as decimal text, since long.Parse throws on anything else.
		long marchID = long.Parse( mParam );
		CommonData.MarchInfo info = UIMgrMenu.Instance.GetMarchInfo( marchID );
		
		if( null == info ) { 
			OnClose();
			return;
		}
		
		mMarchInfo = info;
		
		string	typeText = string.Empty;
		// March types not listed in this switch leave the type label empty.
		switch( info.mMarchType ) {
		case Common.MARCH_TYPE.MARCH_TYPE_ATTACK:
			typeText = Localization.Get( "595" );//"공격" "Attack"
			break;
		case Common.MARCH_TYPE.MARCH_TYPE_BANDIT:
			typeText = Localization.Get( "1874" );//"마물 사냥" "Monster Attack"
			break;
		case Common.MARCH_TYPE.MARCH_TYPE_CAMPING:
			typeText = Localization.Get( "1941" );//"주둔" "Camping"
			break;
		case Common.MARCH_TYPE.MARCH_TYPE_COLLECT:
			typeText = Localization.Get( "1872" );//"자원 채집" "Resource Collecting"
			break;
		case Common.MARCH_TYPE.MARCH_TYPE_RALLY:
			typeText = Localization.Get( "436" );//"집결중" "Rallying"
			break;
		case Common.MARCH_TYPE.MARCH_TYPE_RESOURCE_SUPPORT:
			typeText = Localization.Get( "1051" );//"자원 화물 수송" "Resrouce Shipping"
			break;
		case Common.MARCH_TYPE.MARCH_TYPE_SCOUT:
			typeText = Localization.Get( "596" );//"정찰" "Scout"
			break;
		case Common.MARCH_TYPE.MARCH_TYPE_TROOPS_SUPPORT:
			typeText = Localization.Get( "1052" );//"군사 화물 수송" "Troop Shipping"
			break;
		}
		
		string stateText = string.Empty;
		switch( info.mMarchState ) {
		case Common.MARCH_STATE.MARCH_TO_TARGET:
			stateText = Localization.Get( "1924" );//"목표지 이동중" ## Moving 
			break;
		// A working march gets state text only when it is collecting resources or supporting
		// troops; for other types the state label stays empty.
		case Common.MARCH_STATE.WORK:
			if(info.mMarchType == Common.MARCH_TYPE.MARCH_TYPE_COLLECT) {
				stateText = Localization.Get( "1926" );//"자원 채집중" ## Collecting Resources
			} else if(info.mMarchType == Common.MARCH_TYPE.MARCH_TYPE_TROOPS_SUPPORT) {
				stateText = Localization.Get( "2181" );//주둔중 ## Garrisoned
			}
			break;
		// A march already heading home cannot be recalled, so the return button is switched off
		// both in its logic and in how it looks.
		case Common.MARCH_STATE.MARCH_TO_HOME:
			stateText = Localization.Get( "1925" );//"귀환중" ## Returning
			btnReturn.enabled = false;
			btnReturn.SetState(UIButtonColor.State.Disabled, true);
			break;
		case Common.MARCH_STATE.MARCH_TO_RALLY:
			stateText = Localization.Get( "1927" );//"집결지 이동중" ## Moving to Rally
			break;
		case Common.MARCH_STATE.RALLY:
			stateText = Localization.Get( "1928" );//"집결중" ## Rallying
			break;
		case Common.MARCH_STATE.RALLY_TO_TARGET_LEADER:
			stateText = Localization.Get( "1924" );//"목표지 이동중" ## Moving 
			break;
		case Common.MARCH_STATE.RALLY_TO_TARGET:
			stateText = Localization.Get( "1924" );//"목표지 이동중" ## Moving 
			break;
		}
		
		lbl1.text = Common.ConvertLocation( info.mMyMarchLocE, info.mMyMarchLocX, info.mMyMarchLocY );
		lbl2.text = typeText;
		lbl3.text = stateText;
		lbl4.text = Common.ConvertCommaNumber( info.mMyMarchNumTroops );
		
		{ 
			// At least six rows are always built, padded with blank rows. For example, 2 troops
			// give 6 rows, 4 of them blank, and 8 troops give 8 rows.
			int maxCount = 6;

			if(info.mTroops.Count < 6) {
				maxCount = 6;
			} else {
				maxCount = info.mTroops.Count;
			}
			
			for( int i = 0; i < maxCount; ++i ) {
				GameObject	troopObj = Instantiate( goPrefab[0] );
				UILabel	troopLblName = Common.FindChildObject( troopObj,"lblName" ).GetComponent<UILabel>();
				UILabel	troopLblValue = Common.FindChildObject( troopObj,"lblValue" ).GetComponent<UILabel>();
				if( i >= info.mTroops.Count ) {
					troopLblName.text = string.Empty;
					troopLblValue.text = string.Empty;
				} else {
					// Each troop entry is read with the unit ID at index 0 and the count at index
					// 1.
					JSONObject2 data = info.mTroops[i];
					JSONObject	unitInfo = ScriptManager.sInstance.GetUnit(data[0].Int);
					troopLblName.text = Localization.Get( unitInfo["Name_code"].Str );
					troopLblValue.text = Common.ConvertCommaNumber( data[1].Int );
				}
				
				// Passing false keeps the prefab's local transform under the table, so the table
				// positions each row.
				troopObj.transform.SetParent(tblTroops.gameObject.transform, false);
			} 

			tblTroops.Reposition();
		}

		
		// 아이콘 설정
		UISprite	icon = Common.FindChildObject(gameObject, new string[] {"midFrame","itemGeneral","icon"}).GetComponent <UISprite>();
		// Kingdom tiles use the kingdom button sprite from the compact UI atlas. Other tiles use
		// the items atlas: icon_701 for camping marches, and otherwise icon_ followed by the tile
		// type's integer value.
		switch (mMarchInfo.mTileType) {
		case Common.TILE_TYPE.kingdom:
			icon.atlas = KOSResources.sKOSResources.GetAtlas(KOSResources.UI_ATLAS.AT_COMPACT_UI);
			icon.spriteName = "btnKingdom";
			break;
		default:
			if(mMarchInfo.mMarchType == Common.MARCH_TYPE.MARCH_TYPE_CAMPING) {
				icon.atlas = KOSResources.sKOSResources.GetAtlas(KOSResources.UI_ATLAS.AT_ITEMS);
				icon.spriteName = "icon_" + 701.ToString();
			}else {
				icon.atlas = KOSResources.sKOSResources.GetAtlas(KOSResources.UI_ATLAS.AT_ITEMS);
				icon.spriteName = "icon_" + ((int)mMarchInfo.mTileType).ToString();
			}
			break;
		}
		
		// rallying 일때는 행군회군버튼 비활성화 기능 삽입
		if(lbl2.text == Localization.Get("436")){
			btnReturn.isEnabled = false;
		}
	}
	
	public void OnClickReturn() {
		// The confirmation message includes the march's location, and only OK reaches
		// CallbackConfirmReturn.
		UIMgrMenu.Instance.AddConfirmPopUp( Localization.Get("285"), Common.ConvertLocal("592", new string [] {Common.ConvertLocation(mMarchInfo.mMyMarchLocE, mMarchInfo.mMyMarchLocX, mMarchInfo.mMyMarchLocY)}), new UIPopUpConfirm.OKCallback(CallbackConfirmReturn));
	}
	
	public void CallbackConfirmReturn(JSONArray data) {
		
		JSONObject sendData = new JSONObject();
		sendData.Add("marchID", mMarchInfo.mMarchID);
		Network.sNetwork.Send("returnMarch", sendData, new Network.ActionCallback(CallbackReturnMarch));
	}
	
	public void CallbackReturnMarch(JSONArray json) {
		int	result = json[0].Int;

		// Any nonzero result leaves the popup open and shows no message.
		if(result == 0) {
			OnClose();
		}
	}
	
}
