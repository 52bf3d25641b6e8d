using System.Linq;
using Boomlagoon.JSON;
using UnityEngine;
using Xunit;

/// <summary>
/// Mail reports, the troops-detail popup, the running-march popup and its recall, the wall's traps and the treasure
/// house's stolen royal books.
/// </summary>
public class MailBattleTests : GameTest
{
	// getMailList reply: a battle report (remaining/sent rows per side and traps) with a troop-info module (the same
	// battle state), a normal mail from Alice (uid 77) with one location, then scout, subdue, gathering and
	// resource-support reports, and an event report (a personal event, 1,500 points, 5 of item 10100001).
	const string MAILS = "[0,[[11,\"$$2571$$\",\"\",1700000000,1,[0,[0,0,\"Enemy\",[[[1,[[50100101,60,0,10]],\"nick\",9001,99]],[[2,[[50100201,0]],\"Enemy\",8000,0]],[[0,[[50200101,4]],\"Enemy\",8000,0]]],[[[1,[[50100101,100]],\"nick\",9001,99]],[[2,[[50100201,50]],\"Enemy\",8000,0]],[[0,[[50200101,10]],\"Enemy\",8000,0]]],2,[100,200,300,400,500,600],[0,0],1,\"nick\"]],1,0,[1,300,400],[1,300,400],0,\"\",0,[[23,101,[[[[1,[[50100101,60,0,10]],\"nick\",9001,99]],[[2,[[50100201,0]],\"Enemy\",8000,0]],[[0,[[50200101,4]],\"Enemy\",8000,0]]],[[[1,[[50100101,100]],\"nick\",9001,99]],[[2,[[50100201,50]],\"Enemy\",8000,0]],[[0,[[50200101,10]],\"Enemy\",8000,0]]]]]]],[12,\"Hello\",\"Come to E:1 X:5 Y:6\",1700000100,0,[1,5,6],0,0,[],[],77,\"Alice\",9001],[13,\"$$2571$$\",\"\",1700000000,1,[0,[[1000,2000,3000,4000,5000,6000],12,340,\"Spy\",3]],2,0,[1,310,410],[],0,\"\",0],[14,\"$$1880$$\",\"\",1700000000,1,[1,0,0,0,[[20100101,2]],[0,401,1],1500],3,0,[],[1,10,20],0,\"\",0],[15,\"$$1870$$\",\"\",1700000000,1,[0,501,3,[10,20,30,40,50,60,70]],6,0,[],[1,7,8],0,\"\",0],[16,\"$$1871$$\",\"\",1700000000,1,[1,\"Bob\",2,\"Ann\",[1,2,3,4,5,6]],8,0,[],[1,9,9],0,\"\",0],[17,\"$$2620$$\",\"\",1700000000,1,[[[10100001,5],[0,0],[10100002,9]],[3,1,1,1699990000,1700090000,1,1699980000,\"\",\"\"],1500,0],4,0,[],[],0,\"\",0]]]";

	// A march row of mine with its tile, commander, name, speed and troops: an attack, marching.
	const string MARCH = "[7,9001,8000,0,1,1,1,1,300,400,320,400,1699999950,1700000500,150,false,\"x\",501,3,\"Kingdom77\",0,[[50100101,100],[50100201,50]]]";

	// A stolen royal book row: id 500, STEAL, from Carl [TAG] (uid 4242), infantry book level 2, steal id 77; release
	// window 1699999000..RELEASE, burn window 1700000000..1700007200.
	const string BOOK = "[500,1,0,\"Carl\",0,2,1699999000,1700000000,0,0,0,77,0,4242,\"TAG\",RELEASE,1700007200]";

	static string Text(string popup, string path) { return Shown(popup).transform.Find(path).GetComponent<UILabel>().text; }

	static void OpenMail(int index, string mails = MAILS)
	{
		Enter();
		Reply("getMailList", mails);
		Click("UIMgrMenu.OnClickMail");
		Wait(0.5f);
		Click("UIMgrMail.OnClickMail", "gridMail/" + index);
	}

