/*
 * Handles server responses and socket events for the main menu and rebuilds the running-task list
 * from the state they leave behind. CallbackEnterKingdom unpacks the full kingdom response into
 * GameData.sGameData and KingdomManager, joins the kingdom and alliance socket rooms, and then
 * calls ResetTasks, RefreshBuff and RefreshVIP to redraw widgets from that shared state. The
 * tile-info callbacks share one pattern. Status 0 stores the payload in
 * GameData.sGameData.currentTileDetailInfo and opens a popup chosen from it, and any other status
 * closes the current popup and shows the not-available panel. Most socket handlers read the
 * event's "data" field and pass it on to KingdomManager, GameData or a refresh method.
 */
using UnityEngine;
using System;
using Boomlagoon.JSON;
using SocketIO;


public partial class UIMgrMenu : MonoBehaviour
{
    /// <summary>
    /// Rebuilds the running-job display from KingdomManager.sInstance.mJobList, so the list must
    /// already be filled; CallbackEnterKingdom calls SetJobQueue before calling this. When
    /// taskOpened is false, compact rows go into gridTask. When it is true, detailed rows with
    /// accelerate and free buttons go into detailInfo. After the loop, btnTask and the top menu
    /// height are placed from the two counters.
    /// </summary>
    public void ResetTasks()
    {
        // With noTask set, the method returns before anything is destroyed, so whatever rows
        // already exist stay on screen.
        if(noTask)  return;

        // Both containers are emptied on every call, so calling this repeatedly replaces rows
        // instead of stacking duplicates.
        NGUITools.DestroyChildren(gridTask.transform);
        NGUITools.DestroyChildren(detailInfo.transform);
        GameObject btnTask = Common.FindChildObject(panelTask, "btnTask");

        // This starting position is always replaced after the loop by one of the two layout
        // branches.
        btnTask.transform.localPosition = new Vector3(0, 430, 0);

        // Compared at the free-button check against each job's remaining time, the finish
        // timestamp minus the server timestamp.
        int freeTime = GameData.sGameData.GetFreeTime();

        // normal counts detailed rows and big counts compact entries. big also counts entries past
        // the fifth that never get a row, and both counters drive the layout after the loop.
        int normal   = 0;
        int big     = 0;

        // The sort by jobCompare fixes the order in which rows are created and so their order on
        // screen.
        KingdomManager.sInstance.mJobList.Sort(jobCompare);


        // count
        for (int i = 0; i < KingdomManager.sInstance.mJobList.Count; i++)
        {
            CommonData.JobInfo job = KingdomManager.sInstance.mJobList[i];
            // Only unfinished jobs are shown. A job whose finish time equals the server timestamp
            // exactly is already treated as finished and skipped.
            if (job.finishTimeStamp > GameData.sGameData.GetDBTimestamp())
            {
                if (!taskOpened)
                {
                    // Bank jobs and worker codes 5000 to 5999 are skipped here and again in the
                    // detailed branch, so they never get a row in either view.
                    if(job.workerCode == (int)Common.BUILDING_CODE.BANK)
                        continue;

                    if (job.workerCode >= 5000 && job.workerCode < 6000)
                        continue;   // master task

                    big++;

                    // Only the first five counted jobs get a row, but big keeps growing. For
                    // example, seven running jobs give five rows and big = 7, which still selects
                    // the compact layout below.
                    if (big > 5)   continue;
                    // With goItemInst false, jobs are still counted for layout but no compact rows
                    // are built.
                    if (goItemInst == false) continue;

                    GameObject row = Instantiate(goItemTask);
                    row.transform.SetParent(gridTask.transform, false);


                    // The row itself goes to SetEx with the handler name, so each row registers
                    // its own delegate carrying that row.
                    EventDelegate clickDelegate = new EventDelegate();
                    clickDelegate.SetEx(this, "OnClickBigTask", row);
                    EventDelegate.Add(row.GetComponent<UIButton>().onClick, clickDelegate);


                    UISprite icon = Common.FindChildObject(row, "icon").GetComponent<UISprite>();
                    // Icon rules: workerCode 1000 uses the item atlas with "icon_" plus the job
                    // code. The hospital gets a fixed sprite from AT_COMPACT_UI_3, but only when
                    // KOSResources is loaded. Every other code uses "icon_work_" plus the worker
                    // code, so worker code 12 gives "icon_work_12".
                    if (job.workerCode >= 5000 && job.workerCode < 6000)
                    {
                        icon.atlas = KOSResources.sKOSResources.GetAtlas(KOSResources.UI_ATLAS.AT_COMPACT_UI);
                        
                        if (job.subCode == (int)MASTER_TASK.RECRUITMENT)
                            icon.spriteName = "icon_work_" + (int)WORKER_CODE.PMASTER_1 + "_1";
                        else if (job.subCode == (int)MASTER_TASK.DEV_JINABROS)
                            icon.spriteName = "icon_work_" + (int)WORKER_CODE.PMASTER_1 + "_1";
                        else if (job.subCode == (int)MASTER_TASK.MECA)
                            icon.spriteName = "icon_work_" + (int)WORKER_CODE.PMASTER_1 + "_1";
                        else if (job.subCode > 8)
                            icon.spriteName = "icon_work_" + (int)WORKER_CODE.PMASTER_1 + "_1";
                        else
                            icon.spriteName = "icon_work_" + (int)WORKER_CODE.PMASTER_1 + "_" + job.subCode;
                    }
                    else if (job.workerCode == (int)WORKER_CODE.HOSPITAL)
                    {
                        if (KOSResources.sKOSResources != null)
                        {
                            icon.atlas      = KOSResources.sKOSResources.GetAtlas(KOSResources.UI_ATLAS.AT_COMPACT_UI_3);
                            icon.spriteName = "hospital_icon_normal";
                        }
                    }
                    else if (job.workerCode == 1000)
                    {
                        icon.atlas = KOSResources.sKOSResources.GetAtlas(KOSResources.UI_ATLAS.AT_ITEMS);
                        icon.spriteName = "icon_" + job.jobCode;
                    }
                    else
                    {
                        icon.atlas = KOSResources.sKOSResources.GetAtlas(KOSResources.UI_ATLAS.AT_COMPACT_UI);
                        icon.spriteName = "icon_work_" + job.workerCode;
                    }

                    // The card on the row keeps the job's worker code.
                    ShougunCard	card = row.GetComponent<ShougunCard>();
                    card.shogunCode = job.workerCode;


                    UIProgressBar slider = row.GetComponent<UISlider>();
                    UILabelSlider label = Common.FindChildObject(slider.gameObject, "lblTime").GetComponent<UILabelSlider>();
                    label.maxValue = (int)job.totalTime;
                    label.forceUpdateEveryFrame = true;
                    label.finishTime = job.finishTimeStamp;
                    label.totalTime = job.totalTime;
                    // Progress is the elapsed share of the job. With totalTime 600 and the finish
                    // 150 time units away, the value is 1 - 150/600 = 0.75.
                    slider.value = 1.0f - (float)(job.finishTimeStamp - GameData.sGameData.GetDBTimestamp()) /
                                          job.totalTime;
                    
                }
                else
                {
                    // The detailed branch applies the same bank and 5000–5999 exclusions as the
                    // compact branch.
                    if (job.workerCode == (int)Common.BUILDING_CODE.BANK)
                        continue;

                    if (job.workerCode >= 5000 && job.workerCode < 6000)
                        continue;   // master task

                    // Unlike the compact branch, detailed rows have no five-row cap; every counted
                    // job gets one.
                    normal++;

                    // The row comes from the shared progress-bar prefab in KOSResources' game
                    // object table, not from goItemTask.
                    GameObject row = Instantiate(KOSResources.sKOSResources.gameObjects[(int)Common.GAME_OBJECT.PROGRESS_BAR_TASK]);
                    row.transform.SetParent(detailInfo.transform, false);

                    // Both flags start false, and only the worker codes listed in the switch turn
                    // them on. Any other job gets a hidden accelerate button and never shows the
                    // free button.
                    bool	canAccelerated = false;
                    bool	isMoveableWork = false;
                    // Localization key for the accelerate button's caption, applied to its "Text"
                    // child once the icon is chosen.
                    string  strBtnAccel = "2054";
                    switch (job.workerCode)
                    {
                    case (int)WORKER_CODE.HOSPITAL:
                        canAccelerated = true;
                        isMoveableWork = true;
                        break;
                    case (int)WORKER_CODE.GACHA:
                    case (int)WORKER_CODE.TRAINING_OM_1:
                    case (int)WORKER_CODE.BUILDING:
                        canAccelerated = true;
                        isMoveableWork = true;
                        break;
                    case 1000:
                        canAccelerated = true;
                        isMoveableWork = true;
                        break;
                    case (int)Common.TROOP_TYPE.INFANTRY:
                    case (int)Common.TROOP_TYPE.ARCHERY:
                    case (int)Common.TROOP_TYPE.CAVALRY:
                    case (int)Common.TROOP_TYPE.ASSASSIN:
                    case (int)Const.WORKER_CODE.CRAFT_EQUIPMENT:
                        canAccelerated = true;
                        isMoveableWork = true;
                        break;
                    }

                    // The icon rules match the compact row, but the sprite is found under
                    // "panelIcon" in this prefab.
                    UISprite icon = Common.FindChildObject(row, "panelIcon", "icon").GetComponent<UISprite>();
                    if (job.workerCode >= 5000 && job.workerCode < 6000)
                    {
                        strBtnAccel = "311";
                        icon.atlas = KOSResources.sKOSResources.GetAtlas(KOSResources.UI_ATLAS.AT_COMPACT_UI);

                        if (job.subCode == (int)MASTER_TASK.RECRUITMENT)
                            icon.spriteName = "icon_work_" + (int)WORKER_CODE.PMASTER_1 + "_1";
                        else if (job.subCode == (int)MASTER_TASK.DEV_JINABROS)
                            icon.spriteName = "icon_work_" + (int)WORKER_CODE.PMASTER_1 + "_1";
                        else if (job.subCode == (int)MASTER_TASK.MECA)
                            icon.spriteName = "icon_work_" + (int)WORKER_CODE.PMASTER_1 + "_1";
                        else if (job.subCode > 8)
                            icon.spriteName = "icon_work_" + (int)WORKER_CODE.PMASTER_1 + "_1";
                        else
                            icon.spriteName = "icon_work_" + (int)WORKER_CODE.PMASTER_1 + "_" + job.subCode;
                    }
                    else if (job.workerCode == (int)WORKER_CODE.HOSPITAL)
                    {
                        if (KOSResources.sKOSResources != null)
                        {
                            icon.atlas      = KOSResources.sKOSResources.GetAtlas(KOSResources.UI_ATLAS.AT_COMPACT_UI_3);
                            icon.spriteName = "hospital_icon_normal";
                        }
                    }
                    else if (job.workerCode == 1000)
                    {
                        icon.atlas = KOSResources.sKOSResources.GetAtlas(KOSResources.UI_ATLAS.AT_ITEMS);
                        icon.spriteName = "icon_" + job.jobCode;
                    }
                    else
                    {
                        icon.atlas = KOSResources.sKOSResources.GetAtlas(KOSResources.UI_ATLAS.AT_COMPACT_UI);
                        icon.spriteName = "icon_work_" + job.workerCode;
                    }

                    // The caption key is set even when the button is hidden below.
                    UIButton btn = Common.FindChildObject(row, "btnAccel").GetComponent<UIButton>();
                    Common.FindChildObject(btn.gameObject, "Text").GetComponent<UILocalize>().SetKey(strBtnAccel);

                    EventDelegate	clickDelegate;
                    // The accelerate listener is attached only to jobs that can be accelerated, so
                    // hidden buttons carry no OnClickAccelTask delegate.
                    if( canAccelerated == true )
                    {
                        btn.gameObject.SetActive(true);

                        clickDelegate = new EventDelegate();
                        clickDelegate.SetEx(this, "OnClickAccelTask", row );
                        EventDelegate.Add(btn.onClick, clickDelegate);
                    }
                    else
                    {
                        btn.gameObject.SetActive(false);
                    }
                        
                    UIButton btnFree = Common.FindChildObject(row, "btnFree").GetComponent<UIButton>();
                        
                    // clickDelegate is reused for the free button. Its listener is attached even when the
                    // button ends up hidden below.
                    clickDelegate = new EventDelegate();
                    clickDelegate.SetEx(this, "OnClickFreeTask", row);
                    EventDelegate.Add(btnFree.onClick, clickDelegate);
                        
                    // The free button appears only when the remaining time is within freeTime and
                    // the job is movable. With freeTime 300, a job 200 away from finishing shows
                    // it, and one 400 away does not.
                    if(job.finishTimeStamp - GameData.sGameData.GetDBTimestamp() <= freeTime && isMoveableWork != false)
                        btnFree.gameObject.SetActive(true);
                    else
                        btnFree.gameObject.SetActive(false);
                    
                    ShougunCard	card = row.GetComponent<ShougunCard>();
                    card.shogunCode = job.workerCode;

                    // The detailed prefab's bar is read as UIProgressBar with its time label named
                    // "Label", where the compact row uses UISlider and "lblTime". Here the label's
                    // totalTime is not set.
                    UIProgressBar	slider = row.GetComponent<UIProgressBar>();
                    UILabelSlider label = Common.FindChildObject(slider.gameObject, "Label").GetComponent<UILabelSlider>();
                    label.maxValue = (int)job.totalTime;
                    label.forceUpdateEveryFrame = true;
                    label.finishTime = job.finishTimeStamp;
                    slider.value = 1.0f - (float)(job.finishTimeStamp - GameData.sGameData.GetDBTimestamp()) /
                                          job.totalTime;

                    UILabel lblTask = Common.FindChildObject(slider.gameObject, "lblTask").GetComponent<UILabel>();
                    // The task text comes from the worker code, job code and job value together.
                    lblTask.text = Common.ConvertTaskToString(job.workerCode, job.jobCode, job.value);

                }
            }
        }

        // With no compact entries, btnTask moves down 80 per detailed row from 520. For example,
        // three rows place it at y = 280 and set the top menu height to 240.
        if (big == 0)
        {
            btnTask.transform.localPosition = new Vector3(0, (520 - normal * 80), 0);
            if (UIMgrTopMenu.Instance)
                UIMgrTopMenu.Instance.SetHeight(normal * 80);
        }
        else
        {
            if (UIMgrTopMenu.Instance)
            {
                // With compact entries, the menu height is fixed at 130 whenever the job list is
                // non-empty, no matter how many compact rows exist.
                if (KingdomManager.sInstance.mJobList.Count > 0)
                {
                    UIMgrTopMenu.Instance.SetHeight(130);
                }
                else
                {
                    UIMgrTopMenu.Instance.SetHeight(0);
                }
            }
            
            btnTask.transform.localPosition = new Vector3(0, 420, 0);
        }


        // btnTask is only ever activated here. When no job was counted, its active state is left
        // as it was.
        if(normal != 0 || big != 0)
        {
            btnTask.SetActive(true);
        }
    }        
    
