/*
 * Drives the shared menu overlay of the kingdom and empire scenes. It shows or hides panels,
 * badges and buttons from the march lists and GameData counters, and picks the music state from
 * the player's own marches. The Refresh coroutine, once started, recomputes each march's map
 * position and the under-attack and burning effects in UpdateMarchList every second, then redraws
 * the menu through RefreshCommonMenu. RefreshPing emits a ping every ten seconds and reconnects
 * the socket when the reply finds it disconnected. InitKingdomScene and InitEmpire set
 * mCurrentScene and the scene buttons before the first redraw, OnClickEmpireMap switches between
 * the two scenes, and the remaining handlers open panels or popups or react to socket events.
 */
#define ENABLE_LOG
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Boomlagoon.JSON;
using System;
using SocketIO;
using KingdomOfSpace.Social;

public partial class UIMgrMenu : MonoBehaviour
{
    public void RefreshCommonMenu()
    {
        // Takes the list reference and its count once; the two music-state scans below index up to
        // nMyMarchCount, while the counting loop reads mMyMarchList directly.
        List<CommonData.MarchInfo> localMyMarchList = mMyMarchList;

        int nMyMarchCount = localMyMarchList.Count;

        // The common menu is hidden whenever a full panel, a popup or a building-change step
        // object is present, and is shown again on the first refresh after all three are gone.
        if (mPanel || PopUpManager.mPopUp || UIMgrBuildingChangeStep.inst != null)
        {
            panelCommonMenu.SetActive(false);
        }
        else
        {
            panelCommonMenu.SetActive(true);
        }

        // panelKingdomMenu appears only in the kingdom scene; mCurrentScene is set by
        // InitKingdomScene, InitEmpire and OnClickEmpireMap.
        if (CURRENT_SCENE.KINGDOM == mCurrentScene)
            panelKingdomMenu.SetActive(true);
        else
            panelKingdomMenu.SetActive(false);

        int attackCount = 0;
        int i = 0;
        int nCount = 0;

        // Counts marches that have a worker code. Working marches count but skip the type check.
        // Finished ones are excluded. Example: one working, one finished and one attack on the way
        // give nCount 2 and attackCount 1.
        for (; i < mMyMarchList.Count; ++i)
        {
            CommonData.MarchInfo marchInfo = mMyMarchList[i];

            if (0 < marchInfo.mWorkerCode)
            {
                if (Common.MARCH_STATE.WORK == marchInfo.mMarchState)
                {
                    ++nCount;
                    continue;
                }
                else if (Common.MARCH_STATE.FINISH == marchInfo.mMarchState)
                    continue;

                // Attack and rally types raise attackCount only when the march is neither working
                // nor finished, so a march already at work never turns on the battle monitor
                // button.
                if (Common.MARCH_TYPE.MARCH_TYPE_ATTACK == marchInfo.mMarchType ||
                    Common.MARCH_TYPE.MARCH_TYPE_RALLY == marchInfo.mMarchType)
                {
                    ++attackCount;
                }

                ++nCount;
            }
        }

        // The monitor button is turned on only when the build is not CBT and isBtlMonitor is set;
        // if attackCount is positive but those checks fail, the button keeps whatever state it
        // already had.
        if (0 < attackCount)
        {
            if (false == Common.isCBT() && Common.isBtlMonitor)
                btnBattleMonitor.SetActive(true);
        }
        else
        {
            btnBattleMonitor.SetActive(false);
        }

        // nCount both fills the march list badge, e.g. "2", and decides which music branch runs
        // below.
        if (0 < nCount)
        {
            btnMarchList.SetActive(true);

            lblNumMarchList.text = nCount.ToString();

            // The music is left alone while it is READY_ATTACK, UNDER_ATTACK or TUTORIAL; from any
            // other state this block picks NORMAL, ALLIANCE_ATTACK or ATTACK.
            if (SoundManager.STATE.READY_ATTACK != SoundManager.sInstance.GetState() &&
            SoundManager.STATE.UNDER_ATTACK != SoundManager.sInstance.GetState() &&
            SoundManager.STATE.TUTORIAL != SoundManager.sInstance.GetState())
            {
                bool isNormal = true;

                SoundManager.STATE nextState = SoundManager.STATE.NORMAL;
                SoundManager.STATE currentState = SoundManager.sInstance.GetState();

                // Outside the empire scene both scans are skipped, isNormal stays true and the
                // target state is NORMAL.
                if (UIMgrEmpire.Instance != null)
                {
                    // First scan: any attack or rally march already heading to its target gives
                    // ALLIANCE_ATTACK, which takes priority over ATTACK.
                    for (int i2 = 0; i2 < nMyMarchCount; i2 += 1)
                    {
                        CommonData.MarchInfo march = localMyMarchList[i2];

                        if (Common.MARCH_STATE.MARCH_TO_TARGET == march.mMarchState &&
                            (Common.MARCH_TYPE.MARCH_TYPE_ATTACK == march.mMarchType || Common.MARCH_TYPE.MARCH_TYPE_RALLY == march.mMarchType))
                        {
                            isNormal = false;
                            nextState = SoundManager.STATE.ALLIANCE_ATTACK;
                            break;
                        }
                    }


                    // The second scan runs only when the first found nothing and also accepts
                    // MARCH_TO_RALLY. Example: one rally in MARCH_TO_RALLY and nothing in
                    // MARCH_TO_TARGET gives ATTACK.
                    if (SoundManager.STATE.ALLIANCE_ATTACK != nextState)
                    {
                        for (int i2 = 0; i2 < nMyMarchCount; i2 += 1)
                        {
                            CommonData.MarchInfo march = localMyMarchList[i2];

                            if ((Common.MARCH_STATE.MARCH_TO_TARGET == march.mMarchState || Common.MARCH_STATE.MARCH_TO_RALLY == march.mMarchState) &&
                                (Common.MARCH_TYPE.MARCH_TYPE_ATTACK == march.mMarchType || Common.MARCH_TYPE.MARCH_TYPE_RALLY == march.mMarchType))
                            {
                                isNormal = false;
                                nextState = SoundManager.STATE.ATTACK;
                                break;
                            }
                        }
                    }
                }

                if (isNormal)
                    nextState = SoundManager.STATE.NORMAL;

                // ChangeState is called only on an actual change, so the per-second refresh does
                // not request the same state again.
                if (nextState != currentState)
                    SoundManager.sInstance.ChangeState(nextState, false);
            }
        }
        else
        {
            // With no counted marches the music returns to NORMAL unless one of the three
            // protected states is active; here ChangeState is called even when the state is
            // already NORMAL.
            btnMarchList.SetActive(false);

            if (SoundManager.STATE.READY_ATTACK != SoundManager.sInstance.GetState() &&
            SoundManager.STATE.UNDER_ATTACK != SoundManager.sInstance.GetState() &&
            SoundManager.STATE.TUTORIAL != SoundManager.sInstance.GetState())
            {
                SoundManager.sInstance.ChangeState(SoundManager.STATE.NORMAL, false);
            }
        }

        RefreshBuff();

        // Reads one counter per chat slot; mNewChat and lblNewChat must each hold at least
        // Common.CHAT_SLOT_TYPE.COUNT entries.
        if (null != GameData.sGameData.mNewChat)
        {
            for (int i2 = 0; i2 < (int)Common.CHAT_SLOT_TYPE.COUNT; i2 += 1)
            {
                lblNewChat[i2].text = GameData.sGameData.mNewChat[i2].Int.ToString();
            }
        }

        // Over 99 shows "99+", zero hides the badge and anything else shows the number, e.g. 100
        // gives "99+" and 7 gives "7"; a negative count also reaches the last branch and is shown
        // as text.
        if (99 < GameData.sGameData.mNumReward)
        {
            panelNewReward.SetActive(true);
            lblNewReward.text = "99+";
        }
        else if (0 == GameData.sGameData.mNumReward)
        {
            panelNewReward.SetActive(false);
        }
        else
        {
            panelNewReward.SetActive(true);
            lblNewReward.text = GameData.sGameData.mNumReward.ToString();
        }

        RefreshNumSupport();
    }

