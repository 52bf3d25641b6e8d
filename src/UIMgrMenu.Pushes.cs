using UnityEngine;
using Boomlagoon.JSON;
using SocketIO;

public partial class UIMgrMenu : MonoBehaviour
{
	#region Marches

	/// <summary>
	/// A march row: [marchID, kingdomID, toKingdomID, allianceID, workerCode, type, state,
	/// empireCode, x1, y1, x2, y2, startTime, finishTime, numTroops, isHideScout, toTileOwnerName,
	/// then, where the server sends them, tileType, shogunCode, name, speed, troops [[code, count], ...]].
	/// </summary>
	private static CommonData.MarchInfo ReadMarch(JSONArray a)
	{
		CommonData.MarchInfo m = new CommonData.MarchInfo();
		m.mMarchID = a[0].Long;
		m.mKingdomID = a[1].Long;
		m.mToKingdomID = a[2].Long;
		m.mAllianceID = a[3].Long;
		m.mWorkerCode = a[4].Int;
		m.mMarchType = (Common.MARCH_TYPE)a[5].Int;
		m.mMarchState = (Common.MARCH_STATE)a[6].Int;
		m.mEmpireCode = m.mMyMarchLocE = a[7].Int;
		m.mX1 = m.mMyMarchLocX = a[8].Int;
		m.mY1 = m.mMyMarchLocY = a[9].Int;
		m.mX2 = a[10].Int;
		m.mY2 = a[11].Int;
		m.mMyMarchStartTime = a[12].Long;
		m.mMyMarchFinishTime = a[13].Long;
		m.mMyMarchNumTroops = a[14].Long;
		m.isHideScout = a[15].Boolean;
		m.toTileOwnerName = a[16].Str;
		if (a.Length > 21)
		{
			m.mTileType = (Common.TILE_TYPE)a[17].Int;
			m.mShogunCode = a[18].Int;
			m.mName = a[19].Str;
			m.mSpeed = (float)a[20].Number;
			m.mTroops = new JSONObject2(a[21].ToString());
		}
		if (a.Length > 22)
			m.mALName = a[22].Str;
		return m;
	}

	/// <summary>
	/// Every march seen goes in mMarchList by id; my own also in mMyMarchList, replacing the old row.
	/// </summary>
	private void AddMarch(CommonData.MarchInfo march)
	{
		mMarchList[march.mMarchID] = march;
		if (march.mKingdomID != GameData.sGameData.GetMyKingdomID())
			return;
		int i = mMyMarchList.FindIndex(m => m.mMarchID == march.mMarchID);
		if (i < 0)
			mMyMarchList.Add(march);
		else
			mMyMarchList[i] = march;
	}

	private void RemoveMarch(long marchID)
	{
		mMarchList.Remove(marchID);
		mMyMarchList.RemoveAll(m => m.mMarchID == marchID);
	}

	public void ReceiveMarchList(JSONArray marches)
	{
		mMarchList.Clear();
		mMyMarchList.Clear();
		foreach (JSONValue row in marches)
			AddMarch(ReadMarch(row.Array));
	}

	/// <summary>
	/// A march by id, null when it is not known.
	/// </summary>
	public CommonData.MarchInfo GetMarchInfo(long marchID)
	{
		CommonData.MarchInfo march;
		return mMarchList.TryGetValue(marchID, out march) ? march : null;
	}

	public int GetNumMarch()
	{
		return mMyMarchList.Count;
	}

	public long GetMarchID(int index)
	{
		return mMyMarchList[index].mMarchID;
	}

	public bool IsExistMyMarch()
	{
		return mMyMarchList.Count > 0;
	}

	/// <summary>
	/// Foreign rallies (UpdateMarchList) threaten my alliance when they come from another alliance.
	/// </summary>
	public void ResetAllianceDefense()
	{
		allianceDefenseData.Clear();
	}

	public void SetAllianceDefense(CommonData.MarchInfo march)
	{
		long myAlliance = GameData.sGameData.GetMyAllianceID();
		if (myAlliance == 0 || march.mAllianceID == myAlliance || march.mMarchState == Common.MARCH_STATE.FINISH)
			return;

		allianceDefenseData.Add(new AllianceDefenseDataClass());
	}

	public bool IsAllianceDefense()
	{
		return allianceDefenseData.Count > 0;
	}

	/// <summary>
	/// The burning edge of the screen, tinted (r, g, b).
	/// </summary>
	public void ShowBurning(bool on, float r, float g, float b)
	{
		goBurning.SetActive(on);
		UIWidget widget = goBurning.GetComponent<UIWidget>();
		if (widget != null)
			widget.color = new Color(r, g, b);
	}

	#endregion

