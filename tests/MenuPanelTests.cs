using System.Linq;
using Boomlagoon.JSON;
using UnityEngine;
using Xunit;

/// <summary>
/// The kingdom menu's panels and popups: HUD buttons, tile popups, bookmarks, scout, march popups, chat ticker,
/// alliance join, weekly event, the popup helpers and the popup panels.
/// </summary>
public class MenuPanelTests : GameTest
{
	// On the world map (gone to once), the server puts the tile there and I tap it.
	static void OpenTile(string tile)
	{
		if (UIMgrEmpire.Instance == null)
		{
			Click("UIMgrMenu.OnClickEmpireMap");
			Wait(1f);
		}
		JSONArray t = JSONArray.Parse(tile);
		Push("empire.update.fieldobject", "{\"data\":" + tile + "}");
		Click("UIMgrEmpire.OnClickTile", t[1].Int + "," + t[2].Int);
		Wait(0.5f);
	}

	static string Param(string popup) { return Shown(popup).GetComponent<UIPopUpRoot>().mParam; }

	// --- HUD buttons: panels open, stack and close ---

	[Fact]
	public void GoldButtonOpensTheGoldShopPopupAndBackIsBlockedWhileAPopupShows()
	{
		Enter();
		Click("UIMgrMenu.OnClickGold");
		Assert.NotNull(Shown("popupGoldShop"));
		Assert.True(PopUpManager.mPopUp);
		Click("UIMgrGoldShop.OnClose");
		Reply("getQuestList", "[0,[1,[]],[2,[]],[[[0,1,200101,1,0],null,\"\"]]]");
		Click("UIMgrMenu.OnClickQuest");
		Click("ControlItemQuest.OnClickSelf");
		Click("UIMgrMenu.OnClickBack");
		Assert.NotNull(Shown("panelQuest"));
		Click("UIPopUpQuestInfo.OnClose");
		Click("UIMgrMenu.OnClickBack");
		Assert.Null(Shown("panelQuest"));
		NoErrors();
	}

	[Fact]
	public void BattleMonitorButtonOnTheMapOpensTheMonitor()
	{
		Enter();
		Push("march.new", "{\"data\": [7,9001,8000,0,1,1,1,1,300,400,320,400,1699999950,1700000500,150,false,\"x\",501,3,\"Kingdom77\",0,[[50100101,100]]]}");
		Click("UIMgrMenu.OnClickEmpireMap");
		Wait(1);
		Assert.NotNull(UIMgrEmpire.Instance);
		Click("UIMgrMenu.OnClickBattleMonitor");
		Assert.NotNull(Shown("panelBattleMonitor"));
		Assert.Equal("976", Label("panelMenu(Clone)/panelTopBar/labelTitle/Label"));
		Assert.Equal("31", Label("panelBattleMonitor(Clone)/gridQuickSlot/0/Label"));
		Click("UIMgrMenu.OnClickBack");
		Assert.Null(Shown("panelBattleMonitor"));
		NoErrors();
	}

	[Fact]
	public void FavoritePanelListsTheFixedBookmarksAndTheServerOnes()
	{
		Enter();
		Reply("getBookmarkList", "[0,[[1,300,301,\"Home2\",\"Home2\",0]]]");
		Click("UIMgrMenu.OnClickFavorite");
		Assert.Equal("574", Label("panelMenu(Clone)/panelTopBar/labelTitle/Label"));
		Assert.Equal(5, Shown("panelFavorite").GetComponent<UIMgrFavorite>().scrList.transform.childCount);
		Assert.StartsWith("4011", Shown("panelFavorite").GetComponent<UIMgrFavorite>().label_top.text);
		Click("UIMgrFavorite.OnClickTarget", "btnTarget_off");
		Assert.Equal(0, Shown("panelFavorite").GetComponent<UIMgrFavorite>().scrList.transform.childCount);
		Click("UIMgrFavorite.OnClickFavorite", "btnFavorite_off");
		Assert.Equal(5, Shown("panelFavorite").GetComponent<UIMgrFavorite>().scrList.transform.childCount);
		NoErrors();
	}

