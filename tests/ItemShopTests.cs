using System.Linq;
using Boomlagoon.JSON;
using UnityEngine;
using Xunit;

/// <summary>
/// Items, the gold shop, VIP and the alliance profile: the speed-up popup from the task bar, the item
/// panel, the gold shop, the VIP panel and the alliance profile popups.
/// </summary>
public class ItemShopTests : GameTest
{
	// The inventory reply (invenCode 2): rows [id, itemCode, count].
	const string INVENTORY = "[0,[[1,10101001,3],[2,10101002,1]]]";

	// EnterKingdomReply with VIP 3 at 2,100 points (level 3 starts at 1,500, level 4 at 3,000).
	static readonly string VIP_EK = EnterKingdomReply.Replace("9001,3,1200,", "9001,3,2100,");

	/// <summary>
	/// Enters and opens the speed-up popup of the academy's research job from the task bar.
	/// </summary>
	static GameObject OpenSpeedUp(string inventory = INVENTORY)
	{
		Enter();
		Reply("getInventory", inventory);
		Click("UIMgrMenu.OnClickTask");
		Click("UIMgrMenu.OnClickAccelTask");
		Wait(0.5f);
		return Shown("popupItemForUse");
	}

	/// <summary>
	/// Presses a row's Use (useItem) or Buy (buyItem), answered 0, with the inventory the list then asks for.
	/// </summary>
	static void Answered(string command, string row, string inventory)
	{
		Reply(command, "[0]");
		Reply("getInventory", inventory);
		Click(command == "useItem" ? "ControlItemitemShop.OnClickUse" : "ControlItemitemShop.OnClickBuy", row);
		Wait(0.5f);
	}

	[Fact]
	public void TheTaskBarSpeedUpOpensTheItemsForTheJob()
	{
		GameObject popup = OpenSpeedUp();
		Assert.NotNull(popup);
		Assert.Contains("\"invenCode\":2", Sent("getInventory"));
		UIMgrItemForUse ui = popup.GetComponent<UIMgrItemForUse>();
		Assert.Equal(40100102, ui.mWorkerCode);
		Assert.True(ui.panelJob.activeSelf);
		Assert.Equal("icon_work_40100102", ui.iconJob.spriteName);
		Assert.Equal(5, ui.Content1.GetComponentsInChildren<ControlItemitemShop>().Length);
		Assert.True(ui.Content1.GetComponentsInChildren<ControlItemitemShop>()[0].isVipFreeTime);
		ControlItemitemShop[] rows = ui.Content1.GetComponentsInChildren<ControlItemitemShop>();
		Assert.Equal("3", rows.First(r => r.GetItemData() != null && r.GetItemData()["Code"].Int == 10101001).lblCount.text);
		NoErrors();
	}

	[Fact]
	public void AnOwnedSpeedUpIsUsedOnTheJobAndTheListShowsWhatIsLeft()
	{
		GameObject popup = OpenSpeedUp("[0,[[2,10101002,2]]]");
		Answered("useItem", "item_speedup_1h", "[0,[[2,10101002,1]]]");
		Assert.Equal("{\"itemCode\":10101002,\"param\":40100102,\"param2\":\"\"}", Sent("useItem"));
		Assert.Equal("1", popup.GetComponentsInChildren<ControlItemitemShop>().Single(r => r.lblName.text == "item_speedup_1h").lblCount.text);
		NoErrors();
	}

	[Fact]
	public void TheShopBuysForGoldAndAsksForGoldWhenShort()
	{
		Enter(EnterKingdomReply.Replace(",20,2500,", ",20,150,"));
		OpenItems();
		Click("UIMgrItem.OnClickRequestShopItem");
		Wait(0.5f);
		Click("UIMgrItem.OnClickTab", "panelMenu(Clone)/panelItem(Clone)/tabs/1");
		Answered("buyItem", "10101001", "[0,[[1,10101001,4]]]");
		Assert.Equal("{\"itemCode\":10101001}", Sent("buyItem"));
		Assert.Equal("4", Label("panelItem(Clone)/panelMid/Content2/panelItems/UITable/10101001/lblCount"));
		Assert.True(Live<UIMgrItem>().btnMy.activeSelf);
		Click("ControlItemitemShop.OnClickBuy", "10101003");
		Assert.Equal("1699", Live<UIPopUpConfirm>().lblDesc.text);
		Assert.Equal(1, GameServer.Received.Count(r => r.name == "buyItem"));
		NoErrors();
	}