	#region Small helpers

	/// <summary>
	/// The help requests of my alliance's members (kingdomData[17]) on the support badge.
	/// </summary>
	public void RefreshNumSupport()
	{
		int num = GameData.sGameData.kingdomData[17].Array.Length;
		panelNewSupport.SetActive(num > 0);
		lblNewSupport.text = (num > 99) ? "99+" : num.ToString();
	}

	/// <summary>
	/// Notices are looked for once a session, not during the tutorial. The server's notices (if any)
	/// open the notice popup.
	/// </summary>
	public bool needsCheckNotices()
	{
		return !mCheckedNoticeOnce && !(UIMgrTutorial.sInstance && UIMgrTutorial.sInstance.isON);
	}

	public void CheckNotices()
	{
		mCheckedNoticeOnce = true;
		Network.sNetwork.SendQuiet("getNotice", new JSONObject(), (JSONArray json) => {
			if (json[0].Int == 0 && json[1].Array.Length > 0)
				AddPopUp(Common.UI_ID.POPUP_NOTICE, string.Empty, string.Empty, json[1].Array);
		});
	}

	/// <summary>
	/// The HUD refresh and the ping stop at once: the menu goes only at the end of the frame, with the session's data already gone.
	/// </summary>
	public void Logout()
	{
		StopAllCoroutines();
		Common.GotoTitleScene(null);
	}

	/// <summary>
	/// Stops the resource-gain effect before a scene switch.
	/// </summary>
	public void ResEffectStop()
	{
		if (resCor != null)
			StopCoroutine(resCor);
		resCor = null;
		if (resShow != null)
			resShow.SetActive(false);
	}

	public void requestPopupLevelup(string text, GameObject parent, PopUpManager.Callback cb)
	{
		_lvupPopupManager.Request(text, parent, cb);
	}

	/// <summary>
	/// Finishes the card's job for free (within the free time); the job leaves the bar on success.
	/// </summary>
	public void OnClickFreeTask(GameObject go)
	{
		int workerCode = go.GetComponent<ShougunCard>().shogunCode;
		JSONObject param = new JSONObject();
		param.Add("workerCode", (double)workerCode);
		Network.sNetwork.Send("freeFinishTask", param, (json) => {
			if (json[0].Int == 0)
				RemoveJob(workerCode);
		});
	}

	/// <summary>
	/// Speed-up items for the card's job.
	/// </summary>
	public void OnClickAccelTask(GameObject go)
	{
		AddPopUp(Common.UI_ID.ITEM_FOR_USE, 10.ToString(), go.GetComponent<ShougunCard>().shogunCode.ToString(), null, null);
	}

	public void ShowNoGold()
	{
		AddConfirmPopUp(Localization.Get("285"), Localization.Get("1699"), CallbackConfirmGoToGoldShop, null, Localization.Get("374"), string.Empty);
	}

	public void CallbackConfirmGoToGoldShop(JSONArray data)
	{
		OnClickGold();
	}

	private void RemoveJob(int workerCode)
	{
		KingdomManager.sInstance.mJobList.RemoveAll(j => j.workerCode == workerCode);
	}

	/// <summary>
	/// rows without the row of that id ([0]), with row added (when not null).
	/// </summary>
	public static JSONArray ReplaceRow(JSONArray rows, long id, JSONArray row)
	{
		JSONArray list = new JSONArray();
		if (rows != null)
		{
			foreach (JSONValue r in rows)
			{
				if (r.Array[0].Long != id)
					list.Add(r);
			}
		}
		if (row != null)
			list.Add(row);
		return list;
	}

	private void SetBuildings(JSONArray rows)
	{
		GameData.sGameData.kingdomData[2] = rows;
		if (UIMgrKingdom.Instance != null)
			UIMgrKingdom.Instance.RefreshBuildings(rows, true);
	}

	private void SetSupports(JSONArray rows)
	{
		GameData.sGameData.kingdomData[17] = rows;
		GameData.sGameData.SetSupportList(rows);
		RefreshNumSupport();
	}

	private static JSONValue Data(SocketIOEvent e)
	{
		return e.data.GetField("data");
	}

	/// <summary>
	/// A notice pushed as ["$$key$$", values...] goes to the alarm banner.
	/// </summary>
	private void Notify(SocketIOEvent e)
	{
		JSONArray a = Data(e).Array;
		JSONArray values = new JSONArray();
		for (int i = 1; i < a.Length; i++)
			values.Add(a[i]);
		ShowAlarm(Common.ConvertLocal(a[0].Str, values));
	}