	[Fact]
	public void AFailedBookmarkListKeepsTheListAndStillCountsTheServerBookmarks()
	{
		Enter();
		Reply("getBookmarkList", "[2,[[1,300,301,\"Home2\",\"Home2\",0],[1,5,6,\"B\",\"B\",1]]]");
		Click("UIMgrMenu.OnClickFavorite");
		Assert.Equal("4011:  2/5", Label("panelFavorite(Clone)/label_top"));
		Click("UIMgrFavorite.OnClickTarget", "btnTarget_off");
		Assert.Equal(0, Shown("panelFavorite").GetComponent<UIMgrFavorite>().scrList.transform.childCount);
		NoErrors();
	}

	[Fact]
	public void WorldMapPanelAsksForTheEmpiresAndListsThem()
	{
		Enter();
		Reply("getEmpireList", "[0,[[1,0,\"Asia\",0,\"jp\",0,3]]]");
		Click("UIMgrMenu.OnClickAreaMap");
		Assert.NotNull(Sent("getEmpireList"));
		Assert.Equal("2099 : NA", Label("panelWorldMap(Clone)/goWorldMap/Scroll View/Grid/1/panel/panelAreaCode/Label"));
		Assert.Equal("Asia", Label("panelWorldMap(Clone)/goAreaMap/Scroll View/1/Grid/1/panelName/Label"));
		NoErrors();
	}

	[Fact]
	public void AnAreaShowsItsEmpiresOnlyInAsiaAndAnEmpireIsEntered()
	{
		Enter();
		Reply("getEmpireList", "[0,[[2,0,\"Asia\",0,\"jp\",0,3]]]");
		Click("UIMgrMenu.OnClickAreaMap");
		Click("UIMgrWorldMap.OnClickAreaMap", "1");
		Assert.Equal("2099 : NA", Label("panelWorldMap(Clone)/goAreaMap/Panel/panelAreaCode/Label"));
		Assert.Null(Shown("itemEmpire"));
		Click("UIMgrWorldMap.OnClickWorldMap");
		Assert.False(Shown("panelWorldMap").transform.Find("goAreaMap").gameObject.activeSelf);
		Click("UIMgrWorldMap.OnClickAreaMap", "3");
		Assert.Equal("2099 : AS", Label("panelWorldMap(Clone)/goAreaMap/Panel/panelAreaCode/Label"));
		Click("UIMgrWorldMap.OnClickEmpire", "2");
		Wait(1f);
		Assert.Equal(2, GameData.sGameData.mMyEmpireCode);
		Assert.NotNull(UIMgrEmpire.Instance);
		Assert.Null(Shown("panelWorldMap"));
		NoErrors();
	}

	// --- Bookmark the current tile ---

	[Fact]
	public void BookmarkTheCurrentTileSendsEditBookmarkAndClosesTheEditPopup()
	{
		Enter();
		OpenTile("[9000,120,130,0,0,\"Field\",1,1]");
		Click("UIMgrMenu.OnClickAddFavorite");
		Assert.Equal("315 E:1 X:120 Y:130", Label("panelMenu(Clone)/panelEditFavorite/sprFrame/banner/lblTitle"));
		Assert.Equal("Field", Label("panelMenu(Clone)/panelEditFavorite/sprFrame/Name/Label"));
		Click("UIMgrMenu.OnClickTargetCheckBox");
		Reply("editBookmark", "[0]");
		Click("UIMgrMenu.OnClickConfirmEditFavorite");
		Assert.Equal("{\"empireCode\":1,\"x\":120,\"y\":130,\"name\":\"Field\",\"label\":0,\"type\":1}", Sent("editBookmark"));
		Assert.False(Menu.panelEditFavorite.activeSelf);
		NoErrors();
	}

