using System.Linq;
using Boomlagoon.JSON;
using UnityEngine;
using Xunit;

/// <summary>
/// The forge (UIMgrForge), opened by a tap on the kingdom's workshop: the craft in progress, the series and equipment
/// lists and a row's craft, the material tab with compose, compose-all and the weekly event material exchange; the event
/// panel and the reward list, opened from the HUD.
/// </summary>
public class EventsForgeTests : GameTest
{
	// Materials [id, code, amount, type, grade]: 9 iron ore of grade 1, 1 of grade 2, 3 event stars (event 7).
	const string MATERIALS = "[[501,60200001,9,1,1],[502,60200001,1,1,2],[503,60200501,3,1,1]]";

	/// <summary>
	/// Enters with a workshop on slot 106, these materials, jobs and VIP level, then taps the workshop.
	/// </summary>
	static void OpenForge(string jobs = "[]", int vip = 3, string materials = MATERIALS)
	{
		JSONArray ek = JSONArray.Parse(EnterKingdomReply);
		ek[1].Array[9] = vip;
		ek[2] = JSONArray.Parse("[[1,40100101,5],[106,40100112,3]]");
		ek[4] = JSONArray.Parse(jobs);
		ek[11] = JSONArray.Parse(materials);
		Enter(ek.ToString());
		Click("UIMgrKingdom.OnClickGround", "ground106");
	}

	static UIMgrForge Forge { get { return UIMgrForge.Instance; } }

	static string Text(GameObject root, string path) { return root.transform.Find(path).GetComponent<UILabel>().text; }

	static void OK() { Click("UIPopUpConfirm.OnClickOK"); }

	/// <summary>
	/// Taps the first cell of the shown tab's inventory grid at that path (a row's cells are named 0-2), or else that
	/// shows that amount.
	/// </summary>
	static void Tap(string cell) { Click("UIMgrForge.OnClickItemInInven", cell); }

	/// <summary>
	/// Series 1, then that part: the craftable equipment of the shogun (level 5) and these materials.
	/// </summary>
	static ControlItemForgeEquipment[] OpenCraftList(string part, string materials = MATERIALS)
	{
		OpenForge(materials: materials);
		Reply("getMyShogunInfo", "[0,[1,5,1200,0,3,10,10,0],[]]");
		Click("UIMgrForge.OnClickMenu1", "btn1");
		Click("UIMgrForge.OnClickEquipmentSeries", "panelEquipmentSeries/panelDetail/Grid/1");
		Click("UIMgrForge.OnClickMenu1_1_2", "panelEquipmentCategory/panelDetail/Grid/" + part);
		return Forge.equipmentScrollGrid.GetComponentsInChildren<ControlItemForgeEquipment>();
	}

	[Fact]
	public void ForgeOpensOnItsMenuWithNoCraftRunning()
	{
		OpenForge();
		Assert.NotNull(Forge);
		Assert.True(Forge.panelMain.activeInHierarchy);
		Assert.True(Forge.panelMid4_1.activeInHierarchy);
		Assert.False(Forge.panelMid4_2.activeSelf);
		Assert.Null(Sent("getCraftEquipment"));
		NoErrors();
	}

	[Fact]
	public void RunningCraftShowsItsProgressAndCancelSendsCancelJob()
	{
		// a craft of 60100008 at level 1: 600 s, 150 s left at login
		OpenForge("[[2000,60100008,0,1,1700000150,600]]");
		Assert.True(Forge.panelMid4_2.activeInHierarchy);
		Assert.Equal("equip_60100008 Lv.1", Text(Forge.panelMid4_2, "progressBar/lblName"));
		Assert.InRange(Forge.panelMid4_2.transform.Find("progressBar").GetComponent<UIProgressBar>().value, 0.75f, 0.8f);
		Click("UIMgrForge.OnClickCancelProduce");
		Reply("cancelJob", "[0]");
		OK();
		Assert.Equal("{\"workerCode\":2000}", Sent("cancelJob"));
		NoErrors();
	}