	/// <summary>
	/// Enters with a wall (slot 112) and 30 traps 50200101, taps the wall and touches the west (1) trap button.
	/// </summary>
	static void OpenSetTrap()
	{
		JSONArray ek = JSONArray.Parse(EnterKingdomReply);
		ek[2] = JSONArray.Parse("[[1,40100101,5],[112,40100117,3]]");
		ek[19] = JSONArray.Parse("[[50200101,30]]");
		Enter(ek.ToString());
		Click("UIMgrKingdom.OnClickGround", "ground112");
		Click("UIMgrWall.OnClickSetTrap", "traps/1_50200101");
		Wait(0.2f);
	}

	/// <summary>
	/// Enters with a treasure house (slot 105) and taps it.
	/// </summary>
	static void OpenTreasureHouse(long release)
	{
		JSONArray ek = JSONArray.Parse(EnterKingdomReply);
		ek[2] = JSONArray.Parse("[[1,40100101,5],[105,40100105,3]]");
		Enter(ek.ToString());
		Reply("getStealRoyalBookList", "[0,[" + BOOK.Replace("RELEASE", release.ToString()) + "]]");
		Click("UIMgrKingdom.OnClickGround", "ground105");
		Wait(0.5f);
	}

	// --- mail ---

	[Fact]
	public void MailListsTheMailsAndABattleReportShowsBothSides()
	{
		OpenMail(0);
		Assert.Equal("{}", Sent("getMailList"));
		Assert.Equal("Hello", Text("panelMail", "panelList/gridMail/1/lblTitle"));
		Assert.Equal("942", Text("panelMail", "panelBattleReport/lblResult"));
		Assert.Equal("E:1 X:300 Y:400", Text("panelMail", "panelBattleReport/lblLocation"));
		Assert.Equal("nick", Text("panelMail", "panelBattleReport/lblShogunName0"));
		Assert.Equal("Enemy", Text("panelMail", "panelBattleReport/lblShogunName1"));
		Assert.Equal("40", Text("panelMail", "panelBattleReport/lblLoseTroops0"));
		Assert.Equal("-50", Text("panelMail", "panelBattleReport/lblPower1"));
		Assert.Equal("6", Text("panelMail", "panelBattleReport/lblLoseTraps1"));
		Assert.Equal("+600", Text("panelMail", "panelBattleReport/panelLoot/lblRes5"));
		Assert.Equal(System.DateTimeOffset.FromUnixTimeSeconds(1700000000).LocalDateTime.ToString("yyyy/MM/dd HH:mm:ss"),
			Text("panelMail", "panelBattleReport/lblTime"));
		Assert.False(Shown("panelMail").transform.Find("panelList").gameObject.activeSelf);
		Click("UIMgrMenu.OnClickBack");
		Assert.True(Shown("panelMail").transform.Find("panelList").gameObject.activeSelf);
		Assert.False(Shown("panelMail").transform.Find("modTroopsInfo2").gameObject.activeSelf);
		NoErrors();
	}

	[Fact]
	public void BigLossReportShowsOnlyTheLeaders()
	{
		OpenMail(0, MAILS.Replace("]],1,0,[1,300,400]", "]],7,0,[1,300,400]"));
		Assert.Equal("Enemy", Text("panelMail", "panelBattleReport/lblShogunName1"));
		Assert.Equal("", Text("panelMail", "panelBattleReport/lblResult"));
		Assert.Equal("", Text("panelMail", "panelBattleReport/lblTotalTroops0"));
		Assert.True(Shown("panelMail").transform.Find("panelBattleReport/iconShogun1/imgLost").gameObject.activeSelf);
		NoErrors();
	}