	[Fact]
	public void BookmarkLimitReplyOffersTheBookmarkItemInTheItemPanel()
	{
		Enter();
		OpenTile("[9000,120,130,0,0,\"Field\",1,1]");
		Click("UIMgrMenu.OnClickAddFavorite");
		Reply("editBookmark", "[3]");
		Click("UIMgrMenu.OnClickConfirmEditFavorite");
		Assert.False(Menu.panelEditFavorite.activeSelf);
		Assert.Equal("285", Live<UIPopUpConfirm>().lblTitle.text);
		Assert.Equal("3195", Live<UIPopUpConfirm>().lblDesc.text);
		Click("UIPopUpConfirm.OnClickOK");
		Assert.NotNull(Shown("panelItem"));
		Assert.Equal(10101156, Menu.GetItemIconCode());
		NoErrors();
	}

	// --- Tile info popup per tile type ---

	[Fact]
	public void BanditCampingSanctuaryAndTowerTilesOpenTheirPopups()
	{
		Enter();
		Reply("getEmpireBanditObj", "[0,[401,2]]");
		OpenTile("[9004,10,11,401,0,\"\",2,1]");
		Assert.NotNull(Shown("popupBanditObj"));
		Click("UIPopUpRoot.OnClose");
		Reply("getEmpireCampingInfo", "[0,[1,\"Cam\",0,0,0,0,0,0,0,42,\"\",0,0,0,0]]");
		OpenTile("[9005,12,13,701,0,\"\",1,1]");
		Assert.NotNull(Shown("popupCampingObj"));
		Click("UIPopUpRoot.OnClose");
		Reply("getEmpireSanctuaryInfo", "[0,[201,1,1,20,21,0,0,0,0,0,\"\",0,\"\"],[],0]");
		OpenTile("[9006,20,21,201,0,\"\",1,1]");
		Assert.NotNull(Shown("popupSanctuaryObj"));
		Click("UIPopUpRoot.OnClose");
		Reply("getEmpireSanctuaryTowerInfo", "[0,[601,1]]");
		OpenTile("[9007,22,23,601,0,\"\",1,1]");
		Assert.NotNull(Shown("popupSanctuaryTowerObj"));
		NoErrors();
	}

	[Fact]
	public void TileInfoErrorResultShowsNotAvailable1931()
	{
		Enter();
		Reply("getEmpireKingdomInfo", "[4]");
		OpenTile("[9002,120,130,101,0,\"Eve\",7,1]");
		Assert.Null(Shown("popupOtherKingdom"));
		Assert.Equal("1931", Label("popupNotAvailable(Clone)/lblDesc"));
		Click("UIPopUpRoot.OnClose");
		Assert.Null(Shown("popupNotAvailable"));
		Assert.False(PopUpManager.mPopUp);
		NoErrors();
	}

	[Fact]
	public void UnknownTileTypeOpensNothing()
	{
		Enter();
		OpenTile("[9008,30,31,301,0,\"\",0,1]");
		Assert.False(PopUpManager.mPopUp);
		Assert.Equal(0, PopUpManager.PopupListCount);
		NoErrors();
	}

	// --- Scout ---

	static void ScoutWithResult(string result)
	{
		Reply("getEmpireKingdomInfo", "[0,[3,\"Eve\",0,100,0,0,0,0,0,555,\"\",0,\"\",0,0,[]]]");
		OpenTile("[9002,120,130,101,0,\"Eve\",7,1]");
		Click("UIPopUpOtherKingdom.OnClickScout");
		Assert.Equal("596", Live<UIPopUpConfirm>().lblTitle.text);
		Assert.Equal("601", Live<UIPopUpConfirm>().lblDesc.text);
		Reply("scoutToTile", result);
		Click("UIPopUpConfirm.OnClickOK");
	}