	[Fact]
	public void TheSpeedUpPopupClosesWhenItsJobFinishes()
	{
		Assert.NotNull(OpenSpeedUp());
		Push("kingdom.finish.job", "{\"data\": [40100102,30101001,0,2,1700000600,600]}");
		Wait(300f);
		Assert.NotNull(Shown("popupItemForUse"));
		Wait(300f);
		Assert.Null(Shown("popupItemForUse"));
		NoErrors();
	}

	[Fact]
	public void AFailedInventoryReplyLeavesTheSpeedUpListEmpty()
	{
		GameObject popup = OpenSpeedUp("[1]");
		Assert.NotNull(Sent("getInventory"));
		Assert.Empty(popup.GetComponentsInChildren<ControlItemitemShop>());
		NoErrors();
	}

	[Fact]
	public void TheVipPanelShowsMyLevelPointsAndLoginBonus()
	{
		Enter(VIP_EK);
		Click("UIMgrMenu.OnClickVIP");
		UIMgrVIP vip = Live<UIMgrVIP>();
		Assert.NotNull(vip);
		Assert.Equal("3", vip.lblLevel.text);
		Assert.Equal("600/1,500", vip.lblExp.text);
		Assert.Equal(0.4f, vip.barExp.value, 3);
		Assert.Equal("617", Label("panelMenu(Clone)/panelTopBar/labelTitle/Label"));
		Assert.Equal("2,100 pt", Label("panelVIP(Clone)/panelCurVip/botForm/Table/2/itemLabel"));
		Assert.Equal("100 pt", Label("panelVIP(Clone)/panelCurVip/botForm/Table/3/itemLabel"));
		Assert.Equal("23:59:59", Label("panelVIP(Clone)/panelCurVip/botForm/Table/0/itemLabel").Substring(0, 8));
		NoErrors();
	}

	[Fact]
	public void TheVipInfoListsEachLevelsPerksAndJumpsToMine()
	{
		Enter(VIP_EK);
		Click("UIMgrMenu.OnClickVIP");
		Click("UIMgrVIP.OnClickVIPinfo");
		UIMgrVIP vip = Live<UIMgrVIP>();
		Assert.Equal(10, vip.gridPanelVIPInfos.transform.childCount);
		Assert.Equal("VIP 3", vip.gridPanelVIPInfos.transform.GetChild(2).Find("top/Label").GetComponent<UILabel>().text);
		Assert.Equal("ability_395 7" + "3915", vip.gridPanelVIPInfos.transform.GetChild(2).Find("Content/Grid").GetChild(1).Find("Label").GetComponent<UILabel>().text);
		Assert.True(vip.TopInfo[2].transform.Find("Highlight").gameObject.activeSelf);
		Click("UIMgrVIP.OnClickVIPButton", "panelMenu(Clone)/panelVIP(Clone)/panelVipInfo/top/Scroll View/Grid/5");
		Assert.True(vip.TopInfo[4].transform.Find("Highlight").gameObject.activeSelf);
		Assert.False(vip.TopInfo[2].transform.Find("Highlight").gameObject.activeSelf);
		Assert.Equal(vip.gridPanelVIPInfos.transform.GetChild(4).gameObject, vip.gridPanelVIPInfos.GetComponent<UICenterOnChild>().centeredObject);
		NoErrors();
	}

	[Fact]
	public void TheVipActivateButtonOpensTheVipItemsWithMyVipState()
	{
		Enter(VIP_EK);
		Reply("getInventory", INVENTORY);
		Click("UIMgrMenu.OnClickVIP");
		Click("UIMgrVIP.OnClickVIPActive");
		UIMgrItemForUse ui = Shown("popupItemForUse").GetComponent<UIMgrItemForUse>();
		Assert.Equal(196, ui.mAbilityCode);
		Assert.True(ui.panelVIP.activeSelf);
		Assert.False(ui.panelJob.activeSelf);
		Assert.StartsWith("VIP 3[f0ff00](3704 - 2059 23:59:", Label("popupItemForUse(Clone)/panelVIP/lblName"));
		Assert.Equal("600/1500", Label("popupItemForUse(Clone)/panelVIP/slider/lblXP"));
		Assert.Equal("item_vip_active_24h", Label("popupItemForUse(Clone)/Content1/panelItems/Grid/itemShop(Clone)/lblName"));
		Push("user.update.vip", "{\"data\": [4,3600]}");
		Assert.StartsWith("VIP 4[f0ff00]", Label("popupItemForUse(Clone)/panelVIP/lblName"));
		Assert.Equal("600/2000", Label("popupItemForUse(Clone)/panelVIP/slider/lblXP"));
		Assert.Equal("4", Live<UIMgrVIP>().lblLevel.text);
		NoErrors();
	}