    /// <summary>
    /// Handles the socket event for joining an alliance: the payload's "d" array becomes
    /// mMyAllianceInfo, the alliance view is refreshed and the client joins the alliance chat
    /// channel.
    /// </summary>
    private void CallbackAllianceJoin(SocketIOEvent e)
    {
        // Copies each element of the payload's "d" field into a Boomlagoon JSONArray, the type
        // stored in mMyAllianceInfo.
        JSONArray ja = new JSONArray();
        for (int i2 = 0; i2 < e.data.GetField("d").Count; i2 += 1)
            ja.Add(e.data.GetField("d")[i2]);

        //다른 동맹에 가입한 상황이면 새로고침 하고 원래 패널로 돌아가야 함
        if (null != UIMgrAlliance.sInstance)
        {
            // With the alliance panel visible this goes through OnClickEmpireMap, which closes all
            // panels when one is open; a hidden alliance manager only requests its info again.
            if (true == UIMgrAlliance.sInstance.gameObject.activeSelf)
            {
                OnClickEmpireMap();
            }
            else
            {
                UIMgrAlliance.sInstance.RequestAllianceInfo();
            }
        }

        UIMgrMenu.Instance.ShowPanelNotAvailable("1011");

        // From here mMyAllianceInfo is non-null, which Update uses to hide lblNoAlliance on the
        // alliance chat page; it is assigned before GetMyAllianceID is read for the chat join
        // payload.
        GameData.sGameData.mMyAllianceInfo = ja;

        JSONObject2 js = new JSONObject2();
        js.AddField("id", GameData.sGameData.GetMyAllianceID());
        Network.sNetwork.mSocket.Emit("alliance.chat.join", js);

        GameData.sGameData.AddChatLogListAllianceJoin();
    }

    /// <summary>
    /// Only the counter changes here; the badge shows the new count the next time RefreshCommonMenu
    /// runs.
    /// </summary>
    private void CallbackUserAddReward(SocketIOEvent e)
    {
        GameData.sGameData.mNumReward += 1;
    }