    /// <summary>
    /// Only stores the flag; nothing else in the menu changes here.
    /// </summary>
    public void SetEnable( bool enable )
    {
        mEnable = enable;
    }

    public void ShowPanelWatchTower()
    {
        // Opens the watchtower panel with the argument 113 and no extra data.
        OpenPanel(Common.UI_ID.WATCHTOWER, 113, null);
    }

    /// <summary>
    /// Unlike the other popup helpers, this one goes through PopUpManager directly. It then parents
    /// the popup under this menu, keeping its local position, rotation and scale
    /// (worldPositionStays false).
    /// </summary>
    public void ShowPanelUpgradeError()
    {
        GameObject	obj;
        obj = PopUpManager.AddPopUp(Common.UI_ID.POPUP_UPGRADE_ERROR, string.Empty, string.Empty);
        obj.transform.SetParent(gameObject.transform, false);
    }

    public void ShowPanelAlreadyWork()
    {
        AddPopUp(Common.UI_ID.POPUP_ALREADY_WORK, string.Empty, string.Empty);
    }

    /// <summary>
    /// The key is passed as the popup's first text argument; when no key is given, it is empty.
    /// </summary>
    public void ShowPanelNotAvailable(string key = "")
    {
        AddPopUp(Common.UI_ID.POPUP_NOT_AVAILABLE, key, string.Empty);
    }