	[Fact]
	public void TheGoldShopListsThePackagesAndShowsAMinorsMonthlyLimit()
	{
		Enter();
		Reply("checkMonthlyPaid", "[0,1,3000]");
		Click("UIMgrMenu.OnClickGold");
		UIMgrGoldShop shop = Live<UIMgrGoldShop>();
		Assert.NotNull(shop);
		Assert.Equal(3, shop.grid.transform.childCount);
		Assert.Equal("widgetTapJoyButton", shop.grid.transform.GetChild(2).name);
		Assert.Equal("pack_1", shop.PackageObjList[0].GetComponent<ControlItemGoldPackage>().icon.spriteName);
		Assert.Equal(string.Empty, shop.PackageObjList[0].GetComponent<ControlItemGoldPackage>().lblPrice.text);
		Assert.Equal(1, shop.bannerGrid.transform.childCount);
		Assert.Equal(2, GameServer.Received.Count(r => r.name == "checkMonthlyPaid"));
		Assert.True(shop.goldBuyConfirm.activeSelf);
		Assert.Equal("4430", shop.goldPrice.text);
		Assert.Equal(3000, GameData.sGameData.PossibleChargeValue);
		Click("UIMgrGoldShop.OnClikCloseGoldConfirmDialog");
		Assert.False(shop.goldBuyConfirm.activeSelf);
		NoErrors();
	}

	[Fact]
	public void AnAdultOpensTheGoldShopWithoutADialog()
	{
		Enter();
		Reply("checkMonthlyPaid", "[0,3,0]");
		Click("UIMgrMenu.OnClickGold");
		UIMgrGoldShop shop = Live<UIMgrGoldShop>();
		Assert.Equal(1, GameServer.Received.Count(r => r.name == "checkMonthlyPaid"));
		Assert.False(shop.goldBuyConfirm.activeSelf);
		Click("UIMgrGoldShop.OnClose");
		Assert.Null(Live<UIMgrGoldShop>());
		NoErrors();
	}

	[Fact]
	public void APackageTapOpensItsPageInThePager()
	{
		Enter();
		Reply("checkMonthlyPaid", "[0,3,0]");
		Click("UIMgrMenu.OnClickGold");
		Click("ControlItemGoldPackage.OnClick");
		Assert.Equal("2 / 2", Label("popupGoldShop(Clone)/panelGoldShopDetail(Clone)/lblPage"));
		Assert.True(Live<UIMgrGoldShop>().IsBackGround);
		Click("ControlPanelGoldShopDetail.OnClickLeftArrow");
		Assert.Equal("1 / 2", Label("popupGoldShop(Clone)/panelGoldShopDetail(Clone)/lblPage"));
		Click("ControlPanelGoldShopDetail.OnClickClose");
		Assert.Null(Shown("panelGoldShopDetail"));
		Assert.False(Live<UIMgrGoldShop>().IsBackGround);
		NoErrors();
	}

	[Fact]
	public void ThePurchaseIsRefusedUnlessTheStorePaysThenItIsCharged()
	{
		Enter();
		Reply("checkMonthlyPaid", "[0,3,0]");
		Click("UIMgrMenu.OnClickGold");
		Click("ControlItemGoldPackage.OnClick");
		Click("UIMgrGoldShop.OnClickBuy");
		Assert.True(Live<UIMgrGoldShop>().panelNotCanPaid.activeSelf);
		Assert.Null(Sent("chargeGold"));
		Click("UIMgrGoldShop.OnClickCancelNotCanPaid");
		Purchaser.PayNext();
		Reply("chargeGold", "[0]");
		Click("UIMgrGoldShop.OnClickBuy");
		Assert.Equal("{\"productId\":\"gold_package_2\",\"receipt\":\"receipt:gold_package_2\"}", Sent("chargeGold"));
		Assert.Equal("1698", Shown("popupNotAvailable").GetComponent<UIPopUpRoot>().mParam);
		NoErrors();
	}

	[Fact]
	public void AnUnsetAgeAsksForItAndSendsTheChoice()
	{
		Enter();
		Reply("checkMonthlyPaid", "[1]");
		Click("UIMgrMenu.OnClickGold");
		UIMgrGoldShop shop = Live<UIMgrGoldShop>();
		GameObject en = shop.transform.Find("checkAgeEn").gameObject;
		Assert.True(en.activeSelf);
		Assert.Equal("4395 ~ 4395", Label("popupGoldShop(Clone)/checkAgeEn/agePatternB/JuniorValue"));
		Reply("checkIsAdult", "[0]");
		Reply("checkMonthlyPaid", "[0,3,0]");
		Click("UIMgrGoldShop.OnClickAgeSetting", "panelMenu(Clone)/popupGoldShop(Clone)/checkAgeEn/agePatternB");
		Assert.Contains("\"isAdult\":2", Sent("checkIsAdult"));
		Assert.False(en.activeSelf);
		NoErrors();
	}