    /// <summary>
    /// Sends enterKingdom with CallbackEnterKingdom as reply handler. The push registration ID is
    /// attached when kingdom data is null or empty, or whenever initlogin is false; only a login
    /// call with kingdom data already loaded sends an empty object.
    /// </summary>
    public void InitKingdom(bool initlogin = false)
    {
        if (null == GameData.sGameData.kingdomData || 0 == GameData.sGameData.kingdomData.Length || !initlogin)
        {
            JSONObject param = new JSONObject();

            // push registration ID를 보내도록 합니다.
            if (Common.pushRegistrationID != string.Empty)
                param.Add("push", Common.pushRegistrationID);

            Network.sNetwork.Send("enterKingdom", param, CallbackEnterKingdom);
        }
        else
        {
            Network.sNetwork.Send("enterKingdom", new JSONObject(), CallbackEnterKingdom);
        }

        // The notice check runs right after the request is sent, without waiting for the
        // enterKingdom reply.
        if(this.needsCheckNotices())
        {
            this.CheckNotices();
        }
    }

    /// <summary>
    /// Tutorial music is chosen only while the tutorial is on and its step is before INIT_EMPIRE;
    /// ChangeState gets true here, while the per-second refresh passes false.
    /// </summary>
    public void InitKingdomScene()
    {
        mCurrentScene = CURRENT_SCENE.KINGDOM;

        if (UIMgrTutorial.sInstance && UIMgrTutorial.sInstance.isON && Common.TUTORIAL.INIT_EMPIRE > UIMgrTutorial.sInstance.mStep)
        {
            SoundManager.sInstance.ChangeState(SoundManager.STATE.TUTORIAL, true);
        }
        else
        {
            SoundManager.sInstance.ChangeState(SoundManager.STATE.NORMAL, true);
        }

        // Without a kingdom manager, panelBackground and the scene buttons keep their previous
        // values.
        if (UIMgrKingdom.Instance != null)
        {
            panelBackground = UIMgrKingdom.Instance.gameObject;
            btnWorldmap.SetActive(true);
            btnKingdom.SetActive(false);
        }

        // The empire coordinate panel is hidden in the kingdom scene; the lookup result is
        // null-checked before use.
        GameObject empire = Common.FindChildObject(panelCommonMenu, "panelEmpire");
        if(null != empire)
        {
            empire.SetActive(false);
        }

        RefreshCommonMenu();
    }

    /// <summary>
    /// Unlike InitKingdomScene, tutorial music is chosen for any step while the tutorial is on.
    /// </summary>
    public void InitEmpire()
    {
        mCurrentScene = CURRENT_SCENE.EMPIRE;

        if (UIMgrTutorial.sInstance && UIMgrTutorial.sInstance.isON)
        {
            SoundManager.sInstance.ChangeState(SoundManager.STATE.TUTORIAL, true);
        }
        else
        {
            SoundManager.sInstance.ChangeState(SoundManager.STATE.NORMAL, true);
        }

        if (UIMgrEmpire.Instance != null)
        {
            btnWorldmap.SetActive(false);
            btnKingdom.SetActive(true);
            panelBackground = UIMgrEmpire.Instance.gameObject;

            // lblX and lblY are looked up here and written every frame by Update while
            // UIMgrEmpire.Instance exists, so they must be assigned before that; the lookups here
            // are not null-checked.
            GameObject empire = Common.FindChildObject(panelCommonMenu, "panelEmpire");
            GameObject panelLocation = Common.FindChildObject(empire, "panelLocation");
            lblX = Common.FindChildObject(panelLocation, "lblX").GetComponent<UILabel>();
            lblY = Common.FindChildObject(panelLocation, "lblY").GetComponent<UILabel>();
            empire.SetActive(true);
        }

        RefreshCommonMenu();
    }

    /// <summary>
    /// Enables the UIGrid of detailInfo when taskOpened is set, otherwise that of gridTask, on
    /// every frame.
    /// </summary>
    private void LateUpdate()
    {
        if (taskOpened)
            detailInfo.GetComponent<UIGrid>().enabled = true;
        else
            gridTask.GetComponent<UIGrid>().enabled = true;

        // The chat list arrow is set once, -1 without an alliance and 1 with one; mbInit_chatpos
        // keeps it from running again.
        if (false == this.mbInit_chatpos)
        {
            if (null == GameData.sGameData.mMyAllianceInfo)
            {
                UIMgrMenu.Instance.centerChatList.Arrow(-1);
            }
            else
            {
                UIMgrMenu.Instance.centerChatList.Arrow(1);
            }

            this.mbInit_chatpos = true;
        }

        // Both closing flags are cleared at the end of each frame, so a flag set during a frame
        // lasts only until this LateUpdate runs.
        mPopupClosing = false;
        mPanelClosing = false;
    }