    /// <summary>
    /// json[0] holds the status and json[1] holds the tile array. A non-empty alliance tag is
    /// prefixed to the name, so tag "ABC" and name "Foo" give "[ ABC ]Foo". mCurrentUID and
    /// mCurrentName keep the tile owner for handlers that run after the popup opens.
    /// </summary>
    public void    CallbackGetEmpireKingdomInfo(JSONArray json)
    {
        int		status = (int) json[0].Number;

        if (status == 0)
        {
            GameData.sGameData.currentTileDetailInfo = json[1].Array;

            JSONArray   info = GameData.sGameData.currentTileDetailInfo;

            long	level   = info[0].Long;
            string	name    = info[1].Str;
            long	num     = info[3].Long;
            int		maxNum  = info[4].Int;
            int		crop    = info[5].Int;
            int		elixir  = info[6].Int;
            int		steel   = info[7].Int;
            long	uid     = info[9].Long;
            string	aTag    = info[10].Str;
            if (aTag != string.Empty)
            {
                name = "[ " + aTag + " ]" + name;
            }
            mCurrentUID = uid;
            mCurrentName = name;
            // Popup choice is checked in this order: own uid first, then a matching non-empty
            // alliance tag, otherwise the other-kingdom popup. An empty tag never counts as the
            // same alliance.
            if (GameData.sGameData.GetMyUID() == uid)
            {
                AddPopUp(Common.UI_ID.POPUP_MY_KINGDOM, string.Empty, string.Empty, info);
            }
            else if (aTag != string.Empty &&
                aTag == GameData.sGameData.GetMyAllianceTag())
            {
                AddPopUp(Common.UI_ID.POPUP_ALLIANCE_KINGDOM, string.Empty, string.Empty, info);
            }
            else	// 다른유저 성
            {
                AddPopUp(Common.UI_ID.POPUP_OTHER_KINGDOM, string.Empty, string.Empty, info);
            }
        }
        else
        {
            // On failure the open popup is closed first, then the not-available panel opens with
            // key "1931".
            ClosePopUp();
            Instance.ShowPanelNotAvailable("1931");
        }
    }

