using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The world map's tiles: a tap opens the tile's popup (kingdom, resource, sanctuary), their buttons (bookmark,
/// attack, scout, rally, invite, collect), resource support, the sanctuary garrison panel and the quest panel.
/// </summary>
public class WorldMapTileTests : GameTest
{
	// Eve's kingdom: id 3, power 12,345, shogun 1, at E:1 X:120 Y:130, uid 555, alliance "XY" (Wolves, id 31), one
	// royal book entry; PRIVACY is [11].
	const string EVE = "[0,[3,\"Eve\",0,12345,1,1,120,130,\"jp\",555,\"XY\",PRIVACY,\"Wolves\",7,31,[[\"Ann\",\"AB\",12,1,44]]]]";

	/// <summary>
	/// Logs in, goes to the world map, and the server puts these field objects on it.
	/// </summary>
	static void OnTheMap(params string[] tiles) { OnTheMap(false, tiles); }

	// With a hall of war (40100115) in my kingdom, rallies are open.
	static void OnTheMap(bool hallOfWar, params string[] tiles)
	{
		string ek = EnterKingdomReply.Replace("[555,300,400,1,", "[555,300,400,101,");
		Enter(hallOfWar ? ek.Replace("[2,40100102,3]]", "[2,40100102,3],[3,40100115,1]]") : ek);
		Click("UIMgrMenu.OnClickEmpireMap");
		Wait(1);
		foreach (string tile in tiles)
			Push("empire.update.fieldobject", "{\"data\":" + tile + "}");
	}

	static void TapEve(int privacy = 0, bool hallOfWar = false)
	{
		OnTheMap(hallOfWar, "[9002,120,130,101,0,\"Eve\",7,1]");
		Reply("getEmpireKingdomInfo", EVE.Replace("PRIVACY", privacy.ToString()));
		Click("UIMgrEmpire.OnClickTile", "120,130");
	}

	// A march row of mine (kingdom 9001): type, state, target kingdom, tile type, speed and troops.
	static void MyMarch(long id, Common.MARCH_TYPE type, Common.MARCH_STATE state, long toKingdom, int tileType, string troops = "[[50100101,40]]")
	{
		Push("march.new", "{\"data\":[" + id + ",9001," + toKingdom + ",0,1," + (int)type + "," + (int)state + ",1,300,400,140,150,"
			+ "1699999000,1700003600,40,false,\"\"," + tileType + ",2,\"Kingdom77\",1000," + troops + "]}");
	}

	// --- the tap on a tile ---

	[Fact]
	public void TapOnAKingdomTileAsksForItAndShowsTheKingdomPopup()
	{
		TapEve();
		Assert.Equal("{\"tileID\":9002}", Sent("getEmpireKingdomInfo"));
		Assert.Equal("[ XY ]Eve", Label("popupOtherKingdom(Clone)/topFrame/lblName"));
		Assert.Equal("Wolves", Label("popupOtherKingdom(Clone)/midFrame/lblAlliance"));
		Assert.Equal("12,345", Label("popupOtherKingdom(Clone)/midFrame/lblPower"));
		Assert.Equal("E:1 X:120 Y:130", Label("popupOtherKingdom(Clone)/midFrame/lblLocation"));
		Assert.Equal("[ AB ]Ann", Label("popupOtherKingdom(Clone)/panelRoyalBook/panelRoyalBookTbl/itemRoyalBook(Clone)/lblName"));
		Assert.Equal("Lv.12", Label("popupOtherKingdom(Clone)/panelRoyalBook/panelRoyalBookTbl/itemRoyalBook(Clone)/lblLevel"));
		Assert.Equal("299", Label("popupOtherKingdom(Clone)/panelRoyalBook/panelRoyalBookTbl/itemRoyalBook(Clone)/lblClass"));
		Assert.Equal("Eve", GameData.sGameData.currentFieldTile[5].Str);
		// without an alliance the invite is hidden, without a hall of war the alliance attack is off
		UIPopUpOtherKingdom popup = Live<UIPopUpOtherKingdom>();
		Assert.False(popup.btnAllianceInvite.activeSelf);
		Assert.False(popup.transform.Find("contentFrame/btnAlliance").GetComponent<UIButton>().isEnabled);
		Assert.False(popup.btnAllianceAttack.GetComponent<UIButton>().isEnabled);
		NoErrors();
	}

	[Fact]
	public void TapOnMyOwnTileShowsMyKingdomPopup()
	{
		OnTheMap();
		Reply("getEmpireKingdomInfo", "[0,[9001,\"Kingdom77\",0,123456,1,1,300,400,\"jp\",77,\"\",0,\"\",0,0,[]]]");
		Click("UIMgrEmpire.OnClickTile", "300,400");
		Assert.Equal("{\"tileID\":555}", Sent("getEmpireKingdomInfo"));
		Assert.Equal("Kingdom77", Label("popupMyKingdom(Clone)/topFrame/lblName"));
		Assert.False(Shown("popupMyKingdom").transform.Find("panelRoyalBook").gameObject.activeSelf);
		NoErrors();
	}

	[Fact]
	public void TapOnAnEmptyTileShowsTheEmptyTilePopupWithoutAsking()
	{
		OnTheMap("[9002,120,130,101,0,\"Eve\",7,1]");
		Click("UIMgrEmpire.OnClickTile", "5,6");
		Assert.NotNull(Shown("popupEmptyTile"));
		Assert.Null(Sent("getEmpireKingdomInfo"));
		Assert.Equal(5, GameData.sGameData.currentFieldTile[1].Int);
		NoErrors();
	}

	[Fact]
	public void HiddenKingdomShowsQuestionMarksAndItsBookmarkHidesTheName()
	{
		TapEve(2);
		Assert.Equal("?????", Label("popupOtherKingdom(Clone)/topFrame/lblName"));
		Assert.Equal("?????", Label("popupOtherKingdom(Clone)/midFrame/lblPower"));
		Assert.False(Shown("popupOtherKingdom").transform.Find("topFrame/iconFlag").gameObject.activeSelf);
		Click("UIPopUpOtherKingdom.OnClickAddBookmark");
		Assert.Null(Shown("popupOtherKingdom"));
		Assert.Equal("?????", Label("panelMenu(Clone)/panelEditFavorite/sprFrame/Name/Label"));
		Click("UIMgrMenu.OnClickCloseEidtFavorite");
		Assert.False(Menu.panelEditFavorite.activeSelf);
		NoErrors();
	}

	// --- the kingdom popup's buttons ---

	[Fact]
	public void BookmarkClosesThePopupAndOpensTheBookmarkEditorForTheKingdom()
	{
		TapEve();
		Click("UIPopUpOtherKingdom.OnClickAddBookmark");
		Assert.Null(Shown("popupOtherKingdom"));
		Assert.True(Menu.panelEditFavorite.activeSelf);
		Assert.Equal("Eve", Menu.panelEditFavorite.transform.Find("sprFrame/Name").GetComponent<UIInput>().defaultText);
		NoErrors();
	}

	[Fact]
	public void AttackOpensTheMarchPopupInAttackMode()
	{
		TapEve();
		Click("UIPopUpOtherKingdom.OnClickAttack");
		Assert.Null(Shown("popupOtherKingdom"));
		Assert.Equal("0", Shown("popupReadyToMarch").GetComponent<UIPopUpRoot>().mParam);
		NoErrors();
	}

	[Fact]
	public void AttackOrRallyOnAKingdomWithPrivacy1Shows2519AndStaysOpen()
	{
		TapEve(1, true);
		Click("UIPopUpOtherKingdom.OnClickAttack");
		Assert.Equal("2519", Live<UIPopUpInfo>().lblDesc.text);
		Assert.NotNull(Shown("popupOtherKingdom"));
		Assert.Null(Shown("popupReadyToMarch"));
		Click("UIPopUpInfo.OnClickOK");
		Click("UIPopUpOtherKingdom.OnClickRallyAttack");
		Assert.Equal("2519", Live<UIPopUpInfo>().lblDesc.text);
		Assert.Null(Shown("popupRally"));
		NoErrors();
	}

	[Fact]
	public void EnterOnMyKingdomGoesIntoItAndCloses()
	{
		OnTheMap();
		Reply("getEmpireKingdomInfo", "[0,[9001,\"Kingdom77\",0,123456,1,1,300,400,\"jp\",77,\"\",0,\"\",0,0,[]]]");
		Click("UIMgrEmpire.OnClickTile", "300,400");
		Click("UIPopUpOtherKingdom.OnClickEnter");
		Wait(1);
		Assert.Null(Shown("popupMyKingdom"));
		Assert.NotNull(Live<UIMgrKingdom>());
		NoErrors();
	}

	[Fact]
	public void RallyOpensTheRallyPopup()
	{
		TapEve(0, true);
		Click("UIPopUpOtherKingdom.OnClickRallyAttack");
		Assert.Null(Shown("popupOtherKingdom"));
		Assert.NotNull(Shown("popupRally"));
		NoErrors();
	}

	[Fact]
	public void SecondRallyOnTheSameKingdomShows3121()
	{
		TapEve(0, true);
		MyMarch(70, Common.MARCH_TYPE.MARCH_TYPE_RALLY, Common.MARCH_STATE.RALLY, 3, 101);
		Click("UIPopUpOtherKingdom.OnClickRallyAttack");
		Assert.Equal("3121", Live<UIPopUpInfo>().lblDesc.text);
		Assert.Null(Shown("popupRally"));
		NoErrors();
	}

	[Fact]
	public void ProfileOpensTheProfileOfThatPlayer()
	{
		TapEve();
		Reply("getProfile", "[0,[0,0,0,\"Eve\",100,0,\"\",0,555]]");
		Click("UIPopUpOtherKingdom.OnClickProfile");
		Assert.Equal(555, Live<UIMgrProfile>().mUID);
		NoErrors();
	}

	[Fact]
	public void InviteSendsTheUidAndOnSuccessHidesTheButtonAndShows1036OnResult1Shows4431()
	{
		OnTheMap("[9002,120,130,101,0,\"Eve\",7,1]");
		Push("alliance.join", "{\"d\":[31,\"Wolves\",\"WLF\"]}");
		Click("UIPopUpRoot.OnClose");
		Reply("getEmpireKingdomInfo", EVE.Replace("PRIVACY", "0").Replace("\"XY\"", "\"\""));
		Click("UIMgrEmpire.OnClickTile", "120,130");
		Assert.True(Live<UIPopUpOtherKingdom>().btnAllianceInvite.activeSelf);
		Reply("inviteUserToAlliance", "[1]");
		Click("UIPopUpOtherKingdom.OnClickInvite", "btnAllianceInvite");
		Assert.Equal("4431", Live<UIPopUpInfo>().lblDesc.text);
		Click("UIPopUpInfo.OnClickOK");
		Reply("inviteUserToAlliance", "[5]");
		Click("UIPopUpOtherKingdom.OnClickInvite", "btnAllianceInvite");
		Assert.Null(Live<UIPopUpInfo>());
		Assert.True(Live<UIPopUpOtherKingdom>().btnAllianceInvite.activeSelf);
		Reply("inviteUserToAlliance", "[0]");
		Click("UIPopUpOtherKingdom.OnClickInvite", "btnAllianceInvite");
		Assert.Equal("{\"uid\":555}", Sent("inviteUserToAlliance"));
		Assert.Equal("1036", Live<UIPopUpInfo>().lblDesc.text);
		Assert.False(Live<UIPopUpOtherKingdom>().btnAllianceInvite.activeSelf);
		NoErrors();
	}

	// --- resource tiles ---

	static void TapResource(string reply, string weeklyEvent = null)
	{
		OnTheMap("[9003,140,150,501,0,\"\",3,1]");
		Reply("getEmpireResourceObj", reply);
		Reply("getEventList", "[0,[]]");
		Reply("getCurrentWeeklyEvent", weeklyEvent);
		Click("UIMgrEmpire.OnClickTile", "140,150");
		Wait(0.5f);
	}

	[Fact]
	public void ResourceTileShowsItsNameLevelLocationAndWhatIsLeft()
	{
		TapResource("[0,[501,3,1,140,150,2500,0]]");
		Assert.Equal("{\"tileID\":9003}", Sent("getEmpireResourceObj"));
		Assert.Equal("1863 Lv.3", Label("popupResourceObj(Clone)/lblName"));
		Assert.Equal("E:1 X:140 Y:150", Label("popupResourceObj(Clone)/lblLocation"));
		Assert.Equal("12,500/15,000", Label("popupResourceObj(Clone)/lblResource"));
		Assert.Equal("icon_501", Shown("popupResourceObj").transform.Find("midFrame/frame/icon").GetComponent<UISprite>().spriteName);
		Assert.True(Shown("popupResourceObj").GetComponent<UIPanel>().enabled);
		Assert.Equal("1863 Lv.3", GameData.sGameData.currentFieldTile[5].Str);
		NoErrors();
	}

	[Fact]
	public void ResourceTileOfATypeWithoutDataLeavesItsLabelsUnset()
	{
		TapResource("[0,[508,3,1,140,150,0,0]]");
		Assert.NotNull(Shown("popupResourceObj"));
		NoErrors();
	}

	[Fact]
	public void ResourcePopupWaitsHiddenForTheEventList()
	{
		OnTheMap("[9003,140,150,501,0,\"\",3,1]");
		Reply("getEmpireResourceObj", "[0,[501,3,1,140,150,0,0]]");
		Click("UIMgrEmpire.OnClickTile", "140,150");
		Assert.False(Shown("popupResourceObj").GetComponent<UIPanel>().enabled);
		Assert.NotNull(Sent("getEventList"));
		NoErrors();
	}

	[Fact]
	public void WeeklyCollectEventShowsItsStripWithTheRewardIcons()
	{
		TapResource("[0,[501,3,1,140,150,0,0]]", "[0,[1,2,7]]");
		GameObject popup = Shown("popupResourceObj");
		Assert.True(popup.transform.Find("eventLinkIconButton").gameObject.activeSelf);
		Assert.Equal("http://cdn.local/Event/Icon/event_7.png", popup.transform.Find("eventLinkIconTexture").GetComponent<UITexture>().mainTexture.name);
		Assert.Equal("material_60200001", popup.transform.Find("eventRewardIcons0").GetComponent<UISprite>().spriteName);
		Assert.Equal("icon_10100001", popup.transform.Find("eventRewardIcons1").GetComponent<UISprite>().spriteName);
		Assert.Equal("material_60200001", popup.transform.Find("eventRewardIcons2").GetComponent<UISprite>().spriteName);
		NoErrors();
	}

	[Fact]
	public void NoWeeklyCollectEventHidesTheStrip()
	{
		TapResource("[0,[501,3,1,140,150,0,0]]", "[0,[1,3,7]]");
		Assert.False(Shown("popupResourceObj").transform.Find("eventFrame").gameObject.activeSelf);
		Assert.False(Shown("popupResourceObj").transform.Find("eventLinkIconButton").gameObject.activeSelf);
		NoErrors();
	}

	[Fact]
	public void CollectOpensTheMarchPopupInCollectMode()
	{
		TapResource("[0,[501,3,1,140,150,0,0]]");
		Click("UIPopUpResourceObj.OnClickCollect");
		Assert.Null(Shown("popupResourceObj"));
		Assert.Equal("4", Shown("popupReadyToMarch").GetComponent<UIPopUpRoot>().mParam);
		NoErrors();
	}

	[Fact]
	public void AnotherPlayersGatheringCanBeAttackedInMode15()
	{
		OnTheMap("[9003,140,150,501,0,\"\",3,1]");
		Push("march.new", "{\"data\":[88,4444,0,0,1,8,2,1,10,10,140,150,1699999000,1700003600,40,false,\"\",501,3,\"Zed\",3600,[]]}");
		Reply("getEmpireResourceObj", "[0,[501,3,1,140,150,0,88]]");
		Reply("getEventList", "[0,[]]");
		Click("UIMgrEmpire.OnClickTile", "140,150");
		Assert.Equal("Zed", Label("popupResourceObjInWork(Clone)/lblKingdomName"));
		Assert.True(Shown("popupResourceObjInWork").transform.Find("contentFrame/btnAttack").gameObject.activeSelf);
		Click("UIPopUpResourceObj.OnClickAttack");
		Assert.Equal(88, GameData.sGameData.mTargetMarchID);
		Assert.Equal("15", Shown("popupReadyToMarch").GetComponent<UIPopUpRoot>().mParam);
		NoErrors();
	}

	[Fact]
	public void MyOwnGatheringHidesAttackAndScout()
	{
		OnTheMap("[9003,140,150,501,0,\"\",3,1]");
		MyMarch(89, Common.MARCH_TYPE.MARCH_TYPE_COLLECT, Common.MARCH_STATE.WORK, 0, 501);
		Reply("getEmpireResourceObj", "[0,[501,3,1,140,150,0,89]]");
		Reply("getEventList", "[0,[]]");
		Click("UIMgrEmpire.OnClickTile", "140,150");
		GameObject popup = Shown("popupResourceObjInWork");
		Assert.False(popup.transform.Find("contentFrame/btnAttack").gameObject.activeSelf);
		Assert.False(popup.transform.Find("contentFrame/btnScout").gameObject.activeSelf);
		Assert.Equal("Kingdom77", Label("popupResourceObjInWork(Clone)/lblKingdomName"));
		NoErrors();
	}

	// --- resource support ---

	// Eve is of my alliance XY: her kingdom's popup offers the support.
	static void OpenSupport(string resources = null)
	{
		OnTheMap("[9002,120,130,101,0,\"Eve\",7,1]");
		if (resources != null)
			Push("kingdom.update.resource", "{\"data\":" + resources + "}");
		Push("alliance.join", "{\"d\":[31,\"Wolves\",\"XY\"]}");
		Click("UIPopUpRoot.OnClose");
		Push("kingdom.update.boosters", "{\"data\":{\"" + (int)Common.ABILITY_CODE.RESOURCE_SUPPORT_TAX + "\":5,\"" + (int)Common.ABILITY_CODE.MAX_SUPPORT_CARRY + "\":50000}}");
		Reply("getEmpireKingdomInfo", EVE.Replace("PRIVACY", "0"));
		Click("UIMgrEmpire.OnClickTile", "120,130");
		Click("UIMgrMenu.OnClickResourceSupport");
	}

	[Fact]
	public void ResourceSupportShowsMyResourcesTheCapTaxAndTravelTime()
	{
		OpenSupport();
		Assert.Equal("[ XY ]Eve 1051", Label("popupResourceSupport(Clone)/bg_withBanner/banner/labelTitle"));
		Assert.Equal("1053:5%", Label("popupResourceSupport(Clone)/lblTaxRate"));
		Assert.Equal("336:50,000", Label("popupResourceSupport(Clone)/lblMaxCarry"));
		Assert.Equal(50000, Live<UIPopUpResourceSupport>().transform.Find("mListSliders0/Label").GetComponent<UILabelSlider>().maxValue);
		Assert.Equal(1500, Live<UIPopUpResourceSupport>().transform.Find("mListSliders5/Label").GetComponent<UILabelSlider>().maxValue);
		Assert.Equal(Common.ConvertSecToTimeString(4056, Common.CONVERT_SEC_TYPE.TYPE1), Label("popupResourceSupport(Clone)/lblTime"));
		NoErrors();
	}

	[Fact]
	public void TypedAmountsMoveTheSlidersAndTheCarryAndTax()
	{
		OpenSupport();
		Input("UIPopUpResourceSupport.mInputNum0", "20,000");
		Input("UIPopUpResourceSupport.mInputNum1", "10000");
		Assert.Equal("30,000", Label("popupResourceSupport(Clone)/lblCarry"));
		Assert.Equal("1,500", Label("popupResourceSupport(Clone)/lblTax"));
		Assert.Equal(0.4f, Live<UIPopUpResourceSupport>().transform.Find("mListSliders0").GetComponent<UISlider>().value, 3);
		NoErrors();
	}

	[Fact]
	public void AnAmountOverTheCapIsCutToWhatIsLeft()
	{
		OpenSupport();
		Input("UIPopUpResourceSupport.mInputNum0", "45000");
		Input("UIPopUpResourceSupport.mInputNum1", "8000");
		Assert.Equal("5000", Live<UIPopUpResourceSupport>().transform.Find("mInputNum1").GetComponent<UIInput>().value);
		Assert.Equal("50,000", Label("popupResourceSupport(Clone)/lblCarry"));
		NoErrors();
	}

	[Fact]
	public void AnAmountOverTheCapLeavesTheSliderOfAResourceIOwnNoneOfAtZero()
	{
		OpenSupport("[0,80000,60000,40000,20000,1500]");
		Transform popup = Live<UIPopUpResourceSupport>().transform;
		popup.Find("mListSliders1").GetComponent<UISlider>().value = 0.9f;
		popup.Find("mListSliders2").GetComponent<UISlider>().value = 0.5f;
		Assert.Equal(0f, popup.Find("mListSliders0").GetComponent<UISlider>().value);
		Assert.Equal("50,000", Label("popupResourceSupport(Clone)/lblCarry"));
		NoErrors();
	}

	[Fact]
	public void MoreSilverThanIOwnIsCutToWhatIOwn()
	{
		OpenSupport();
		Input("UIPopUpResourceSupport.mInputNum5", "9999");
		Assert.Equal("1500", Live<UIPopUpResourceSupport>().transform.Find("mInputNum5").GetComponent<UIInput>().value);
		Assert.Equal("1500", Label("popupResourceSupport(Clone)/mListSliders5/Label"));
		Assert.Equal("1,500", Label("popupResourceSupport(Clone)/lblCarry"));
		NoErrors();
	}

	[Fact]
	public void SendAsksThenMarchesTheAmountsToTheTarget()
	{
		OpenSupport();
		Input("UIPopUpResourceSupport.mInputNum2", "1000");
		Click("UIPopUpResourceSupport.OnClickOK");
		Assert.Equal("420", Live<UIPopUpConfirm>().lblDesc.text);
		Reply("marchToResourceSupport", "[0]");
		Click("UIPopUpConfirm.OnClickOK");
		Assert.Equal("{\"toUID\":555,\"resource\":[0,0,1000,0,0,0],\"shogunID\":0,\"empireCode\":1,\"x2\":120,\"y2\":130}", Sent("marchToResourceSupport"));
		Assert.Null(Shown("popupResourceSupport"));
		Assert.Null(Live<UIPopUpInfo>());
		NoErrors();
	}

	[Fact]
	public void SendingNothingShows419AndSendsNothing()
	{
		OpenSupport();
		Click("UIPopUpResourceSupport.OnClickOK");
		Assert.Equal("419", Live<UIPopUpInfo>().lblDesc.text);
		Assert.Null(Live<UIPopUpConfirm>());
		NoErrors();
	}

	[Fact]
	public void SupportResult20Shows4010AndResult99ShowsNotAvailable()
	{
		OpenSupport();
		Input("UIPopUpResourceSupport.mInputNum0", "100");
		Click("UIPopUpResourceSupport.OnClickOK");
		Reply("marchToResourceSupport", "[20]");
		Click("UIPopUpConfirm.OnClickOK");
		Assert.Equal("4010", Live<UIPopUpInfo>().lblDesc.text);
		Click("UIPopUpInfo.OnClickOK");
		Click("UIMgrEmpire.OnClickTile", "120,130");
		Click("UIMgrMenu.OnClickResourceSupport");
		Input("UIPopUpResourceSupport.mInputNum0", "100");
		Click("UIPopUpResourceSupport.OnClickOK");
		Reply("marchToResourceSupport", "[99]");
		Click("UIPopUpConfirm.OnClickOK");
		Assert.Equal("3916", Shown("popupNotAvailable").GetComponent<UIPopUpRoot>().mParam);
		NoErrors();
	}

	// --- sanctuaries ---

	// A sanctuary_1 site at E:1 X:20 Y:21; RULER is [7] (uid), with an event: the sanctuary event live until 1700009999
	// with the wishes [[11,5]] for sanctuary_1.
	const string SANCTUARY = "[0,[201,1,1,20,21,0,0,RULER,0,555,\"Eve\",0,\"XY\"],EVENTS,100]";
	const string LIVE_EVENT = "[[1,30,2,0,1700009999,0,0,[[[11,5]],[],[]]]]";

	static void TapSanctuary(string ruler = "0", string events = LIVE_EVENT)
	{
		OnTheMap(true, "[9006,20,21,201,0,\"\",1,1]");
		Reply("getEmpireSanctuaryInfo", SANCTUARY.Replace("RULER", ruler).Replace("EVENTS", events));
		Click("UIMgrEmpire.OnClickTile", "20,21");
	}

	[Fact]
	public void SanctuaryDuringItsEventShowsTheTimeLeftAndTheWishes()
	{
		TapSanctuary();
		Assert.Equal("{\"tileID\":9006}", Sent("getEmpireSanctuaryInfo"));
		Assert.Equal("1904", Label("popupSanctuaryObj(Clone)/lblTitle"));
		Assert.StartsWith("2059 ", Label("popupSanctuaryObj(Clone)/panelInEvent/subBarLabel"));
		Assert.Equal("E:1 X:20 Y:21", Label("popupSanctuaryObj(Clone)/panelInEvent/lblLocation"));
		Assert.Equal("2734", Label("popupSanctuaryObj(Clone)/panelInEvent/lblRuler"));
		Assert.Equal("ability_44", Label("popupSanctuaryObj(Clone)/goReward0/lblName"));
		Assert.Equal("+ 5%", Label("popupSanctuaryObj(Clone)/goReward0/lblValue"));
		Assert.False(Shown("popupSanctuaryObj").transform.Find("goReward1").gameObject.activeSelf);
		Assert.True(Live<UIPopUpSanctuary>().btnAttack.isEnabled);
		Assert.Equal(555, Menu.mCurrentUID);
		NoErrors();
	}

	[Fact]
	public void SanctuaryWithoutEventShows2500AndItsButtonsAreOff()
	{
		TapSanctuary("0", "[]");
		Assert.Equal("2500", Label("popupSanctuaryObj(Clone)/panelNoEvent/subBarLabel"));
		Assert.False(Shown("popupSanctuaryObj").transform.Find("panelInEvent").gameObject.activeSelf);
		Assert.False(Live<UIPopUpSanctuary>().btnAttack.isEnabled);
		Assert.False(Live<UIPopUpSanctuary>().btnScout.isEnabled);
		NoErrors();
	}

	[Fact]
	public void AttackOnAnUnruledSanctuaryOpensTheMarchToOccupyIt()
	{
		TapSanctuary();
		Click("UIPopUpSanctuary.OnClickAttack");
		Assert.Null(Shown("popupSanctuaryObj"));
		Assert.Equal(((int)Common.MARCH_MODE.MARCH_MODE_OCCUPY).ToString(), Shown("popupReadyToMarch").GetComponent<UIPopUpRoot>().mParam);
		NoErrors();
	}

	[Fact]
	public void AttackOnARuledSanctuaryJoinsTheAttack()
	{
		TapSanctuary("4444");
		Assert.Equal("[ XY ]Eve", Label("popupSanctuaryObj(Clone)/panelInEvent/lblRuler"));
		Click("UIPopUpSanctuary.OnClickAttack");
		Assert.Equal(((int)Common.MARCH_MODE.MARCH_MODE_JOIN_ATTACK).ToString(), Shown("popupReadyToMarch").GetComponent<UIPopUpRoot>().mParam);
		NoErrors();
	}

	[Fact]
	public void MySanctuaryOffersOnlySupportInReserveMode()
	{
		TapSanctuary("77");
		Assert.False(Live<UIPopUpSanctuary>().btnAttack.gameObject.activeSelf);
		Assert.True(Live<UIPopUpSanctuary>().btnSupport.gameObject.activeSelf);
		Click("UIPopUpSanctuary.OnClickSupport");
		Assert.Equal(((int)Common.MARCH_MODE.MARCH_MODE_RESERVE).ToString(), Shown("popupReadyToMarch").GetComponent<UIPopUpRoot>().mParam);
		NoErrors();
	}

	[Fact]
	public void AnAttackAlreadyOnASanctuaryBlocksAttackAndRallyWith3011()
	{
		TapSanctuary();
		MyMarch(71, Common.MARCH_TYPE.MARCH_TYPE_ATTACK, Common.MARCH_STATE.MARCH_TO_TARGET, 0, 202);
		Click("UIPopUpSanctuary.OnClickAttack");
		Assert.Equal("3011", Live<UIPopUpInfo>().lblDesc.text);
		Click("UIPopUpInfo.OnClickOK");
		Click("UIPopUpSanctuary.OnClickRallyAttack");
		Assert.Equal("3011", Live<UIPopUpInfo>().lblDesc.text);
		Assert.Null(Shown("popupReadyToMarch"));
		Assert.Null(Shown("popupRally"));
		NoErrors();
	}

	[Fact]
	public void SanctuaryRallyOpensTheRallyPopupWithTheSite()
	{
		TapSanctuary();
		Click("UIPopUpSanctuary.OnClickRallyAttack");
		Assert.Null(Shown("popupSanctuaryObj"));
		Assert.NotNull(Shown("popupRally"));
		NoErrors();
	}

	[Fact]
	public void EnterOpensTheGarrisonPanelWithMyTowerSupports()
	{
		TapSanctuary();
		MyMarch(72, Common.MARCH_TYPE.MARCH_TYPE_TROOPS_SUPPORT, Common.MARCH_STATE.WORK, 0, 601, "[[50100101,40],[50100201,0]]");
		MyMarch(73, Common.MARCH_TYPE.MARCH_TYPE_TROOPS_SUPPORT, Common.MARCH_STATE.WORK, 0, 201);
		Click("UIPopUpSanctuary.OnClickEnter");
		Assert.Null(Shown("popupSanctuaryObj"));
		Assert.Equal("2498", Label("panelMenu(Clone)/panelTopBar/labelTitle/Label"));
		Assert.Equal("Kingdom77", Label("panelSanctuary(Clone)/lblRulerName"));
		Assert.Equal("40", Label("panelSanctuary(Clone)/panel2/panelDetail/panelTop/lblValue"));
		Assert.Equal("369", Label("panelSanctuary(Clone)/tblAFRoot/72/Table/Sprite/Label"));
		Assert.Equal("40", Label("panelSanctuary(Clone)/tblAFRoot/72/Table/itemTroopsSupportRow(Clone)/labelValue"));
		Assert.Equal(1, Shown("panelSanctuary").transform.Find("tblAFRoot").childCount);
		NoErrors();
	}

	[Fact]
	public void ReturningAGarrisonAsksThenSendsReturnAF()
	{
		TapSanctuary();
		MyMarch(72, Common.MARCH_TYPE.MARCH_TYPE_TROOPS_SUPPORT, Common.MARCH_STATE.WORK, 0, 601);
		Click("UIPopUpSanctuary.OnClickEnter");
		Click("UIMgrSanctuaryTower.OnClickReturnAF", "72");
		Assert.Equal("367", Live<UIPopUpConfirm>().lblTitle.text);
		Assert.Equal("3903", Live<UIPopUpConfirm>().lblDesc.text);
		Reply("returnAF", "[0]");
		Click("UIPopUpConfirm.OnClickOK");
		Assert.Equal("{\"AFMarchID\":72}", Sent("returnAF"));
		NoErrors();
	}

	// --- quests: the quest button opens the panel, which asks for the quests ---

	// The normal set 7: quest 1 ready, quest 2 under way for 2 s more; the VIP set 8: quest 3 done. The kingdom
	// quests: 100001 done with its reward 321 to claim, and the bingo quest 200101 (letter A) at 1,200 of 5,000.
	const string QUESTS = "[0,[7,[[1,0,0],[2,1,2]]],[8,[[3,2,0]]],[[[0,100001,2],[321],\"\"],[[0,1,200101,1,1200],null,\"A\"]]]";

	static void OpenQuests()
	{
		Enter();
		Reply("getQuestList", QUESTS);
		Click("UIMgrMenu.OnClickQuest");
	}

	static int Asked(string command) { return GameServer.Received.Count(r => r.name == command); }

	[Fact]
	public void TheQuestButtonAsksForTheQuestsAndShowsTheRowsAndCells()
	{
		OpenQuests();
		Assert.Equal(1, Asked("getQuestList"));
		Assert.Equal("quest_normal_1", Label("panelQuest(Clone)/normalQuests/0/content/LabelTitle"));
		Assert.Equal("4462", Label("panelQuest(Clone)/normalQuests/0/content/ButtonClaim/Label"));
		Assert.Equal("1926", Label("panelQuest(Clone)/normalQuests/1/content/ButtonClaim/Label"));
		Assert.False(Shown("panelQuest").transform.Find("normalQuests/0/content/ButtonClaim").GetComponent<UIButton>().isEnabled);
		Assert.False(Shown("panelQuest").transform.Find("normalQuests/2").gameObject.activeSelf);
		Assert.Equal("1706", Label("panelQuest(Clone)/vipQuests/0/content/ButtonClaim/Label"));
		Transform cells = Shown("panelQuest").transform.Find("kingdomQuests/Grid");
		Assert.Equal(new[] { "3101", "3201" }, cells.GetComponentsInChildren<ControlItemQuest>().Select(c => c.transform.Find("name").GetComponent<UILabel>().text));
		Assert.Equal("bingo_alpbt_A", cells.GetChild(1).Find("frameQuest/Alphabet").GetComponent<UISprite>().spriteName);
		Assert.True(cells.GetChild(0).Find("btnClaim").gameObject.activeSelf);
		Assert.False(cells.GetChild(1).Find("btnClaim").gameObject.activeSelf);
		// the quest under way finishes, and the quests are asked for again
		Reply("getQuestList", QUESTS.Replace("[2,1,2]", "[2,2,0]"));
		Wait(3);
		Assert.Equal("1706", Label("panelQuest(Clone)/normalQuests/1/content/ButtonClaim/Label"));
		Assert.Equal(2, Asked("getQuestList"));
		NoErrors();
	}

	[Fact]
	public void ANormalQuestRowStartsItsQuestAndAFinishedOneClaimsIt()
	{
		Enter();
		Reply("getQuestList", QUESTS.Replace("[2,1,2]", "[2,0,0]"));
		Click("UIMgrMenu.OnClickQuest");
		Reply("startNormalQuest", "[0]");
		Click("UIMgrQuest.OnClickQuestListItem", "normalQuests/1");
		Assert.Equal("{\"normalId\":7,\"index\":1,\"isVip\":0}", Sent("startNormalQuest"));
		Assert.Equal(2, Asked("getQuestList"));
		Click("UIMgrQuest.OnClickQuestListItem", "vipQuests/0");
		Assert.Equal("{\"questId\":3,\"isVip\":1}", Sent("claimNormalQuest"));
		NoErrors();
	}

	[Fact]
	public void AQuestCellOpensTheQuestInfoWithItsGoalAndRewards()
	{
		OpenQuests();
		Click("ControlItemQuest.OnClickSelf");
		Assert.Equal("3201", Label("popupQuestInfo(Clone)/lblName"));
		Assert.Equal("(1,200/5,000)", Label("popupQuestInfo(Clone)/lblGoal"));
		Assert.Equal("icon_200101", Live<UIPopUpQuestInfo>().imgIcon.spriteName);
		Assert.Equal("1071", Label("popupQuestInfo(Clone)/lblReward"));
		Click("UIPopUpQuestInfo.OnClose");
		Assert.Null(Shown("popupQuestInfo"));
		NoErrors();
	}

	[Fact]
	public void ClaimingAQuestRewardShowsWhatCameAndRefreshesTheQuests()
	{
		OpenQuests();
		Push("user.add.reward", "{}");
		Reply("claimReward", "[0,[[10101001,2],[10101016,1000]]]");
		Reply("getQuestList", QUESTS.Replace("[[0,100001,2],[321],\"\"],", ""));
		Click("ControlItemQuest.OnClickClaim");
		Assert.Equal("{\"rewardID\":321}", Sent("claimReward"));
		Assert.Equal("2096\nitem_speedup_1m 2/item_speedup_5m 1,000", UIMgrMenu.Instance.lblAlarm.GetComponent<UILabel>().text);
		Assert.Equal(0, GameData.sGameData.mNumReward);
		Assert.Equal(2, Asked("getQuestList"));
		Assert.Equal(new[] { "3201" }, Shown("panelQuest").GetComponentsInChildren<ControlItemQuest>().Select(c => c.transform.Find("name").GetComponent<UILabel>().text));
		NoErrors();
	}

	[Fact]
	public void AFailedClaimShowsNothing()
	{
		OpenQuests();
		Reply("claimReward", "[3]");
		Click("ControlItemQuest.OnClickClaim");
		Assert.NotNull(Sent("claimReward"));
		Assert.Equal(1, Asked("getQuestList"));
		NoErrors();
	}

	[Fact]
	public void ADoneQuestWithoutARewardRowClaimsNothing()
	{
		Enter();
		Reply("getQuestList", QUESTS.Replace("[321]", "null"));
		Click("UIMgrMenu.OnClickQuest");
		Click("ControlItemQuest.OnClickClaim");
		Assert.Null(Sent("claimReward"));
		NoErrors();
	}
}
