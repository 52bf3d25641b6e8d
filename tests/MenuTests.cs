using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The kingdom menu (UIMgrMenu) after login: the Loading and kingdom scenes, the HUD's labels and badges, its pushes,
/// the task bar, the world map switch, the panel stack and logout.
/// </summary>
public class MenuTests : GameTest
{
	// A march row: [marchID, kingdomID, toKingdomID, allianceID, workerCode, type, state, empireCode, x1, y1, x2, y2,
	// startTime, finishTime, numTroops, isHideScout, toTileOwnerName]
	const string MY_ATTACK = "[7,9001,8000,0,1,1,1,1,300,400,320,400,1699999950,1700000050,50,false,\"x\"]";
	const string ENEMY_ATTACK = "[8,8000,9001,0,1,1,1,1,200,400,300,400,1700000000,1700000100,50,false,\"Kingdom77\"]";

	static bool Shown(GameObject go) { return go != null && go.activeInHierarchy; }

	static int Count(string command) { return GameServer.Received.Count(r => r.name == command); }

	static GameObject Panel(string name) { return Menu.transform.Find(name + "(Clone)")?.gameObject; }

	static void SwitchMap()
	{
		Click("UIMgrMenu.OnClickEmpireMap");
		Wait(1f);
	}

	[Fact]
	public void LoginCreatesTheMenuLoadsTheKingdomAndWiresThePushes()
	{
		Enter();
		Assert.NotNull(Live<UIMgrMenu>());
		Assert.NotNull(Live<UIMgrKingdom>());
		Assert.Null(Live<LoadingScene>());
		Assert.NotNull(Sent("enterKingdom"));
		Push("kingdom.update.gold", "{\"data\": 9999}");
		Assert.Equal("9,999", Label("panelTopMenu/labelGold"));
		NoErrors();
	}

	[Fact]
	public void EnterKingdomFillsTheTopBar()
	{
		Enter();
		Assert.Equal("5", Label("panelTopMenu/labelLevel"));
		Assert.Equal("123,456", Label("panelTopMenu/labelPower"));
		Assert.Equal("2,500", Label("panelTopMenu/labelGold"));
		Assert.Equal("120K", Label("panelTopMenu/panelResBtns/btnMeal/labelMeelAmount"));
		Assert.Equal("1.50K", Label("panelTopMenu/panelResBtns/btnSilver/labelSilverAmount"));
		Assert.Equal("shogun_face_1", Menu.iconShogun.spriteName);
		Assert.Equal(0.4f, Menu.sliderShogunExp.value, 3);
		Assert.Contains("\"id\":9001", Sent("join.kingdom"));
		NoErrors();
	}

	[Fact]
	public void AnEnterKingdomReplyWithoutTheInviteCountStillFillsTheTopBar()
	{
		Enter(EnterKingdomReply.Substring(0, EnterKingdomReply.Length - 3) + "]");
		Assert.Equal("123,456", Label("panelTopMenu/labelPower"));
		Assert.Contains("\"id\":9001", Sent("join.kingdom"));
		NoErrors();
	}

	[Fact]
	public void AnEmptyEnterKingdomReplyGoesBackToTheTitle()
	{
		Enter("[]");
		Assert.NotNull(Live<UIMgrTitle>());
		Assert.Null(UIMgrMenu.Instance);
		NoErrors();
	}

	[Fact]
	public void TheKingdomSceneShowsTheKingdomMenu()
	{
		Enter();
		Assert.True(Shown(Menu.btnWorldmap));
		Assert.False(Shown(Menu.btnKingdom));
		Assert.True(Shown(Menu.panelKingdomMenu));
		Assert.Null(Label("panelCommonMenu/panelEmpire/panelLocation/lblX"));
		NoErrors();
	}