    /// <summary>
    /// Reads the same tile layout as the kingdom info, but always opens the camping popup whoever
    /// owns the tile.
    /// </summary>
    public void    CallbackGetEmpireCampingInfo(JSONArray json)
    {
        int     status = (int)json[0].Number;

        if (status == 0)
        {
            GameData.sGameData.currentTileDetailInfo = json[1].Array;

            JSONArray   info = GameData.sGameData.currentTileDetailInfo;

            long    level   = info[0].Long;
            string  name    = info[1].Str;
            long    num     = info[3].Long;
            int     maxNum  = info[4].Int;
            int     crop    = info[5].Int;
            int     elixir  = info[6].Int;
            int     steel   = info[7].Int;
            long    uid     = info[9].Long;
            string  aTag    = info[10].Str;
            long    timeWar = info[14].Long;
            if (aTag != string.Empty)
            {
                name = "[ " + aTag + " ]" + name;
            }
            mCurrentUID = uid;
            mCurrentName = name;


            AddPopUp(Common.UI_ID.POPUP_CAMPING_OBJ, string.Empty, string.Empty, info);
        }
        else
        {
            ClosePopUp();
            Instance.ShowPanelNotAvailable("1931");
        }
    }

    /// <summary>
    /// The popup depends on whether the march id at info[6] is known locally. A march found through
    /// GetMarchInfo gives the in-work popup, otherwise the plain resource popup opens.
    /// </summary>
    public void    CallbackGetEmpireResourceObj(JSONArray json)
    {
        int     status = (int)json[0].Number;

        if (status == 0)
        {
            JSONArray   info = json[1].Array;
            GameData.sGameData.currentTileDetailInfo = json[1].Array;

            CommonData.MarchInfo    m = null;
            long                    marchID = info[6].Long;

            m = Instance.GetMarchInfo(marchID);

            if (m == null)
            {
                Instance.AddPopUp(Common.UI_ID.POPUP_RESOURCE_OBJ, string.Empty, string.Empty, json[1].Array);
            }
            else
            {
                Instance.AddPopUp(Common.UI_ID.POPUP_RESOURCE_OBJ_IN_WORK, string.Empty, string.Empty, json[1].Array);
            }
        }
        else
        {
            ClosePopUp();
            Instance.ShowPanelNotAvailable("1931");
        }

    }

    /// <summary>
    /// On success the tile array is stored and handed straight to the bandit popup without being
    /// read here.
    /// </summary>
    public void    CallbackGetEmpireBanditObj(JSONArray json)
    {
        int     status = (int)json[0].Number;

        if (status == 0)
        {           
            GameData.sGameData.currentTileDetailInfo = json[1].Array;

            Instance.AddPopUp(Common.UI_ID.POPUP_BANDIR_OBJ, string.Empty, string.Empty, json[1].Array);
        }
        else
        {
            ClosePopUp();
            Instance.ShowPanelNotAvailable("1931");
        }
    }

    /// <summary>
    /// Unlike the other tile callbacks, both sanctuary popups receive the whole response json
    /// rather than json[1].
    /// </summary>
    void    CallbackGetEmpireSanctuaryInfo(JSONArray json)
    {
        int     status = (int)json[0].Number;

        if (status == 0)
        {
            GameData.sGameData.currentTileDetailInfo = json[1].Array;
            Debug.Log(GameData.sGameData.currentTileDetailInfo);
            // When info[7] is 0, info[10] is overwritten with the localized name from the script's
            // sanctuary entry, found by the id at info[0], before the popup opens.
            if(GameData.sGameData.currentTileDetailInfo[7].Long == 0)
            { 
                Boomlagoon.JSON.JSONObject sancData = ScriptManager.sInstance.GetSanctuary(GameData.sGameData.currentTileDetailInfo[0].Str);
                GameData.sGameData.currentTileDetailInfo[10].Str = Localization.Get(sancData["Name_code"].Str);
            }
            Instance.AddPopUp(Common.UI_ID.POPUP_SANCTUARY_OBJ, string.Empty, string.Empty, json);
        }
        else
        {
            ClosePopUp();
            Instance.ShowPanelNotAvailable("1931");
        }
    }