	[Fact]
	public void ReportOfALostBattleShowsTheWinnerLeftAndStampsTheLoser()
	{
		OpenMail(0, MAILS.Replace("[0,[0,0,\"Enemy\"", "[1,[0,0,\"Enemy\""));
		Assert.Equal("nick", Text("panelMail", "panelBattleReport/lblShogunName0"));
		Assert.Equal("50", Text("panelMail", "panelBattleReport/lblTotalTroops0"));
		Assert.False(Shown("panelMail").transform.Find("panelBattleReport/iconShogun0/imgLost").gameObject.activeSelf);
		Assert.True(Shown("panelMail").transform.Find("panelBattleReport/iconShogun1/imgLost").gameObject.activeSelf);
		NoErrors();
	}

	[Fact]
	public void TroopInfoModuleOpensTheTroopsDetailOfMySide()
	{
		OpenMail(0);
		Assert.Equal("585", Text("panelMail", "modTroopsInfo2/lblBtn00"));
		Assert.Equal("605", Text("panelMail", "modTroopsInfo2/lblBtn10"));
		Click("ControlMailModTroopsInfo2.OnClickMy", "btnInfo00");
		Wait(0.2f);
		Assert.Equal("2581 [585]", Text("popupTroopsDetail", "sprFrame/banner/labelTitle"));
		Assert.Equal("60/100", Text("popupTroopsDetail", "sprFrame/Scroll View/Table/itemTroopsHead1(Clone)/lblValue"));
		Assert.Equal("60/100", Text("popupTroopsDetail", "sprFrame/Scroll View/Table/itemTroopsItem1(Clone)/lblValue0"));
		Assert.Equal("30", Text("popupTroopsDetail", "sprFrame/Scroll View/Table/itemTroopsItem3(Clone)/lblName"));
		Assert.Equal("10", Text("popupTroopsDetail", "sprFrame/Scroll View/Table/itemTroopsItem3(Clone)/item4/lblName"));
		Click("UIPopUpTroopsDetail.OnClickClose");
		Wait(0.2f);
		Assert.Null(Shown("popupTroopsDetail"));
		NoErrors();
	}

	[Fact]
	public void ScoutReportShowsApproximateResourcesAtLevelOne()
	{
		OpenMail(2);
		Assert.Equal("1042", Text("panelMail", "panelScoutReport/lblResult"));
		Assert.Equal("Spy", Text("panelMail", "panelScoutReport/lblShogunName"));
		Transform rows = Shown("panelMail").transform.Find("panelScoutReport/tblResource");
		Assert.Equal(6, rows.childCount);
		Assert.Equal("item_res_food", rows.GetChild(0).Find("lblItemName").GetComponent<UILabel>().text);
		Assert.StartsWith("~ ", rows.GetChild(0).Find("lblAmount").GetComponent<UILabel>().text);
		Assert.False(Shown("panelMail").transform.Find("panelScoutReport/panelTraps").gameObject.activeSelf);
		// the page is reused: reopened, it shows its own rows alone
		Click("UIMgrMenu.OnClickBack");
		Click("UIMgrMail.OnClickMail", "gridMail/2");
		Assert.Equal(6, rows.childCount);
		NoErrors();
	}

	[Fact]
	public void SubdueReportShowsTheResultAndTheEquipmentWon()
	{
		OpenMail(3);
		Assert.Equal("1883", Text("panelMail", "panelSubdueReport/lblResult"));
		Assert.Equal("E:1 X:10 Y:20", Text("panelMail", "panelSubdueReport/lblLocation"));
		Assert.Equal(1, Shown("panelMail").transform.Find("panelSubdueReport/Scroll View/Table/panelResource/panelLoot/Grid").childCount);
		Assert.Equal("icon_30103005", Shown("panelMail").transform.Find("panelSubdueReport/iconShogun1/icon").GetComponent<UISprite>().spriteName);
		NoErrors();
	}

	[Fact]
	public void GatheringReportShowsTheTileAndSevenGains()
	{
		OpenMail(4);
		Assert.Equal("1863 Lv.3", Text("panelMail", "panelCollectReport/lblResourceObjName"));
		Assert.Equal("+ 70", Text("panelMail", "panelCollectReport/panelLoot/lblRes6"));
		NoErrors();
	}