    private void Update()
    {
        // Socket.io 끊겨서 ping 에러로 리로드 했을 경우
        if (mReconnectSocketIO)
        {
            // The flag is cleared before the popup is notified, so OnFinishNetworkConnect is
            // called once per reconnect.
            mReconnectSocketIO = false;

            if (KOSStart.sInstance.goLoadingPopUp != null)
            {
                KOSStart.sInstance.goLoadingPopUp.GetComponent<UIPopUpReconnect>().OnFinishNetworkConnect();
            }
        }

        //Empire Map
        if (UIMgrEmpire.Instance != null)
        {
            // While on the empire map the coordinate labels are rewritten every frame from the
            // current tile.
            int x = 0;
            int y = 0;
            UIMgrEmpire.Instance.GetCurrentTile(out x, out y);
            lblX.text = x.ToString();
            lblY.text = y.ToString();
        }

        if (centerChatList != null && centerChatList.centeredObject != null)
        {
            // The indicator sits at x 50 when the alliance chat page is centered and at 0 for any
            // other page; lblNoAlliance is only updated while that page is centered.
            if (centerChatList.centeredObject == panelAllianceChatLog)
            {
                iconIndicator.transform.localPosition = new Vector3(50f, 0f);
                if (null == GameData.sGameData.mMyAllianceInfo) lblNoAlliance.SetActive(true);
                else lblNoAlliance.SetActive(false);
            }
            else
            {
                iconIndicator.transform.localPosition = new Vector3(0f, 0f);
            }
        }

        RefreshNumNewAlliance();

        // Tasks are refreshed every frame unless the top menu reports KINGDOM_TYPE or noTask is
        // set.
        if(Common.EMPIRE_TYPE.KINGDOM_TYPE != UIMgrTopMenu.Instance.GetTopType() && noTask == false)
            RefreshTasks();
    }

    /// <summary>
    /// Same badge rule as rewards: zero hides, over 99 shows "99+", otherwise the number; nothing
    /// happens when panelNewAlliance is null.
    /// </summary>
    public void RefreshNumNewAlliance()
    {
        if (panelNewAlliance != null)
        {
            if (GameData.sGameData.GetNumNewAlliance() == 0)
            {
                panelNewAlliance.SetActive(false);
            }
            else
            {
                panelNewAlliance.SetActive(true);
                if (GameData.sGameData.GetNumNewAlliance() > 99)
                {
                    lblNewAlliance.text = "99+";
                }
                else
                {
                    lblNewAlliance.text = GameData.sGameData.GetNumNewAlliance().ToString();
                }
            }
        }
    }

    /// <summary>
    /// At zero or below only the badge is redrawn and the count is left as is, so it is never
    /// lowered from there; otherwise it drops by one and RefreshNumSupport is called instead.
    /// </summary>
    public void RemoveAllianceInviteRequest()
    {
        if(GameData.sGameData.NumAllianceInvite <= 0)
        {
            RefreshNumNewAlliance();
            return;
        }

        GameData.sGameData.NumAllianceInvite -= 1;

        RefreshNumSupport();
    }

    #region Refresh