    /// <summary>
    /// Stores the tile array and opens the tower popup with the full response, as the sanctuary
    /// callback does.
    /// </summary>
    void    CallbackGetEmpireSanctuaryTowerInfo(JSONArray json)
    {
        int     status = (int)json[0].Number;

        if (status == 0)
        {
            GameData.sGameData.currentTileDetailInfo = json[1].Array;

            Instance.AddPopUp(Common.UI_ID.POPUP_SANCTUARY_TOWER_OBJ, string.Empty, string.Empty, json);
        }
        else
        {
            ClosePopUp();
            Instance.ShowPanelNotAvailable("1931");
        }
    }

    /// <summary>
    /// Unpacks the kingdom entry response. The fixed positions hold the kingdom info, buildings,
    /// boosters, jobs, inventories, chat, profile, troops, buffs, support and research. Trailing
    /// positions from 19 upward are optional, and each is read only when the array is long enough
    /// to contain it.
    /// </summary>
    public void CallbackEnterKingdom(JSONArray json)
    {
        if (Instance == null)   // app killed by android system. Skip this packet.
        {
            Common.GotoTitleScene(json);
            return;
        }

        // An empty response also sends the player back to the title scene, before any index is
        // read.
        if (json.Length == 0)
        {
			Common.GotoTitleScene(json);
			return;
        }

        int	status = (int)json[0].Number;
        if (status == 0)
        {
            // The analytics view is sent only while the tutorial is running.
            if (UIMgrTutorial.sInstance.isON)
            {
                AndroidGoogleAnalytics.instance.SendView("EnterKingdom");
            }

            GameData.sGameData.kingdomData      = json;
            
            JSONArray   info = json[1].Array;
            GameData.sGameData.kingdomInfo = info;
            GameData.sGameData.shogunInfo = json[6].Array;
            GameData.sGameData.royalBookInfo = json[7].Array;
            // A null json[8] leaves mMyAllianceInfo null, which later skips joining the alliance
            // chat.
            GameData.sGameData.mMyAllianceInfo = (json[8]!=null)?json[8].Array:null;
            // Optional trailing fields follow one rule: index n is read only when Length >= n + 1,
            // so json[27] needs at least 28 entries.
            if (json.Length >= 28)
                GameData.sGameData.NumAllianceInvite = json[27].Int;
            JSONObject2 obj = new JSONObject2();
            obj.AddField("id", GameData.sGameData.GetMyKingdomID());
            obj.AddField("uid", GameData.sGameData.GetMyUID());
            obj.AddField("empireCode", GameData.sGameData.GetKingdomEmpireCode());
            obj.AddField("uniqID", GameData.sGameData.GetUniqID());
            // Joins the kingdom socket room. CallbackOpenConnection sends the same four fields
            // again on reconnect once kingdomInfo is set.
            Network.sNetwork.mSocket.Emit("join.kingdom", obj);



            {
                int     level   = (int)info[0].Number;
                int     num     = (int)info[1].Number;
                long    power   = info[3].Long;
                int     maxNum  = (int)info[4].Number;
                long    gold    = info[5].Long;
                int     change  = (int)info[6].Number;
                int     research    = (int)info[7].Long;

                int     leaderCode  = GameData.sGameData.GetMyShogunCode();
                int     leaderLevel = GameData.sGameData.GetMyShogunLevel();

                long    leaderExp = GameData.sGameData.GetMyShogunExp();
                JSONArray   buildings = json[2].Array;
                GameData.sGameData.boosters = json[3].Obj;
                JSONArray   jobs = json[4].Array;
                GameData.sGameData.inventoryInfo = json[5].Array;
                GameData.sGameData.research = json[18].Array;	// research

                GameData.sGameData.mMyInventory[(int)ITEM_TYPE.N_BUNDLE1] = json[5].Array;
                GameData.sGameData.mMyInventory[(int)ITEM_TYPE.N_CRAFT_WEAPON] = json[14].Array;
                GameData.sGameData.mMyInventory[(int)ITEM_TYPE.N_CRAFT_ARMOR] = json[15].Array;

                // The exp bar shows progress inside the current level. With level thresholds 1000
                // and 1500 and exp 1200, the bar reads 200/500 = 0.4. Exp above the next threshold
                // is clamped, which gives a full bar.
                long    currentExp = ScriptManager.sInstance.GetShogunExp(leaderLevel);
                long    nextExp = ScriptManager.sInstance.GetShogunExp(leaderLevel+1);
                if(leaderExp > nextExp)
                    leaderExp = nextExp;
                long    diffExp = leaderExp - currentExp;
                long    diffExpMax = nextExp - currentExp;
                // exception case
                if(diffExpMax == 0)
                {
                    // Equal thresholds would mean dividing by zero, so the bar is shown full
                    // instead.
                    sliderShogunExp.value = 1.0f;
                }
                else
                {
                    sliderShogunExp.value = (float)(diffExp)/(float)(diffExpMax);
                }

                // The job queue is loaded here, and ResetTasks reads it near the end of this
                // callback.
                KingdomManager.sInstance.SetJobQueue(jobs);


                labelLevel.text = leaderLevel.ToString();
                labelPower.text = Common.ConvertCommaNumber(power);
                labelGold.text = Common.ConvertCommaNumber(gold);
                Debug.Log("EnterKingdom gold:" + gold);
                Debug.Log("EnterKingdom gold_text:" + labelGold.text);

                iconShogun.spriteName = "shogun_face_" + leaderCode;

                RefreshResource();

                // Buildings are redrawn only when the kingdom UI exists, for example not while the
                // world map is shown.
                if (UIMgrKingdom.Instance != null)
                    UIMgrKingdom.Instance.RefreshBuildings(buildings, true);
            }

            // The log is cleared before refilling, so entering the kingdom again does not
            // duplicate messages.
            GameData.sGameData.ClearChatLog();

            JSONArray   chat = json[10].Array;

            for (int i = 0; i < chat.Length; i++)
            {
                // The array is walked from its last entry to its first. With three entries,
                // indices 2, 1, 0 are added in that order.
                JSONArray   j = chat[chat.Length - i - 1].Array;
                Common.CHAT_TYPE    type = Common.CHAT_TYPE.OTHERS;

                // A message counts as the player's own when its sender kingdom id equals the
                // player's kingdom id.
                if (j[0].Long == GameData.sGameData.GetMyKingdomID())
                {
                    type = Common.CHAT_TYPE.MINE;
                }

                long        kid = j[0].Long;
                string		userID = j[1].Str;
                int			code = j[2].Int;
                string		roomID = j[3].Str;
                string		msg = j[4].Str;
                string		tag = j[5].Str;
                string		originChat = j[6].Str;
                long		timestamp = j[7].Long;
                int         chatID = j[8].Int;

                Common.CHAT_LOG_DATA	data;
                data = GameData.sGameData.AddChatLog(roomID,
                                                 userID,
                                                 code,
                                                 msg,
                                                 type,
                                                 tag,
                                                 originChat,
                                                 kid,
                                                 timestamp,
                                                 chatID);

                // Each entry is passed to OnChat as soon as it is added, so the chat view is
                // filled in the same order as the log.
                OnChat(data);
            }

            GameData.sGameData.mMyInventory[(int)ITEM_TYPE.N_BUNDLE2] = json[11].Array;

            JSONArray   myprofile = json[12].Array;
            GameData.sGameData.myFieldTile = myprofile;
            // The profile's empire code at index 7 sets both the player's empire code and the
            // kingdom's empire code.
            GameData.sGameData.mMyEmpireCode = myprofile[7].Int;
            GameData.sGameData.mKingdomEmpireCode = myprofile[7].Int;

            JSONArray   troops = json[13].Array;
            GameData.sGameData.UpdateTroops(troops);

            if (json.Length >= 20)
            {
                JSONArray   traps = json[19].Array;
                GameData.sGameData.UpdateTraps(traps);
            }

            if (json.Length >= 21)
            {
                JSONArray   command = json[20].Array;
                GameData.sGameData.mAFTroops = command;
            }

            if (json.Length >= 22)
            {
                ReceiveMarchList(json[21].Array);
            }

            if (json.Length >= 23)
            {
                GameData.sGameData.mSystemGift = json[22].Array;
            }

            if (json.Length >= 24)
            {
                GameData.sGameData.mNewChat = json[23].Array;
            }
            if (json.Length >= 25)
            {
                GameData.sGameData.mNumReward = json[24].Int;
            }
            if (json.Length >= 26)
            {
                GameData.sGameData.mNumRally = json[25].Int;
            }

            if (json.Length >= 27)
            {
                JSONArray sancInfo = json[26].Array;
                GameData.sGameData.SetSanctuaryInfo(sancInfo);
            }


            // json[16], json[17] and json[18] are read without a length check, so a successful
            // response must have at least 19 entries.
            GameData.sGameData.mBuffList = json[16].Array;
            RefreshBuff();

            JSONArray   support = json[17].Array;
            GameData.sGameData.SetSupportList(support);
            RefreshNumSupport();
            RefreshVIP();

            // The alliance chat room is joined only when the response carried alliance info, using
            // the alliance id at its index 0.
            if(GameData.sGameData.mMyAllianceInfo != null)
            {
                Debug.Log("CallbackEnterKingdom -> alliance.chat.join");
                JSONObject2 obj1 = new JSONObject2();
                obj1.AddField("id", GameData.sGameData.mMyAllianceInfo[0].Long);
                Network.sNetwork.mSocket.Emit("alliance.chat.join", obj1);
            }
            // Runs after the job queue, buffs and support list are in place, so the task rows and
            // layout use the new data.
            ResetTasks();

            GameData.sGameData.UpdateBlockUserList();
        
            // The scene init depends on which scene the menu is currently showing.
            if( mCurrentScene == CURRENT_SCENE.EMPIRE )
            {
                InitEmpire();
            }
            else
            {
                InitKingdomScene();
            }

            // mInit is set only on a successful response.
            mInit = true;
        }

        // The steps from here run for every response status, failures included.
        GameData.sGameData.InitAccumulateConsume();
        GameData.sGameData.RefreshTotalConsume();

        // Moves the tutorial forward only when it is on and waiting at the empire-to-kingdom step.
        if( UIMgrTutorial.sInstance && UIMgrTutorial.sInstance.isON &&
            UIMgrTutorial.sInstance.mStep == UIMgrTutorial.STEP.EMPIRE_TO_KINGDOM )
        {
            UIMgrTutorial.sInstance.SetStep(UIMgrTutorial.STEP.KINGDOM_UPGRADE_START);
        }

        // Both refresh coroutines are started on each call of this callback.
        StartCoroutine(Refresh());
        StartCoroutine(RefreshPing());

        // The loading screen's title image is turned off only when the loading scene exists and is
        // active.
        if (null != LoadingScene.inst && LoadingScene.inst.gameObject.activeSelf)
            LoadingScene.inst.DisableTitleImage();
    }