	[Fact]
	public void ResourceSupportReportShowsBothLeadersAndTheResources()
	{
		OpenMail(5);
		Assert.Equal("Ann", Text("panelMail", "panelResourceSupportReport/lblShogunName1"));
		Assert.Equal("+ 6", Text("panelMail", "panelResourceSupportReport/panelLoot/lblRes5"));
		Assert.Equal("E:1 X:9 Y:9", Text("panelMail", "panelResourceSupportReport/lblLocation"));
		NoErrors();
	}

	[Fact]
	public void NormalMailLocationOpensTheMapOnIt()
	{
		OpenMail(1);
		Assert.Equal("3709Alice", Text("panelMail", "panelNormal/lblReceiversInReadMail"));
		Assert.Equal("Come to E:1 X:5 Y:6", Text("panelMail", "panelNormal/lblContentInReadMail"));
		Assert.Equal("E:1 X:5 Y:6", Text("panelMail", "panelNormal/locations/0/Label"));
		Assert.False(Shown("panelMail").transform.Find("panelNormal/locations/1").gameObject.activeSelf);
		Click("ControlPanelMailNormal.OnClickLocation", "locations/0");
		Wait(1f);
		Assert.Null(Shown("panelMail"));
		Assert.NotNull(UIMgrEmpire.Instance);
		NoErrors();
	}

	[Fact]
	public void NormalMailSenderOpensTheSendersProfile()
	{
		OpenMail(1);
		Reply("getProfile", "[0,[0,0,0,\"Eve\",100,0,\"\",0,77]]");
		Click("ControlPanelMailNormal.OnClickReceiver");
		Assert.Equal(77, Shown("panelProfile").GetComponent<UIMgrProfile>().mUID);
		NoErrors();
	}

	[Fact]
	public void BattleReportOpensTheTroopsDetailOfMySide()
	{
		OpenMail(0);
		Click("ControlPanelMailBattleReport.OnClickTroopsDetail");
		Wait(0.2f);
		Assert.Equal("2581 [585]", Text("popupTroopsDetail", "sprFrame/banner/labelTitle"));
		Assert.Equal("60/100", Text("popupTroopsDetail", "sprFrame/Scroll View/Table/itemTroopsItem1(Clone)/lblValue0"));
		NoErrors();
	}

	[Fact]
	public void EventReportShowsTheEventThePointsAndTheRewardsUpToCodeZero()
	{
		OpenMail(6);
		Assert.Equal("1907", Text("panelMail", "panelEventReport/itemEvent/lblName"));
		Assert.Equal("2631", Text("panelMail", "panelEventReport/locType1"));
		Assert.Equal("1,500", Text("panelMail", "panelEventReport/lblValue"));
		Transform rows = Shown("panelMail").transform.Find("panelEventReport/panelEventPointReward/Table");
		Assert.Equal(1, rows.childCount);
		Assert.Equal("item_res_food", rows.GetChild(0).Find("lblItemName").GetComponent<UILabel>().text);
		Assert.Equal("X 5", rows.GetChild(0).Find("lblAmount").GetComponent<UILabel>().text);
		Click("UIMgrMenu.OnClickBack");
		Click("UIMgrMail.OnClickMail", "gridMail/6");
		Assert.Equal(1, rows.childCount);
		NoErrors();
	}

	/// <summary>
	/// The VIP button is on the top menu, which is hidden under a panel: the panel over the mail is the sender's profile.
	/// </summary>
	[Fact]
	public void CloseAllOverTheMailClosesItWithoutAskingForTheListAgain()
	{
		OpenMail(1);
		Click("ControlPanelMailNormal.OnClickReceiver");
		Wait(0.5f);
		Click("UIMgrMenu.OnClickPanelAllClose");
		Wait(1f);
		Assert.Null(Shown("panelMail"));
		Assert.Null(Shown("panelProfile"));
		Assert.True(Menu.panelTopMenu.activeSelf);
		Assert.Equal(1, GameServer.Received.Count(r => r.name == "getMailList"));
		NoErrors();
	}