	// getAllianceProfile: [id, name, profile, power, -, leader's tag, nation, mark, members, leader]
	const string WOLVES = "[0,[77,\"Wolves\",\"We hunt\",250000,0,\"WF\",\"ja\",12,8,\"Eve\"]]";
	// board rows: [id, author, text, date, -, name, shogun, likes, boos, tag, language, ja, ko]
	const string POSTS = "[0,[[31,500,\"Hello\",\"2023-11-14\",0,\"Eve\",2,4,1,\"a\",\"\",\"\",\"\"]]]";

	/// <summary>
	/// Opens the alliance profile of alliance 77 as its openers do (OpenPanel, then the alliance id).
	/// </summary>
	static UIMgrAllianceProfile OpenWolves(string profile = WOLVES)
	{
		Reply("getAllianceProfile", profile);
		Menu.OpenPanel(Common.UI_ID.PANEL_ALLIANCE_PROFILE, 0, null, true).GetComponent<UIMgrAllianceProfile>().mAllianceID = 77;
		Wait(0.5f);
		return Live<UIMgrAllianceProfile>();
	}

	[Fact]
	public void TheAllianceProfileShowsTheAlliance()
	{
		Enter();
		UIMgrAllianceProfile profile = OpenWolves();
		Assert.Equal("{\"allianceID\":77}", Sent("getAllianceProfile"));
		Assert.Equal("Wolves", Label("panelAllianceProfile(Clone)/panelProfile/top/lblName"));
		Assert.Equal("[ WF ]Eve", Label("panelAllianceProfile(Clone)/panelProfile/top/lblLeaderName"));
		Assert.Equal("250,000", Label("panelAllianceProfile(Clone)/panelProfile/top/lblPower"));
		Assert.Equal("8", Label("panelAllianceProfile(Clone)/panelProfile/top/lblNumMembers"));
		Assert.Equal("2", Label("panelAllianceProfile(Clone)/panelProfile/top/lblAllianceLevel"));
		Assert.Equal("We hunt", profile.lblProfile.text);
		Assert.Equal("m_0012", profile.panelProfile.transform.Find("top/iconAlliance").GetComponent<UISprite>().spriteName);
		Assert.Equal("flag_jp", profile.panelProfile.transform.Find("top/iconNation/sprFlag").GetComponent<UISprite>().spriteName);
		Assert.Equal("1000", Label("panelMenu(Clone)/panelTopBar/labelTitle/Label"));
		NoErrors();
	}

	[Fact]
	public void AFailedProfileReplyLeavesTheProfileEmpty()
	{
		Enter();
		OpenWolves("[1]");
		Assert.Equal(string.Empty, Label("panelAllianceProfile(Clone)/panelProfile/top/lblName"));
		NoErrors();
	}

	[Fact]
	public void TheBoardListsThePostsAndAPostGoesUp()
	{
		Enter();
		OpenWolves();
		Reply("getAllianceBoardArticleList", POSTS);
		Click("UIMgrAllianceProfile.OnClickBoard");
		Assert.Contains("\"allianceID\":77", Sent("getAllianceBoardArticleList"));
		Assert.Equal("Hello", Label("panelAllianceProfile(Clone)/panelBoard/list/UITable/itemAllianceMessage(Clone)/Message"));
		Assert.Equal("3130:4", Label("panelAllianceProfile(Clone)/panelBoard/list/UITable/itemAllianceMessage(Clone)/like"));
		Assert.Null(Label("panelAllianceProfile(Clone)/panelBoard/lblNoArticle"));
		Assert.True(Live<ControlItemMessage>().transform.Find("btnReport").gameObject.activeSelf);
		Click("UIMgrAllianceProfile.OnClickMessageBoardWrite", "panelMenu(Clone)/panelAllianceProfile(Clone)/panelBoard/btnWrite");
		Assert.True(Live<UIMgrAllianceProfile>().panelBoardWrite.activeSelf);
		Input("UIMgrAllianceProfile.ipArticleContent", "Hi\nall");
		Reply("writeAllianceBoardArticle", "[0]");
		Reply("getAllianceBoardArticleList", "[0,[]]");
		Click("UIMgrAllianceProfile.OnClickMessageBoardWrite", "panelMenu(Clone)/panelAllianceProfile(Clone)/panelBoardWrite/btnSendMsg");
		Assert.Equal("{\"content\":\"Hi\\\\nall\",\"nationCode\":\"en\",\"allianceID\":77}", Sent("writeAllianceBoardArticle"));
		Assert.True(Live<UIMgrAllianceProfile>().panelBoard.activeSelf);
		Assert.NotNull(Label("panelAllianceProfile(Clone)/panelBoard/lblNoArticle"));
		NoErrors();
	}