	[Fact]
	public void ScoutAsksTheCostThenSendsScoutToTileAndShowsEachErrorResult()
	{
		Enter();
		ScoutWithResult("[0]");
		Assert.Equal("{\"x1\":300,\"y1\":400,\"x2\":120,\"y2\":130,\"e2\":1,\"shogunID\":0,\"toUID\":\"555\"}", Sent("scoutToTile"));
		Assert.Null(Live<UIPopUpInfo>());
		Assert.Null(Live<UIPopUpConfirm>());
		foreach (var (result, key) in new[] { ("[2]", "3425"), ("[99]", "3916"), ("[7]", "2177") })
		{
			ScoutWithResult(result);
			Assert.Equal(key, Live<UIPopUpInfo>().lblDesc.text);
			Click("UIPopUpInfo.OnClickOK");
		}
		NoErrors();
	}

	[Fact]
	public void ScoutUnderMyShieldFogOrScoutShieldWarnsFirst()
	{
		Enter();
		Push("kingdom.update.buff", "{\"data\":[[1," + (int)Common.ABILITY_CODE.KINGDOM_SHIELD + ",0,0,0,1900000000]]}");
		Reply("getEmpireKingdomInfo", "[0,[3,\"Eve\",0,100,0,0,0,0,0,555,\"\",0,\"\",0,0,[]]]");
		OpenTile("[9002,120,130,101,0,\"Eve\",7,1]");
		Click("UIPopUpOtherKingdom.OnClickScout");
		Assert.Equal("2577", Live<UIPopUpConfirm>().lblDesc.text);
		Click("UIPopUpConfirm.OnClickOK");
		Assert.Equal("601", Live<UIPopUpConfirm>().lblDesc.text);
		Assert.Null(Sent("scoutToTile"));
		Click("UIPopUpConfirm.OnClickCancel");
		foreach (var (ability, key) in new[] { (Common.ABILITY_CODE.KINGDOM_FOG, "4854"), (Common.ABILITY_CODE.KINGDOM_SHIELD_SCOUT, "3925") })
		{
			Push("kingdom.update.buff", "{\"data\":[[1," + (int)ability + ",0,0,0,1900000000]]}");
			OpenTile("[9002,120,130,101,0,\"Eve\",7,1]");
			Click("UIPopUpOtherKingdom.OnClickScout");
			Assert.Equal(key, Live<UIPopUpConfirm>().lblDesc.text);
			Click("UIPopUpConfirm.OnClickCancel");
		}
		NoErrors();
	}

	// --- March popups ---

	[Fact]
	public void BanditAttackOpensTheMarchPopupInAttackMode()
	{
		Enter();
		Reply("getEmpireBanditObj", "[0,[401,2]]");
		OpenTile("[9004,10,11,401,0,\"\",2,1]");
		Click("UIMgrMenu.OnClickAttack");
		Assert.Null(Shown("popupBanditObj"));
		Assert.Equal("0", Param("popupReadyToMarch"));
		NoErrors();
	}

	[Fact]
	public void BanditRallyTakesTheChosenTimeToTheMarchPopupInRallyMode()
	{
		Enter();
		Reply("getEmpireBanditObj", "[0,[401,2]]");
		OpenTile("[9004,10,11,401,0,\"\",2,1]");
		Click("UIMgrMenu.OnClickViewOtherAlliance");
		Assert.Null(Shown("popupBanditObj"));
		Click("UIPopUpRally.OnClickCheck", "chk3");
		Assert.Equal(2, Live<UIPopUpRally>().selected);
		Assert.True(Live<UIPopUpRally>().iconCheck3.activeSelf);
		Assert.False(Live<UIPopUpRally>().iconCheck1.activeSelf);
		Click("UIPopUpRally.OnClickOK");
		Assert.Equal(2, GameData.sGameData.mRallySelectedTime);
		Assert.Null(Shown("popupRally"));
		Assert.Equal("2", Param("popupReadyToMarch"));
		NoErrors();
	}