	[Fact]
	public void FinishedCraftIsCollectedAndShown()
	{
		Reply("getCraftEquipment", "[0,[901,60100008,1,1,1]]");
		OpenForge("[[2000,60100008,0,1,1699999990,600]]");
		Wait(0.5f);
		// asked once; the server ends the job with its push
		Assert.Equal(1, GameServer.Received.Count(r => r.name == "getCraftEquipment"));
		Push("kingdom.finish.job", "{\"data\":[2000,60100008,0,1,1699999990,600]}");
		Wait(0.3f);
		Assert.True(Forge.panelMid4_1.activeInHierarchy);
		Assert.True(Forge.panelCraftResult.activeInHierarchy);
		Assert.Equal("2947", Forge.panelCraftResult.transform.Find("sprFrame/frameSkillInfo/label").GetComponent<UILocalize>().key);
		Assert.Equal("icon_60100008", Forge.panelCraftResult.transform.Find("panelEquipment").GetComponent<PanelEquipment>().icon.spriteName);
		Click("UIMgrForge.OnClickClosePopCraftResult");
		Assert.False(Forge.panelCraftResult.activeSelf);
		NoErrors();
	}

	[Fact]
	public void SeriesThenPartListsTheCraftableEquipment()
	{
		OpenForge();
		Reply("getMyShogunInfo", "[0,[1,5,1200,0,3,10,10,0],[]]");
		Click("UIMgrForge.OnClickMenu1", "btn1");
		Assert.True(Forge.panelEquipmentSeries.activeInHierarchy);
		Assert.Equal("2014", Text(Forge.panelEquipmentSeries, "panelHead/labelTitle"));
		Assert.Equal("series_1", Text(Forge.panelEquipmentSeries, "panelDetail/Grid/1/panel/Label"));
		Assert.False(Forge.panelEquipmentSeries.transform.Find("lblNoCraft").gameObject.activeSelf);

		Click("UIMgrForge.OnClickEquipmentSeries", "panelEquipmentSeries/panelDetail/Grid/1");
		Assert.True(Forge.panelEquipmentCategory.activeInHierarchy);
		Assert.Equal("series_1", Text(Forge.panelEquipmentCategory, "panelHead/labelTitle"));
		Assert.Equal("icon_60100036", Forge.panelEquipmentCategory.transform.Find("panelDetail/Grid/1/Sprite/icon").GetComponent<UISprite>().spriteName);

		Click("UIMgrForge.OnClickMenu1_1_2", "panelEquipmentCategory/panelDetail/Grid/0");
		Assert.NotNull(Sent("getMyShogunInfo"));
		Assert.True(Forge.panelEquipmentCraft.activeInHierarchy);
		ControlItemForgeEquipment[] items = Forge.equipmentScrollGrid.GetComponentsInChildren<ControlItemForgeEquipment>();
		// one row a code of the part (the table has a row a grade); 9 ore of grade 1 and 100 silver pass grade 1 only
		// (shogun level 5; grade 2 needs level 6)
		Assert.Equal(new[] { "equip_60100008", "equip_60100009" }, items.Select(i => i.lblName.text));
		NoErrors();
	}

	[Fact]
	public void CraftWithTheNeedsMetSendsTheRequestAndShowsTheResult()
	{
		OpenCraftList("0");
		Reply("craftEquipment", "[0,true,[],[902,60100009,1,1,1]]");
		// the last row, 60100009 at grade 1: 2 ore of grade 1 and 100 silver
		Click("ControlItemForgeEquipment.OnClickCraft");
		Assert.Equal("{\"equipmentCode\":60100009,\"grade\":1}", Sent("craftEquipment"));
		Assert.True(Forge.panelCraftResult.activeInHierarchy);
		Assert.Equal("icon_60100009", Forge.panelCraftResult.transform.Find("panelEquipment").GetComponent<PanelEquipment>().icon.spriteName);
		NoErrors();
	}

	[Fact]
	public void CraftWithANeedThatComposingMeetsOpensTheComposeDialogOnTheGradeBelow()
	{
		OpenCraftList("0");
		Click("UIMgrForge.OnClickChangeGradeToCreate", "2");
		// 60100009 at grade 2 needs 3 ore of grade 2: 1 owned and 2 composed from the 9 of grade 1
		Click("ControlItemForgeEquipment.OnClickCraft");
		Assert.True(Forge.panelComposeDialog.activeInHierarchy);
		Assert.Equal(501, Forge.mSelectedItem[0].Int);
		Assert.Null(Sent("craftEquipment"));
		NoErrors();
	}

