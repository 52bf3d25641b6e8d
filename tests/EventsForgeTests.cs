using System.Linq;
using Boomlagoon.JSON;
using UnityEngine;
using Xunit;

/// <summary>
/// The forge (UIMgrForge), opened for the kingdom's workshop: the craft in progress, the series and equipment lists, the
/// material tab with compose, compose-all and the weekly event material exchange.
/// </summary>
public class EventsForgeTests : GameTest
{
	// Materials [id, code, amount, type, grade]: 9 iron ore of grade 1, 1 of grade 2, 3 event stars (event 7).
	const string MATERIALS = "[[501,60200001,9,1,1],[502,60200001,1,1,2],[503,60200501,3,1,1]]";

	/// <summary>
	/// Enters with a workshop on slot 106, these materials and jobs, then opens the forge as the kingdom's workshop does.
	/// </summary>
	static void OpenForge(string jobs = "[]")
	{
		JSONArray ek = JSONArray.Parse(EK);
		ek[2] = JSONArray.Parse("[[1,40100101,5],[106,40100112,3]]");
		ek[4] = JSONArray.Parse(jobs);
		ek[11] = JSONArray.Parse(MATERIALS);
		Enter(ek.ToString());
		UIMgrMenu.Instance.ShowPanelForge(106, Common.BUILDING_CODE.WORKSHOP, 3);
		Wait(0.3f);
	}

	static UIMgrForge Forge { get { return UIMgrForge.Instance; } }

	static string Text(GameObject root, string path) { return root.transform.Find(path).GetComponent<UILabel>().text; }

	static void OK() { Click("UIPopUpConfirm.OnClickOK"); }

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
		Assert.NotNull(Sent("getCraftEquipment"));
		// the server ends the job with its push; until then the forge asks again each frame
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
		Assert.Single(items);
		// 9 ore of grade 1 and 100 silver pass grade 1 only (shogun level 5; grade 2 needs level 6)
		Assert.Equal("equip_60100008", items[0].lblName.text);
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

		Forge.OnClickItemInInven(Forge.panelMatCompose.transform.Find("grid").GetComponentsInChildren<PanelEquipment>()[1].gameObject);
		Wait(0.3f);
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
	public void SplitAskedForSeveralConfirmsWithTheEstimateFirst()
	{
		OpenForge();
		Click("UIMgrForge.OnClickMenu1", "btn3");
		Forge.OpenComposeMenuDialog(Common.INVEN_CODE.material, 502L);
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
		OpenForge();
		Click("UIMgrForge.OnClickMenu1", "btn3");
		Click("UIMgrForge.OnClickAllCompose");
		Reply("compositeAllItems", "[5]");
		OK();
		Assert.Equal("{\"invenCode\":3}", Sent("compositeAllItems"));
		Assert.Equal("3098", Live<UIPopUpInfo>().lblDesc.text);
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
		Forge.OnClickItemInInven(Forge.panelEventItem.transform.Find("grid").GetComponentsInChildren<PanelEquipment>()[0].gameObject);
		Wait(0.3f);
		Assert.False(Forge.panelEventDialog.activeSelf);

		// event item row [-, -, code, owned, stored, need, period]
		Reply("getWeeklyEventItem", "[0,[7,0,60200501,3,0,5,\"12/31\"]]");
		Forge.OnClickItemInInven(Forge.panelEventItem.transform.Find("grid").GetComponentsInChildren<PanelEquipment>()[0].gameObject);
		Wait(0.3f);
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

	// --- the event panel (PANEL_EVENT) and the reward list (POPUP_REWARD_LIST); nothing in the game opens them, so the
	// tests open them as the menu would ---

	// a personal event (kind 1) running: [id, code, state, start, end, empire, regist time, icon, banner]
	const string PERSONAL = "[11,1,2,1699990000,1700090000,1,1699980000,\"\",\"\"]";

	static UIMgrEvent OpenEvents(string weekly = "[]", string events = PERSONAL)
	{
		Enter();
		Reply("getEventList", "[0,[" + events + "]]");
		Reply("getCurrentWeeklyEvent", "[0," + weekly + "]");
		UIMgrMenu.Instance.OpenPanel(Common.UI_ID.PANEL_EVENT);
		Wait(0.5f);
		return UIMgrEvent.FindObjectOfType<UIMgrEvent>();
	}

	static UIMgrEvent OpenPersonalEvent()
	{
		UIMgrEvent ev = OpenEvents();
		Reply("getEventInfo", "[0,[" + PERSONAL + ",[250,2]],[],[]]");
		EventItem(ev, 0).OnClick();
		Wait(0.3f);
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
		EventItem(ev, 1).OnClick();
		Assert.Equal("2165", Live<UIPopUpInfo>().lblDesc.text);
		NoErrors();
	}

	[Fact]
	public void AnEmptyEventListSaysThereIsNoEvent()
	{
		UIMgrEvent ev = OpenEvents("[]", "");
		Assert.True(ev.content.transform.Find("Scroll View/lblNoEvent").gameObject.activeSelf);
		Assert.Equal(0, ev.content.transform.Find("Scroll View/UIGrid").childCount);
		Assert.Null(Sent("getCurrentWeeklyEvent"));
		NoErrors();
	}

	[Fact]
	public void AWeeklyCollectEventIsListedAndOpensItsInformation()
	{
		// weekly row: [id, type (2 collect), event key, banner, overviews KR/JP/EN, descriptions KR/JP/EN, start, end,
		// names KR/JP/EN/SC/TC, overviews SC/TC, descriptions SC/TC]
		UIMgrEvent ev = OpenEvents("[5,2,7,\"b.png\",\"ok\",\"oj\",\"oe\",\"dk\",\"dj\",\"de\",\"2023-11-14 00:00:00\","
			+ "\"2023-11-20 00:00:00\",\"nk\",\"nj\",\"Stars\",\"ns\",\"nt\",\"os\",\"ot\",\"ds\",\"dt\"]");
		ControlItemEvent weekly = EventItem(ev, 1);
		Assert.True(weekly.gameObject.activeSelf);
		Assert.Equal("Stars", weekly.transform.Find("lblEventName").GetComponent<UILabel>().text);
		Assert.Equal("1822", weekly.lblHead.text);
		Assert.False(weekly.transform.Find("imgEvent/icon").gameObject.activeSelf);
		weekly.OnClick();
		Wait(0.5f);
		Assert.Equal(3, GameServer.Received.Count(r => r.name == "getCurrentWeeklyEvent"));
		Assert.NotNull(Live<UIMgrEventInformationCollect>());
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

	static UIPopUpRewardList OpenRewards(string list)
	{
		Enter();
		Reply("getRewardList", "[0," + list + "]");
		UIMgrMenu.Instance.AddPopUp(Common.UI_ID.POPUP_REWARD_LIST);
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
		GameData.sGameData.mNumReward = 1;
		Reply("claimReward", "[0,[[10101001,2]]]");
		Reply("getRewardList", "[0,[]]");
		item.OnClickClaim();
		Wait(0.3f);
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