	[Fact]
	public void TroopSupportToAnAllyOpensTheMarchPopupInSupportMode()
	{
		Enter();
		Push("alliance.join", "{\"d\":[31,\"Wolves\",\"XY\"]}");
		Click("UIPopUpRoot.OnClose");
		Reply("getEmpireKingdomInfo", "[0,[3,\"Eve\",0,100,0,0,0,0,0,555,\"XY\",0,\"\",0,31,[]]]");
		OpenTile("[9002,120,130,101,0,\"Eve\",7,1]");
		Click("UIMgrMenu.OnClickTroopsSupport");
		Assert.Null(Shown("popupAllianceKingdom"));
		Assert.Equal("1", Param("popupReadyToMarch"));
		NoErrors();
	}

	// --- Chat ticker ---

	[Fact]
	public void ChatPushShowsOnTheTickerAndInTheOpenChatAndAPrivateOneCountsUnread()
	{
		Enter();
		Click("UIMgrMenu.OnClickGlobalChatPanel");
		Push("chat.send", "{\"n\":\"Eve\",\"c\":\"hello\",\"s\":3,\"r\":\"e#1\",\"ci\":0,\"i\":99}");
		UILabel line = Menu.panelGlobalChatLog.GetComponentsInChildren<UILabel>(true).Last();
		Assert.Contains("hello", line.text);
		Assert.Equal("Eve: hello", UIMgrChat.sInstance.gridChat.GetComponentsInChildren<UILabel>().Last().text);
		Push("chat.send", "{\"n\":\"Eve\",\"c\":\"psst\",\"s\":3,\"r\":\"p#7\",\"ci\":0,\"i\":99}");
		Assert.Equal(1, GameData.sGameData.mNewChat[2].Int);
		Assert.True(UIMgrChat.sInstance.tab[2].transform.Find("badge").gameObject.activeSelf);
		NoErrors();
	}

	[Fact]
	public void AllianceChatButtonWithoutAllianceOpensTheAlliancePanel()
	{
		Enter();
		Click("UIMgrMenu.OnClickAllianceChatPanel");
		Assert.NotNull(Shown("panelAlliance"));
		Assert.Null(Shown("panelChat"));
		NoErrors();
	}

	// --- Alliance join and badges ---

	[Fact]
	public void AllianceJoinPushStoresTheAllianceAndJoinsItsChat()
	{
		Enter();
		Push("alliance.join", "{\"d\":[31,\"Wolves\",\"WLF\"]}");
		Assert.Equal(31, GameData.sGameData.GetMyAllianceID());
		Assert.Equal("{\"id\":31}", Sent("alliance.chat.join"));
		Assert.Equal("1011", Param("popupNotAvailable"));
		NoErrors();
	}

	[Fact]
	public void AllianceInvitesOnEntryAndByPushShowTheAllianceBadge()
	{
		Enter(EnterKingdomReply.Replace(",[],0]", ",[],3]"));
		Assert.Equal("3", Label("panelMenu(Clone)/panelCommonMenu/panelNewAlliance/lblNewAlliance"));
		Push("alliance.invite.request", "{}");
		Assert.Equal("4", Label("panelMenu(Clone)/panelCommonMenu/panelNewAlliance/lblNewAlliance"));
		NoErrors();
	}

	[Fact]
	public void RewardPushShowsTheRewardBadge()
	{
		Enter();
		Push("user.add.reward", "{}");
		Wait(1.5f);
		Assert.Equal("1", Label("panelMenu(Clone)/panelCommonMenu/panelNewReward/lblNewReward"));
		NoErrors();
	}

	// --- Weekly event info ---