	[Fact]
	public void TheRefreshCountsMyMarchesAndFlagsAnAttackOnMe()
	{
		Enter();
		Push("kingdom.update.booster", "{\"data\": [385, 1]}");
		Push("march.new", "{\"data\": " + MY_ATTACK + "}");
		Push("march.new", "{\"data\": " + ENEMY_ATTACK + "}");
		Wait(1f);
		Assert.Equal("1", Label("panelCommonMenu/btnMarchList/lblNumMarchList"));
		Assert.True(Shown(Menu.btnUnderAttack));
		Assert.True(Menu.GetMarchInfo(7).mMyMarchLocX > 300);
		Push("march.delete", "{\"data\": 8}");
		Wait(1f);
		Assert.False(Shown(Menu.btnUnderAttack));
		NoErrors();
	}

	[Fact]
	public void ThePingGoesOutEveryTenSecondsAndItsReplyKeepsTheConnection()
	{
		Enter();
		int pings = Count("Ping");
		Wait(10f);
		Assert.Equal(pings + 1, Count("Ping"));
		Assert.Contains("77", Sent("Ping"));
		Reply("Ping", "[0]");
		int joins = Count("join.kingdom");
		Wait(10f);
		Assert.Equal(joins, Count("join.kingdom"));
		NoErrors();
	}

	[Fact]
	public void AReopenedSocketReloadsTheKingdomAndJoinsAgain()
	{
		Enter();
		Push("disconnect", "{}");
		Assert.Equal(2, Count("enterKingdom"));
		Assert.NotNull(KOSStart.sInstance.goLoadingPopUp);
		int joins = Count("join.kingdom");
		Push("open", "{}");
		Assert.Equal(joins + 1, Count("join.kingdom"));
		Assert.Equal(1, Count("join.empire"));
		Wait(5f);
		Assert.True(KOSStart.sInstance.goLoadingPopUp == null);
		NoErrors();
	}

	[Fact]
	public void TheTaskBarShowsTheJobsAndFinishesOneForFree()
	{
		Enter();
		Assert.Equal(2, Menu.gridTask.transform.childCount);
		Assert.Equal("FREE", Label("panelTopMenu/panelTask/gridTask/itemTask(Clone)/lblFree"));
		Click("UIMgrMenu.OnClickTask");
		Assert.Equal(2, Menu.detailInfo.transform.childCount);
		Assert.Equal("building_castle Lv.6 293", Label("panelTopMenu/panelTask/detailInfo/progressBarTask(Clone)/lblTask"));
		Reply("freeFinishTask", "[0]");
		Click("UIMgrMenu.OnClickFreeTask", "panelMenu(Clone)/panelTopMenu/panelTask/detailInfo/progressBarTask(Clone)");
		Assert.Contains("1000", Sent("freeFinishTask"));
		Assert.Equal(1, Menu.detailInfo.transform.childCount);
		Click("UIMgrMenu.OnClickTask");
		Assert.Equal(1, Menu.gridTask.transform.childCount);
		NoErrors();
	}

	[Fact]
	public void PanelsStackAndBackAndCloseAllUnwindThem()
	{
		Enter();
		Click("UIMgrMenu.OnClickMail");
		Assert.True(Shown(Panel("panelMail")));
		Assert.True(Shown(Menu.panelTopBar));
		Assert.False(Shown(Menu.panelTopMenu));
		Assert.True(Menu.btnKingdom.activeSelf);
		Click("UIMgrMenu.OnClickQuest");
		Assert.True(Shown(Panel("panelQuest")));
		Assert.False(Shown(Panel("panelMail")));
		Click("UIMgrMenu.OnClickBack");
		Assert.Null(Panel("panelQuest"));
		Assert.True(Shown(Panel("panelMail")));
		Click("UIMgrMenu.OnClickQuest");
		Click("UIMgrMenu.OnClickPanelAllClose");
		Assert.Null(Panel("panelMail"));
		Assert.Null(Panel("panelQuest"));
		Assert.True(Shown(Menu.panelTopMenu));
		Assert.False(Shown(Menu.panelTopBar));
		Assert.True(Menu.btnWorldmap.activeSelf);
		NoErrors();
	}