	/// <summary>
	/// A field object (tile row [tileID, x, y, type, state, name, level, empire]) changed on the map.
	/// </summary>
	private void UpdateFieldObject(SocketIOEvent e)
	{
		if (UIMgrEmpire.Instance != null)
			UIMgrEmpire.Instance.SetFieldObject(Data(e).Array);
	}

	private void RefreshAlliance()
	{
		if (UIMgrAlliance.sInstance != null)
			UIMgrAlliance.sInstance.RequestAllianceInfo();
	}

	#endregion

	#region Pushes: marches and rallies (data: a march row, a list of them, or a march id)

	private void CallbackMarchNew(SocketIOEvent e) { AddMarch(ReadMarch(Data(e).Array)); }
	private void CallbackMarchList(SocketIOEvent e) { ReceiveMarchList(Data(e).Array); }
	private void CallbackMarchUpdate(SocketIOEvent e) { AddMarch(ReadMarch(Data(e).Array)); }
	private void CallbackMarchDelete(SocketIOEvent e) { RemoveMarch(Data(e).Long); }
	private void CallbackRallyNew(SocketIOEvent e) { AddMarch(ReadMarch(Data(e).Array)); }
	private void CallbackRallyFinish(SocketIOEvent e) { RemoveMarch(Data(e).Long); }
	private void CallbackRallyUpdateMarchToRally(SocketIOEvent e) { AddMarch(ReadMarch(Data(e).Array)); }
	private void CallbackRallyUpdateMarchToTarget(SocketIOEvent e) { AddMarch(ReadMarch(Data(e).Array)); }
	private void CallbackRallyUpdateDefense(SocketIOEvent e) { AddMarch(ReadMarch(Data(e).Array)); }

	private void CallbackMarchUnderAttack(SocketIOEvent e)
	{
		AddMarch(ReadMarch(Data(e).Array));
		SoundManager.sInstance.ChangeState(SoundManager.STATE.UNDER_ATTACK);
	}

	#endregion

	#region Pushes: kingdom

	private void CallbackUpdateTraps(SocketIOEvent e) { GameData.sGameData.UpdateTraps(Data(e).Array); }

	// data: the job row [workerCode, ...]
	private void CallbackKingdomCancelJob(SocketIOEvent e) { RemoveJob(Data(e).Array[0].Int); }
	private void CallbackKingdomFinishJob(SocketIOEvent e) { RemoveJob(Data(e).Array[0].Int); }

	/// <summary>
	/// data: the item row [id, code, amount] of its inventory; none left drops the row.
	/// </summary>
	private void CallbackKingdomUpdateItem(SocketIOEvent e)
	{
		JSONArray item = Data(e).Array;
		int inven = (int)Common.GetInvenCode(item[1].Int);
		GameData.sGameData.mMyInventory[inven] = ReplaceRow(GameData.sGameData.mMyInventory[inven], item[0].Long, item[2].Int > 0 ? item : null);
	}

	// data: a building row [positionCode, buildingCode, level]; the whole list (refresh); a position code (destroy)
	private void CallbackKingdomUpdateBuilding(SocketIOEvent e)
	{
		JSONArray row = Data(e).Array;
		SetBuildings(ReplaceRow(GameData.sGameData.kingdomData[2].Array, row[0].Long, row));
	}

	private void CallbackKingdomRefreshBuilding(SocketIOEvent e) { SetBuildings(Data(e).Array); }
	private void CallbackKingdomRefreshBuilding2(SocketIOEvent e) { SetBuildings(Data(e).Array); }
	private void CallbackKingdomDestroyBuilding(SocketIOEvent e) { SetBuildings(ReplaceRow(GameData.sGameData.kingdomData[2].Array, Data(e).Long, null)); }

	// data: [abilityCode, value], or all boosters (ability code -> value)
	private void CallbackKingdomUpdateBooster(SocketIOEvent e)
	{
		JSONArray booster = Data(e).Array;
		GameData.sGameData.boosters.Add(booster[0].Int.ToString(), booster[1]);
	}

	private void CallbackUpdateBoosters(SocketIOEvent e) { GameData.sGameData.boosters = Data(e).Obj; }

	private void CallbackKingdomUpdateBuff(SocketIOEvent e)
	{
		GameData.sGameData.mBuffList = Data(e).Array;
		RefreshBuff();
	}

	// data: my kingdom tile's state
	private void CallbackKingdomUpdateState(SocketIOEvent e) { GameData.sGameData.myFieldTile[4] = Data(e).Int; }

	/// <summary>
	/// data: my kingdom's new tile row; the map follows it.
	/// </summary>
	private void CallbackKingdomMove(SocketIOEvent e)
	{
		GameData.sGameData.myFieldTile = Data(e).Array;
		if (UIMgrEmpire.Instance != null)
		{
			UIMgrEmpire.Instance.SetFieldObject(GameData.sGameData.myFieldTile);
			UIMgrEmpire.Instance.CenterMyTile();
		}
	}