	[Fact]
	public void WeeklyCollectEventOpensTheEventInformationPopupAndAnotherTypeNothing()
	{
		const string COLLECT = "[0,[0,2,7,\"\",\"Collect!\",\"x\",\"y\",\"Gather wood\",\"a\",\"b\",\"c\",\"d\",\"e\",\"f\",\"g\",\"h\",\"i\",\"j\",\"k\",\"l\",\"m\"]]";
		Enter();
		Reply("getEmpireResourceObj", "[0,[501,3,1,140,150,0,0]]");
		Reply("getEventList", "[0,[]]");
		Reply("getCurrentWeeklyEvent", COLLECT);
		OpenTile("[9003,140,150,501,0,\"\",3,1]");
		Reply("getCurrentWeeklyEvent", "[0,[0,1]]");
		Click("UIPopUpResourceObj.OnClickEventLinkIcon");
		Assert.Null(Live<UIMgrEventInformationCollect>());
		Reply("getCurrentWeeklyEvent", COLLECT);
		Click("UIPopUpResourceObj.OnClickEventLinkIcon");
		Assert.NotNull(Live<UIMgrEventInformationCollect>());
		NoErrors();
	}

	// --- Popup helpers; UIPopUpRoot: a text-only popup shows the key it was opened with ---

	[Fact]
	public void BuildingWithTooLittleFoodShowsTheUpgradeErrorUntilClosed()
	{
		JSONArray ek = JSONArray.Parse(EnterKingdomReply);
		ek[2] = JSONArray.Parse("[[1,40100101,5],[213,40100210,0]]");
		ek[1].Array[2].Array[0] = 100;
		Enter(ek.ToString());
		Click("UIMgrKingdom.OnClickGround", "ground213");
		Click("UIMgrLockGround.OnClickBuild");
		Assert.Null(Sent("buildBuilding"));
		Assert.Equal("POPUP_UPGRADE_ERROR", Label("popupUpgradeError(Clone)/lblDesc"));
		Click("UIPopUpRoot.OnClose");
		Assert.Null(Shown("popupUpgradeError"));
		NoErrors();
	}

	[Fact]
	public void ConfirmPopupCancelRunsNoCallback()
	{
		Enter();
		bool ok = false;
		Menu.AddConfirmPopUp("T", "D", data => ok = true);
		Wait(0.3f);
		Click("UIPopUpConfirm.OnClickCancel");
		Assert.False(ok);
		Assert.Null(Live<UIPopUpConfirm>());
		NoErrors();
	}

	// --- UIPopupPanel and UIPopupPanelManager (the level-up popup) ---

	[Fact]
	public void ShogunLevelUpPushPlaysTheLevelUpPopupOneLevelUp()
	{
		Enter();
		Push("shogun.update.level", "{\"data\":[6,0,0,0]}");
		GameObject popup = Shown("popupLevelup");
		Assert.NotNull(popup);
		Assert.Equal("3188", Label("popupLevelup(Clone)/lblDesc"));
		Assert.True(popup.GetComponent<UIPopupPanel>().IsIn);
		Assert.Equal(1, UIPopupPanelManager.CurrentLevel);
		Assert.Equal(100, popup.GetComponent<UIPanel>().depth);
		Wait(1.5f);
		Assert.False(Menu.panelCommonMenu.activeSelf);
		Click("UIPopUpRoot.OnClose");
		Wait(1.5f);
		Assert.Null(Shown("popupLevelup"));
		Assert.Equal(0, UIPopupPanelManager.CurrentLevel);
		Assert.True(UIPopupPanelManager.IsProcessed);
		Assert.True(Menu.panelCommonMenu.activeSelf);
		NoErrors();
	}

	[Fact]
	public void TwoLevelUpsAtOnceStackOneAboveTheOther()
	{
		Enter();
		Push("shogun.update.level", "{\"data\":[6,0,0,0]}");
		Push("shogun.update.level", "{\"data\":[7,0,0,0]}");
		int[] depths = Player.AllObjects().Where(g => g.name.StartsWith("popupLevelup")).Select(g => g.GetComponent<UIPanel>().depth).ToArray();
		Assert.Equal(new[] { 100, 200 }, depths);
		Assert.Equal(2, UIPopupPanelManager.CurrentLevel);
		NoErrors();
	}
}