    /// <summary>
    /// Walks every march in mMarchList, updates its estimated tile, then sets the enemy, friendly,
    /// alliance support and own rally point flags that drive btnUnderAttack and ShowBurning.
    /// ResetAllianceDefense runs before the loop, which calls SetAllianceDefense for rally marches
    /// before IsAllianceDefense is read.
    /// </summary>
    private void UpdateMarchList()
    {
        bool enemyMarch, friendlyMarch;
        bool allianceSupport = false;
        bool myRallyPoint = false;
        enemyMarch = friendlyMarch = false;

        Dictionary<long, CommonData.MarchInfo> localMarchList = Instance.mMarchList;
        List<CommonData.MarchInfo> localMyMarchList = Instance.mMyMarchList;

        ResetAllianceDefense();

        using (var pair = localMarchList.GetEnumerator())
            while (pair.MoveNext())
            {
                CommonData.MarchInfo marchInfo = pair.Current.Value;

                // 로그인 시점이 지나도 로컬 위치 정보가 업데이트 되지 않는 현상 발견 => 강제로 로컬 부대들 위치 갱신
                if(marchInfo.mMarchState != Common.MARCH_STATE.WORK)
                {
                    // Linear interpolation from (mX1,mY1) toward (mX2,mY2) by elapsed time,
                    // floored. Example: (10,20) to (20,40) over 100 with 30 elapsed gives 0.3, so
                    // x 13 and y 26; a negative offset floors down, e.g. -2.5 gives -3. A total
                    // time of zero or less leaves the start tile, and the fraction is used as is,
                    // with no limit to 0..1.
                    int dist_X = marchInfo.mX2 - marchInfo.mX1;
                    int dist_Y = marchInfo.mY2 - marchInfo.mY1;
                    long total_time = marchInfo.mMyMarchFinishTime - marchInfo.mMyMarchStartTime;
                    long current_time = GameData.sGameData.GetDBTimestamp() - marchInfo.mMyMarchStartTime;

                    int marchX = marchInfo.mX1;
                    int marchY = marchInfo.mY1;

                    if (total_time > 0)
                    {
                        marchX = Mathf.FloorToInt(dist_X * ((float)current_time / (float)total_time)) + marchInfo.mX1;
                        marchY = Mathf.FloorToInt(dist_Y * ((float)current_time / (float)total_time)) + marchInfo.mY1;
                    }

                    marchInfo.mMyMarchLocX = marchX;
                    marchInfo.mMyMarchLocY = marchY;

                    // 강제 선언 끝
                }
                else
                {
                    // Working marches are placed on their destination tile.
                    marchInfo.mMyMarchLocX = marchInfo.mX2;
                    marchInfo.mMyMarchLocY = marchInfo.mY2;
                }

                // Positions are updated for every march first; only after that are the player's
                // own marches skipped for the alert flags.
                if (marchInfo.mKingdomID == GameData.sGameData.GetMyKingdomID())
                    continue;

                // Foreign attacks count only when their target kingdom is the player's.
                if (Common.MARCH_TYPE.MARCH_TYPE_ATTACK == marchInfo.mMarchType &&
                    Common.MARCH_STATE.MARCH_TO_TARGET == marchInfo.mMarchState)
                {
                    if (marchInfo.mToKingdomID != GameData.sGameData.GetMyKingdomID())
                        continue;

                    enemyMarch = true;
                }
                else if (Common.MARCH_TYPE.MARCH_TYPE_COLLECT == marchInfo.mMarchType &&
                    Common.MARCH_STATE.MARCH_TO_TARGET == marchInfo.mMarchState)
                {
                    // A foreign collect march counts only with the WT_6 booster and when one of
                    // the player's marches heads to or works at the same mToKingdomID. A march
                    // from the same positive alliance ID sets allianceSupport; any other,
                    // including alliance ID 0, sets enemyMarch.
                    if (0 == GameData.sGameData.GetBooster(Common.ABILITY_CODE.WT_6))
                        continue;

                    bool isMyAttacking = false;
                    for (int i = 0; i < localMyMarchList.Count; i += 1)
                    {
                        CommonData.MarchInfo myMarch = localMyMarchList[i];

                        if (myMarch.mToKingdomID == marchInfo.mToKingdomID)
                            if (Common.MARCH_STATE.WORK == myMarch.mMarchState || Common.MARCH_STATE.MARCH_TO_TARGET == myMarch.mMarchState)
                            {
                                isMyAttacking = true;
                                break;
                            }
                    }

                    if (!isMyAttacking)
                        continue;

                    if (0 < marchInfo.mAllianceID && marchInfo.mAllianceID == GameData.sGameData.GetMyAllianceID())
                        allianceSupport = true;
                    else
                        enemyMarch = true;
                }
                else if (Common.MARCH_TYPE.MARCH_TYPE_RALLY == marchInfo.mMarchType &&
                    Common.MARCH_STATE.MARCH_TO_TARGET == marchInfo.mMarchState)
                {
                    if (marchInfo.mToKingdomID != GameData.sGameData.GetMyKingdomID())
                        continue;

                    enemyMarch = true;
                }
                else if (Common.MARCH_TYPE.MARCH_TYPE_RESOURCE_SUPPORT == marchInfo.mMarchType &&
                    Common.MARCH_STATE.MARCH_TO_TARGET == marchInfo.mMarchState)
                {

                    if (marchInfo.mToKingdomID != GameData.sGameData.GetMyKingdomID())
                        continue;

                    friendlyMarch = true;
                }
                else if (Common.MARCH_TYPE.MARCH_TYPE_TROOPS_SUPPORT == marchInfo.mMarchType &&
                    Common.MARCH_STATE.MARCH_TO_TARGET == marchInfo.mMarchState)
                {

                    if (marchInfo.mToKingdomID != GameData.sGameData.GetMyKingdomID())
                        continue;

                    friendlyMarch = true;
                }
                else if (Common.MARCH_TYPE.MARCH_TYPE_SCOUT == marchInfo.mMarchType &&
                    Common.MARCH_STATE.MARCH_TO_TARGET == marchInfo.mMarchState)
                {
                    if (marchInfo.mToKingdomID != GameData.sGameData.GetMyKingdomID())
                        continue;

                    // Scouts marked isHideScout do not raise enemyMarch.
                    if (false == marchInfo.isHideScout)
                    {
                        enemyMarch = true;
                    }
                }

                // Reached by foreign rally marches in any state, except those marching to a
                // kingdom other than the player's, which continue earlier.
                if (Common.MARCH_TYPE.MARCH_TYPE_RALLY == marchInfo.mMarchType)
                {
                    SetAllianceDefense(marchInfo);
                }

                // Set when a foreign rally from the player's alliance is gathering and its tile
                // owner name equals the player's kingdom name.
                if (Common.MARCH_TYPE.MARCH_TYPE_RALLY == marchInfo.mMarchType &&
                    Common.MARCH_STATE.MARCH_TO_RALLY == marchInfo.mMarchState &&
                    marchInfo.mAllianceID == GameData.sGameData.GetMyAllianceID() &&
                    marchInfo.toTileOwnerName == GameData.sGameData.GetMyKingdomName())
                {
                    myRallyPoint = true;
                }
            }

        // Without WT_2 no burning is shown and btnUnderAttack depends on WT_1. With WT_2 the order
        // is alliance defense, then enemy (same arguments), then friendly march or rally point,
        // then alliance support, else off, and btnUnderAttack follows enemyMarch alone.
        if (GameData.sGameData.GetBooster(Common.ABILITY_CODE.WT_2) == 0)
        {
            ShowBurning(false, 1f, 0f, 0f);
            if (GameData.sGameData.GetBooster(Common.ABILITY_CODE.WT_1) == 0)
                btnUnderAttack.SetActive(false);
            else
                btnUnderAttack.SetActive(enemyMarch);
        }
        else
        {
            if (IsAllianceDefense())
            {
                ShowBurning(true, 1f, 0f, 0f);
            }
            else if (enemyMarch)
            {
                ShowBurning(enemyMarch, 1f, 0f, 0f);
            }
            else if (friendlyMarch || myRallyPoint)
            {
                ShowBurning(true, 0.89f, 1f, 0.11f);
            }
            else if (allianceSupport)
            {
                ShowBurning(allianceSupport, 1f, 1f, 0.11f);
            }
            else
            {
                ShowBurning(false, 1f, 0f, 0f);
            }
            btnUnderAttack.SetActive(enemyMarch);
        }
    }