	[Fact]
	public void MailListErrorLeavesTheListEmpty()
	{
		Enter();
		Reply("getMailList", "[3]");
		Click("UIMgrMenu.OnClickMail");
		Wait(0.5f);
		Assert.Equal(0, Shown("panelMail").transform.Find("panelList/gridMail").childCount);
		NoErrors();
	}

	// --- running march ---

	static void OpenTroopsInfo()
	{
		Enter();
		Push("march.new", "{\"data\": " + MARCH + "}");
		Click("UIMgrMenu.OnClickEmpireMap");
		Wait(1f);
		Click("UIMgrMenu.OnClickBattleMonitor");
		Wait(0.5f);
		Click("UIMgrBattleMonitor.OnClickTroops");
		Wait(0.2f);
	}

	[Fact]
	public void TroopsOfAMarchShowAndRecallSendsReturnMarchAndARefusalKeepsThePopup()
	{
		OpenTroopsInfo();
		Assert.Equal("595", Text("popupTroopsInfo", "lbl2"));
		Assert.Equal("1924", Text("popupTroopsInfo", "lbl3"));
		Assert.Equal("150", Text("popupTroopsInfo", "lbl4"));
		Assert.Equal(6, Shown("popupTroopsInfo").transform.Find("tblTroops").childCount);
		Assert.Equal("50", Shown("popupTroopsInfo").transform.Find("tblTroops").GetChild(1).Find("lblValue").GetComponent<UILabel>().text);
		Click("UIPopUpTroopsInfo.OnClickReturn");
		Reply("returnMarch", "[5]");
		Click("UIPopUpConfirm.OnClickOK");
		Wait(0.5f);
		Assert.NotNull(Shown("popupTroopsInfo"));
		Click("UIPopUpTroopsInfo.OnClickReturn");
		Reply("returnMarch", "[0]");
		Click("UIPopUpConfirm.OnClickOK");
		Wait(0.5f);
		Assert.Equal("{\"marchID\":7}", Sent("returnMarch"));
		Assert.Null(Shown("popupTroopsInfo"));
		NoErrors();
	}

	// --- wall traps ---

	[Fact]
	public void SetTrapPopupShowsTheTrapAndSetSendsTheChosenCount()
	{
		OpenSetTrap();
		Assert.Equal("552 2612", Text("popupSetTrap", "lblTitle"));
		Assert.Equal("trap_1", Text("popupSetTrap", "lblName"));
		UISlider bar = Shown("popupSetTrap").GetComponentInChildren<UISlider>();
		Assert.Equal(1f, bar.value);
		bar.value = 0.5f;
		Click("UILabelSlider.OnChangeValue");
		Reply("setTrap", "[0,[[50200101,15]]]");
		Click("UIPopUpSetTrap.OnClickDoTrapSet");
		Wait(0.5f);
		Assert.Equal("{\"dirCode\":1,\"trapCode\":50200101,\"trapSize\":15}", Sent("setTrap"));
		Assert.Null(Shown("popupSetTrap"));
		Assert.Equal(15, GameData.sGameData.GetTraps()[0].Array[1].Int);
		NoErrors();
	}

	[Fact]
	public void SetTrapWithNoCountTellsSoAndSendsNothing()
	{
		OpenSetTrap();
		Click("UIPopUpSetTrap.OnClickDoTrapSet");
		Wait(0.2f);
		Assert.Null(Sent("setTrap"));
		Assert.NotNull(Shown("popupInfo"));
		NoErrors();
	}

	[Fact]
	public void TypedTrapCountAboveTheMaximumIsCapped()
	{
		OpenSetTrap();
		Input("UIPopUpSetTrap.sprFrame/mid/panelCount", "99");
		Assert.Equal("30", Text("popupSetTrap", "progressBarTrap/lblSliderSetTrap"));
		Assert.Equal("30", Shown("popupSetTrap").transform.Find("sprFrame/mid/panelCount").GetComponent<UIInput>().value);
		NoErrors();
	}