	[Fact]
	public void ReportingAPostAsksFirstThenSendsIt()
	{
		Enter();
		OpenWolves();
		Reply("getAllianceBoardArticleList", POSTS);
		Click("UIMgrAllianceProfile.OnClickBoard");
		Click("ControlItemMessage.OnClickReport");
		Assert.Equal("2051", Label("popupConfirm(Clone)/lblDesc"));
		Reply("reportBoardArticle", "[0]");
		Click("UIPopUpConfirm.OnClickOK");
		Assert.Equal("{\"articleID\":31}", Sent("reportBoardArticle"));
		Assert.Equal("2050", Live<UIPopUpInfo>().lblDesc.text);
		Assert.Equal(2, GameServer.Received.Count(r => r.name == "getAllianceBoardArticleList"));
		NoErrors();
	}

	[Fact]
	public void WithTheOriginalTextAPostNeitherJapaneseNorKoreanShowsItsText()
	{
		Enter();
		OpenWolves();
		GameData.sGameData.trans = 0;
		Reply("getAllianceBoardArticleList", POSTS.Replace("\"a\",\"\"", "\"a\",\"fr\""));
		Click("UIMgrAllianceProfile.OnClickBoard");
		Assert.Equal("Hello", Label("panelAllianceProfile(Clone)/panelBoard/list/UITable/itemAllianceMessage(Clone)/Message"));
		NoErrors();
	}

	[Fact]
	public void DeletingMyOwnPostAsksFirstThenReloadsTheBoard()
	{
		Enter();
		OpenWolves();
		Reply("getAllianceBoardArticleList", POSTS.Replace("[31,500,", "[31,77,"));
		Click("UIMgrAllianceProfile.OnClickBoard");
		ControlItemMessage post = Live<ControlItemMessage>();
		Assert.True(post.transform.Find("btnDelete").gameObject.activeSelf);
		Assert.False(post.transform.Find("btnReport").gameObject.activeSelf);
		Click("ControlItemMessage.OnClickDelete");
		Assert.Equal("2048", Label("popupConfirm(Clone)/lblDesc"));
		Reply("deleteBoardArticle", "[0]");
		Reply("getAllianceBoardArticleList", "[0,[]]");
		Click("UIPopUpConfirm.OnClickOK");
		Assert.Equal("{\"articleID\":31}", Sent("deleteBoardArticle"));
		Assert.Equal("2049", Live<UIPopUpInfo>().lblDesc.text);
		Assert.Equal(2, GameServer.Received.Count(r => r.name == "getAllianceBoardArticleList"));
		Assert.Null(Live<ControlItemMessage>());
		NoErrors();
	}

	[Fact]
	public void TheMembersListByRankPowerAndClass()
	{
		Enter();
		UIMgrAllianceProfile profile = OpenWolves();
		Reply("getAllianceMembers", "[0,[[1,\"Bob\",500,5,100,1],[2,\"Al\",300,1,200,2],[3,\"Cy\",100,1,300,2]]]");
		Click("UIMgrAllianceProfile.OnClickMembers");
		Assert.Equal("{\"allianceID\":77}", Sent("getAllianceMembers"));
		Assert.Equal("(1)", profile.panelRankList[4].transform.Find("lblNum").GetComponent<UILabel>().text);
		Assert.Equal("(2)", profile.panelRankList[0].transform.Find("lblNum").GetComponent<UILabel>().text);
		Assert.Equal("Bob", Label("panelAllianceProfile(Clone)/panelMembers/list1/Table/panelRank5/panelList/itemAllianceMember(Clone)/panel/lblName"));
		Assert.Equal(3, profile.panelPowerList.transform.childCount);
		Assert.Equal("(2)", profile.panelClassList[2].transform.Find("lblNum").GetComponent<UILabel>().text);
		Click("UIMgrAllianceProfile.OnClickAllianceRank", "panelMenu(Clone)/panelAllianceProfile(Clone)/panelMembers/list1/Table/panelRank5");
		Assert.False(profile.panelRankList[4].transform.Find("panelList").gameObject.activeSelf);
		Click("UIMgrAllianceProfile.OnClickTab3");
		Assert.True(profile.panelMemberList3.activeSelf);
		Assert.False(profile.panelMemberList1.activeSelf);
		Click("UIMgrMenu.OnClickBack");
		Click("UIMgrAllianceProfile.OnClickMembers");
		Assert.Equal(3, profile.panelPowerList.transform.childCount);
		NoErrors();
	}