	[Fact]
	public void EachHudButtonOpensItsPanel()
	{
		Enter(EnterKingdomReply.Replace("[2,40100102,3]]", "[2,40100102,3],[3,40100116,1]]").Replace("5,1],[],[],[],[],[]", "5,1],[],[],[],[],[[1]]"));
		string[] buttons = { "OnClickPower:Shogun/panelProfile", "OnClickShogun:Shogun/panelShogun", "OnClickArmory:panelArmory",
			"OnClickMeal:panelResourceShop", "OnClickSilver:panelResourceShop", "OnClickVIP:panelVIP", "OnClickMail:panelMail",
			"OnClicSetting:panelSetting", "OnClickCollection:panelCollection", "OnClickAlliance:panelAlliance",
			"OnClickQuest:panelQuest", "OnClickFavorite:panelFavorite", "OnClickMarch:panelMarch",
			"OnClickAllianceSupport:panelAlliance", "OnClickAreaMap:panelWorldMap", "OnClickInventory:panelItem",
			"OnClickGlobalChatPanel:panelChat" };
		foreach (string b in buttons)
		{
			string[] p = b.Split(':');
			Click("UIMgrMenu." + p[0]);
			Assert.NotNull(Panel(p[1].Substring(p[1].IndexOf('/') + 1)));
			Assert.True(Menu.panelTopBar.activeSelf, p[0]);
			Click("UIMgrMenu.OnClickPanelAllClose");
			Wait(1f);
		}
		Click("UIMgrMenu.OnClickSilver");
		Assert.Equal(6, GameData.sGameData.mCurrentPositionCode);
		NoErrors();
	}

	[Fact]
	public void TheWorldMapButtonSwitchesToTheMapAndBack()
	{
		Enter();
		SwitchMap();
		Assert.NotNull(Live<UIMgrEmpire>());
		Assert.True(Shown(Menu.btnKingdom));
		Assert.Equal("300", Label("panelCommonMenu/panelEmpire/panelLocation/lblX"));
		Assert.Equal("400", Label("panelCommonMenu/panelEmpire/panelLocation/lblY"));
		SwitchMap();
		Assert.NotNull(Live<UIMgrKingdom>());
		Assert.Equal(1, Count("leave.empire"));
		Assert.True(Shown(Menu.btnWorldmap));
		NoErrors();
	}

	[Fact]
	public void LogoutGoesBackToTheTitleAndForgetsTheAccount()
	{
		Enter();
		Click("UIMgrMenu.OnClicSetting");
		Click("UIMgrMenu.OnClickLogout");
		Assert.NotNull(Live<UIMgrTitle>());
		Assert.Null(UIMgrMenu.Instance);
		Assert.Equal("", PlayerPrefs.GetString("kos_cbt_site_uid_1", ""));
		Enter();
		GameServer.Received.Clear();
		Push("disconnect", "{}");
		Assert.Equal(1, Count("enterKingdom"));
		NoErrors();
	}

	[Fact]
	public void TheCoordinateSearchCentresTheMapAndRefusesOneOutsideIt()
	{
		Enter();
		SwitchMap();
		Click("UIMgrMenu.OnClickSearch");
		Assert.Equal("1", Label("panelEmpireSearch/sprFrame/lblE"));
		Assert.Equal("300", Label("panelEmpireSearch/sprFrame/lblX/Label"));
		Input("UIMgrMenu.panelEmpireSearch/sprFrame/lblX", "601");
		Click("UIMgrMenu.OnClickGoInEmpireSearch");
		Assert.True(Shown(Menu.panelEmpireSearch));
		Assert.Equal("1234", Live<UIPopUpInfo>().mParam);
		int x, y;
		Live<UIMgrEmpire>().GetCurrentTile(out x, out y);
		Assert.Equal(300, x);
		Click("UIPopUpRoot.OnClose");
		Input("UIMgrMenu.panelEmpireSearch/sprFrame/lblX", "120");
		Input("UIMgrMenu.panelEmpireSearch/sprFrame/lblY", "80");
		Click("UIMgrMenu.OnClickGoInEmpireSearch");
		Assert.False(Shown(Menu.panelEmpireSearch));
		Wait(1f);
		Assert.Equal("120", Label("panelCommonMenu/panelEmpire/panelLocation/lblX"));
		Assert.Equal("80", Label("panelCommonMenu/panelEmpire/panelLocation/lblY"));
		NoErrors();
	}

