/*
 * Builds the watch tower panel, which lists incoming marches that concern the player's kingdom and
 * shows more detail on each row as watch tower boosters are owned. On wake it sends a
 * getWatchTowerInfo request, and a zero result code triggers Refresh. Refresh filters the march
 * dictionary held by UIMgrMenu, creates one row per kept march and names each row after its march
 * ID. Update, OnClickLocation and OnClickTroopInfo parse that name back to look the march up
 * again. An alliance's extra rally marches are not given rows of their own; they are folded into
 * mAllianceAddTroops, and the troop popup appends them.
 */
using UnityEngine;
using System.Collections.Generic;
using Boomlagoon.JSON;
using System;
using JsonFx.Json;

public class UIMgrWatchTower : UIMgrBuildingRoot
{
    /// <summary>
    /// Set in Awake so that other code can reach the live panel.
    /// </summary>
    public static UIMgrWatchTower sInstance;

    /// <summary>
    /// panel1 is the panel switched to on wake. content1 is shown when no march passes the filter,
    /// and content2 holds the scroll table of rows.
    /// </summary>
    public GameObject panel1;
    public GameObject content1;
    public GameObject content2;
    /// <summary>
    /// Holds the last getWatchTowerInfo reply with result 0. Refresh reads its march data from
    /// UIMgrMenu, not from this reply.
    /// </summary>
    JSONArray mWatchTowerInfo;
	public UILabel lblWatchTowerAbil;
	/// <summary>
	/// Keyed by alliance ID. Each list gathers rally marches to this kingdom whose alliance already
	/// had an accepted entry in the same Refresh, so they share that entry's row and its troop
	/// popup.
	/// </summary>
	Dictionary< Int64 , List<CommonData.MarchInfo> > mAllianceAddTroops = new Dictionary< Int64 , List<CommonData.MarchInfo> >();


    /// <summary>
    /// Only element 0 is used, as the template for each march row.
    /// </summary>
    public GameObject[] goPrefab;
    void Awake()
    {
        InitRoot(false);
        sInstance = this;
        ChangePanel(panel1, true);

        // The request body is empty. The reply goes to CallbackGetWatchTowerInfo, so rows appear
        // only after the server answers with result 0.
        JSONObject json = new JSONObject();
        Network.sNetwork.Send("getWatchTowerInfo", json, CallbackGetWatchTowerInfo, null);
    }
    
    public override void OnChangePanel()
    {
        base.OnChangePanel();
    }