    /// <summary>
    /// Waits one second before the first pass; march positions and flags are updated before the
    /// menu is redrawn from them. The loop has no exit of its own and runs until the coroutine is
    /// stopped.
    /// </summary>
    private IEnumerator Refresh()
    {
        while (true)
        {
            yield return new WaitForSeconds(1f);

            UpdateMarchList();

            RefreshCommonMenu();

            GameData.sGameData.RefreshAccumulateConsume();

            RefreshResource();
        }
    }

    /// <summary>
    /// The first ping is sent at once, then every ten seconds; mStopPing is checked only after each
    /// wait.
    /// </summary>
    private IEnumerator RefreshPing()
    {
        while (!mStopPing)
        {
            DoPing();

            yield return new WaitForSeconds(10);
        }
    }

    // Refresh Ping
    void DoPing()
    {
        JSONObject2 data = new JSONObject2();
        data.SetField("uid", GameData.sGameData.GetMyUID().ToString());
        // The reply callback returns while the socket is still connected and calls Connect
        // otherwise.
        Network.sNetwork.mSocket.Emit("Ping", data, (JSONObject2 reply) =>
        {
            if (Network.sNetwork.mSocket.IsConnected)
                return;
            Debug.Log("Connection lost");
            Network.sNetwork.mSocket.Connect();
        });
    }
    #endregion

    public void SetItemIconCode(int itemCode)
    {
        mItemIconCode = itemCode;
    }

    public int GetItemIconCode()
    {
        return mItemIconCode;
    }

    #region button event handler

    public void OnClickPower()
    {
        Debug.Log("Power Button Clicked ");
        OpenPanel(Common.UI_ID.PROFILE);
    }

    public void OnClickShogun()
    {
        OpenPanel(Common.UI_ID.SHOGUN);
    }

    public void OnClickArmory()
    {
        Debug.Log("Armory Button Clicked ");
        ClosePanel();
        Instance.ShowPanelArmory(110, Common.BUILDING_CODE.ARMORY);
    }

    public void OnClickGold()
    {
        Debug.Log("Gold Button Clicked ");

        Purchaser.Instance.NoTransaction();

        AddPopUp(Common.UI_ID.GOLDSHOP, string.Empty, string.Empty, null, null);
    }

    /// <summary>
    /// The resource shop handlers differ only in the second OpenPanel argument: 1 for meal through
    /// 6 for silver, in the order below.
    /// </summary>
    public void OnClickMeal()
    {
        Debug.Log("Meal Button Clicked ");
        OpenPanel(Common.UI_ID.RESOURCESHOP, 1);
    }

    public void OnClickWater()
    {
        Debug.Log("Water Button Clicked ");
        OpenPanel(Common.UI_ID.RESOURCESHOP, 2);
    }

    public void OnClickWood()
    {
        Debug.Log("Wood Button Clicked ");
        OpenPanel(Common.UI_ID.RESOURCESHOP, 3);
    }

    public void OnClickStone()
    {
        Debug.Log("Stone Button Clicked ");
        OpenPanel(Common.UI_ID.RESOURCESHOP, 4);
    }

    public void OnClickIron()
    {
        Debug.Log("Iron Button Clicked ");
        OpenPanel(Common.UI_ID.RESOURCESHOP, 5);
    }

    public void OnClickSilver()
    {
        Debug.Log("Silver Button Clicked ");
        OpenPanel(Common.UI_ID.RESOURCESHOP, 6);
    }

    public void OnClickVIP()
    {
        Debug.Log("VIP Button Clicked ");
        OpenPanel(Common.UI_ID.VIP);
    }

    public void OnClickMail()
    {
        OpenPanel(Common.UI_ID.MAIL);
    }

    public void OnClicSetting()
    {
        OpenPanel(Common.UI_ID.SETTING);
    }

    public void OnClickCollection()
    {
        OpenPanel(Common.UI_ID.COLLECTION);
    }

    public void OnClickAlliance()
    {
        OpenPanel(Common.UI_ID.ALLIANCE);
    }

	public void OnClickQuest()
	{
		OpenPanel(Common.UI_ID.QUEST);
	}