	[Fact]
	public void CraftWithANeedThatOnlySplittingMeetsOpensTheSplitDialogOnTheNearestGradeAbove()
	{
		// no ore of grade 1 or 2, 1 of grade 3: 60100009 at grade 1 needs 2 ore, which splitting gives
		OpenCraftList("0", "[[502,60200001,1,1,3]]");
		Click("ControlItemForgeEquipment.OnClickCraft");
		Assert.True(Forge.panelComposeDialog.activeInHierarchy);
		Assert.Null(Sent("craftEquipment"));
		Click("UIMgrForge.OnClickComposite");
		Assert.Equal("{\"itemID\":502,\"multi\":0}", Sent("disassemblyItem"));
		NoErrors();
	}

	[Fact]
	public void CraftWithANeedThatCannotBeMetShowsItAndSendsNothing()
	{
		ControlItemForgeEquipment item = OpenCraftList("1").Single();
		Click("UIMgrForge.OnClickChangeGradeToCreate", "2");
		// 60100036 at grade 2 needs 4 ore of grade 2: 1 owned, 3 at most with the 9 of grade 1 composed
		Click("ControlItemForgeEquipment.OnClickCraft");
		Assert.Equal("material_60200001 1/4", item.lblNeed.text);
		Assert.False(Forge.panelComposeDialog.activeSelf);
		Assert.Null(Sent("craftEquipment"));
		NoErrors();
	}

	[Fact]
	public void EventCraftListShowsTheWeeklyEventsWithEquipment()
	{
		OpenForge();
		// event craft rows [id, kind, -, compose]: compose[2] event key, [11] end date, [12..16] names, [17] apply type
		Reply("getEventCraftList", "[0,[[1,1,0,[0,0,7,0,0,0,0,0,0,0,0,\"2026-12-31 00:00:00\",\"Star KR\",\"Star JP\",\"Star EN\",\"Star SC\",\"Star TC\",0]],"
			+ "[2,1,0,[0,0,8,0,0,0,0,0,0,0,0,\"2026-12-31 00:00:00\",\"None\",\"None\",\"None\",\"None\",\"None\",0]]]]");
		Click("UIMgrForge.OnClickMenu1", "btn2");
		Assert.Equal("531", Text(Forge.panelEquipmentSeries, "panelHead/labelTitle"));
		Transform grid = Forge.panelEquipmentSeries.transform.Find("panelDetail/Grid");
		Assert.Equal(1, grid.childCount);
		Assert.Equal("7", grid.GetChild(0).name);
		NoErrors();
	}

	[Fact]
	public void MaterialTabMergesRowsAndComposeSendsTheSelectedItem()
	{
		OpenForge();
		Click("UIMgrForge.OnClickMenu1", "btn3");
		Assert.True(Forge.panelMatCompose.activeInHierarchy);
		// grade 2 first, then grade 1; the event star stays on the event tab
		Assert.Equal(2, Forge.mItems.Length);
		Assert.Equal(502, Forge.mItems[0].Array[0].Int);
		PanelEquipment first = Forge.panelMatCompose.transform.Find("grid").GetComponentsInChildren<PanelEquipment>()[0];
		Assert.Equal("icon_60200001", first.icon.spriteName);
		// VIP 3: "compose all" is locked
		Assert.True(Forge.panelMatCompose.transform.Find("bot/panelFoot/btnAllComposite/lock").gameObject.activeSelf);

		Tap("9");
		Assert.True(Forge.panelComposeDialog.activeInHierarchy);
		Assert.Equal(501, Forge.mSelectedItem[0].Int);
		Reply("compositeItem", "[0,[601,60200001,2,1,2]]");
		Click("UIMgrForge.OnClickComposite");
		Assert.Equal("{\"itemID\":501,\"multi\":0}", Sent("compositeItem"));
		Assert.True(Forge.panelCraftResult.activeInHierarchy);
		Assert.Equal("2156", Forge.panelCraftResult.transform.Find("sprFrame/frameSkillInfo/label").GetComponent<UILocalize>().key);
		NoErrors();
	}

	[Fact]
	public void MaterialTabKeepsAndSumsRowsOfEitherType()
	{
		OpenForge(materials: "[[501,60200001,9,1,1],[504,60200001,4,2,1]]");
		Click("UIMgrForge.OnClickMenu1", "btn3");
		Assert.Equal(13, Forge.mItems.Single().Array[2].Int);
		NoErrors();
	}

