/*
 * Drives an event screen with four panels: the event list, one event's details, its prize list and
 * its rankings. Server replies arrive in callbacks that store JSON arrays in fields
 * (mCurrentEventInfo, mSanctuaryInfo, mTowerInfo and the ranking arrays) and then call
 * ChangePanel. OnChangePanel reads those fields for whichever panel is current, so each callback
 * stores its data before it switches panels. Sanctuary, tower and weekly events take their own
 * branches, while the other event codes share one point-tier and rank-reward layout. Rows are
 * rebuilt by destroying and instantiating prefabs, and table layout is redone in LateUpdate
 * through three flags that the builders set.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using Boomlagoon.JSON;

public class UIMgrEvent : UIMgrRoot
{
    public GameObject content;
    public GameObject contentInfo;
    public GameObject contentRankinginfo;
    public GameObject contentPrizelist;
    private bool isCurrent = true;


    /// <summary>
    /// Reply of getEventInfo. Element 0 is the event row, with the event ID at position 0 and the
    /// event code at 1. Element 1 holds the player's point total at 0 and the reward tier reached
    /// at 1. A weekly quest click replaces it with the clicked row and a zero pair.
    /// </summary>
    JSONArray mCurrentEventInfo = null;
    /// <summary>
    /// Per-sanctuary rows from the same reply. Entry 7 is compared with the player's UID, entries
    /// 10 and 12 form the ruler name, and entry 15 is the point total; 7 and 15 are read only when
    /// a row has at least 16 entries.
    /// </summary>
    JSONArray mSanctuaryInfo = null;
    /// <summary>
    /// Per-tower rows from the same reply. They are read at the same positions as sanctuary rows,
    /// plus entry 1 for the level and entry 13 for the type used as a sort tie-break.
    /// </summary>
    JSONArray mTowerInfo = null;
    /// <summary>
    /// Ranking list being drawn, pointing at either mCurrentRanking or mPrevRanking. For sanctuary
    /// and tower each element is a group whose entry 1 is the list of rankers; for other events
    /// each element is a ranker.
    /// </summary>
    JSONArray mCurrentEventRankingInfo = null;

    public GameObject goItemEventRanking;
    public GameObject goPanelEventPointReward;
    public GameObject goPanelEventRankingReward;
    public GameObject goItemEventPointRewardEach;
    public GameObject goItemEventSanctuary;

    public GameObject panelPoint;
    public GameObject panelSanctuary;
    public GameObject panelTower;
    public GameObject panelWeekly;
    /// <summary>
    /// lblPoint and lblRuler are indexed by sanctuary row, so each needs at least as many entries
    /// as mSanctuaryInfo has rows.
    /// </summary>
    public UILabel[] lblPoint;
    public GameObject[] lblRuler;
    /// <summary>
    /// Slots for the top three towers after sorting.
    /// </summary>
    public GameObject[] gridSanctuaryTower;
    /// <summary>
    /// panelRankingHead and gridRanking are indexed 0 to 11 in RefreshRanking, one per ranking
    /// group.
    /// </summary>
    public GameObject[] panelRankingHead;
    public UIGrid[] gridRanking;
    public UITable tblRanking;
    /// <summary>
    /// isRankingRefresh, isPrizeReposition and isContentReposition are layout requests that
    /// LateUpdate consumes once each.
    /// </summary>
    bool isRankingRefresh = false;
    public UITable tblPointReward;
    public UITable tblRankingReward;
    public UITable gridContentInfo;
    public UITable tblPrizeList;
    public UIButton btnPrizeList;
    bool isPrizeReposition = false;
    bool isContentReposition = false;

    /// <summary>
    /// Element 0 is the reward row prefab; element 1 is the single reward entry placed in that
    /// row's table.
    /// </summary>
    public GameObject[] goPrefab;

    public UIButton btnPrevRanking;
    public UIButton btnCurrentRanking;

    /// <summary>
    /// Both lists from the last getEventRankingInfo reply, kept so the two ranking buttons can
    /// switch lists without a new request.
    /// </summary>
    JSONArray mCurrentRanking = null;
    JSONArray mPrevRanking = null;

    /// <summary>
    /// Texture target of the weekly item. Its downloaded texture belongs to this class and is
    /// destroyed in OnDestroy or before the next download.
    /// </summary>
    UITexture eventIcon;

    /// <summary>
    /// Static, so the collect callback is built on the first click and reused by later clicks and
    /// instances. The lambda stored here touches only static members.
    /// </summary>
    static Network.ActionCallback sCallbackWeeklyCollect;

    /// <summary>
    /// One tower row during sorting and display. ruler holds the ruler's UID in the info panel and
    /// a display name in the ruler list.
    /// </summary>
    private class Tower{
		public int type;
		public string name;
		public int lv;
		public int point;
		public string ruler;
	}

    /// <summary>
    /// Starts on the list panel; OnChangePanel sends getEventList when content is current.
    /// </summary>
    void Start()
    {
        ChangePanel(content, true);
    }

    /// <summary>
    /// Runs on every enable, so the top bar title is set again whenever the screen is shown.
    /// </summary>
    void OnEnable()
    {
        Common.FindChildObject(Common.FindChildObject(UIMgrMenu.Instance.panelTopBar, "labelTitle"), "Label").GetComponent<UILocalize>().SetKey("567");
    }
    /// <summary>
    /// A texture built from a download is its own object and is not freed when the UITexture goes,
    /// so it is destroyed here.
    /// </summary>
    void OnDestroy(){
		if( eventIcon && eventIcon.mainTexture ){
			GameObject.Destroy(eventIcon.mainTexture);
		}
    }

    /// <summary>
    /// Each flag is set by a panel builder after it adds or removes rows. The layout runs here,
    /// after this frame's Update calls, and the flag is cleared so each request is served once.
    /// </summary>
    void LateUpdate()
    {
        if (isContentReposition)
        {
            gridContentInfo.Reposition();
            isContentReposition = false;
        }
        if (isPrizeReposition)
        {
            tblPointReward.Reposition();
            tblRankingReward.Reposition();
            tblPrizeList.Reposition();
            isPrizeReposition = false;
        }
        if (isRankingRefresh)
        {
            tblRanking.Reposition();
            isRankingRefresh = false;
        }
    }

    /// <summary>
    /// Builds the panel that is now current from the stored replies. The list panel only sends a
    /// request; the info, prize and ranking panels read mCurrentEventInfo, so it must be stored
    /// first.
    /// </summary>
    public override void OnChangePanel()
    {
        base.OnChangePanel();
        if (currentPanel == content)
        {
            JSONObject json = new JSONObject();

            // The reply goes to CallbackGetEventList, which fills the list grid.
            Network.sNetwork.Send("getEventList", json, CallbackGetEventList);
        }
        else if (currentPanel == contentInfo)
        {
            GameObject gEvent = Common.FindChildObject(contentInfo, "itemEvent");
            GameObject gPoint = Common.FindChildObject(contentInfo, "panelPoint");
            // The time bar lives under panelPoint, so hiding gPoint for sanctuary and tower also
            // hides the bar that the loop below fills.
            GameObject gPointTimebar = Common.FindChildObject(contentInfo, new string[] { "panelPoint", "timebar" });

            // Refreshes the header item from the stored event row; the prize and ranking panels do
            // the same.
            gEvent.GetComponent<ControlItemEvent>().SetData(mCurrentEventInfo[0].Array);

            GameObject lblDesc = Common.FindChildObject(contentInfo, new string[] { "Scroll View", "Table", "lblDesc" });

            // Position 1 of the event row selects the branch below. In the personal pair, position
            // 0 is the point total and position 1 is the last tier reached.
            JSONArray eventInfo = mCurrentEventInfo[0].Array;
            int eventCode = eventInfo[1].Int;

            JSONArray personal = mCurrentEventInfo[1].Array;
            int point = personal[0].Int;
            int rewardLevel = personal[1].Int;

            if (eventCode == (int)Common.EVENT_CODE.sanctuary)
            {
                gPoint.SetActive(false);
                panelSanctuary.SetActive(true);
                panelTower.SetActive(false);
                panelWeekly.SetActive(false);

                // Sanctuary has no point tiers and no rank rewards in the prize list, so its
                // button is disabled.
                btnPrizeList.isEnabled = false;

                lblDesc.GetComponent<UILocalize>().SetKey("2508");
                lblDesc.GetComponent<UILabel>().color = new Color32(255, 255, 255, 255);

                if (mSanctuaryInfo != null)
                {
                    for (int i = 0; i < mSanctuaryInfo.Length; i++)
                    {
                        JSONArray sanctuary = mSanctuaryInfo[i].Array;
                        int p = 0;
                        // The mark is cleared first, so a row without a UID entry shows no ruler
                        // mark left from an earlier visit.
                        lblRuler[i].SetActive(false);
                        // Rows shorter than 16 entries show 0 pt and no mark.
                        if (sanctuary.Length >= 16)
                        {
                            p = sanctuary[15].Int;
                            string uid = sanctuary[7].Str;
                            if (uid == GameData.sGameData.GetMyUID().ToString())
                            {
                                lblRuler[i].SetActive(true);
                            }
                        }

                        lblPoint[i].text = Common.ConvertCommaNumber(p) + " pt";
                    }
                }
            }
            else if (eventCode == (int)Common.EVENT_CODE.tower)
            {
                gPoint.SetActive(false);
                panelSanctuary.SetActive(false);
                panelTower.SetActive(true);
                panelWeekly.SetActive(false);

                // Tower has rank rewards in the prize list, so the button is enabled.
                btnPrizeList.isEnabled = true;

                lblDesc.GetComponent<UILocalize>().SetKey("2509");
				lblDesc.GetComponent<UILabel>().color = new Color32(255, 255, 255, 255);

                if (mTowerInfo != null) {

					List<Tower> tower = new List<Tower> ();



					for (int i = 0; i < mTowerInfo.Length; i++) {
                        Tower t = new Tower();
						JSONArray towerData = mTowerInfo [i].Array;
						// The group name follows the row's position in the reply: rows 0 to 3 take
						// key 1904, rows 4 to 7 take 1905, and rows 8 and later take 1906. The
						// name is set before sorting, so it stays with its tower.
						if (i > 7) {
							t.name = Localization.Get ("1906");
						} else if (i > 3) {
							t.name = Localization.Get ("1905");
						} else {
							t.name = Localization.Get ("1904");
						}
						t.type = towerData[13].Int;
						t.lv = towerData [1].Int;

						t.point = towerData [15].Int;
						t.ruler = towerData [7].Str;

						tower.Add(t);
					}


					//排序
					for(int i = 1; i < tower.Count; i++){
						for(int j = tower.Count-1; j >= i; j--){
							if(tower[j-1].point == tower[j].point){
								if(tower[j-1].type > tower[j].type){
									Tower towerTemp = tower[j-1];
									tower[j-1] = tower[j];
									tower[j] = towerTemp; 
								}

							}else{
								if(tower[j-1].point < tower[j].point){
									Tower towerTemp = tower[j-1];
									tower[j-1] = tower[j];
									tower[j] = towerTemp; 
								}
							}			
						}
					}


					//積分列表屬性Mark與努力塔排序
					if (3 <= tower.Count) {
						for(int i = 0; i < 3; i++){
							UILabel labelAttributeMark = Common.FindChildObject(gridSanctuaryTower[i], "Label").GetComponent<UILabel>();
							UILabel lblrank = Common.FindChildObject(gridSanctuaryTower[i], "towerName").GetComponent<UILabel>();
							UILabel lblpoint=  Common.FindChildObject(gridSanctuaryTower[i], "lblPoint").GetComponent<UILabel>();
							GameObject lblruler = Common.FindChildObject(gridSanctuaryTower[i], "lblRuler").gameObject;


							labelAttributeMark.text = tower[i].name;
							lblrank.text = Localization.Get ("2498") + "Lv" + tower [i].lv + ":";
							lblpoint.text = Common.ConvertCommaNumber(tower[i].point) + " pt";

							// The ruler mark appears only on a tower whose ruler UID equals the
							// player's.
							lblruler.SetActive (tower [i].ruler == GameData.sGameData.GetMyUID().ToString ());
						}
					}

				}
			}
			else if(eventCode == (int)Common.EVENT_CODE.weekly)
			{
				UIMgrMenu.Instance.OnClickEventInfoWeekly();
				return;
			}
			else
			{
				// Every other event code shows the point panel and its time bar.
				gPoint.SetActive(true);
				panelSanctuary.SetActive(false);
				panelTower.SetActive(false);
				gPointTimebar.SetActive(true);

				btnPrizeList.isEnabled = true;

				lblDesc.GetComponent<UILocalize>().SetKey("1914");
				lblDesc.GetComponent<UILabel>().color = new Color32(255, 240, 0, 255);
			}
			
			// The total is written in every branch that gets here, including sanctuary and tower,
			// where gPoint is hidden.
			UILabel lblTotalPoint = Common.FindChildObject(gPoint, "lbpoint").GetComponent<UILabel>();
			lblTotalPoint.text = Common.ConvertCommaNumber(point) + " pt";

			int totalreward = 0;
			UIProgressBar progress = Common.FindChildObject(gPoint, new string[] { "timebar", "progress" }).GetComponent<UIProgressBar>();
			
			// Each of the five tiers covers a fifth of the bar: a reached tier adds 0.2 and the
			// next tier adds its fraction. Example: rewardLevel 2, tiers at 100, 300 and 600,
			// point 450 gives 0.2 + 0.2 + (450 - 300) / (600 - 300) / 5 = 0.5.
			float fill = 0;
            int prevPoint = 0;
            // Sanctuary and tower have no case in this switch, so tier stays null, the loop stops
            // at i = 1 and the bar stays at 0. For other events the loop ends at the first missing
            // tier.
            for (int i = 1; i <= 5; i++)
            {
                Boomlagoon.JSON.JSONObject tier = null;

                switch ((Common.EVENT_CODE)eventCode)
                {
                    case Common.EVENT_CODE.personal:
                        tier = ScriptManager.sInstance.GetEventReward11(i);
                        break;
                    case Common.EVENT_CODE.bandit:
                        tier = ScriptManager.sInstance.GetEventReward21(i);
                        break;
                    case Common.EVENT_CODE.alliance:
                        tier = ScriptManager.sInstance.GetEventReward51(i);
                        break;
                    case Common.EVENT_CODE.empire:
                        tier = ScriptManager.sInstance.GetEventReward61(i);
                        break;
                    case Common.EVENT_CODE.timelimit:
                        tier = ScriptManager.sInstance.GetEventReward71(i);
                        break;
                }

                if (tier == null)
                    break;


                if (i <= rewardLevel)
                    fill += 0.2f;
                else if (i == rewardLevel + 1)
                    fill += ((float)point - prevPoint) / ((float)tier["Point"].Int - prevPoint) / 5.0f;

                // prevPoint moves to each tier's threshold, so the fraction of the next tier is
                // measured from the previous threshold, not from zero.
                prevPoint = tier["Point"].Int;

                // Labels itemPoint1 to itemPoint5 show each tier's threshold; labels beyond the
                // last tier found keep their old text.
                GameObject go = Common.FindChildObject(gPointTimebar, "itemPoint" + i);

                UILabel lblPointLimit = Common.FindChildObject(go, "Label").GetComponent<UILabel>();
                lblPointLimit.text = Common.ConvertCommaNumber(tier["Point"].Int) + " pt";

                if (totalreward < tier["Point"].Int)
                {
                    totalreward = tier["Point"].Int;
                }
            }

			progress.value = fill;

            // Picks the table of point-earning actions for the event. Each key is an ability code
            // and each value carries Count and Point.
            JSONObject ableObject = null;

            switch ((Common.EVENT_CODE)eventCode)
            {
                case Common.EVENT_CODE.personal:
                    ableObject = ScriptManager.sInstance.GetEventPoint1();
                    break;
                case Common.EVENT_CODE.bandit:
                    ableObject = ScriptManager.sInstance.GetEventPoint2();
                    break;
                case Common.EVENT_CODE.sanctuary:
                    ableObject = ScriptManager.sInstance.GetEventPoint3();
                    break;
                case Common.EVENT_CODE.tower:
                    ableObject = ScriptManager.sInstance.GetEventPoint4();
                    break;
                case Common.EVENT_CODE.alliance:
                    ableObject = ScriptManager.sInstance.GetEventPoint5();
                    break;
                case Common.EVENT_CODE.empire:
                    ableObject = ScriptManager.sInstance.GetEventPoint6();
                    break;
                case Common.EVENT_CODE.timelimit:
                    ableObject = ScriptManager.sInstance.GetEventPoint7();
                    break;
                case Common.EVENT_CODE.weekly:
                    ableObject = ScriptManager.sInstance.GetEventPoint7();
                    break;
            }

            IEnumerator<KeyValuePair<string,JSONValue>> enumerator = ableObject.GetEnumerator();

            // Removes earlier rows but keeps lblDesc. Destroy waits until the end of the frame, so
            // the children stay in place and the index loop reaches every one.
            int childCount = gridContentInfo.transform.childCount;
            for (int i = 0; i < childCount; i++){
                GameObject obj = gridContentInfo.transform.GetChild(i).gameObject;
                if (obj.name != "lblDesc")
                    GameObject.DestroyObject(obj);
            }

            while(enumerator.MoveNext())
            {
                if (eventCode == (int)Common.EVENT_CODE.weekly)
                {
                    GameObject goInfobox = Instantiate(KOSResources.sKOSResources.gameObjects[116]);
                }
                else
                {
                    // One row per action, showing the ability's localized name and the points the
                    // action gives.
                    GameObject goInfobox = Instantiate(KOSResources.sKOSResources.gameObjects[(int)Common.GAME_OBJECT.ITEM_EVENT_POINT]);
                    UILabel lblInfo = Common.FindChildObject(goInfobox, "lblCondition").GetComponent<UILabel>();
                    UILabel lblReward = Common.FindChildObject(goInfobox, "lblPoint").GetComponent<UILabel>();

                    KeyValuePair<string, JSONValue> cur = enumerator.Current;
                    // The key is parsed as the ability code passed to GetAbility.
                    int kind = int.Parse(cur.Key);
                    JSONObject val = cur.Value.Obj;
                    int count = val["Count"].Int;
                    int reward = val["Point"].Int;

                    JSONObject ability = ScriptManager.sInstance.GetAbility(kind);
                    lblInfo.text = Localization.Get(ability["Name_code"].Str);
                    lblReward.text = Common.ConvertCommaNumber(reward) + " pt";

                    goInfobox.transform.SetParent(gridContentInfo.transform, false);
                }   
            }


            // Sanctuary and tower append a ruler list after the action rows.
            if (currentPanel == contentInfo)
            {
                if (eventCode == (int)Common.EVENT_CODE.sanctuary) {
                    if (mSanctuaryInfo != null) {
						// Children named 0, 1, 2 ... match sanctuary rows by index. The name is
						// entry 10, prefixed with entry 12 in brackets and spaces when 12 is not
						// empty, e.g. "[ X ]Y". Rows under 16 entries leave their label as the
						// prefab has it.
						GameObject goSanctuary = Instantiate(goItemEventSanctuary);
						for (int i = 0; i < mSanctuaryInfo.Length; ++i) {
							JSONArray data = mSanctuaryInfo [i].Array;
							GameObject goRulerName = Common.FindChildObject (goSanctuary, new string[] { i.ToString(), "lblRulerName" });
							if (data.Length >= 16) {
								if (data [12].Str == String.Empty) {
									goRulerName.GetComponent<UILabel> ().text = data [10].Str;
								} else
									goRulerName.GetComponent<UILabel> ().text = "[ " + data [12].Str + " ]" + data [10].Str;
							}
						}
						goSanctuary.transform.SetParent(gridContentInfo.transform, false);
                    }
                }
                else if (eventCode == (int)Common.EVENT_CODE.tower) {
                    GameObject panel = Instantiate(KOSResources.sKOSResources.gameObjects[(int)Common.GAME_OBJECT.ITEM_EVENT_RULER]);
                    if (mTowerInfo != null) {
						// This is a fresh, unsorted list, so ruler names follow reply order and
						// match the child names 0, 1, 2 ...
						List<Tower> tower = new List<Tower> ();

						for (int i = 0; i < mTowerInfo.Length; i++) {
							Tower t = new Tower();
							JSONArray towerData = mTowerInfo[i].Array;
							// Example: entry 12 "X" and entry 10 "Y" give "[X]Y". An empty entry
							// 10 replaces the whole name with the dash line, even when entry 12 is
							// set.
							String rulerName = String.Empty;
							if (towerData [12].Str != String.Empty) {
								rulerName = "[" + towerData [12].Str + "]";
							}

							if (towerData [10].Str != String.Empty) {
								rulerName += towerData [10].Str;
							} else {
								rulerName = "――――――――";
							}
							t.ruler = rulerName;
							tower.Add (t);
						}
						for (int i = 0; i < tower.Count; ++i) {
							UILabel rulerLabel = Common.FindChildObject (panel, new string[] { i.ToString(), "lblRulerName" }).GetComponent<UILabel> ();
							rulerLabel.text = tower [i].ruler;
						}
					}
					panel.transform.SetParent (gridContentInfo.transform, false);
				}
			}

			// The rebuilt content table is laid out in LateUpdate.
			isContentReposition = true;
		}
		else if (currentPanel == contentPrizelist) {
			GameObject gEvent = Common.FindChildObject(contentPrizelist, "itemEvent");

			gEvent.GetComponent<ControlItemEvent>().SetData(mCurrentEventInfo[0].Array);

			UITable tbl = Common.FindChildObject(contentPrizelist, new string[] { "Scroll View", "Table" }).GetComponent<UITable>();
			JSONArray eventInfo = mCurrentEventInfo[0].Array;
			int eventCode = eventInfo[1].Int;

			JSONArray personal = mCurrentEventInfo[1].Array;
			int point = personal[0].Int;
			int rewardLevel = personal[1].Int;

			// Clears both reward tables before rebuilding; point tiers fill one table and rank
			// rewards the other.
			NGUITools.DestroyChildren(tblPointReward.gameObject.transform);
			NGUITools.DestroyChildren(tblRankingReward.gameObject.transform);

			// point reward
			for (int i = 1; i <= 5; i++) {
				JSONObject rew = null;

				switch ((Common.EVENT_CODE)eventCode)
				{
				case Common.EVENT_CODE.personal:
					rew = ScriptManager.sInstance.GetEventReward11(i);
					break;
				case Common.EVENT_CODE.bandit:
					rew = ScriptManager.sInstance.GetEventReward21(i);
					break;
				case Common.EVENT_CODE.tower:
					rew = null;
					break;
				case Common.EVENT_CODE.sanctuary:
					rew = null;
					break;
				case Common.EVENT_CODE.alliance:
					rew = ScriptManager.sInstance.GetEventReward51(i);
					break;
				case Common.EVENT_CODE.empire:
					rew = ScriptManager.sInstance.GetEventReward61(i);
					break;
				case Common.EVENT_CODE.timelimit:
					rew = ScriptManager.sInstance.GetEventReward71(i);
					break;
				}
				if (rew == null)
					break;
				
				// Anchoring both sides to this object with zero offsets stretches the row to this
				// object's width.
				GameObject go = Instantiate(goPrefab[0]);
				go.GetComponent<UIWidget>().leftAnchor.target = base.gameObject.transform;
				go.GetComponent<UIWidget>().leftAnchor.absolute = 0;
				go.GetComponent<UIWidget>().rightAnchor.target = base.gameObject.transform;
				go.GetComponent<UIWidget>().rightAnchor.absolute = 0;
				
				UILabel lblName = Common.FindChildObject(go, "lblName").GetComponent<UILabel>();
				GameObject iconx = Common.FindChildObject(go, "iconX");
				GameObject icony = Common.FindChildObject(go, "iconY");
				UITable table = Common.FindChildObject(go, "Table").GetComponent<UITable>();

				// iconY marks a reached tier and iconX an unreached one, found by comparing the
				// player's total with the tier threshold.
				if (point >= rew["Point"].Int)
				{
					icony.SetActive(true);
					iconx.SetActive(false);
				}
				else
				{
					icony.SetActive(false);
					iconx.SetActive(true);	
				}
				
				lblName.text = Localization.Get("1823") + " [fff000]" + Common.ConvertCommaNumber(rew["Point"].Int) + "[-] pt";
				
				// Up to five Reward_n/Count_n pairs. A zero code ends the list, so pairs after a
				// zero slot are never shown.
				for (int j = 1; j <= 5; j++)
				{
					int rewardCode = rew["Reward_" + j].Int;
					int rewardCount = rew["Count_" + j].Int;
					
					if (rewardCode == 0)
						break;
					
					JSONObject item = ScriptManager.sInstance.GetItem(rewardCode);
					
					GameObject prefab = Instantiate(goPrefab[1]);
					prefab.GetComponent<UIWidget>().leftAnchor.target = base.gameObject.transform;
					prefab.GetComponent<UIWidget>().leftAnchor.absolute = 0;
					prefab.GetComponent<UIWidget>().rightAnchor.target = base.gameObject.transform;
					prefab.GetComponent<UIWidget>().rightAnchor.absolute = 0;
					
					UISprite icon = Common.FindChildObject(prefab, "icon").GetComponent<UISprite>();
					UILabel name = Common.FindChildObject(prefab, "lblName").GetComponent<UILabel>();
					UILabel no = Common.FindChildObject(prefab, "lblValue").GetComponent<UILabel>();
					
					UISprite iconPic = Common.FindChildObject(prefab, "icon").GetComponent<UISprite>();
					
					// The sprite name is built from the item code, so each rewarded item needs an
					// icon_<code> sprite.
					iconPic.spriteName = "icon_" + rewardCode;
					name.text += Localization.Get(item["Name_Code"].Str);
					no.text = Common.ConvertCommaNumber(rewardCount);
					prefab.transform.SetParent(table.transform, false);
				}
				
				// The inner table is laid out now, since its children were just added, before the
				// row joins the outer table.
				table.Reposition();
				
				go.transform.SetParent(tblPointReward.gameObject.transform, false);
				
			}
			
			// ranking reward
			if (eventCode == (int)Common.EVENT_CODE.tower) 
			{
				// Tower rank rewards cover three tower groups, each with levels 1 to 4 and ranks 1
				// to 10, stopping at the first missing rank of a level. The lookup uses only level
				// and rank, so the three groups list the same rewards under different banners.
				for (int t = 0; t < 3; t++)
				{
					// Reset per group, so the first row of each level shows the banner and later
					// ranks of that level hide it. Example: in group 0, level 1 rank 1 shows it (0
					// differs from 1), rank 2 hides it, and level 2 rank 1 shows it again.
					int prevLevel = 0;
						
					for (int lv = 1; lv <= 4; ++lv)
					{		
						for (int i = 1 ; i <= 10 ; ++i)
						{
							JSONObject rew = null;
							
							switch ((Common.EVENT_CODE)eventCode)
							{
							case Common.EVENT_CODE.personal:
								break;
							case Common.EVENT_CODE.bandit:
								break;
							case Common.EVENT_CODE.tower:
								rew = ScriptManager.sInstance.GetEventReward42(lv, i);
								break;
							case Common.EVENT_CODE.sanctuary:
								break;
							case Common.EVENT_CODE.alliance:
								break;
							case Common.EVENT_CODE.empire:
								break;
							case Common.EVENT_CODE.timelimit:
								break;
							}
							
							if (rew == null)
								break;
							
							GameObject go = Instantiate(goPrefab[0]);
							go.GetComponent<UIWidget>().leftAnchor.target = base.gameObject.transform;
							go.GetComponent<UIWidget>().leftAnchor.absolute = 0;
							go.GetComponent<UIWidget>().rightAnchor.target = base.gameObject.transform;
							go.GetComponent<UIWidget>().rightAnchor.absolute = 0;
							
							UILabel lblName = Common.FindChildObject(go, "lblName").GetComponent<UILabel>();
							UILabel lblRank = Common.FindChildObject(go, new string[] { "banner", "Label" }).GetComponent<UILabel>();
							GameObject iconx = Common.FindChildObject(go, "iconX");
							GameObject icony = Common.FindChildObject(go, "iconY");
							UITable table = Common.FindChildObject(go, "Table").GetComponent<UITable>();
							
							if (prevLevel==lv)
							{

								Common.FindChildObject(go, "banner").SetActive(false);
							}
							else
							{
								Common.FindChildObject(go, "banner").SetActive(true);
								string towerKind = string.Empty;
								switch(t) {
									case 0:
										towerKind = Localization.Get("1904");	// スピード
										break;
									case 1:
										towerKind = Localization.Get("1905");	// テクニック
										break;
									case 2:
										towerKind = Localization.Get("1906");	// パワー
										break;
								}
								lblRank.text = towerKind + " " + Localization.Get("2498") + " Lv." + lv;
							}							
							prevLevel = lv;

							lblName.text = Common.ConvertLocal("2171", new string[] {i.ToString()});

                            // Slots 10 down to 1. Zero codes are skipped rather than ending the
                            // loop, so filled slots may have gaps between them.
                            for (int j = 10; j >= 1; j--)
							{
								int rewardCode = rew["Reward_" + j].Int;
								int rewardCount = rew["Count_" + j].Int;
								
								if (rewardCode == 0){
                                    continue;
                                }

                                if (eventCode == (int)Common.EVENT_CODE.tower)
								{
								
									JSONObject item = ScriptManager.sInstance.GetAbility(rewardCode);
									
									GameObject prefab = Instantiate(goPrefab[1]);
									prefab.GetComponent<UIWidget>().leftAnchor.target = base.gameObject.transform;
									prefab.GetComponent<UIWidget>().leftAnchor.absolute = 0;
									prefab.GetComponent<UIWidget>().rightAnchor.target = base.gameObject.transform;
									prefab.GetComponent<UIWidget>().rightAnchor.absolute = 0;
									
									UISprite icon = Common.FindChildObject(prefab, "icon").GetComponent<UISprite>();
									UILabel name = Common.FindChildObject(prefab, "lblName").GetComponent<UILabel>();
									UILabel no = Common.FindChildObject(prefab, "lblValue").GetComponent<UILabel>();
									
									UISprite iconPic = Common.FindChildObject(prefab, "icon").GetComponent<UISprite>();
									// Assets whose name contains icon_30 come from the research
									// atlas; the others use the prefab's own atlas.
									if( item["Asset"].Str.Contains("icon_30") ){
										iconPic.atlas = KOSResources.sKOSResources.GetAtlas(KOSResources.UI_ATLAS.AT_RESEARCH);
									}
									iconPic.spriteName = item["Asset"].Str;
									name.text = Localization.Get(item["Name_code"].Str) + " (" + Localization.Get("581") + ")";	// 所有者
									// Tower rewards are shown as a percentage added to an ability.
									no.text = "+ " + Common.ConvertCommaNumber(rewardCount) + "%";
									prefab.transform.SetParent(table.gameObject.transform, false);
								}
							}
							
							table.Reposition();
							
							go.transform.SetParent(tblRankingReward.gameObject.transform, false);
							
						}
					}
				}
			}
			else 
			{
				// Other events show rank rewards 1 to 10 from the table for their code, stopping
				// at the first missing rank. Sanctuary matches no case, so it gets no rows.
				for (int i = 1 ; i <= 10 ; ++i)
				{
					JSONObject rew = null;
					
					switch ((Common.EVENT_CODE)eventCode)
					{
					case Common.EVENT_CODE.personal:
						rew = ScriptManager.sInstance.GetEventReward12(i);
						break;
					case Common.EVENT_CODE.bandit:
						rew = ScriptManager.sInstance.GetEventReward22(i);
						break;
					case Common.EVENT_CODE.alliance:
						rew = ScriptManager.sInstance.GetEventReward52(i);
						break;
					case Common.EVENT_CODE.empire:
						rew = ScriptManager.sInstance.GetEventReward62(i);
						break;
					case Common.EVENT_CODE.timelimit:
						rew = ScriptManager.sInstance.GetEventReward72(i);
						break;
					}
					
					if (rew == null)
						break;
					
					GameObject go = Instantiate(goPrefab[0]);
					go.GetComponent<UIWidget>().leftAnchor.target = base.gameObject.transform;
					go.GetComponent<UIWidget>().leftAnchor.absolute = 0;
					go.GetComponent<UIWidget>().rightAnchor.target = base.gameObject.transform;
					go.GetComponent<UIWidget>().rightAnchor.absolute = 0;
					
					UILabel lblName = Common.FindChildObject(go, "lblName").GetComponent<UILabel>();
					GameObject iconx = Common.FindChildObject(go, "iconX");
					GameObject icony = Common.FindChildObject(go, "iconY");
					UITable table = Common.FindChildObject(go, "Table").GetComponent<UITable>();
					
					lblName.text = Common.ConvertLocal("2171",new string[]{i.ToString()});
					
					// Same reverse slot order and gap skipping as the tower rows, but here the
					// codes name items rather than abilities.
					for (int j = 10; j >= 1; j--)
					{
						int rewardCode = rew["Reward_" + j].Int;
						int rewardCount = rew["Count_" + j].Int;
						
						if (rewardCode == 0){
                            continue;
                        }

						JSONObject item = ScriptManager.sInstance.GetItem(rewardCode);
						
						GameObject prefab = Instantiate(goPrefab[1]);
						prefab.GetComponent<UIWidget>().leftAnchor.target = base.gameObject.transform;
						prefab.GetComponent<UIWidget>().leftAnchor.absolute = 0;
						prefab.GetComponent<UIWidget>().rightAnchor.target = base.gameObject.transform;
						prefab.GetComponent<UIWidget>().rightAnchor.absolute = 0;
						
						UISprite icon = Common.FindChildObject(prefab, "icon").GetComponent<UISprite>();
						UILabel name = Common.FindChildObject(prefab, "lblName").GetComponent<UILabel>();
						UILabel no = Common.FindChildObject(prefab, "lblValue").GetComponent<UILabel>();
						
						UISprite iconPic = Common.FindChildObject(prefab, "icon").GetComponent<UISprite>();
						iconPic.spriteName = "icon_" + rewardCode;
						name.text = Localization.Get(item["Name_Code"].Str);
						no.text = Common.ConvertCommaNumber(rewardCount);
						prefab.transform.SetParent(table.gameObject.transform, false);
					}
					
					table.Reposition();
					
					go.transform.SetParent(tblRankingReward.gameObject.transform, false);
				}
			}

			// Each section label is shown only when its table received rows.
			if (tblPointReward.GetChildList().Count > 0)
			{ 
				Common.FindChildObject(contentPrizelist, new string[] { "Scroll View", "Table", "Label" }).SetActive(true);
			}
			else 
			{
				Common.FindChildObject(contentPrizelist, new string[] { "Scroll View", "Table", "Label" }).SetActive(false);
			}

			if (tblRankingReward.GetChildList().Count > 0) 
			{
				Common.FindChildObject(contentPrizelist, new string[] { "Scroll View", "Table", "head" }).SetActive(true);
			}
			else 
			{
				Common.FindChildObject(contentPrizelist, new string[] { "Scroll View", "Table", "head" }).SetActive(false);
			}

            // The outer table is laid out now, and the three reward tables are laid out again in
            // LateUpdate.
            tbl.Reposition();
			isPrizeReposition = true;
		}
		else if (currentPanel == contentRankinginfo)
        {
            RefreshRanking();
        }
    }
    /// <summary>
    /// Rebuilds the ranking panel from mCurrentEventRankingInfo. Sanctuary uses groups 0 to 2,
    /// tower uses groups 0 to 11, and other events use one flat list under head 0. Each row is
    /// placed in the head's parent, directly after its head.
    /// </summary>
    void RefreshRanking()
    {
        GameObject gEvent = Common.FindChildObject(contentRankinginfo, "itemEvent");

        gEvent.GetComponent<ControlItemEvent>().SetData(mCurrentEventInfo[0].Array);

        JSONArray eventInfo = mCurrentEventInfo[0].Array;
        int eventCode = eventInfo[1].Int;

        JSONArray personal = mCurrentEventInfo[1].Array;
        int point = personal[0].Int;
        int rewardLevel = personal[1].Int;
		GameObject goNoRanking = null;

		// Removes rows from earlier refreshes, matched by the clone name Unity gives instances,
		// and leaves heads and grids alone. Destroy takes effect at the end of the frame, so the
		// children stay in place while the loop walks them.
		foreach (Transform child in tblRanking.transform) {
			if (child.name == "itemEventRanking(Clone)") {
				GameObject.Destroy (child.gameObject);
			}
		}

        Debug.Log("eventCode = " + eventCode);

        if (eventCode == (int)Common.EVENT_CODE.sanctuary)
        {
            // Only heads 0 to 2 are used and heads 3 to 11 are hidden. Head i is labeled with key
            // 1904 + i.
            for (int i = 0; i < 12; i++)
            {
                if (i >= 3)
                {
                    panelRankingHead[i].SetActive(false);
                    gridRanking[i].gameObject.SetActive(false);
                }
                else
                {
                    panelRankingHead[i].SetActive(true);
                    gridRanking[i].gameObject.SetActive(true);

					UILabel lblLevel = Common.FindChildObject(panelRankingHead[i], "Label").GetComponent<UILabel>();
                    lblLevel.text = Localization.Get((1904 + i).ToString());

					goNoRanking = Common.FindChildObject (panelRankingHead [i], "lblNoRanking").gameObject;

                    // Entry 1 of group i holds that group's rankers.
                    JSONArray jarr = mCurrentEventRankingInfo[i].Array[1].Array;

					bool hasRanking = false;
                    // Walking backward and inserting each row right after the head leaves rows in
                    // reply order. Example: rankers A, B, C are inserted as C, then B before it,
                    // then A, giving head, A, B, C.
                    for (int j = jarr.Length - 1; j >= 0; j--)
                    {
						hasRanking = true;
						GameObject goRanking = Instantiate(goItemEventRanking);

						UILabel lblRanking = Common.FindChildObject(goRanking, "lblRanking").GetComponent<UILabel>();
						UISprite sprRanking = Common.FindChildObject(goRanking, "Sprite").GetComponent<UISprite>();

                        UILabel lblName = Common.FindChildObject(goRanking, "lblName").GetComponent<UILabel>();
                        UILabel lblPoint = Common.FindChildObject(goRanking, "lblPoint").GetComponent<UILabel>();
                        UISprite sprMark = Common.FindChildObject(goRanking, "mark").GetComponent<UISprite>();
                        sprMark.gameObject.SetActive(false);

                        goRanking.GetComponent<UIWidget>().leftAnchor.target = base.gameObject.transform;
                        goRanking.GetComponent<UIWidget>().leftAnchor.absolute = 5;
                        goRanking.GetComponent<UIWidget>().rightAnchor.target = base.gameObject.transform;
                        goRanking.GetComponent<UIWidget>().rightAnchor.absolute = -5;
                        
                        // Ranker entries: 0 is the name, 1 the score and 2 the rank. When there
                        // are at least 5 entries, entry 3 is a bracket prefix and entry 4 a mark
                        // code.
                        JSONArray ranking = jarr[j].Array;
                        int rank = ranking[2].Int;
                        string name = ranking[0].Str;
                        int score = ranking[1].Int;

                        if (ranking.Length >= 5)
                        {
                            if (ranking[3].Str != String.Empty)
                            {
                                name = "[ " + ranking[3].Str + " ]" + name;
                            }
                            if (ranking[4].Int != 0)
                            {
                                // D4 pads the code to four digits, so 7 gives m_0007.
                                sprMark.spriteName = string.Format("m_{0:D4}", ranking[4].Int);
                                sprMark.gameObject.SetActive(true);
                            }
                        }
                        
                        // Ranks 1 to 3 use medal sprites; any other rank shows its number with a
                        // localized suffix.
                        if (rank == 1)
                        {
                            sprRanking.spriteName = "168_iconRanking1";
                            sprRanking.gameObject.SetActive(true);
                            lblRanking.gameObject.SetActive(false);

                        }
                        else if (rank == 2)
                        {
                            sprRanking.spriteName = "169_iconRanking2";
                            sprRanking.gameObject.SetActive(true);
                            lblRanking.gameObject.SetActive(false);
                        }
                        else if (rank == 3)
                        {
                            sprRanking.spriteName = "170_iconRanking3";
                            sprRanking.gameObject.SetActive(true);
                            lblRanking.gameObject.SetActive(false);
                        }
                        else
                        {
                            lblRanking.text = rank + Localization.Get("3237");
                            sprRanking.gameObject.SetActive(false);
                            lblRanking.gameObject.SetActive(true);
                        }



                        lblName.text = name;
                        lblPoint.text = Common.ConvertCommaNumber(score) + " pt";
                        goRanking.transform.SetParent(panelRankingHead[i].transform.parent, false);
						goRanking.transform.SetSiblingIndex(panelRankingHead[i].transform.GetSiblingIndex() + 1);

                    }

					// The no-ranking label is shown only for an empty group.
					if (goNoRanking != null) {
						if (hasRanking) {
							goNoRanking.SetActive (false);
						} else {
							goNoRanking.SetActive (true);
						}
					}
                }
            }
        }
        else if (eventCode == (int)Common.EVENT_CODE.tower)
        {
            // All twelve heads are used. i / 4 picks the group key 1904, 1905 or 1906, and i % 4 +
            // 1 picks the level. Example: i = 6 gives key 1905 and Lv.3.
            for (int i = 0; i < 12; i++)
            {
                panelRankingHead[i].SetActive(true);
                gridRanking[i].gameObject.SetActive(true);

                UILabel lblLevel = Common.FindChildObject(panelRankingHead[i], "Label").GetComponent<UILabel>();
				lblLevel.text = Localization.Get((1904 + Mathf.FloorToInt (i / 4)).ToString());
                lblLevel.text += " " + Localization.Get("2498") + " Lv." + (i % 4 + 1);
				goNoRanking = Common.FindChildObject (panelRankingHead [i], "lblNoRanking").gameObject;

                JSONArray jarr = mCurrentEventRankingInfo[i].Array[1].Array;

				bool hasRanking = false;
                for (int j = jarr.Length - 1; j >= 0; j--)
                {
					hasRanking = true;
					GameObject goRanking = Instantiate(goItemEventRanking);
					UILabel lblRanking = Common.FindChildObject(goRanking, "lblRanking").GetComponent<UILabel>();
					UISprite sprRanking = Common.FindChildObject(goRanking, "Sprite").GetComponent<UISprite>();

                    UILabel lblName = Common.FindChildObject(goRanking, "lblName").GetComponent<UILabel>();
                    UILabel lblPoint = Common.FindChildObject(goRanking, "lblPoint").GetComponent<UILabel>();
                    UISprite sprMark = Common.FindChildObject(goRanking, "mark").GetComponent<UISprite>();
                    sprMark.gameObject.SetActive(false);

                    goRanking.GetComponent<UIWidget>().leftAnchor.target = base.gameObject.transform;
                    goRanking.GetComponent<UIWidget>().leftAnchor.absolute = 5;
                    goRanking.GetComponent<UIWidget>().rightAnchor.target = base.gameObject.transform;
                    goRanking.GetComponent<UIWidget>().rightAnchor.absolute = -5;
                    
                    JSONArray ranking = jarr[j].Array;
                    int rank = ranking[2].Int;
                    string name = ranking[0].Str;
                    int score = ranking[1].Int;

                    if (ranking.Length >= 5)
                    {
                        if (ranking[3].Str != String.Empty)
                        {
                            name = "[ " + ranking[3].Str + " ]" + name;
                        }
                        if (ranking[4].Int != 0)
                        {
                            sprMark.spriteName = string.Format("m_{0:D4}", ranking[4].Int);
                            sprMark.gameObject.SetActive(true);
                        }
                    }

                    if (rank == 1)
                    {
                        sprRanking.spriteName = "168_iconRanking1";
                        sprRanking.gameObject.SetActive(true);
                        lblRanking.gameObject.SetActive(false);
                    }
                    else if (rank == 2)
                    {
                        sprRanking.spriteName = "169_iconRanking2";
                        sprRanking.gameObject.SetActive(true);
                        lblRanking.gameObject.SetActive(false);
                    }
                    else if (rank == 3)
                    {
                        sprRanking.spriteName = "170_iconRanking3";
                        sprRanking.gameObject.SetActive(true);
                        lblRanking.gameObject.SetActive(false);
                    }
                    else
                    {
                        lblRanking.text = rank + Localization.Get("3237");
                        sprRanking.gameObject.SetActive(false);
                        lblRanking.gameObject.SetActive(true);
                    }

                    lblName.text = name;
                    lblPoint.text = Common.ConvertCommaNumber(score) + " pt";

                    goRanking.transform.SetParent(panelRankingHead[i].transform.parent, false);
                    goRanking.transform.SetSiblingIndex(panelRankingHead[i].transform.GetSiblingIndex() + 1);
                    
                }


				if (goNoRanking != null) {
					if (hasRanking) {
						goNoRanking.SetActive (false);
					} else {
						goNoRanking.SetActive (true);
					}
				}
			}
        }
        else
        {
			// Other events hide heads 1 to 11 and show one list under head 0. Here each element of
			// mCurrentEventRankingInfo is a ranker, not a group.
			int k = 0;
			for (k = 1; k < 12; k++)
            {
                panelRankingHead[k].SetActive(false);
                gridRanking[k].gameObject.SetActive(false);

            }
			UIGrid gridRanks = gridRanking [0];
			UILabel lblLevel0 = Common.FindChildObject(panelRankingHead[0], "Label").GetComponent<UILabel>();
			lblLevel0.text = Localization.Get("2168");
			goNoRanking = Common.FindChildObject (panelRankingHead [0], "lblNoRanking").gameObject;
			NGUITools.DestroyChildren(gridRanks.transform);
			// The backward walk with insertion after head 0 keeps reply order, as in the grouped
			// branches.
			for (int i = mCurrentEventRankingInfo.Length - 1; i >= 0; i--)
            {
				GameObject goRanking = Instantiate(goItemEventRanking);
				UILabel lblRanking = Common.FindChildObject(goRanking, "lblRanking").GetComponent<UILabel>();
				UISprite sprRanking = Common.FindChildObject(goRanking, "Sprite").GetComponent<UISprite>();

                UILabel lblName = Common.FindChildObject(goRanking, "lblName").GetComponent<UILabel>();
                UILabel lblPoint = Common.FindChildObject(goRanking, "lblPoint").GetComponent<UILabel>();
                UISprite sprMark = Common.FindChildObject(goRanking, "mark").GetComponent<UISprite>();
                sprMark.gameObject.SetActive(false);

                goRanking.GetComponent<UIWidget>().leftAnchor.target = base.gameObject.transform;
                goRanking.GetComponent<UIWidget>().leftAnchor.absolute = 5;
                goRanking.GetComponent<UIWidget>().rightAnchor.target = base.gameObject.transform;
                goRanking.GetComponent<UIWidget>().rightAnchor.absolute = -5;

                JSONArray jarr = mCurrentEventRankingInfo[i].Array;
                int rank = jarr[2].Int;
                string name = jarr[0].Str;
                int score = jarr[1].Int;

                if (jarr.Length >= 5)
                {
                    if (jarr[3].Str != String.Empty)
                    {
                        name = "[ " + jarr[3].Str + " ]" + name;
                    }
                    if (jarr[4].Int != 0)
                    {
                        sprMark.spriteName = string.Format("m_{0:D4}", jarr[4].Int);
                        sprMark.gameObject.SetActive(true);
                    }
                }

                if (rank == 1)
                {
                    sprRanking.spriteName = "168_iconRanking1";
                    sprRanking.gameObject.SetActive(true);
                    lblRanking.gameObject.SetActive(false);
                }
                else if (rank == 2)
                {
                    sprRanking.spriteName = "169_iconRanking2";
                    sprRanking.gameObject.SetActive(true);
                    lblRanking.gameObject.SetActive(false);
                }
                else if (rank == 3)
                {
                    sprRanking.spriteName = "170_iconRanking3";
                    sprRanking.gameObject.SetActive(true);
                    lblRanking.gameObject.SetActive(false);
                }
                else
                {
                    lblRanking.text = rank + Localization.Get("3237");
                    sprRanking.gameObject.SetActive(false);
                    lblRanking.gameObject.SetActive(true);
                }
                
                lblName.text = name;
                lblPoint.text = Common.ConvertCommaNumber(score) + " pt";

                goRanking.transform.SetParent(panelRankingHead[0].transform.parent, false);
				goRanking.transform.SetSiblingIndex(panelRankingHead[0].transform.GetSiblingIndex() + 1);
                
            }
			gridRanks.GetComponent<UIGrid> ().enabled = true;
			// An empty list shows the no-ranking label.
			if (mCurrentEventRankingInfo.Length == 0) {
				if (goNoRanking != null) {
					goNoRanking.SetActive (true);
				}
			} else
				if (goNoRanking != null) {
					goNoRanking.SetActive (false);
				}
        }
		

        // Layout runs now and once more in LateUpdate.
        isRankingRefresh = true;

		tblRanking.Reposition ();
    }

    /// <summary>
    /// Requests rankings for the event shown; the ID is position 0 of the stored event row.
    /// </summary>
    public void OnClickRankingInfo()
    {
        JSONArray jarrEventInfo = mCurrentEventInfo[0].Array;
        JSONObject jsonData = new JSONObject();
        jsonData.Add("eventID", jarrEventInfo[0].Long);

        Network.sNetwork.Send("getEventRankingInfo", jsonData, CallbackGetEventRankingInfo);
    }

    public void OnClickPrizeList()
    {
        ChangePanel(contentPrizelist, true);
    }
    /// <summary>
    /// On result 0, stores both ranking lists and opens the ranking panel on the current list. Any
    /// other result leaves the screen unchanged.
    /// </summary>
    public void CallbackGetEventRankingInfo(JSONArray json)
    {
        int result = (int)json[0].Number;
        if (result == 0)
        {
            mCurrentEventRankingInfo = json[1].Array;
            mCurrentRanking = json[1].Array;
            mPrevRanking = json[2].Array;

            isCurrent = true;
            btnCurrentRanking.isEnabled = false;
            // When entry 2 yields no array, the previous-ranking button stays disabled.
            if (mPrevRanking == null)
            {
                btnPrevRanking.isEnabled = false;
            }
            else
            {
                btnPrevRanking.isEnabled = true;
            }

            ChangePanel(contentRankinginfo, true);
        }
    }

    /// <summary>
    /// Reference point for converting parsed dates to Unix seconds. DateTime subtraction ignores
    /// Kind, so a parsed clock time is counted as UTC.
    /// </summary>
    static readonly DateTime UNIX_EPOCH = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

    /// <summary>
    /// On result 0, rebuilds the event list. Each non-weekly event gets one item that opens its
    /// details through OnClickEventItem, and one weekly item is then filled by a separate request.
    /// </summary>
    public void CallbackGetEventList(JSONArray json)
    {
        int result = (int)json[0].Number;

        if (result == 0)
        {
            GameObject grid = Common.FindChildObject(content, new string[] { "Scroll View", "UIGrid" });
            NGUITools.DestroyChildren(grid.transform);

            JSONArray jarr = json[1].Array;
            if (jarr.Length < 0)
            {
                GameObject noEvent = Common.FindChildObject(content, new string[] { "Scroll View", "lblNoEvent" });
                noEvent.SetActive(true);
                return;
            }
            for (int i = 0; i < jarr.Length; i++)
            {
                JSONArray eventInfo = jarr[i].Array;

                // Weekly rows in this list are skipped; the weekly item below is built from
                // getCurrentWeeklyEvent instead.
                if (eventInfo[1].Int == (int)Common.EVENT_CODE.weekly)
                    continue;

                GameObject go = Instantiate(KOSResources.sKOSResources.gameObjects[(int)Common.GAME_OBJECT.ITEM_EVENT]);
                go.transform.SetParent(grid.transform, false);

                go.GetComponent<ControlItemEvent>().SetData(eventInfo);
                go.GetComponent<ControlItemEvent>().Func = this.OnClickEventItem;
            }

			{
				// Created on every successful refresh and placed last in the grid. It holds no
				// data until the weekly reply arrives.
				GameObject go_wk = Instantiate(KOSResources.sKOSResources.gameObjects[(int)Common.GAME_OBJECT.ITEM_EVENT]);
				go_wk.transform.SetParent(grid.transform, false);


                Network.sNetwork.Send("getCurrentWeeklyEvent", new JSONObject(), (JSONArray j) =>
                {
					// Server time from GameData, compared with the event's start and end seconds.
					long curTime = GameData.sGameData.GetDBTimestamp();
					JSONArray weeklyEvent = j[1].Array;
					JSONArray eventRow = new JSONArray();
					long id;
					int kind;
					int inProgress;
					long start;
					long end;
					int empireType = GameData.sGameData.GetMyEmpireCode();
					long jTime;

                    

					// 종료된경우
					if (weeklyEvent.Length == 0) 
					{
						// With no weekly event, the item gets id -1 and state 99 and is hidden.
						id = -1;
						kind = (int)Common.EVENT_CODE.weekly;
						inProgress = 99;
						start = 0;
						end = 0;
						jTime = 0;

						go_wk.GetComponent<ControlItemEvent>().Func = OnClickWeeklyEventItem_NotDeclared;

						go_wk.SetActive(false);
					}
					else 
					{

						// Entry 0 gives the ID, entries 10 and 11 the start and end dates, entry
						// 12 plus the language index the name, and entry 2 the trade code for the
						// icon.
						id = weeklyEvent[0].Long;
						kind = (int)Common.EVENT_CODE.weekly;

						Common.WEEKLY_EVENT_TYPE wtype = (Common.WEEKLY_EVENT_TYPE)weeklyEvent[0].Int;

						TimeSpan startSpan = DateTime.Parse(weeklyEvent[10].Str) - UNIX_EPOCH;
						start = (long)startSpan.TotalSeconds;

						TimeSpan endSpan = DateTime.Parse(weeklyEvent[11].Str) - UNIX_EPOCH;
						end = (long)endSpan.TotalSeconds;
                        jTime = (long)(DateTime.Parse(weeklyEvent[10].Str) - UNIX_EPOCH).TotalSeconds;

						//이벤트명
						string nameStr = weeklyEvent [12 + (int)Common.GetKosLanguage()].Str;
						go_wk.transform.FindChild ("lblEventName").GetComponent<UILabel> ().text = nameStr;

						// State codes are 1 before start, 2 while running and 99 after end.
						// Example: with start 1000 and end 2000, time 500 gives 1, 1500 gives 2
						// and 2000 gives 99. A time equal to start still gives 1.
						if (start < curTime) {
							//진행, 종료보상대기상태
							if (curTime < end) {
								//진행상태
								inProgress = 2;
							} else {
								//종료보상대기상태
								inProgress = 99;
							} 
						} else {
							//시작 대기상태
							inProgress = 1;
						}

						// The icon URL is the CDN address joined to the event's icon asset name;
						// the download runs as a coroutine on this object.
						StartCoroutine(SetWeeklyEventIcon(go_wk, LoadAssetManager.Instance.getCDNAddress() + ScriptManager.sInstance.GetEventItemTrade(weeklyEvent[2].Int, 1) ["EventIconAsset"].Str));

						// When entry 1 equals 2, a click goes to the collect handler; any other
						// value goes to the quest handler.
						if (weeklyEvent [1].Int == 2) {
							go_wk.GetComponent<ControlItemEvent>().Func = OnClickWeeklyEventItem_Collect;
                        }
                        else
						{
							go_wk.GetComponent<ControlItemEvent>().Func = OnClickWeeklyEventItem_Quest;
						}
					}

					// Row layout for ControlItemEvent: id, kind, state, start, end, empire code,
					// start again, an empty array and 0. Id at 0 and kind at 1 sit where the list
					// rows and OnChangePanel read them.
					eventRow.Add(id);
					eventRow.Add(kind);
					eventRow.Add(inProgress);
					eventRow.Add(start);
					eventRow.Add(end);
					eventRow.Add(empireType);

					eventRow.Add(jTime);

					eventRow.Add(new JSONArray());
                    eventRow.Add(0);

                    go_wk.GetComponent<ControlItemEvent>().SetData(eventRow);
                }
                , null, true, true, false);
            }




            grid.GetComponent<UIGrid>().enabled = true;
        }

    }

    /// <summary>
    /// Hides the default icon, then shows the downloaded image on the icon_weekly texture of the
    /// given item.
    /// </summary>
    IEnumerator SetWeeklyEventIcon(GameObject go, string url)
    {
        var panelImgEvent = go.transform.FindChild("imgEvent");
        panelImgEvent.FindChild("icon").gameObject.SetActive(false);
        // The icon of an earlier list (its row may be destroyed already) gives its texture up.
        if ((object)eventIcon != null && eventIcon.mainTexture != null)
            Destroy(eventIcon.mainTexture);
        eventIcon = panelImgEvent.FindChild("icon_weekly").GetComponent<UITexture>();

		WWW www = new WWW(url);
        // Yielding the WWW resumes the coroutine when the download ends.
        yield return www;

        eventIcon.mainTexture = www.texture;
        // The texture property made its own texture object, so the texture outlives the request
        // and is freed through eventIcon.
        www.Dispose();
    }

    /// <summary>
    /// Click handler for the hidden no-event item; it shows the localized error popup.
    /// </summary>
    public void OnClickWeeklyEventItem_NotDeclared(JSONArray data)
    {
        UIMgrMenu.Instance.AddInfoErrorPopUp(Localization.Get("2165"), Localization.Get("285"));
    }

    /// <summary>
    /// Checks that a weekly event still exists before opening it. The clicked row becomes the event
    /// row of mCurrentEventInfo with a zero point total and tier. The info panel then hands weekly
    /// events to the menu's weekly screen.
    /// </summary>
    public void OnClickWeeklyEventItem_Quest(JSONArray json)
    {

        Network.sNetwork.Send("getCurrentWeeklyEvent", new JSONObject(), (JSONArray j) =>
        {
            if (j[1].Array.Length == 0)
            {
                UIMgrMenu.Instance.AddInfoErrorPopUp(Localization.Get("2165"), Localization.Get("285"));
            }
            else
            {

                JSONArray eventInfo = new JSONArray();

                eventInfo.Add(json);

                JSONArray personalPoint = new JSONArray();
                personalPoint.Add(0);
                personalPoint.Add(0);
                eventInfo.Add(personalPoint);


                mCurrentEventInfo = eventInfo;
                ChangePanel(contentInfo, true);
            }
        }
        , null, true, true, false);
    }

    /// <summary>
    /// Makes the same existence check, then opens the menu's weekly screen directly.
    /// </summary>
    public void OnClickWeeklyEventItem_Collect(JSONArray json)
    {
        Network.sNetwork.Send("getCurrentWeeklyEvent", new JSONObject(), sCallbackWeeklyCollect ?? (sCallbackWeeklyCollect = (JSONArray j) =>
        {
            if (j[1].Array.Length == 0)
            {
                UIMgrMenu.Instance.AddInfoErrorPopUp(Localization.Get("2165"), Localization.Get("285"));
            }
            else
            {
                UIMgrMenu.Instance.OnClickEventInfoWeekly();
            }
        }));
    }

    /// <summary>
    /// On result 0, stores the event reply. Weekly events go to the menu's weekly screen and the
    /// others open the info panel. Other results change nothing.
    /// </summary>
    public void CallbackGetEventInfo(JSONArray json)
    {
        int result = (int)json[0].Number;
        if (result == 0)
        {
            mCurrentEventInfo = json[1].Array;
            mSanctuaryInfo = json[2].Array;
            mTowerInfo = json[3].Array;

            int event_kind = mCurrentEventInfo[0].Array[1].Int;
            if (event_kind != (int)Common.EVENT_CODE.weekly)
            {
                ChangePanel(contentInfo, true);
            }
            else
            {
                UIMgrMenu.Instance.OnClickEventInfoWeekly();
                return;
            }
        }
    }

    /// <summary>
    /// Handler given to each list item; position 0 of the item's row is the event ID.
    /// </summary>
    public void OnClickEventItem(JSONArray data)
    {
        JSONObject jsonData = new JSONObject();
        jsonData.Add("eventID", data[0].Long);

        Network.sNetwork.Send("getEventInfo", jsonData, CallbackGetEventInfo);
    }

    /// <summary>
    /// Draws the stored previous list without a request. The button for the list on screen is
    /// disabled, so each click switches to the other list.
    /// </summary>
    public void OnClickPrevRanking()
    {
        mCurrentEventRankingInfo = mPrevRanking;
        btnPrevRanking.isEnabled = false;
        btnCurrentRanking.isEnabled = true;
        RefreshRanking();
    }
    public void OnClickCurrentRanking()
    {
        mCurrentEventRankingInfo = mCurrentRanking;
        btnPrevRanking.isEnabled = true;
        btnCurrentRanking.isEnabled = false;
        RefreshRanking();
    }
}