    /// <summary>
    /// Ignored until mInit and mEnable are set, and with a panel open it only closes all panels.
    /// Otherwise it resets both mTargetCenter entries to -1, stops resource effects, clears caches
    /// and runs a collection before the scene changes.
    /// </summary>
    public void OnClickEmpireMap()
    {
        if (false == mInit)
            return;

        if (false == mEnable)
            return;

        if (mPanel)
        {
            CloseAllPanel();
            return;
        }

        GameData.sGameData.mTargetCenter[0] = -1;
        GameData.sGameData.mTargetCenter[1] = -1;

        Debug.Log("WorldMap Button Clicked ");

        ResEffectStop();
        ResourcesCache.Clear();
        Resources.UnloadUnusedAssets();
        System.GC.Collect();

        // From the kingdom: mCurrentScene is set first, then the empirefield scene loads at once
        // if the tile map is already built, or after createEmpireFieldMap builds it behind the
        // indicator. From the empire: leave.empire is emitted before the kingdom scene loads.
        if (UIMgrKingdom.Instance != null)
        {
            mCurrentScene = CURRENT_SCENE.EMPIRE;


            Action loadEmpireField = () =>
            {
                UnityEngine.SceneManagement.SceneManager.LoadScene("empirefield");

                btnWorldmap.SetActive(false);
                btnKingdom.SetActive(true);
            };

            if (null != MgrTilemap.Instance && MgrTilemap.Instance.IsCreated)
            {
                loadEmpireField();
                return;
            }

            UIMgrIndicator.Instance.IndicatorStart();
            StartCoroutine(createEmpireFieldMap(() =>
            {
                loadEmpireField();
            }));
        }
        else
        {
            mCurrentScene = CURRENT_SCENE.KINGDOM;
            Network.sNetwork.mSocket.Emit("leave.empire");

            UnityEngine.SceneManagement.SceneManager.LoadScene("kingdom");
            ClosePanel();

            btnWorldmap.SetActive(true);
            btnKingdom.SetActive(false);
        }
    }

    //callback을 실행 하기 전에 결과 texture를 이미 만들기 때문에 리소스 용량이 높지 않으면 프리징 체감됨.
    private IEnumerator createEmpireFieldMap(System.Action callback)
    {
        float check_time = 0f;
        if (null == MgrTilemap.Instance)
        {
            check_time = Time.realtimeSinceStartup;
            var ao = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync("empirefield_map", UnityEngine.SceneManagement.LoadSceneMode.Additive);
            while(false == ao.isDone)
            {
                ++_counter;
                yield return null;
            }
            check_time = Time.realtimeSinceStartup - check_time;

            Debug.LogWarning("check time1 : " + check_time.ToString("0.00000"));
        }
        else if(MgrTilemap.Instance.IsCreated)
        {
            callback();
            yield break;
        }

        yield return StartCoroutine(MgrTilemap.Instance.CreateTileMapNew());
        callback();
    }

    /// <summary>
    /// Deletes the three stored login keys and saves PlayerPrefs, and clears the site code, uid and
    /// password in GameData before Logout runs.
    /// </summary>
    public void OnClickLogout()
    {
        Debug.Log("Logout Button Clicked ");

        // logout 할때 PlayerPreferences에 siteCode, uid, password 값을 날립니다.
        #region [PlayerPrefs]
        PlayerPrefs.DeleteKey("kos_cbt_site_code_1");
        PlayerPrefs.DeleteKey("kos_cbt_site_uid_1");
        PlayerPrefs.DeleteKey("kos_cbt_site_passwd_1");
        PlayerPrefs.Save();
        #endregion [PlayerPrefs]

        GameData.sGameData.siteCode = Common.SITE_CODE.NONE;
        GameData.sGameData.siteUID = string.Empty;
        GameData.sGameData.passwd = string.Empty;

        Logout();
    }

    /// <summary>
    /// During the tutorial the cloned task item's button is disabled first. taskOpened is set
    /// before ResetTasks on open and cleared after ClearTasks on close; LateUpdate uses it to pick
    /// the grid.
    /// </summary>
    public void OnClickTask()
    {
        if (UIMgrTutorialStep.inst)
        {
            Transform task = Common.FindTransform(UIMgrTutorialStep.inst.transform, new string[] { "itemTask(Clone)" });
            if (task != null)
            {
                UIButton button = task.GetComponent<UIButton>();
                if (button != null)
                    button.isEnabled = false;
            }
        }

        if (taskOpened)
        {
            ClearTasks();
            taskOpened = false;
        }
        else
        {
            taskOpened = true;
            ResetTasks();
        }
    }

    /// <summary>
    /// currentFieldTile entries 7, 1 and 2 are the empire code, x and y also sent by
    /// OnClickConfirmEditFavorite, and entry 5 is the tile name. The input is emptied and the name
    /// set as its default text.
    /// </summary>
    public void OnClickAddFavorite()
    {
        panelEditFavorite.SetActive(true);
        PopUpManager.AddCustomPopUp(panelEditFavorite, false);

        GameObject bg = Common.FindChildObject(panelEditFavorite, "sprFrame");

        UILabel title = Common.FindChildObject(bg, "banner", "lblTitle").GetComponent<UILabel>();
        title.text = Localization.Get("315") + " " + Common.ConvertLocation(GameData.sGameData.currentFieldTile[7].Int, GameData.sGameData.currentFieldTile[1].Int, GameData.sGameData.currentFieldTile[2].Int);

        UILabel displayName = Common.FindChildObject(Common.FindChildObject(bg, "Name"), "Label").GetComponent<UILabel>();
        displayName.text = GameData.sGameData.currentFieldTile[5].Str;

        UIInput defaultName = Common.FindChildObject(bg, "Name").GetComponent<UIInput>();
        defaultName.value = string.Empty;
        defaultName.defaultText = GameData.sGameData.currentFieldTile[5].Str;

    }