	[Fact]
	public void SplitAskedForSeveralConfirmsWithTheEstimateFirst()
	{
		OpenForge();
		Click("UIMgrForge.OnClickMenu1", "btn3");
		Tap("panelInvenSlot2(Clone)/0");
		Click("UIMgrForge.OnClickChangeComposeOrDiscompose");
		Click("UIMgrForge.OnClickMultiComposite");
		Assert.Null(Sent("disassemblyItem"));
		Reply("disassemblyItem", "[0,[603,60200001,4,1,1]]");
		OK();
		Assert.Equal("{\"itemID\":502,\"multi\":1}", Sent("disassemblyItem"));
		Assert.Equal("4274", Forge.panelCraftResult.transform.Find("sprFrame/frameSkillInfo/label").GetComponent<UILocalize>().key);
		NoErrors();
	}

	[Fact]
	public void ComposeAllSendsTheTabsInventoryAndAFailureShowsTheError()
	{
		OpenForge(vip: 5);
		Click("UIMgrForge.OnClickMenu1", "btn3");
		Click("UIMgrForge.OnClickAllCompose");
		Reply("compositeAllItems", "[5]");
		OK();
		Assert.Equal("{\"invenCode\":3}", Sent("compositeAllItems"));
		Assert.Equal("3098", Live<UIPopUpInfo>().lblDesc.text);
		NoErrors();
	}

	[Fact]
	public void ComposeAllListsTheGainedItems()
	{
		OpenForge(vip: 5);
		Click("UIMgrForge.OnClickMenu1", "btn3");
		Assert.False(Forge.panelMatCompose.transform.Find("bot/panelFoot/btnAllComposite/lock").gameObject.activeSelf);
		Click("UIMgrForge.OnClickAllCompose");
		Reply("compositeAllItems", "[0,[[601,60200001,2,1,2]]]");
		OK();
		PanelEquipment gained = Live<UIPopUpItemGain>().grid.GetComponentInChildren<PanelEquipment>();
		Assert.Equal("icon_60200001", gained.icon.spriteName);
		Assert.Equal("2", gained.lblValue.text);
		Click("UIPopUpItemGain.OnClose");
		Assert.Null(Live<UIPopUpItemGain>());
		NoErrors();
	}

	[Fact]
	public void EventMaterialIsStoredAndTradedWhenEnoughAreStoredAndAnErrorClosesTheDialog()
	{
		OpenForge();
		Reply("getCurrentWeeklyEvent", "[0,[1,2,7]]");
		Click("UIMgrForge.OnClickMenu1", "btn5");
		Assert.True(Forge.panelEventItem.activeInHierarchy);
		Assert.Equal(503, Forge.mItems[0].Array[0].Int);
		Reply("getWeeklyEventItem", "[3]");
		Tap("3");
		Assert.False(Forge.panelEventDialog.activeSelf);

		// event item row [-, -, code, owned, stored, need, period]
		Reply("getWeeklyEventItem", "[0,[7,0,60200501,3,0,5,\"12/31\"]]");
		Tap("3");
		Assert.Equal("{\"eventKey\":7}", Sent("getWeeklyEventItem"));
		Assert.Equal("0/5", Text(Forge.panelEventDialog, "lblStored"));

		Reply("storeWeeklyEventItem", "[0,[7,0,60200501,0,5,5,\"12/31\"]]");
		Reply("tradeWeeklyEventItem", "[0,[60100501,1,1]]");
		Reply("getWeeklyEventItem", "[0,[7,0,60200501,0,0,5,\"12/31\"]]");
		Click("UIMgrForge.OnClickConsumePluralEventItems");
		Wait(0.5f);
		Assert.Equal("{\"eventKey\":7,\"itemCount\":3}", Sent("storeWeeklyEventItem"));
		Assert.Equal("{\"eventKey\":7}", Sent("tradeWeeklyEventItem"));
		Assert.True(Forge.panelTradeResult.activeInHierarchy);
		Assert.Equal("0/5", Text(Forge.panelEventDialog, "lblStored"));
		NoErrors();
	}

	[Fact]
	public void SpeedUpOpensTheItemsForTheCraftJob()
	{
		OpenForge("[[2000,60100008,0,1,1700000150,600]]");
		Click("UIMgrForge.OnClickAccelProduce");
		UIMgrItemForUse popup = Live<UIMgrItemForUse>();
		Assert.Equal("10", popup.mParam);
		NoErrors();
	}