	[Fact]
	public void MailPushesSetTheMailBadge()
	{
		Enter();
		Push("mail.new", "{\"data\": 5}");
		Assert.Equal("5", Label("panelCommonMenu/panelNewMail/lblNewMail"));
		Push("mail.new.type", "{\"data\": [[0, 2], [99, 3], [0, 1]]}");
		Assert.Equal(3, GameData.sGameData.mNumMail[0].Int);
		Assert.Equal(3, GameData.sGameData.mNumMail[2].Int);
		Push("mail.new", "{\"data\": 150}");
		Assert.Equal("99+", Label("panelCommonMenu/panelNewMail/lblNewMail"));
		Push("mail.new", "{\"data\": 0}");
		Assert.False(Shown(Menu.panelNewMail));
		NoErrors();
	}

	[Fact]
	public void AQuestClaimShowsTheAlarmBannerForFiveSeconds()
	{
		Enter();
		Push("quest.claim", "{\"data\": [[100, 200]]}");
		Assert.Equal("1054", Label("panelAlarm/lblAlarm"));
		Wait(5f);
		Assert.False(Shown(Menu.panelAlarm));
		NoErrors();
	}

	[Fact]
	public void ShogunPushesMoveTheLevelAndTheExpBar()
	{
		Enter();
		Push("shogun.update.exp", "{\"data\": [5, 1250]}");
		Assert.Equal(0.5f, Menu.sliderShogunExp.value, 3);
		Push("shogun.update.level", "{\"data\": [6, 1500, 0, 4]}");
		Assert.Equal("6", Label("panelTopMenu/labelLevel"));
		Assert.Equal(0f, Menu.sliderShogunExp.value, 3);
		Assert.Equal("popupLevelup(Clone)", Live<UIPopUpInfo>().name);
		Push("shogun.update.stamina", "{\"data\": [4, 10, 1700000900]}");
		Assert.Equal(4, GameData.sGameData.shogunInfo[5].Int);
		NoErrors();
	}

	[Fact]
	public void KingdomValuePushesRewriteTheTopBar()
	{
		Enter();
		Push("kingdom.update.power", "{\"data\": 200000}");
		Push("kingdom.update.resource", "{\"data\": [1000, 2000, 3000, 4000, 5000, 6000]}");
		Push("kingdom.update.troops", "{\"data\": [10101001, 40, 1]}");
		Assert.Equal("200,000", Label("panelTopMenu/labelPower"));
		Assert.Equal("1K", Label("panelTopMenu/panelResBtns/btnMeal/labelMeelAmount"));
		Assert.Equal("6K", Label("panelTopMenu/panelResBtns/btnSilver/labelSilverAmount"));
		Assert.Equal(40, GameData.sGameData.GetCureTroopsValue());
		NoErrors();
	}

	[Fact]
	public void JobPushesReachTheTaskBar()
	{
		Enter();
		Push("kingdom.add.job", "{\"data\": [40100105, 3, 0, 0, 1700001000, 1000]}");
		Assert.Equal(3, Menu.gridTask.transform.childCount);
		Push("kingdom.update.job", "{\"data\": [40100105, 3, 0, 0, 1700000200, 1000]}");
		Assert.Equal(200, KingdomManager.sInstance.GetJob(40100105).finishTimeStamp - 1700000000);
		NoErrors();
	}

	[Fact]
	public void ABattleFinishPutsTheMusicBack()
	{
		Enter();
		Push("march.underattack", "{\"data\": " + ENEMY_ATTACK + "}");
		Assert.Equal(SoundManager.STATE.UNDER_ATTACK, SoundManager.sInstance.GetState());
		Push("battle.finish3", "{\"march\": 8, \"data\": [1]}");
		Push("battle.finish2", "{}");
		Assert.Equal(SoundManager.STATE.NORMAL, SoundManager.sInstance.GetState());
		NoErrors();
	}