	[Fact]
	public void TheOverviewListsTheAlliancesFigures()
	{
		Enter();
		UIMgrAllianceProfile profile = OpenWolves();
		Reply("getAllianceOverview", "[0,[250000,8,1200,4,5]]");
		Click("UIMgrAllianceProfile.OnClickOverview");
		Assert.True(profile.panelOverview.activeSelf);
		Assert.Equal(5, profile.tblOverview.transform.childCount);
		ItemProfile[] rows = profile.tblOverview.GetComponentsInChildren<ItemProfile>();
		Assert.Equal("2030", rows[0].lblTitle.text);
		Assert.Equal("2", rows[0].lblValue.text);
		Assert.Equal("Lv.2", rows[3].lblValue.text);
		Click("UIMgrMenu.OnClickBack");
		Click("UIMgrAllianceProfile.OnClickOverview");
		Assert.Equal(5, profile.tblOverview.transform.childCount);
		NoErrors();
	}

	// getProfile: [.., .., .., kingdom name, power, alliance id, alliance name, .., uid]
	const string BOB = "[0,[0,0,0,\"Bobland\",4200,0,\"\",0,500]]";

	[Fact]
	public void APostersProfileShowsThePlayerAndItsManageButtonBlocksHim()
	{
		Enter();
		OpenWolves();
		Reply("getAllianceBoardArticleList", POSTS);
		Click("UIMgrAllianceProfile.OnClickBoard");
		Reply("getProfile", BOB);
		Click("ControlItemMessage.OnClickProfile");
		Assert.Equal("{\"uid\":500,\"kingdomID\":0}", Sent("getProfile"));
		Assert.Equal("Bobland", Label("panelProfile(Clone)/lblKingdomName"));
		Assert.Equal("4,200", Label("panelProfile(Clone)/lblPower"));
		Reply("checkBlockStateUser", "[0,[{\"CODE\":0}]]");
		Click("UIMgrProfile.OnClickManage");
		Assert.Equal("{\"toKingdomName\":\"Bobland\"}", Sent("checkBlockStateUser"));
		Click("UIPopUpUserManage.OnClickBlock");
		Reply("blockUser", "[0]");
		Click("UIPopUpConfirm.OnClickOK");
		Assert.Equal("{\"blockUID\":500}", Sent("blockUser"));
		Assert.True(Live<UIPopUpUserManage>().btnUnBlock.activeSelf);
		NoErrors();
	}

	// enterKingdom with my alliance 31 (Wolves, tag WF, leader uid 77)
	static readonly string ALLY_EK = EnterKingdomReply.Replace("[1,5,1200,0,3,10,10,0],[],null,", "[1,5,1200,0,3,10,10,0],[],[31,\"Wolves\",\"WF\",77],");

	static void OpenAlliance(string shop = "[0,1050]")
	{
		Enter(ALLY_EK);
		Reply("getAllianceProfile", WOLVES);
		Reply("getAllianceShop", shop);
		Click("UIMgrMenu.OnClickAlliance");
	}

	[Fact]
	public void TheAllianceShopListsItsItemsAndATapOpensTheSupply()
	{
		OpenAlliance();
		Assert.Equal(2, Live<UIMgrAlliance>().gridShop.transform.childCount);
		Click("UIMgrAlliance.OnClickShopItem", "10101002");
		Assert.Equal("item_speedup_1h", Label("popupSupplyItem(Clone)/goItem/lblName"));
		Assert.Equal("1", Label("popupSupplyItem(Clone)/goItem/panel4/lblMaxNum"));
		NoErrors();
	}

	[Fact]
	public void SupplyingAThousandOrMoreSendsTheCount()
	{
		OpenAlliance("[0,1200000]");
		Click("UIMgrAlliance.OnClickShopItem", "10101002");
		Click("UIPopUpSupplyItem.OnChangeBar");
		Assert.Equal("1,200", Live<UIPopUpSupplyItem>().lblNum.text);
		Click("UIPopUpSupplyItem.OnClickSupply");
		Reply("allianceSupplyItem", "[0]");
		Click("UIPopUpConfirm.OnClickOK");
		Assert.Equal("{\"itemCode\":10101002,\"amount\":1200}", Sent("allianceSupplyItem"));
		NoErrors();
	}