	[Fact]
	public void UnlockWithoutASealOffersItAndWithOneUsesItAfterAsking()
	{
		OpenForge();
		Click("UIMgrForge.OnClickMenu1", "btn3");
		Click("UIMgrForge.OnClickUnLock");
		Assert.Equal("261", Live<UIMgrItemForUse>().mParam);
		Assert.Null(Sent("useItem"));

		GameData.sGameData.mMyInventory[(int)Common.INVEN_CODE.consumable] = JSONArray.Parse("[[701,10101193,1]]");
		Click("UIMgrForge.OnClickUnLock");
		Reply("useItem", "[0]");
		OK();
		Assert.Equal("{\"itemCode\":10101193,\"param\":0,\"param2\":\"\"}", Sent("useItem"));
		NoErrors();
	}

	// --- the event panel (PANEL_EVENT, the HUD's event button) and the reward list (POPUP_REWARD_LIST, the HUD's reward
	// badge) ---

	// a personal event (kind 1) running: [id, code, state, start, end, empire, regist time, icon, banner]
	const string PERSONAL = "[11,1,2,1699990000,1700090000,1,1699980000,\"\",\"\"]";

	// a weekly collect event (type 2) running: [id, type, event key, banner, overviews KR/JP/EN, descriptions KR/JP/EN,
	// start, end, names KR/JP/EN/SC/TC, overviews SC/TC, descriptions SC/TC]
	const string WEEKLY = "[5,2,7,\"b.png\",\"ok\",\"oj\",\"oe\",\"dk\",\"dj\",\"de\",\"2023-11-14 00:00:00\","
		+ "\"2023-11-20 00:00:00\",\"nk\",\"nj\",\"Stars\",\"ns\",\"nt\",\"os\",\"ot\",\"ds\",\"dt\"]";

	static UIMgrEvent OpenEvents(string weekly = "[]", string events = PERSONAL)
	{
		Enter();
		Reply("getEventList", "[0,[" + events + "]]");
		Reply("getCurrentWeeklyEvent", "[0," + weekly + "]");
		Click("UIMgrMenu.OpenPanel", "btnEvent");
		Wait(0.5f);
		return Live<UIMgrEvent>();
	}

	/// <summary>
	/// The list's only shown event row is the personal event's (no weekly event).
	/// </summary>
	static UIMgrEvent OpenPersonalEvent()
	{
		UIMgrEvent ev = OpenEvents();
		Reply("getEventInfo", "[0,[" + PERSONAL + ",[250,2]],[],[]]");
		Click("ControlItemEvent.OnClick");
		return ev;
	}

	static ControlItemEvent EventItem(UIMgrEvent ev, int i)
	{
		return ev.content.transform.Find("Scroll View/UIGrid").GetChild(i).GetComponent<ControlItemEvent>();
	}

	[Fact]
	public void EventListShowsTheEventsAndHidesAnUndeclaredWeeklyEvent()
	{
		UIMgrEvent ev = OpenEvents();
		Assert.Equal("{}", Sent("getEventList"));
		Assert.Equal("567", Label("panelMenu(Clone)/panelTopBar/labelTitle/Label"));
		Assert.Equal(2, ev.content.transform.Find("Scroll View/UIGrid").childCount);
		ControlItemEvent item = EventItem(ev, 0);
		Assert.Equal("1907", item.lblName.text);
		Assert.Equal("1822", item.lblHead.text);
		Assert.Equal("event_1", item.sprIcon.spriteName);
		Assert.False(EventItem(ev, 1).gameObject.activeSelf);
		NoErrors();
	}

	[Fact]
	public void AnEmptyEventListStillListsTheRunningWeeklyEvent()
	{
		UIMgrEvent ev = OpenEvents(WEEKLY, "");
		Assert.Equal("{}", Sent("getCurrentWeeklyEvent"));
		Assert.False(ev.content.transform.Find("Scroll View/lblNoEvent").gameObject.activeSelf);
		Assert.Equal(1, ev.content.transform.Find("Scroll View/UIGrid").childCount);
		Assert.True(EventItem(ev, 0).gameObject.activeSelf);
		NoErrors();
	}