    /// <summary>
    /// Runs every frame to keep each row's arrival countdown current, because Refresh writes it
    /// only once.
    /// </summary>
    void Update()
    {
        GameObject goTable = Common.FindChildObject(content2, "scroll", "Table");

        for (int i = 0; i < goTable.transform.childCount; i++)
        {
            GameObject each = goTable.transform.GetChild(i).gameObject;
            // Row names are the march IDs set in Refresh. Rows whose march UIMgrMenu no longer
            // knows are left unchanged.
            long marchID = long.Parse(each.name);
            CommonData.MarchInfo marchInfo = UIMgrMenu.Instance.GetMarchInfo(marchID);
            if (marchInfo != null)
            {
                GameObject goTable2 = Common.FindChildObject(each, "Table", "2");
                if (goTable2 != null)
                {
                    UILabel lblValue2 = Common.FindChildObject(goTable2, "lblValue").GetComponent<UILabel>();
                    // The placeholder is written first and replaced only while the WT_9 booster is
                    // held, so losing the booster masks the time again.
                    lblValue2.text = "?????";

                    if (GameData.sGameData.GetBooster(Common.ABILITY_CODE.WT_9) != 0)
                    {
                        // Remaining seconds are the finish time minus the server timestamp. For
                        // example, finish 1500 and now 1380 give 120 seconds, which
                        // ConvertSecToTimeString formats.
                        lblValue2.text = Common.ConvertSecToTimeString(marchInfo.mMyMarchFinishTime - GameData.sGameData.GetDBTimestamp(), Common.CONVERT_SEC_TYPE.TYPE1);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Filters every known march into watchTowerInfos and shows whichever content matches the
    /// result. It then builds one row per kept march and fills each column only when the matching
    /// booster is nonzero.
    /// </summary>
    public void Refresh()
    {
        Dictionary<long, CommonData.MarchInfo> dicMarchInfos = UIMgrMenu.Instance.mMarchList;
        List<CommonData.MarchInfo> myMarchInfos = UIMgrMenu.Instance.mMyMarchList;

		lblWatchTowerAbil.text = Localization.Get("2490");

		List<CommonData.MarchInfo> watchTowerInfos = new List<CommonData.MarchInfo>();
        foreach (KeyValuePair<long, CommonData.MarchInfo> keyValue in dicMarchInfos)
        {
            CommonData.MarchInfo marchInfo = keyValue.Value;
            // Marches sent from the player's own kingdom are never listed.
            if (marchInfo.mKingdomID == GameData.sGameData.GetMyKingdomID())
            {
                continue;
            }

            // An enemy attack is kept if it targets the player's kingdom. It is also kept if any
            // of the player's own marches has the same target kingdom and is working there or
            // heading there; otherwise it is skipped.
            if (marchInfo.mMarchType == Common.MARCH_TYPE.MARCH_TYPE_ATTACK && marchInfo.mMarchState == Common.MARCH_STATE.MARCH_TO_TARGET)
            {
                bool attackedByMe = false;
                for (int i = 0; i < myMarchInfos.Count; i++)
                {
                    CommonData.MarchInfo myMarchInfo = myMarchInfos[i];
                    if (myMarchInfo.mToKingdomID == marchInfo.mToKingdomID)
                    {
                        if (myMarchInfo.mMarchState == Common.MARCH_STATE.WORK || myMarchInfo.mMarchState == Common.MARCH_STATE.MARCH_TO_TARGET)
                        {
                            attackedByMe = true;
                        }
                    }
                }
                if (!attackedByMe && marchInfo.mToKingdomID != GameData.sGameData.GetMyKingdomID())
                {
                    continue;
                }
            }
            else if (marchInfo.mMarchType == Common.MARCH_TYPE.MARCH_TYPE_COLLECT && marchInfo.mMarchState == Common.MARCH_STATE.MARCH_TO_TARGET)
            {
                // Enemy gathering marches are shown only with the WT_6 booster. Even then, one of
                // the player's own marches must be working at or heading to the same target
                // kingdom.
                if (GameData.sGameData.GetBooster(Common.ABILITY_CODE.WT_6) == 0)
                {
                    continue;
                }

                bool attackedByMe = false;
                for (int i = 0; i < myMarchInfos.Count; i++)
                {
                    CommonData.MarchInfo myMarchInfo = myMarchInfos[i];
                    if (myMarchInfo.mToKingdomID == marchInfo.mToKingdomID)
                    {
                        if (myMarchInfo.mMarchState == Common.MARCH_STATE.WORK || myMarchInfo.mMarchState == Common.MARCH_STATE.MARCH_TO_TARGET)
                        {
                            attackedByMe = true;
                            break;
                        }
                    }
                }
                if (!attackedByMe)
                {
                    continue;
                }
            }
            else if (marchInfo.mMarchType == Common.MARCH_TYPE.MARCH_TYPE_RALLY && marchInfo.mMarchState == Common.MARCH_STATE.MARCH_TO_TARGET)
            {
                // Rallies count only when they are aimed at the player's kingdom.
                if (marchInfo.mToKingdomID != GameData.sGameData.GetMyKingdomID())
                {
                    continue;
                }

                // Example: two rallies from alliance 7 arrive. The first finds no earlier entry
                // with alliance 7, so it is listed. The second matches it, goes into
                // mAllianceAddTroops[7] and is skipped. The match is checked against every
                // accepted entry, not only rallies.
                bool accepted = false;
                for (int i = 0; i < watchTowerInfos.Count; i++)
                {
                    if (marchInfo.mAllianceID == watchTowerInfos[i].mAllianceID)
                    {
                        accepted = true;

                        if (mAllianceAddTroops.ContainsKey(marchInfo.mAllianceID) == true)
                        {
                            mAllianceAddTroops[marchInfo.mAllianceID].Add(marchInfo);
                        }
                        else
                        {
                            List<CommonData.MarchInfo> lst = new List<CommonData.MarchInfo>();
                            lst.Add(marchInfo);

                            mAllianceAddTroops.Add(marchInfo.mAllianceID, lst);
                        }
                        break;
                    }
                }
                if (accepted)//동맹집결이 두번 오는 경우 첫번째 조건이 맞지 않으면 무시
                {
                    continue;
                }
            }
            else if (marchInfo.mMarchType == Common.MARCH_TYPE.MARCH_TYPE_RESOURCE_SUPPORT && marchInfo.mMarchState == Common.MARCH_STATE.MARCH_TO_TARGET)
            {
                // Resource support, troop support and scouting are each kept only when sent to the
                // player's kingdom.
                if (marchInfo.mToKingdomID != GameData.sGameData.GetMyKingdomID())
                {
                    continue;
                }
            }
            else if (marchInfo.mMarchType == Common.MARCH_TYPE.MARCH_TYPE_TROOPS_SUPPORT && marchInfo.mMarchState == Common.MARCH_STATE.MARCH_TO_TARGET)
            {
                if (marchInfo.mToKingdomID != GameData.sGameData.GetMyKingdomID())
                {
                    continue;
                }
            }
            else if (marchInfo.mMarchType == Common.MARCH_TYPE.MARCH_TYPE_SCOUT && marchInfo.mMarchState == Common.MARCH_STATE.MARCH_TO_TARGET)
            {
                if (marchInfo.mToKingdomID != GameData.sGameData.GetMyKingdomID())
                {
                    continue;
                }
            }
            else
            {
                // Any other march type, and any march not in the MARCH_TO_TARGET state, is
                // dropped.
                continue;
            }

            watchTowerInfos.Add(marchInfo);
        }


        // The choice uses the filtered count, taken before hidden scouts are skipped below.
        if (watchTowerInfos.Count == 0)
        {
            content1.SetActive(true);            
            content2.SetActive(false);
        }
        else
        {
            content1.SetActive(false);
            content2.SetActive(true);
        }        

        GameObject goTable = Common.FindChildObject(content2, "scroll", "Table");

        for (int i = 0; i < watchTowerInfos.Count; i++)
        {
            CommonData.MarchInfo marchInfo = watchTowerInfos[i];
            // Scouts flagged isHideScout pass the filter but get no row.
            if (marchInfo.isHideScout)
            {
                continue;
            }

            Int64 marchID = 0;
            marchID = marchInfo.mMarchID;

            // The row name holds the march ID as text. Update and both click handlers parse it
            // back with long.Parse.
            GameObject go = Instantiate(goPrefab[0]);
            go.name = marchID.ToString();            

            UILabel lblTitle = Common.FindChildObject(go, "Label").GetComponent<UILabel>();
            GameObject goTable1 = Common.FindChildObject(go, "Table");
            Common.MARCH_TYPE marchType = marchInfo.mMarchType;

			// Column "0" shows the march type.
			GameObject goTable10 = Common.FindChildObject(goTable1, "0");
			UILabel lblValue10 = Common.FindChildObject(goTable10, "lblValue").GetComponent<UILabel>();
			// True only when the target is another kingdom. Such a march reaches this point only
			// as an attack or a gathering march whose target kingdom the player's own march is
			// also working at or heading to.
			bool isFromOtherKingdom = (marchInfo.mToKingdomID == GameData.sGameData.GetMyKingdomID()) ? false : true;

			#region 경계탑 - 행군 종류 표시
            // With WT_2, the type is named and the title tinted: red for attack, gather, scout and
            // rally, and green for both support kinds. Without WT_2, the type is masked and the
            // title is white.
            if (GameData.sGameData.GetBooster(Common.ABILITY_CODE.WT_2) != 0)
            {
                switch (marchType)
                {
                    case Common.MARCH_TYPE.MARCH_TYPE_ATTACK:
						if (isFromOtherKingdom)
						{
							// The tile owner's name is inserted into the localized text.
							lblValue10.text = Localization.Get(Common.ConvertLocal("4332", marchInfo.toTileOwnerName));
                        }
                        else
                        {
                            lblValue10.text = Localization.Get("595");
                        }
                        lblTitle.color = new Color32(240, 0, 0, 255);
                        break;
                    case Common.MARCH_TYPE.MARCH_TYPE_COLLECT:
						lblValue10.text = Localization.Get("3489");
                        lblTitle.color = new Color32(240, 0, 0, 255);
                        break;
                    case Common.MARCH_TYPE.MARCH_TYPE_SCOUT:
						lblValue10.text = Localization.Get("596");
                        lblTitle.color = new Color32(240, 0, 0, 255);
                        break;
                    case Common.MARCH_TYPE.MARCH_TYPE_RALLY:
						lblValue10.text = Localization.Get("436");
                        lblTitle.color = new Color32(240, 0, 0, 255);
                        break;
                    case Common.MARCH_TYPE.MARCH_TYPE_TROOPS_SUPPORT:
						lblValue10.text = Localization.Get("1052");
                        lblTitle.color = new Color32(144, 255, 0, 255);
                        break;
                    case Common.MARCH_TYPE.MARCH_TYPE_RESOURCE_SUPPORT:
						lblValue10.text = Localization.Get("1051");
                        lblTitle.color = new Color32(144, 255, 0, 255);
                        break;

                }
            }
            else
            {
                lblValue10.text = "?????";
                lblTitle.color = new Color32(255, 255, 255, 255);
            }

			goTable10.transform.SetParent(goTable1.transform, false);
			#endregion


			#region 경계탑 - 부상
            // Support marches always use title key 2541 in green. Other types use 3705 for rallies
            // and 2491 otherwise. In every case the sender name replaces the mask only with WT_8.
            if (marchType == Common.MARCH_TYPE.MARCH_TYPE_RESOURCE_SUPPORT || marchType == Common.MARCH_TYPE.MARCH_TYPE_TROOPS_SUPPORT)
            {
                if (GameData.sGameData.GetBooster(Common.ABILITY_CODE.WT_8) != 0)
                {
                    lblTitle.text = Common.ConvertLocal("2541", marchInfo.mName);
                    lblTitle.color = new Color32(144, 255, 0, 255);
                }
                else
                {
                    lblTitle.text = Common.ConvertLocal("2541", "?????");
                    lblTitle.color = new Color32(144, 255, 0, 255);
                }
            }
            else if (GameData.sGameData.GetBooster(Common.ABILITY_CODE.WT_8) != 0)
            {
                if (marchType == Common.MARCH_TYPE.MARCH_TYPE_RALLY)
                {
					lblTitle.text = Common.ConvertLocal("3705", marchInfo.mName);
                }
                else
                {   
					lblTitle.text = Common.ConvertLocal("2491", marchInfo.mName);
                }
                // Resets the title to white only when the type tint was not applied above.
                if (GameData.sGameData.GetBooster(Common.ABILITY_CODE.WT_2) == 0) lblTitle.color = new Color32(255, 255, 255, 255);
            }
            else
            {
                if (marchType == Common.MARCH_TYPE.MARCH_TYPE_RALLY)
                {
					lblTitle.text = Common.ConvertLocal("3705", "?????");
                }
                else
                {
					lblTitle.text = Common.ConvertLocal("2491", "?????");
                }
                if (GameData.sGameData.GetBooster(Common.ABILITY_CODE.WT_2) == 0) lblTitle.color = new Color32(255, 255, 255, 255);
            }
			#endregion


			#region 경계탑 - 동맹약어
            // Column "1" gets the alliance short name only with WT_7. Without it, the column is
            // left as the prefab has it.
            if (GameData.sGameData.GetBooster(Common.ABILITY_CODE.WT_7) != 0)
            {
                GameObject goTable11 = Common.FindChildObject(goTable1, "1");
                UILabel lblValue11 = Common.FindChildObject(goTable11, "lblValue").GetComponent<UILabel>();
                lblValue11.text = marchInfo.mALName;
                goTable11.transform.SetParent(goTable1.transform, false);
            }
			#endregion


			#region 경계탑 - 도착시간
            // Column "2" holds the arrival countdown, which Update then keeps updating every
            // frame.
            if (GameData.sGameData.GetBooster(Common.ABILITY_CODE.WT_9) != 0)
            {
                GameObject goTable12 = Common.FindChildObject(goTable1, "2");
                UILabel lblValue12 = Common.FindChildObject(goTable12, "lblValue").GetComponent<UILabel>();
                goTable12.transform.SetParent(goTable1.transform, false);

                lblValue12.text = Common.ConvertSecToTimeString(marchInfo.mMyMarchFinishTime - GameData.sGameData.GetDBTimestamp(), Common.CONVERT_SEC_TYPE.TYPE1);
            }
			#endregion


			#region 경계탑 - 현재위치
            // With WT_11, column "3" shows the empire code and coordinates and becomes a button
            // that passes the row to OnClickLocation.
            if (GameData.sGameData.GetBooster(Common.ABILITY_CODE.WT_11) != 0)
            {
                GameObject goTable13 = Common.FindChildObject(goTable1, "3");
                UILabel lblValue13 = Common.FindChildObject(goTable13, "lblValue").GetComponent<UILabel>();
                goTable13.transform.SetParent(goTable1.transform, false);

				lblValue13.text = "E:" + marchInfo.mEmpireCode + " X:" + marchInfo.mX1 + " Y:" + marchInfo.mY1;

				EventDelegate ed = new EventDelegate();
				ed.SetEx( this , "OnClickLocation" , go );
				EventDelegate.Add( goTable13.GetComponent< UIButton >().onClick , ed );
            }
			#endregion


			#region 경계탑 - 병력&스킬
            UIButton btnTroop = Common.FindChildObject(goTable1, "btnTroops").GetComponent<UIButton>();
            // Troop details need WT_13 and are never offered for resource support.
            // OnClickTroopInfo then picks the detail level from WT_29, WT_24 or WT_13.
            if (GameData.sGameData.GetBooster(Common.ABILITY_CODE.WT_13) != 0 && marchType != Common.MARCH_TYPE.MARCH_TYPE_RESOURCE_SUPPORT)
            {
				EventDelegate ed = new EventDelegate();
				ed.SetEx( this , "OnClickTroopInfo" , go );
				EventDelegate.Add( btnTroop.onClick , ed );
                btnTroop.isEnabled = true;
            }
            else
            {
                btnTroop.isEnabled = false;
            }
			#endregion

            // Attached with worldPositionStays false, so the row keeps its prefab-local layout
            // under the table.
            go.transform.SetParent(goTable.transform, false);
        }

        // Reposition lays out the newly added rows in the UITable.
        goTable.GetComponent<UITable>().Reposition();
    }

    /// <summary>
    /// Moves the map to the march's current tile (mX1, mY1). If the empire view is open it centres
    /// there directly. Otherwise it opens the empire map and stores the coordinates in
    /// mTargetCenter.
    /// </summary>
    void OnClickLocation(GameObject go)
    {
        long marchID = long.Parse(go.name);
        CommonData.MarchInfo marchInfo = UIMgrMenu.Instance.GetMarchInfo(marchID);
        // The march may have ended since the row was built.
        if (marchInfo == null)
            return;

        if (UIMgrEmpire.Instance != null)
        {
            UIMgrEmpire.Instance.CenterTile(marchInfo.mX1, marchInfo.mY1);
            UIMgrMenu.Instance.CloseAllPanel();
        }
        else
        {
            UIMgrMenu.Instance.CloseAllPanel();
            UIMgrMenu.Instance.OnClickEmpireMap();
            GameData.sGameData.mTargetCenter[0] = marchInfo.mX1;
            GameData.sGameData.mTargetCenter[1] = marchInfo.mY1;
        }
    }

    /// <summary>
    /// json[0] is the result code. Only 0 stores the reply and rebuilds the list; any other code
    /// leaves the panel as it is.
    /// </summary>
    public void CallbackGetWatchTowerInfo(JSONArray json)
    {
        int result = (int)json[0].Number;
        if (result == 0)
        {
            mWatchTowerInfo = json;

            Refresh();
        }
    }

	/// <summary>
	/// Builds a list of name-and-troops entries for the clicked march and for any rally marches
	/// folded into it. The detail level is the highest one the boosters allow, and the list opens
	/// the troop detail popup.
	/// </summary>
	public void OnClickTroopInfo(GameObject go)
	{
		long marchID = long.Parse(go.name);
		CommonData.MarchInfo marchInfo = UIMgrMenu.Instance.GetMarchInfo(marchID);
		if (marchInfo == null)
			return;

		JSONObject2 json = new JSONObject2();

		if (GameData.sGameData.GetBooster(Common.ABILITY_CODE.WT_29) != 0)//정확한 병영숫자
		{
			// Exact level: the march's raw troop array is passed as is, followed by each folded
			// rally march.
			JSONObject2 marchEntry = new JSONObject2();

			marchEntry.Add( marchInfo.mName );
			marchEntry.Add( marchInfo.mTroops );

			json.Add( marchEntry );

			Int64 allianceid = marchInfo.mAllianceID;
			if( mAllianceAddTroops.ContainsKey(allianceid) == true )
			{
				List<CommonData.MarchInfo> lst = mAllianceAddTroops[ allianceid ];
				for( int i = 0 ; i < lst.Count ; i++ )
				{
					CommonData.MarchInfo mi = lst[ i ];

					JSONObject2 ji = new JSONObject2();
					
					ji.Add( mi.mName );
					ji.Add( mi.mTroops );
					
					json.Add( ji );
				}
			}
		}
		else if (GameData.sGameData.GetBooster(Common.ABILITY_CODE.WT_24) != 0)//부대종류별수량
		{
			JSONObject2 troopCounts = new JSONObject2();
			for( int i = 0 ; i < marchInfo.mTroops.Count ; i++ )
			{
				int curTroopID = marchInfo.mTroops[ i ][ 0 ].Int;
				// Troop IDs are grouped by hundreds, so 1203 becomes 1200.
				int baseTroopID = ( curTroopID / 100 ) * 100;

				if( troopCounts.HasField( baseTroopID.ToString() ) == false )
				{
					troopCounts.AddField( baseTroopID.ToString() , 0 );
				}

				// Each mTroops entry is [id, count], and counts are summed per group. For example,
				// [[1203,50],[1207,30],[2101,10]] gives 1200 → 80 and 2100 → 10.
				troopCounts.SetField( baseTroopID.ToString() , troopCounts[ baseTroopID.ToString() ].Int + marchInfo.mTroops[ i ][ 1 ].Int );
			}

			JSONObject2 marchEntry = new JSONObject2();
			marchEntry.Add( marchInfo.mName );

			JSONObject2 troopList = new JSONObject2();
			foreach( string strKey in troopCounts.keys )
			{
				CommonData.JobInfo ji = KingdomManager.sInstance.GetJob( int.Parse(strKey) );

				JSONObject2 troopEntry = new JSONObject2();
				troopEntry.Add( strKey );
				troopEntry.Add( troopCounts.GetField( strKey ).Int );

				troopList.Add( troopEntry );
			}

			marchEntry.Add( troopList );

			json.Add( marchEntry );
			
			// Folded rally marches are still appended with their raw troop arrays, as at the exact
			// level.
			Int64 allianceid = marchInfo.mAllianceID;
			if( mAllianceAddTroops.ContainsKey(allianceid) == true )
			{
				List<CommonData.MarchInfo> lst = mAllianceAddTroops[ allianceid ];
				for( int i = 0 ; i < lst.Count ; i++ )
				{
					CommonData.MarchInfo mi = lst[ i ];
					
					JSONObject2 ji = new JSONObject2();
					
					ji.Add( mi.mName );
					ji.Add( mi.mTroops );
					
					json.Add( ji );
				}
			}
		}
        else if (GameData.sGameData.GetBooster(Common.ABILITY_CODE.WT_13) != 0)//병력종류
		{
			// Builds the same per-hundred totals as the WT_24 branch.
			JSONObject2 troopCounts = new JSONObject2();
			for( int i = 0 ; i < marchInfo.mTroops.Count ; i++ )
			{
				int curTroopID = marchInfo.mTroops[ i ][ 0 ].Int;
				int baseTroopID = ( curTroopID / 100 ) * 100;
				
				if( troopCounts.HasField( baseTroopID.ToString() ) == false )
				{
					troopCounts.AddField( baseTroopID.ToString() , 0 );
				}
				
				troopCounts.SetField( baseTroopID.ToString() , troopCounts[ baseTroopID.ToString() ].Int + marchInfo.mTroops[ i ][ 1 ].Int );
			}
			
			JSONObject2 marchEntry = new JSONObject2();
			marchEntry.Add( marchInfo.mName );
			
			JSONObject2 troopList = new JSONObject2();
			foreach( string strKey in troopCounts.keys )
			{
				CommonData.JobInfo ji = KingdomManager.sInstance.GetJob( int.Parse(strKey) );
				
				JSONObject2 troopEntry = new JSONObject2();
				troopEntry.Add( strKey );
				troopEntry.Add( troopCounts.GetField( strKey ).Int );
				
				troopList.Add( troopEntry );
			}
			
			marchEntry.Add( troopList );
			
			json.Add( marchEntry );
			
			Int64 allianceid = marchInfo.mAllianceID;
			if( mAllianceAddTroops.ContainsKey(allianceid) == true )
			{
				List<CommonData.MarchInfo> lst = mAllianceAddTroops[ allianceid ];
				for( int i = 0 ; i < lst.Count ; i++ )
				{
					CommonData.MarchInfo mi = lst[ i ];
					
					JSONObject2 ji = new JSONObject2();
					
					ji.Add( mi.mName );
					ji.Add( mi.mTroops );
					
					json.Add( ji );
				}
			}
		}

        // With none of WT_29, WT_24 or WT_13, json stays empty. The popup opens only when json
        // passes JSONObject2's boolean conversion.
        if (json)
        {
			Debug.Log( json );

			// The popup receives the entry list wrapped in a one-element JSONArray.
			JSONArray popupData = new JSONArray();
			popupData.Add( json );

            UIMgrMenu.Instance.AddPopUp(Common.UI_ID.POPUP_WT_TROOPS_DETAIL, string.Empty, string.Empty, popupData, null);
        }
	}

	public void AllianceTroops( Int64 marchID , JSONObject2 json )
	{
	}
}