	[Fact]
	public void RemoveAllTrapsAsksFirstThenSendsTheDirection()
	{
		OpenSetTrap();
		Click("UIPopUpSetTrap.OnClickTrapRemoveAll");
		Assert.Null(Sent("removeAllTraps"));
		Reply("removeAllTraps", "[0,[]]");
		Click("UIPopUpConfirm.OnClickOK");
		Wait(0.5f);
		Assert.Equal("{\"dirCode\":1}", Sent("removeAllTraps"));
		Assert.Equal(0, GameData.sGameData.GetTraps().Length);
		NoErrors();
	}

	[Fact]
	public void TrapAbilityOpensTheTrapInfoAndItsCloseClosesIt()
	{
		OpenSetTrap();
		Click("UIPopUpSetTrap.OnClickTrapAbility");
		Wait(0.2f);
		Assert.Null(Shown("popupSetTrap"));
		Assert.Equal("trap_1", Text("popupTrapAbilityInfo", "status/lblName"));
		Click("UIPopupTrapAbilityInfo.OnClose");
		Wait(0.2f);
		Assert.Null(Shown("popupTrapAbilityInfo"));
		NoErrors();
	}

	// --- treasure house royal books ---

	[Fact]
	public void StolenBookShowsItsReleaseCountdownAndReleaseSendsItOrIsRefused()
	{
		OpenTreasureHouse(1700003600);
		GameObject book = Shown("panelTreasureHouse").transform.Find("gridBook").GetChild(0).gameObject;
		Assert.Equal("298 Lv.2", book.GetComponent<ControlItemStealRoyalBook>().lblLevel.text);
		Assert.Equal("2532", book.GetComponent<ControlItemStealRoyalBook>().lblTime.text);
		Assert.False(book.GetComponent<ControlItemStealRoyalBook>().btnBurn.isEnabled);
		Assert.InRange(book.GetComponent<ControlItemStealRoyalBook>().bar.value, 0.2f, 0.25f);
		Click("ControlItemStealRoyalBook.OnClickRelease");
		Reply("releaseRoyalBook", "[4]");
		Click("UIPopUpConfirm.OnClickOK");
		Wait(0.5f);
		Assert.Equal(1, GameServer.Received.Count(r => r.name == "getStealRoyalBookList"));
		Click("ControlItemStealRoyalBook.OnClickRelease");
		Reply("releaseRoyalBook", "[0]");
		Click("UIPopUpConfirm.OnClickOK");
		Wait(0.5f);
		Assert.Equal("{\"stealID\":77,\"royalBookID\":500}", Sent("releaseRoyalBook"));
		Assert.Equal(2, GameServer.Received.Count(r => r.name == "getStealRoyalBookList"));
		NoErrors();
	}

	[Fact]
	public void BookPastItsReleaseDeadlineBurnsWithTheFlame()
	{
		OpenTreasureHouse(1699999500);
		ControlItemStealRoyalBook book = Live<ControlItemStealRoyalBook>();
		Assert.True(book.btnBurn.isEnabled);
		Assert.Equal("2531", book.lblTime.text);
		Click("ControlItemStealRoyalBook.OnClickBurn");
		Reply("burnRoyalBook", "[0,[[1,10,0,0,0,1700090000]]]");
		Click("UIPopUpConfirm.OnClickOK");
		Assert.True(UIMgrTreasureHouse.Instance.goBurn.activeSelf);
		Wait(2f);
		Assert.False(UIMgrTreasureHouse.Instance.goBurn.activeSelf);
		Assert.Equal("{\"stealID\":77,\"royalBookID\":500}", Sent("burnRoyalBook"));
		Assert.Equal(1, GameData.sGameData.mBuffList.Length);
		NoErrors();
	}

	[Fact]
	public void StolenBookOpensTheOwnersProfile()
	{
		OpenTreasureHouse(1700003600);
		Reply("getProfile", "[0,[0,0,0,\"Eve\",100,0,\"\",0,4242]]");
		Click("ControlItemStealRoyalBook.OnClickStealBook");
		Assert.Equal(4242, Shown("panelProfile").GetComponent<UIMgrProfile>().mUID);
		NoErrors();
	}
}