	[Fact]
	public void AWeeklyCollectEventIsListedAndOpensItsInformationWhileItRuns()
	{
		UIMgrEvent ev = OpenEvents(WEEKLY);
		ControlItemEvent weekly = EventItem(ev, 1);
		Assert.True(weekly.gameObject.activeSelf);
		Assert.Equal("Stars", weekly.transform.Find("lblEventName").GetComponent<UILabel>().text);
		Assert.Equal("1822", weekly.lblHead.text);
		Assert.False(weekly.transform.Find("imgEvent/icon").gameObject.activeSelf);
		// the weekly row is the last: ended by the time of the tap, then running
		Reply("getCurrentWeeklyEvent", "[0,[]]");
		Click("ControlItemEvent.OnClick");
		Assert.Equal("2165", Live<UIPopUpInfo>().lblDesc.text);
		Click("UIPopUpInfo.OnClickOK");
		Reply("getCurrentWeeklyEvent", "[0," + WEEKLY + "]");
		Click("ControlItemEvent.OnClick");
		Wait(0.3f);
		Assert.Equal(4, GameServer.Received.Count(r => r.name == "getCurrentWeeklyEvent"));
		Assert.NotNull(Live<UIMgrEventInformationCollect>());
		Click("UIMgrEventInformationCollect.OnClose");
		Assert.Null(Live<UIMgrEventInformationCollect>());
		NoErrors();
	}

	[Fact]
	public void AWeeklyQuestEventShowsItsRewardsOnItsButton()
	{
		UIMgrEvent ev = OpenEvents(WEEKLY.Replace("[5,2,", "[5,1,"));
		Click("ControlItemEvent.OnClick");
		Assert.True(ev.contentInfo.activeSelf);
		Click("UIMgrMenu.OnClickWeeklyEventQuest_RewardsPopup");
		Assert.Equal("UIPopUpWeeklyEventQuestRewards", Live<UIPopUpWeeklyEventQuestRewards>().lblTitle.text);
		Click("UIPopUpWeeklyEventQuestRewards.OnClose");
		Assert.Null(Live<UIPopUpWeeklyEventQuestRewards>());
		NoErrors();
	}

	[Fact]
	public void AnEventOpensWithItsPointsTiersAndRules()
	{
		UIMgrEvent ev = OpenPersonalEvent();
		Assert.Equal("{\"eventID\":11}", Sent("getEventInfo"));
		Assert.True(ev.contentInfo.activeSelf && !ev.content.activeSelf);
		Transform point = ev.contentInfo.transform.Find("panelPoint");
		Assert.Equal("250 pt", point.Find("lbpoint").GetComponent<UILabel>().text);
		Assert.Equal("500 pt", point.Find("timebar/itemPoint3/Label").GetComponent<UILabel>().text);
		// two tiers reached (0.4) and a sixth of the way to the third (50 of 300, a fifth of the bar each)
		Assert.Equal(0.4333f, point.Find("timebar/progress").GetComponent<UIProgressBar>().value, 3);
		Assert.Equal(3, ev.gridContentInfo.transform.childCount);
		Assert.Equal("ability_17", ev.gridContentInfo.transform.GetChild(1).Find("lblCondition").GetComponent<UILabel>().text);
		Assert.Equal("1914", ev.gridContentInfo.transform.Find("lblDesc").GetComponent<UILocalize>().key);
		NoErrors();
	}

	[Fact]
	public void ThePrizeListShowsTheTiersReachedAndTheRankRewards()
	{
		UIMgrEvent ev = OpenPersonalEvent();
		Click("UIMgrEvent.OnClickPrizeList");
		Assert.True(ev.contentPrizelist.activeSelf);
		Transform tiers = ev.tblPointReward.transform;
		Assert.Equal(3, tiers.childCount);
		Assert.Equal("1823 [fff000]200[-] pt", tiers.GetChild(1).Find("lblName").GetComponent<UILabel>().text);
		Assert.True(tiers.GetChild(1).Find("iconY").gameObject.activeSelf);
		Assert.True(tiers.GetChild(2).Find("iconX").gameObject.activeSelf);
		Assert.Equal("item_speedup_1m", tiers.GetChild(0).Find("Table").GetChild(0).Find("lblName").GetComponent<UILabel>().text);
		Assert.Equal(3, ev.tblRankingReward.transform.childCount);
		Assert.True(ev.tblPrizeList.transform.Find("head").gameObject.activeSelf);
		NoErrors();
	}