    /// <summary>
    /// VIP labels are drawn black while VIP is inactive and white while it is active. The level
    /// number is shown in both cases.
    /// </summary>
    void RefreshVIP()
    {
        if (GameData.sGameData.IsVIPActive() == false)
        {
            lblVIPHead.color = new Color32(0, 0, 0, 255);
            lblVIPLevel.color = new Color32(0, 0, 0, 255);
        }
        else
        {
            lblVIPHead.color = new Color32(255, 255, 255, 255);
            lblVIPLevel.color = new Color32(255, 255, 255, 255);
        }
            
        lblVIPLevel.text = GameData.sGameData.GetMyVIPLevel().ToString();

        if(UIMgrItemForUse.sInstance != null)
            UIMgrItemForUse.sInstance.RefreshVIP();
    }

    /// <summary>
    /// Asks the server for the current weekly event and reads its type from json[1].Array[1]. Only
    /// type 2 opens a popup, which receives the whole response; any other type does nothing.
    /// </summary>
    public void OnClickEventInfoWeekly()
    {
        Boomlagoon.JSON.JSONObject obj = new Boomlagoon.JSON.JSONObject();

        Network.sNetwork.Send("getCurrentWeeklyEvent", obj, (json) => 
        {
            int type = json[1].Array[1].Int;
            
            switch(type)
            {
                case 2:
                {
                    GameObject collect = AddPopUp(Common.UI_ID.POPUP_EVENT_INFORMATION_COLLECT, string.Empty, string.Empty);
                    collect.GetComponent<UIMgrEventInformationCollect>().SetData(json);
                }break;
            }
        }, null, true);
    }
    