	[Fact]
	public void DismissingTheAllianceNeedsTheAgreementTicked()
	{
		OpenAlliance();
		Click("UIMgrMenu.AddPopUp", "btnDismiss");
		UIPopUpAllianceDismiss popup = Live<UIPopUpAllianceDismiss>();
		Assert.False(popup.btnOk.GetComponent<UIButton>().isEnabled);
		Click("UIPopUpAllianceDismiss.OnClickAgree");
		Reply("dismissAlliance", "[0]");
		Click("UIPopUpAllianceDismiss.OnClickDismiss");
		Assert.NotNull(Sent("dismissAlliance"));
		Assert.Null(GameData.sGameData.mMyAllianceInfo);
		Assert.Null(Shown("popupAllianceDismiss"));
		NoErrors();
	}

	[Fact]
	public void TheEmblemPickerMarksTheTappedEmblem()
	{
		OpenAlliance();
		Click("UIMgrMenu.AddPopUp", "btnMark");
		UIPopUpSelectAllianceMark popup = Live<UIPopUpSelectAllianceMark>();
		Assert.Equal(122, popup.tblMarks.transform.childCount);
		Click("UIPopUpSelectAllianceMark.OnClickSelectMark");
		Assert.Equal(122, popup.mEmblemCode);
		Click("UIPopUpSelectAllianceMark.OnClickOK");
		Assert.Null(Shown("popupSelectAllianceMark"));
		NoErrors();
	}

	[Fact]
	public void TheBoosterListOpensTheShieldItems()
	{
		Enter();
		Reply("getCastleInfo", "[0,0,[1,1,300,400]]");
		Reply("getInventory", "[0,[[5,10103001,2]]]");
		Click("UIMgrMenu.OnClickBuffList");
		UIMgrBoosterList list = Live<UIMgrBoosterList>();
		ControlItemBooster[] rows = list.GetComponentsInChildren<ControlItemBooster>();
		Assert.Equal(17, rows.Length);
		Assert.Equal("ability_17", rows[0].lblName.text);
		Click("UIMgrBoosterList.OnClickBuff", "ability_189");
		UIMgrItemForUse ui = Shown("popupItemForUse").GetComponent<UIMgrItemForUse>();
		Assert.Equal(-1, ui.mWorkerCode);
		Assert.True(ui.panelItemBooster.gameObject.activeSelf);
		Assert.Equal("ability_189", ui.panelItemBooster.lblName.text);
		Assert.Equal(-280, ui.panelMid.GetComponent<UIWidget>().topAnchor.absolute);
		ControlItemitemShop item = ui.Content1.GetComponentsInChildren<ControlItemitemShop>().Single();
		Assert.Equal("item_shield_8h", item.lblName.text);
		Assert.Equal("2", item.lblCount.text);
		NoErrors();
	}
	[Fact]
	public void TheBattleMonitorsBoosterSlotOpensTheListWithTheCastle()
	{
		Enter();
		Push("march.new", "{\"data\": [7,9001,8000,0,1,1,1,1,300,400,320,400,1699999950,1700000500,150,false,\"x\",501,3,\"Kingdom77\",0,[[50100101,100]]]}");
		Click("UIMgrMenu.OnClickEmpireMap");
		Wait(1);
		Click("UIMgrMenu.OnClickBattleMonitor");
		Reply("getCastleInfo", "[0,0,[1,1,300,400]]");
		Reply("getInventory", "[0,[[5,10103001,2]]]");
		Click("UIMgrBattleMonitor.OnClickQuickSlot", "gridQuickSlot/0");
		Assert.NotNull(Sent("getCastleInfo"));
		Click("UIMgrBoosterList.OnClickBuff", "ability_189");
		Assert.Equal("ability_189", Shown("popupItemForUse").GetComponent<UIMgrItemForUse>().panelItemBooster.lblName.text);
		NoErrors();
	}

	// --- the item panel (PANEL_ITEM) ---

	static UIMgrItem OpenItems(string inventory = INVENTORY)
	{
		Reply("getCastleInfo", "[0,0,[1,1,300,400]]");
		Reply("getInventory", inventory);
		Click("UIMgrMenu.OnClickInventory");
		Wait(0.5f);
		return Live<UIMgrItem>();
	}

	static int Rows(GameObject content) { return content.transform.Find("panelItems/UITable").childCount; }