	[Fact]
	public void ABoosterBuffLightsTheBoosterButton()
	{
		Enter();
		Assert.Equal("btnBoosterX", Menu.btnBuff.GetComponent<UISprite>().spriteName);
		Push("kingdom.update.buff", "{\"data\": [[1, 17, 0, 0, 0, 1700009000]]}");
		Assert.Equal("btnBooster", Menu.btnBuff.GetComponent<UISprite>().spriteName);
		Reply("getCastleInfo", "[0, [], [0, 0, 300, 400]]");
		Click("UIMgrMenu.OnClickBuffList");
		Assert.NotNull(Live<UIMgrBoosterList>());
		NoErrors();
	}

	[Fact]
	public void TheVIPLabelShowsTheLevelWhiteWhileActive()
	{
		Enter();
		Assert.Equal("3", Label("panelTopMenu/lblVIPLevel"));
		Assert.Equal(Color.white, Menu.lblVIPLevel.color);
		Push("user.update.vip", "{\"data\": [4, 3100]}");
		Assert.Equal("4", Label("panelTopMenu/lblVIPLevel"));
		NoErrors();
	}

	[Fact]
	public void AnExpiredVIPIsShownBlack()
	{
		Enter(EnterKingdomReply.Replace("1700086400", "1699990000"));
		Assert.Equal(new Color(0, 0, 0, 1), Menu.lblVIPLevel.color);
		NoErrors();
	}

	[Fact]
	public void ADisabledMenuIgnoresTheWorldMapButton()
	{
		Enter();
		Menu.SetEnable(false);
		SwitchMap();
		Assert.NotNull(Live<UIMgrKingdom>());
		Assert.Null(Live<UIMgrEmpire>());
		NoErrors();
	}

	[Fact]
	public void TheIndicatorShowsWhileARequestWaits()
	{
		Enter();
		Assert.False(Shown(UIMgrIndicator.Instance.Content));
		Click("UIMgrMenu.OnClickBuffList");
		Assert.True(Shown(UIMgrIndicator.Instance.Content));
		NoErrors();
	}

	[Fact]
	public void TheTopMenuButtonStepsTheTaskBarOpenAndShut()
	{
		Enter();
		Click("UIMgrTopMenu.ButtonType");
		Assert.Equal(UIMgrTopMenu.TOP_TYPE.BAR, UIMgrTopMenu.Instance.GetTopType());
		Assert.Equal(2, Menu.detailInfo.transform.childCount);
		Click("UIMgrTopMenu.ButtonType");
		Assert.Equal(UIMgrTopMenu.TOP_TYPE.CIRCLE, UIMgrTopMenu.Instance.GetTopType());
		Assert.Equal(0, Menu.detailInfo.transform.childCount);
		Assert.Equal(2, Menu.gridTask.transform.childCount);
		NoErrors();
	}

	// The chat panel shows its tab's room from the chat log, then each pushed line
	[Fact]
	public void TheChatPanelListsTheKeptLinesOfItsTab()
	{
		Enter();
		Push("chat.send", "{\"n\":\"Eve\",\"c\":\"hello\",\"s\":3,\"r\":\"e#1\",\"ci\":0,\"i\":99}");
		Push("chat.send", "{\"n\":\"Eve\",\"c\":\"psst\",\"s\":3,\"r\":\"p#7\",\"ci\":0,\"i\":99}");
		Push("chat.send", "{\"n\":\"Bob\",\"c\":\"far\",\"s\":3,\"r\":\"e#2\",\"ci\":0,\"i\":98}");
		Wait(1f);
		Click("UIMgrMenu.OnClickGlobalChatPanel");
		Assert.Equal(new[] { "Eve: hello" }, UIMgrChat.sInstance.gridChat.GetComponentsInChildren<UILabel>().Select(l => l.text));
		Click("UIMgrChat.OnClickTab", "tab2");
		Assert.Equal(new[] { "Eve: psst" }, UIMgrChat.sInstance.gridChat.GetComponentsInChildren<UILabel>().Select(l => l.text));
		Assert.Equal(0, GameData.sGameData.mNewChat[2].Int);
		NoErrors();
	}
}