    public void OnClickWeeklyEventQuest_RewardsPopup()
    {
        // Opens the weekly quest rewards popup without passing it any data.
        GameObject obj = AddPopUp(Common.UI_ID.POPUP_WEEKLY_EVENT_QUEST_REWARDS, string.Empty, string.Empty);
    }


    //////////////////////////////////////////////////////////////////////////
    // Events
    public void OnClickBuffList()
    {
        // Castle info is requested first. The tutorial check and the booster popup happen only
        // inside the response callback, once data has arrived.
        Boomlagoon.JSON.JSONObject obj = new Boomlagoon.JSON.JSONObject();

        Network.sNetwork.Send("getCastleInfo", obj, (json) =>
        {
            UIMgrTutorial.sInstance.Check(this.gameObject.name, "POPUP_BOOSTER_LIST");

            GameObject popup = AddPopUp(Common.UI_ID.POPUP_BOOSTER_LIST, string.Empty, string.Empty);
            popup.GetComponent<UIMgrBoosterList>().SetCastleData(json);
        }, null, true);
    }

    /// <summary>
    /// Sets the buff button sprite from the active buff list, then works out the kingdom's fire
    /// state from the same list. It ends by refreshing total consumption.
    /// </summary>
    public void RefreshBuff()
    {
        if (GameData.sGameData.mBuffList.Length > 0)
        {
            // Each buff entry's code at data[1] is compared against these codes.
            int[] boosterCode = new int[] 
            { 17, 189, 190, 53, 58, 419, 43, 38, 191, 270,
              23, 24, 25, 26, 27, 28, 83, 30
            };

            bool bFindStarterPackageBuff = false;
            // The search stops at the first buff whose code is in the list. One match is enough to
            // show the lit button.
            for (int i = 0; i < GameData.sGameData.mBuffList.Length; ++i)
            {                
                JSONArray data = GameData.sGameData.mBuffList[i].Array;
                for (int j = 0; j < boosterCode.Length; ++j)
                {
                    if (data[1].Int == boosterCode[j])
                    {
                        btnBuff.GetComponent<UISprite>().spriteName = "btnBooster";
                        bFindStarterPackageBuff = true;
                        break;
                    }
                }

                if (bFindStarterPackageBuff)
                    break;
            }

            // A non-empty list with no matching code still shows the crossed-out button.
            if (!bFindStarterPackageBuff)
                btnBuff.GetComponent<UISprite>().spriteName = "btnBoosterX";
        }
        else
        {
            // An empty buff list always shows the crossed-out button.
            btnBuff.GetComponent<UISprite>().spriteName = "btnBoosterX";
        }

        Common.FIRE_TYPE fireType = Common.FIRE_TYPE.NONE;
        // The fire type comes from the first fire buff whose end time at data[5] is still after
        // the server timestamp, with the type read from data[2]. Expired entries are ignored, and
        // with no live entry the result stays NONE.
        for (int i = 0; i < GameData.sGameData.mBuffList.Length; ++i)
        {
            JSONArray data = GameData.sGameData.mBuffList[i].Array;
            if (data[1].Int == 435) // virtual buffcode
            {
                long diffTime = data[5].Long - GameData.sGameData.GetDBTimestamp();
                int iFireType = data[2].Int;
                if (diffTime > 0)
                {
                    fireType = (Common.FIRE_TYPE)iFireType;
                    break;
                }
            }
        }


        // because of tutorial
        if (UIMgrTutorial.sInstance && UIMgrTutorial.sInstance.isON &&
            UIMgrTutorial.sInstance.mStep <= UIMgrTutorial.STEP.GET_MATERIAL_CONTINUE_START)
        {
            // Early tutorial steps force a big fire whatever the buff list holds.
            fireType = Common.FIRE_TYPE.BIG_FIRE;
        }

        // The world map has no kingdom to set on fire.
        if (UIMgrKingdom.Instance != null)
            UIMgrKingdom.Instance.mFireType = fireType;

        // Total consumption is recomputed after every buff refresh.
        GameData.sGameData.RefreshTotalConsume();
    }