	[Fact]
	public void RankingListsTheRowsUnderTheirHeadAndHasNoPreviousWithoutOne()
	{
		UIMgrEvent ev = OpenPersonalEvent();
		Reply("getEventRankingInfo", "[0,[[\"Bob\",900,1,\"TAG\",3],[\"Ann\",500,4,\"\",0]],null]");
		Click("UIMgrEvent.OnClickRankingInfo");
		Assert.Equal("{\"eventID\":11}", Sent("getEventRankingInfo"));
		Assert.True(ev.contentRankinginfo.activeSelf);
		Transform table = ev.tblRanking.transform;
		Transform first = table.GetChild(ev.panelRankingHead[0].transform.GetSiblingIndex() + 1);
		Assert.Equal("[ TAG ]Bob", first.Find("lblName").GetComponent<UILabel>().text);
		Assert.Equal("168_iconRanking1", first.Find("Sprite").GetComponent<UISprite>().spriteName);
		Assert.Equal("m_0003", first.Find("mark").GetComponent<UISprite>().spriteName);
		Transform second = table.GetChild(ev.panelRankingHead[0].transform.GetSiblingIndex() + 2);
		Assert.Equal("43237", second.Find("lblRanking").GetComponent<UILabel>().text);
		Assert.Equal("500 pt", second.Find("lblPoint").GetComponent<UILabel>().text);
		Assert.Equal("2168", ev.panelRankingHead[0].transform.Find("Label").GetComponent<UILabel>().text);
		Assert.False(ev.btnPrevRanking.isEnabled);
		Assert.False(ev.btnCurrentRanking.isEnabled);
		NoErrors();
	}

	/// <summary>
	/// Enters with one reward waiting, so the HUD shows its reward badge, and taps the badge.
	/// </summary>
	static UIPopUpRewardList OpenRewards(string list)
	{
		JSONArray ek = JSONArray.Parse(EnterKingdomReply);
		ek[24] = 1;
		Enter(ek.ToString());
		Reply("getRewardList", "[0," + list + "]");
		Click("UIMgrMenu.AddPopUp", "panelNewReward");
		Wait(0.5f);
		return Live<UIPopUpRewardList>();
	}

	[Fact]
	public void RewardListShowsEachRewardAndClaimingOneReloadsIt()
	{
		UIPopUpRewardList popup = OpenRewards("[[31,[[10101001,2],[10101002,1]]]]");
		Assert.Equal("{\"type\":2}", Sent("getRewardList"));
		ControlItemReward item = popup.GetComponentInChildren<ControlItemReward>();
		Assert.Equal("item_speedup_1m", Text(item.gameObject, "Grid/panel1/name"));
		Assert.Equal("1", Text(item.gameObject, "Grid/panel2/value"));
		Assert.False(popup.transform.Find("lblNoReward").gameObject.activeSelf);
		Reply("claimReward", "[0,[[10101001,2]]]");
		Reply("getRewardList", "[0,[]]");
		Click("ControlItemReward.OnClickClaim");
		Assert.Equal("{\"rewardID\":31}", Sent("claimReward"));
		Assert.Equal("2096\nitem_speedup_1m 2", UIMgrMenu.Instance.lblAlarm.GetComponent<UILabel>().text);
		Assert.Equal(0, GameData.sGameData.mNumReward);
		Assert.True(popup.transform.Find("lblNoReward").gameObject.activeSelf);
		Assert.False(popup.transform.Find("sprFrame/btnOK").GetComponent<UIButton>().isEnabled);
		NoErrors();
	}

	[Fact]
	public void ClaimAllShowsTheNoticeOnlyOnSuccess()
	{
		OpenRewards("[[31,[[10101001,2]]]]");
		Reply("claimAllReward", "[4]");
		Click("UIPopUpRewardList.OnClickClaimAll");
		Assert.Equal("{\"type\":2}", Sent("claimAllReward"));
		Assert.Null(Live<UIPopUpInfo>());
		Reply("claimAllReward", "[0]");
		Click("UIPopUpRewardList.OnClickClaimAll");
		Assert.Equal("2095", Live<UIPopUpInfo>().lblDesc.text);
		NoErrors();
	}
}