    /// <summary>
    /// Same popup as OnClickAddFavorite, but "?????" replaces the tile name in both the label and
    /// the default text.
    /// </summary>
    public void OnClickAddFavoriteHideName()
    {
        panelEditFavorite.SetActive(true);
        PopUpManager.AddCustomPopUp(panelEditFavorite, false);

        GameObject bg = Common.FindChildObject(panelEditFavorite, "sprFrame");

        UILabel title = Common.FindChildObject(bg, "banner", "lblTitle").GetComponent<UILabel>();
        title.text = Localization.Get("315") + " " + Common.ConvertLocation(GameData.sGameData.currentFieldTile[7].Int, GameData.sGameData.currentFieldTile[1].Int, GameData.sGameData.currentFieldTile[2].Int);

        UILabel displayName = Common.FindChildObject(Common.FindChildObject(bg, "Name"), "Label").GetComponent<UILabel>();
		displayName.text = "?????";

        UIInput defaultName = Common.FindChildObject(bg, "Name").GetComponent<UIInput>();
        defaultName.value = string.Empty;
		defaultName.defaultText = "?????";
    }

    /// <summary>
    /// The two checkboxes exclude each other; OnClickConfirmEditFavorite reads which check is
    /// active.
    /// </summary>
    public void OnClickFavoriteCheckBox()
    {
        GameObject goCheckFavorite = Common.FindChildObject(panelEditFavorite, "sprFrame", "Container", "btnFavorite", "check");
        GameObject goCheckTarget = Common.FindChildObject(panelEditFavorite, "sprFrame", "Container", "btnTarget", "check");
        goCheckFavorite.SetActive(true);
        goCheckTarget.SetActive(false);
    }

    public void OnClickTargetCheckBox()
    {
        GameObject goCheckFavorite = Common.FindChildObject(panelEditFavorite, "sprFrame", "Container", "btnFavorite", "check");
        GameObject goCheckTarget = Common.FindChildObject(panelEditFavorite, "sprFrame", "Container", "btnTarget", "check");
        goCheckFavorite.SetActive(false);
        goCheckTarget.SetActive(true);
    }

    /// <summary>
    /// The name sent is whatever the input's visible label shows at confirm time.
    /// </summary>
    public void OnClickConfirmEditFavorite()
    {
        GameObject bg = Common.FindChildObject(panelEditFavorite, "sprFrame");
        UILabel displayName = Common.FindChildObject(bg, "Name", "Label").GetComponent<UILabel>();

        GameObject goCheckFavorite = Common.FindChildObject(panelEditFavorite, "sprFrame", "Container", "btnFavorite", "check");
        GameObject goCheckTarget = Common.FindChildObject(panelEditFavorite, "sprFrame", "Container", "btnTarget", "check");

        int type = 0;
        // DEFAULT only when the favorite check is active; any other case, including neither
        // active, sends MARCH. The label is always DEFAULT.
        if (goCheckFavorite.activeSelf)
            type = (int)Bookmark.TYPE.DEFAULT;
        else
            type = (int)Bookmark.TYPE.MARCH;


        JSONObject param = new JSONObject();
        param.Add("empireCode", GameData.sGameData.currentFieldTile[7].Int);
        param.Add("x", GameData.sGameData.currentFieldTile[1].Int);
        param.Add("y", GameData.sGameData.currentFieldTile[2].Int);
        param.Add("name", displayName.text);
        param.Add("label", (int)Bookmark.LABEL.DEFAULT);
        param.Add("type", type);
        Network.sNetwork.Send("editBookmark", param, CallbackEditBookmark);
    }

    public void OnClickMyKingdom()
    {
        UIMgrEmpire.Instance.CenterMyTile();
    }

    public void OnClickFavorite()
    {
        OpenPanel(Common.UI_ID.FAVORITE);
    }

    /// <summary>
    /// Prefills the search popup with the player's empire code and current tile; lblX and lblY here
    /// are locals that shadow the fields set in InitEmpire.
    /// </summary>
    public void OnClickSearch()
    {
        GameObject bg = Common.FindChildObject(panelEmpireSearch, "sprFrame");
        UILabel lblEmpire = Common.FindTransform(bg.transform, "lblE").gameObject.GetComponent<UILabel>();
        lblEmpire.text = GameData.sGameData.mMyEmpireCode.ToString();

        int x = 0;
        int y = 0;
        UIMgrEmpire.Instance.GetCurrentTile(out x, out y);
        UIInput lblX = Common.FindTransform(bg.transform, "lblX").gameObject.GetComponent<UIInput>();
        lblX.value = x.ToString();
        UIInput lblY = Common.FindTransform(bg.transform, "lblY").gameObject.GetComponent<UIInput>();
        lblY.value = y.ToString();

        panelEmpireSearch.SetActive(true);
        PopUpManager.AddCustomPopUp(panelEmpireSearch, false);
    }

    public void OnClickBooster()
    {
    }

    public void OnClickMarch()
    {
        this.OpenPanel(Common.UI_ID.PANEL_MARCH);
    }

    /// <summary>
    /// Opens the alliance panel with argument 1, where OnClickAlliance passes none.
    /// </summary>
    public void OnClickAllianceSupport()
    {
        this.OpenPanel(Common.UI_ID.ALLIANCE, 1);
    }
    #endregion
}

namespace KingdomOfSpace.Social { }