    /// <summary>
    /// Both outcomes close the edit panel. Success refreshes the favorites view if it is open, and
    /// failure shows a confirm popup about the bookmark limit that leads to the shop.
    /// </summary>
    public void CallbackEditBookmark(JSONArray json)
    {
        int status = (int)json[0].Number;
        if (status == 0)
        {
            panelEditFavorite.SetActive(false);
            ClosePopUp(panelEditFavorite);

            if (UIMgrFavorite.sInstance)
            {
                UIMgrFavorite.sInstance.Refresh();
            }
        }
        else
        {
            panelEditFavorite.SetActive(false);
            ClosePopUp(panelEditFavorite);

            // The bookmark limit is 5 plus the bookmark booster. A booster of 3 gives 8, which is
            // inserted into the "3195" message.
            int maxNum = 5 + GameData.sGameData.GetBooster(Common.ABILITY_CODE.NUM_BOOKMARK);
            Instance.AddConfirmPopUp(Localization.Get("285"), 
                                     Common.ConvertLocal("3195", new string[]{maxNum.ToString()}),
                                     CallbackConfirmGoShop);
        }
    }

    /// <summary>
    /// Marks the item to highlight, opens the item panel, and only then sets itemPanelJump.
    /// </summary>
    void    CallbackConfirmGoShop(JSONArray data)
    {
        int ITEM_140 = 10101156;
        SetItemIconCode(ITEM_140);
        
        Instance.OpenPanel(Common.UI_ID.PANEL_ITEM, 0, null);
        itemPanelJump = true;
    }

    /// <summary>
    /// Runs on each socket connection, including reconnects, and sets mReconnectSocketIO.
    /// </summary>
    public void    CallbackOpenConnection(SocketIOEvent e)
    {
        mReconnectSocketIO = true;

        // The kingdom room is rejoined only after a kingdom response has stored kingdomInfo. The
        // empire room is joined on every connection.
        if (GameData.sGameData.kingdomInfo != null)
        {
            JSONObject2 obj = new JSONObject2();
            obj.AddField("id", GameData.sGameData.GetMyKingdomID());
            obj.AddField("uid", GameData.sGameData.GetMyUID());
            obj.AddField("empireCode", GameData.sGameData.GetKingdomEmpireCode());
            obj.AddField("uniqID", GameData.sGameData.GetUniqID());
            Network.sNetwork.mSocket.Emit("join.kingdom", obj);
        }
        
        Network.sNetwork.mSocket.Emit("join.empire");
    }

    public void    CallbackJobNew(SocketIOEvent e)
    {
        // The job payload is taken from the event's "data" field and handed to KingdomManager as
        // is.
        JSONObject2 info = e.data.GetField("data");
        Debug.Log("CallbackJobNew : workCode=" + info[0].Int);
        KingdomManager.sInstance.AddJob(info);
    }

    public void    CallbackKingdomUpdateJob(SocketIOEvent e)
    {
        JSONObject2 info = e.data.GetField("data");

        // Forwards the event's "data" field to KingdomManager.UpdateJob unchanged.
        KingdomManager.sInstance.UpdateJob(info);
    }
    public void    CallbackBattleFinish(SocketIOEvent e)
    {
        JSONObject2 obj = e.data.GetField("data");
        // The march id travels in a separate "march" field beside the result data.
        long    marchID = e.data.GetField("march").Long;
        int battleResult = obj[0].Int;
        
        // The result is stored on the march only while the battle monitor exists and the march is
        // known locally; otherwise it is dropped.
        if (UIMgrBattleMonitor.sInstance != null)
        {
            CommonData.MarchInfo m = Instance.GetMarchInfo(marchID);
            if (m != null)
                m.mBattleResult = obj;
        }       
    }

    public void    CallbackBattleFinish2(SocketIOEvent e)
    {
        // Switches the sound manager back to its normal state.
        SoundManager.sInstance.ChangeState(SoundManager.STATE.NORMAL);
    }

    public void    CallbackResourceUpdate(SocketIOEvent e)
    {
        JSONObject2 obj = e.data.GetField("data");
        JSONArray   arr = new JSONArray();

        // Each element of the event data is copied into a JSONArray, the form RefreshResource
        // takes.
        for (int i = 0; i < obj.Count; i++)
        {
            arr.Add(obj[i]);
        }
        RefreshResource(arr);
    }

    public void    CallbackGoldUpdate(SocketIOEvent e)
    {
        JSONObject2 obj = e.data.GetField("data");
        // The gold amount is the data field itself, read as a long.
        long    value = obj.Long;

        RefreshGold(value);
    }
    
    public void CallbackPowerUpdate(SocketIOEvent e)
    {
        // The power value is the data field itself, read as a long.
        long    value = e.data.GetField("data").Long;
        RefreshPower(value);
    }

    public void    CallbackUpdateTroops(SocketIOEvent e)
    {
        JSONObject2 obj = e.data.GetField("data");
        int        code = obj[0].Int;
        int        num = obj[1].Int;
		// The third element is optional. A recover value of 1 passes true, and a missing or other
		// value passes false.
		int recover = 0;
		if (obj.Count >= 3)
		    recover = obj[2].Int;
        GameData.sGameData.UpdateTroops(code, num, recover == 1 ? true : false);
    }
}