	[Fact]
	public void TheItemPanelListsMyItemsByCategory()
	{
		Enter();
		UIMgrItem items = OpenItems();
		Assert.NotNull(Sent("getCastleInfo"));
		Assert.Equal("{\"invenCode\":2}", Sent("getInventory"));
		Assert.Equal("92", Label("panelMenu(Clone)/panelTopBar/labelTitle/Label"));
		Assert.Equal("1140", items.itemShopLabel.GetComponent<UILabel>().text);
		Assert.True(items.btnShop.activeSelf);
		Assert.False(items.btnMy.activeSelf);
		Assert.True(items.Content1.activeSelf);
		Assert.Equal(0, Rows(items.Content1));
		Assert.True(items.Content1.transform.Find("lblNoItem").gameObject.activeSelf);
		Assert.Equal(2, Rows(items.Content2));
		Assert.Equal("3", items.Content2.transform.Find("panelItems/UITable").GetChild(0).GetComponent<ControlItemitemShop>().lblCount.text);
		NoErrors();
	}

	[Fact]
	public void UsingAnItemShowsWhatIsLeft()
	{
		Enter();
		UIMgrItem items = OpenItems("[0,[[2,10101002,2]]]");
		Click("UIMgrItem.OnClickTab", "panelMenu(Clone)/panelItem(Clone)/tabs/1");
		Answered("useItem", "item_speedup_1h", "[0,[[2,10101002,1]]]");
		Assert.Equal("{\"itemCode\":10101002,\"param\":0,\"param2\":\"\"}", Sent("useItem"));
		Assert.Equal("1", Label("panelItem(Clone)/panelMid/Content2/panelItems/UITable/itemShop(Clone)/lblCount"));
		Assert.True(items.btnShop.activeSelf);
		NoErrors();
	}

	[Fact]
	public void ATabShowsItsCategory()
	{
		Enter();
		UIMgrItem items = OpenItems();
		Click("UIMgrItem.OnClickTab", "panelMenu(Clone)/panelItem(Clone)/tabs/1");
		Assert.True(items.Content2.activeSelf);
		Assert.False(items.Content1.activeSelf);
		Assert.Equal("034_btnTap1", items.goTab[1].GetComponent<UISprite>().spriteName);
		Assert.Equal("033_btnTap2", items.goTab[0].GetComponent<UISprite>().spriteName);
		Assert.Equal("item_speedup_1m", Label("panelItem(Clone)/panelMid/Content2/panelItems/UITable/itemShop(Clone)/lblName"));
		NoErrors();
	}

	[Fact]
	public void TheShopListsEveryBuyableItemAndTheAlliancePoints()
	{
		Enter();
		UIMgrItem items = OpenItems();
		Reply("getAlliancePoint", "[0,12345]");
		Click("UIMgrItem.OnClickRequestShopItem");
		Wait(0.5f);
		Assert.Equal(4, Rows(items.Content2));
		Assert.Equal(1, Rows(items.Content3));
		Assert.Equal("10103001", items.Content3.transform.Find("panelItems/UITable").GetChild(0).name);
		Assert.Equal("1141", items.itemShopLabel.GetComponent<UILabel>().text);
		Assert.True(items.btnMy.activeSelf);
		Assert.NotNull(Sent("getAlliancePoint"));
		Assert.Equal("12,345", Label("panelItem(Clone)/alliancePointObj/alliancePointLabel"));
		Click("UIMgrItem.OnClickRequestMyItem");
		Assert.Equal(2, Rows(items.Content2));
		Assert.False(items.alliancePointObj.activeSelf);
		NoErrors();
	}

	[Fact]
	public void AFailedAlliancePointReplyKeepsThePointsHidden()
	{
		Enter();
		UIMgrItem items = OpenItems();
		Reply("getAlliancePoint", "[1]");
		Click("UIMgrItem.OnClickRequestShopItem");
		Wait(0.5f);
		Assert.NotNull(Sent("getAlliancePoint"));
		Assert.False(items.alliancePointObj.activeSelf);
		NoErrors();
	}

	[Fact]
	public void TheBookmarkShopJumpOpensTheShopOnTheLastTab()
	{
		Enter();
		Click("UIMgrMenu.OnClickEmpireMap");
		Wait(1f);
		Click("UIMgrEmpire.OnClickTile", "5,6");
		Click("UIMgrMenu.OnClickAddFavorite");
		Reply("editBookmark", "[3]");
		Click("UIMgrMenu.OnClickConfirmEditFavorite");
		Reply("getCastleInfo", "[0,0,[1,1,300,400]]");
		Reply("getInventory", INVENTORY);
		Click("UIPopUpConfirm.OnClickOK");
		Wait(1f);
		UIMgrItem items = Live<UIMgrItem>();
		Assert.True(items.Content5.activeSelf);
		Assert.Equal("10101156", items.Content5.transform.Find("panelItems/UITable").GetChild(0).name);
		Assert.True(items.btnMy.activeSelf);
		Assert.False(Menu.itemPanelJump);
		Assert.Equal(0, Menu.GetItemIconCode());
		NoErrors();
	}
}