	private void CallbackNotifyResourceSupport(SocketIOEvent e) { Notify(e); }
	private void CallbackNotifyFinishResourceSupport(SocketIOEvent e) { Notify(e); }
	private void CallbackNotifyChatInvite(SocketIOEvent e) { Notify(e); }
	private void CallbackNotifyAcceptChatInvite(SocketIOEvent e) { Notify(e); }

	#endregion

	#region Pushes: empire map

	private void CallbackKingdomNew(SocketIOEvent e) { UpdateFieldObject(e); }
	private void CallbackCampingNew(SocketIOEvent e) { UpdateFieldObject(e); }
	private void CallbackEmpireUpdateFieldObject(SocketIOEvent e) { UpdateFieldObject(e); }
	private void CallbackSanctuaryOccupy(SocketIOEvent e) { UpdateFieldObject(e); }
	private void CallBackTowerFinish(SocketIOEvent e) { UpdateFieldObject(e); }

	// data: the tile id
	private void CallbackEmpireDestroyFieldObject(SocketIOEvent e)
	{
		if (UIMgrEmpire.Instance != null)
			UIMgrEmpire.Instance.RemoveFieldObject(Data(e).Long);
	}

	private void CallbackEmpireEmperor(SocketIOEvent e) { Notify(e); }
	private void CallbackEmpireAppointTitle(SocketIOEvent e) { Notify(e); }

	#endregion

	#region Pushes: player

	/// <summary>
	/// data: [research code, level], kept in the research rows.
	/// </summary>
	private void CallbackResearchUpdate(SocketIOEvent e)
	{
		JSONArray row = Data(e).Array;
		GameData.sGameData.research = ReplaceRow(GameData.sGameData.research, row[0].Long, row);
	}

	// data: the shogun's skill points (hero point)
	private void CallbackShogunUpdateSP(SocketIOEvent e) { GameData.sGameData.shogunInfo[4] = Data(e).Int; }

	// data: [VIP level, VIP exp]
	private void CallbackUserUpdateVIP(SocketIOEvent e)
	{
		JSONArray vip = Data(e).Array;
		GameData.sGameData.kingdomInfo[9] = vip[0];
		GameData.sGameData.kingdomInfo[10] = vip[1];
		RefreshVIP();
	}

	// data: the gift row [id, ...]
	private void CallbackSystemGiftNew(SocketIOEvent e)
	{
		JSONArray gift = Data(e).Array;
		GameData.sGameData.mSystemGift = ReplaceRow(GameData.sGameData.mSystemGift, gift[0].Long, gift);
	}

	/// <summary>
	/// The account logged in elsewhere: this session ends.
	/// </summary>
	private void CallbackDuplicatedLogin(SocketIOEvent e)
	{
		mStopPing = true;
		Logout();
	}

	#endregion

	#region Pushes: alliance and friends

	// data: a help request row [id, ...], or its id when deleted
	private void CallbackAllianceUpdateSupport(SocketIOEvent e) { JSONArray s = Data(e).Array; SetSupports(ReplaceRow(GameData.sGameData.kingdomData[17].Array, s[0].Long, s)); }
	private void CallbackAllianceAddSupport(SocketIOEvent e) { JSONArray s = Data(e).Array; SetSupports(ReplaceRow(GameData.sGameData.kingdomData[17].Array, s[0].Long, s)); }
	private void CallbackAllianceDeleteSupport(SocketIOEvent e) { SetSupports(ReplaceRow(GameData.sGameData.kingdomData[17].Array, Data(e).Long, null)); }

	/// <summary>
	/// I left (or was removed from) my alliance: its chat goes and an open alliance panel closes.
	/// </summary>
	private void CallbackAllianceLeave(SocketIOEvent e)
	{
		GameData.sGameData.mMyAllianceInfo = null;
		clearAllianceChatLog();
		if (UIMgrAlliance.sInstance != null && UIMgrAlliance.sInstance.gameObject.activeSelf)
			CloseAllPanel();
	}

	private void CallbackAllianceInviteRequest(SocketIOEvent e)
	{
		GameData.sGameData.NumAllianceInvite += 1;
		RefreshNumNewAlliance();
	}

	private void CallbackAllianceJoinRequest(SocketIOEvent e) { RefreshAlliance(); }
	private void CallbackAllianceGiftNew(SocketIOEvent e) { RefreshAlliance(); }
	private void CallbackFriendNew(SocketIOEvent e) { Notify(e); }
	private void CallbackFriendOut(SocketIOEvent e) { Notify(e); }

	#endregion
}
