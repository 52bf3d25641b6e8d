using System.Linq;
using Boomlagoon.JSON;
using UnityEngine;
using Xunit;

/// <summary>
/// The building screens: academy research, storage, watchtower, resource buildings, empty and locked plots,
/// presets, and the build requests of the building screens.
/// </summary>
public class BuildingTests : GameTest
{
	static string Text(string view, string path) { return Label(view + "(Clone)/" + path); }

	/// <summary>
	/// Enters with these building rows [slot, code, level] and jobs (by default the enterKingdom reply's, whose
	/// research job runs on the academy).
	/// </summary>
	static void EnterWith(string buildings, string jobs = null)
	{
		JSONArray ek = JSONArray.Parse(EnterKingdomReply);
		ek[2] = JSONArray.Parse(buildings);
		if (jobs != null)
			ek[4] = JSONArray.Parse(jobs);
		Enter(ek.ToString());
	}

	/// <summary>
	/// A tap on that slot of the kingdom.
	/// </summary>
	static void Tap(int slot) { Click("UIMgrKingdom.OnClickGround", "ground" + slot); }

	/// <summary>
	/// The academy on slot 2, opened by a tap, with the research levels of getResearchInfo.
	/// </summary>
	static void OpenAcademy(string research = "[[30101001,1]]", string jobs = null)
	{
		EnterWith("[[1,40100101,5],[2,40100102,3]]", jobs);
		Reply("getResearchInfo", "[0," + research + "]");
		Tap(2);
	}

	/// <summary>
	/// The upgrade page of that research, by the name its icon shows, in that group's tree (group 1: 30101002,
	/// research_troop_attack_1, below 30101001; group 2: 30102001, research_trap_hp_1).
	/// </summary>
	static void OpenResearch(int group = 1, string name = "research_troop_attack_1")
	{
		Click("UIMgrAcademy.OnClickResearchGroup", "gridResearchGroup/" + group);
		Click("UIMgrAcademy.OnClickSkillIcon", name);
	}

	// --- academy ---

	[Fact]
	public void AcademyListsTheResearchGroupsWithTheirProgressAndTheRunningResearchToSpeedUp()
	{
		OpenAcademy();
		Assert.Equal("{}", Sent("getResearchInfo"));
		GameObject academy = Shown("panelAcademy");
		Assert.NotNull(academy);
		Transform grid = academy.transform.Find("panel1/gridResearchGroup");
		Assert.Equal(2, grid.childCount);
		Assert.Equal("978", Text("panelAcademy", "panel1/gridResearchGroup/1/Label"));
		Assert.Equal(0.5f, grid.Find("1/frameProgress").GetComponent<UIProgressBar>().value);
		Assert.Equal(0f, grid.Find("2/frameProgress").GetComponent<UIProgressBar>().value);
		Assert.Equal("research_troop_hp_1 Lv.2", Text("panelAcademy", "panel1/panelMid1_2/lblProgressResearchName_1"));
		Click("UIMgrAcademy.OnClickAccelResearch");
		Assert.Equal("10", Live<UIMgrItemForUse>().mParam);
		NoErrors();
	}

	[Fact]
	public void ResearchGroupShowsItsTreeAndAnIconOpensItsUpgradePage()
	{
		OpenAcademy();
		Click("UIMgrAcademy.OnClickResearchGroup", "gridResearchGroup/1");
		Transform tree = Shown("panelAcademy").transform.Find("panel4_1/panelDetail/scrContents");
		Assert.Equal("1/3", tree.Find("panelResearchIcon(Clone)/lblLevel").GetComponent<UILabel>().text);
		Assert.Equal(2, tree.GetComponentsInChildren<ControlResearchIcon>(true).Length);
		Click("UIMgrAcademy.OnClickSkillIcon", "research_troop_attack_1");
		Assert.Equal("research_troop_attack_1", Text("panelAcademy", "panelBuildingTop(Clone)/lblName"));
		Assert.Equal("Lv.0", Text("panelAcademy", "panelBuildingTop(Clone)/lblLevel"));
		Assert.True(Shown("panelAcademy").transform.Find("panelBuildingTop(Clone)/panelResearch").gameObject.activeSelf);
		Assert.Equal("research_troop_attack_1", Live<UIMgrNeedUpgrade>().lblName.text);
		NoErrors();
	}

	[Fact]
	public void StartResearchSendsLearnResearchAndTheInfoButtonShowsTheLevelTable()
	{
		OpenAcademy(jobs: "[]");
		OpenResearch();
		Click("UIMgrAcademy.OnClickResearchInformation", "btnInformation");
		Assert.Equal("research_troop_attack_1_desc", Text("panelAcademy", "panelBuildingInformation(Clone)/lblDesc"));
		Click("UIMgrAcademy.OnClickCloseSkillInfo");
		Reply("learnResearch", "[0,[]]");
		Click("UIMgrAcademy.OnClickDoResearch");
		Assert.Equal("{\"researchCode\":30101002,\"instance\":false}", Sent("learnResearch"));
		NoErrors();
	}

	[Fact]
	public void InstantResearchAsksToPayGoldThenSendsIt()
	{
		OpenAcademy();
		OpenResearch();
		Click("UIMgrAcademy.OnClickDoResearchNow");
		Assert.Equal("285", Live<UIPopUpConfirm>().lblTitle.text);
		Reply("learnResearch", "[0,[]]");
		Click("UIPopUpConfirm.OnClickOK");
		Assert.Equal("{\"researchCode\":30101002,\"instance\":true}", Sent("learnResearch"));
		NoErrors();
	}

	[Fact]
	public void InstantResearchWithoutEnoughGoldOffersTheGoldShop()
	{
		JSONArray ek = JSONArray.Parse(EnterKingdomReply);
		ek[2] = JSONArray.Parse("[[1,40100101,5],[2,40100102,3]]");
		ek[1].Array[5] = 0;
		Enter(ek.ToString());
		Reply("getResearchInfo", "[0,[[30101001,1]]]");
		Tap(2);
		OpenResearch();
		Click("UIMgrAcademy.OnClickDoResearchNow");
		Assert.Equal("1699", Live<UIPopUpConfirm>().lblDesc.text);
		Assert.Null(Sent("learnResearch"));
		NoErrors();
	}

	[Fact]
	public void ResearchAtItsMaxLevelOrRefusedTellsSo()
	{
		OpenAcademy("[[30101001,1],[30101002,2]]", "[]");
		OpenResearch();
		Click("UIMgrAcademy.OnClickDoResearch");
		Assert.Equal("2113", Live<UIPopUpInfo>().lblDesc.text);
		Click("UIPopUpInfo.OnClickOK");
		Click("UIMgrAcademy.OnClickCloseSkillInfo");
		Click("UIMgrAcademy.OnClickCloseSkillInfo");
		OpenResearch(2, "research_trap_hp_1");
		Reply("learnResearch", "[7]");
		Click("UIMgrAcademy.OnClickDoResearch");
		Assert.Equal("2484", Live<UIPopUpInfo>().lblDesc.text);
		NoErrors();
	}

	[Fact]
	public void ResearchWhosePrerequisiteIsNotLearntShowsTheUpgradeError()
	{
		OpenAcademy("[]", "[]");
		OpenResearch();
		Click("UIMgrAcademy.OnClickDoResearch");
		Assert.Null(Sent("learnResearch"));
		Assert.NotNull(Shown("popupUpgradeError"));
		NoErrors();
	}

	[Fact]
	public void RunningResearchCanBeCancelledOrFinishedFreeOnceWithinTheFreeTime()
	{
		OpenAcademy();
		Click("UIMgrAcademy.OnClickCancelResearch");
		Reply("cancelJob", "[0]");
		Click("UIPopUpConfirm.OnClickOK");
		Assert.Equal("{\"workerCode\":40100102}", Sent("cancelJob"));
		Assert.False(Shown("panelAcademy").transform.Find("panel1/panelMid1_2/btnFree").gameObject.activeSelf);
		Wait(200f);
		Click("UIMgrAcademy.OnClickFreeResearch");
		Assert.Equal("{\"workerCode\":40100102}", Sent("freeFinishTask"));
		NoErrors();
	}

	[Fact]
	public void ResearchUpdatePushRedrawsTheGroupProgress()
	{
		OpenAcademy();
		Push("research.update", "{\"data\":[30101002,1]}");
		Transform grid = Shown("panelAcademy").transform.Find("panel1/gridResearchGroup");
		Assert.Equal(1f, grid.Find("1/frameProgress").GetComponent<UIProgressBar>().value);
		NoErrors();
	}

	// --- storage ---

	[Fact]
	public void StorageShowsTheStockAndTheCapOfItsLevel()
	{
		EnterWith("[[1,40100101,5],[4,40100104,2]]");
		Tap(4);
		Assert.Equal("80,000", Text("panelStorage", "panel1/panelDetail/Table/content1/Table/1/itemLabel"));
		Assert.Equal("100,000", Text("panelStorage", "panel1/panelDetail/Table/content2/Table/5/itemLabel"));
		Assert.Equal("building_storage", Text("panelStorage", "panelBuildingTop(Clone)/lblName"));
		NoErrors();
	}

	// --- watchtower ---

	const string MARCH = "[77,5555,9001,0,0,1,1,1,100,200,300,400,1700000000,1700000900,500,false,\"Kingdom77\",0,0,\"Enemy\",0,[[50100101,300],[50100102,200]],\"ABC\"]";

	static void OpenWatchTower(string boosters, string march = MARCH)
	{
		JSONArray ek = JSONArray.Parse(EnterKingdomReply);
		ek[2] = JSONArray.Parse("[[1,40100101,5],[13,40100113,1]]");
		ek[3] = JSONObject.Parse(boosters);
		Enter(ek.ToString());
		if (march != null)
			Push("march.new", "{\"data\":" + march + "}");
		Reply("getWatchTowerInfo", "[0]");
		Tap(13);
	}

	[Fact]
	public void WatchTowerListsTheMarchComingAtMeWithWhatItsLevelReveals()
	{
		OpenWatchTower("{\"386\":1,\"391\":1,\"392\":1,\"393\":1}");
		Assert.Equal("{}", Sent("getWatchTowerInfo"));
		Assert.Equal("595", Text("panelWatchTower", "panel1/content2/scroll/Table/77/Table/0/lblValue"));
		Assert.Equal("ABC", Text("panelWatchTower", "panel1/content2/scroll/Table/77/Table/1/lblValue"));
		Assert.False(Shown("panelWatchTower").transform.Find("panel1/content1").gameObject.activeSelf);
		Assert.Equal((Color)new Color32(240, 0, 0, 255), Shown("panelWatchTower").transform.Find("panel1/content2/scroll/Table/77/Label").GetComponent<UILabel>().color);
		NoErrors();
	}

	[Fact]
	public void WatchTowerWithoutItsFirstLevelMasksTheMarchType()
	{
		OpenWatchTower("{}");
		Assert.Equal("?????", Text("panelWatchTower", "panel1/content2/scroll/Table/77/Table/0/lblValue"));
		NoErrors();
	}

	[Fact]
	public void WatchTowerTroopButtonShowsTheTroopsByKind()
	{
		OpenWatchTower("{\"386\":1,\"456\":1}");
		Click("UIMgrWatchTower.OnClickTroopInfo", "Table/77");
		GameObject popup = Shown("popupWTTroopsDetail");
		Assert.NotNull(popup);
		Assert.Equal("Enemy", popup.GetComponentInChildren<UIMgrWTHead>()._lblUserName.text);
		Assert.Equal("298", popup.GetComponentInChildren<UIMgrWTItem>()._lblTroopName.text);
		Click("UIPopUpWTTroopsDetail.OnClose");
		Assert.Null(Shown("popupWTTroopsDetail"));
		NoErrors();
	}

	[Fact]
	public void WatchTowerShowsArmiesOfThreeAndFourMillionInTheirRanges()
	{
		OpenWatchTower("{\"386\":1,\"456\":1}", MARCH.Replace("[[50100101,300],[50100102,200]]", "[[50100101,4500000],[50100201,3500000]]"));
		Click("UIMgrWatchTower.OnClickTroopInfo", "Table/77");
		string[] counts = Shown("popupWTTroopsDetail").GetComponentsInChildren<UIMgrWTItem>().Select(i => i._lblTroopNum.text).ToArray();
		Assert.Equal(new[] { "4,000,0003278", "3,000,000 ~ 4,000,000" }, counts);
		NoErrors();
	}

	[Fact]
	public void WatchTowerLocationOpensTheMapOnTheMarch()
	{
		OpenWatchTower("{\"454\":1}");
		Assert.Equal("E:1 X:100 Y:200", Text("panelWatchTower", "panel1/content2/scroll/Table/77/Table/3/lblValue"));
		Click("UIMgrWatchTower.OnClickLocation", "Table/77");
		Assert.Null(Shown("panelWatchTower"));
		Assert.Equal(100, GameData.sGameData.mTargetCenter[0]);
		Assert.Equal(200, GameData.sGameData.mTargetCenter[1]);
		NoErrors();
	}

	[Fact]
	public void WatchTowerRowOfAMarchGoneIgnoresItsButtons()
	{
		OpenWatchTower("{\"386\":1,\"454\":1,\"456\":1}");
		Push("march.delete", "{\"data\":77}");
		Click("UIMgrWatchTower.OnClickTroopInfo", "Table/77");
		Click("UIMgrWatchTower.OnClickLocation", "Table/77");
		Assert.NotNull(Shown("panelWatchTower"));
		Assert.Null(Shown("popupWTTroopsDetail"));
		NoErrors();
	}

	[Fact]
	public void WatchTowerWithNoMarchShowsTheEmptyPage()
	{
		OpenWatchTower("{}", null);
		Assert.True(Shown("panelWatchTower").transform.Find("panel1/content1").gameObject.activeSelf);
		NoErrors();
	}

	// --- resource building ---

	[Fact]
	public void FarmShowsItsProductionAndGainOpensTheResourceShop()
	{
		EnterWith("[[1,40100101,5],[201,40100202,2],[202,40100202,1]]");
		Tap(201);
		Assert.Equal("480", Text("panelFarm", "panel1/panelInfo/banner/labelTitle"));
		Assert.Equal("2,400", Text("panelFarm", "panel1/panelInfo/scrContents/Grid/barFarmInfo(Clone)/FarmAmount"));
		Assert.True(Shown("panelFarm").transform.Find("panel1/panelBtn/btnDestory").GetComponent<UIButton>().isEnabled);
		Click("UIMgrFarm.OnClickGain");
		Assert.NotNull(Shown("panelResourceShop"));
		NoErrors();
	}

	[Fact]
	public void InformationButtonShowsTheBuildingsLevelTable()
	{
		EnterWith("[[1,40100101,5],[201,40100202,2]]");
		Tap(201);
		Click("UIMgrFarm.OnClickInformation");
		Transform info = Shown("panelFarm").transform.Find("panelBuildingInformation(Clone)");
		Assert.True(info.gameObject.activeSelf);
		Assert.False(Shown("panelFarm").transform.Find("panel1").gameObject.activeSelf);
		Assert.Equal("3454", Text("panelFarm", "panelBuildingInformation(Clone)/sprTitle/labelTitle"));
		Assert.Equal("building_farm_desc", Text("panelFarm", "panelBuildingInformation(Clone)/lblDesc"));
		Assert.Equal("ability_23/hr", info.Find("tblHead/lblInformationHead(Clone)").GetComponent<UILabel>().text);
		Transform rows = info.Find("tblValue");
		Assert.Equal(30, rows.childCount);
		Assert.Equal(new Color32(255, 240, 0, 255), (Color32)rows.GetChild(1).Find("Table/lblLevel").GetComponent<UILabel>().color);
		NoErrors();
	}

	[Fact]
	public void AcademyAndWorkshopInformationShowTheirLevelTables()
	{
		EnterWith("[[1,40100101,5],[2,40100102,3],[106,40100112,1]]");
		Reply("getResearchInfo", "[0,[]]");
		Tap(2);
		Click("UIMgrAcademy.OnClickInformation");
		Transform info = Shown("panelBuildingInformation").transform;
		Assert.Equal("3451", info.Find("sprTitle/labelTitle").GetComponent<UILabel>().text);
		Assert.Equal("ability_130", info.Find("tblHead/lblInformationHead(Clone)").GetComponent<UILabel>().text);
		Assert.Equal(30, info.Find("tblValue").childCount);
		Assert.Equal("30", info.Find("tblValue").GetChild(2).Find("Table/lblInformationValue(Clone)").GetComponent<UILabel>().text);
		Click("UIMgrMenu.OnClickBack");
		Click("UIMgrMenu.OnClickBack");
		Tap(106);
		Click("UIMgrForge.OnClickInformation");
		Assert.Equal("3450", Shown("panelBuildingInformation").transform.Find("sprTitle/labelTitle").GetComponent<UILabel>().text);
		NoErrors();
	}

	[Fact]
	public void DestroyOnAResourceBuildingSendsItsSlot()
	{
		EnterWith("[[1,40100101,5],[201,40100202,2],[202,40100202,1]]");
		Tap(202);
		Reply("destroyBuilding", "[0]");
		Click("UIMgrFarm.OnClickDestroy", "btnDestory");
		Assert.Equal("{\"positionCode\":202}", Sent("destroyBuilding"));
		Assert.Equal(1, UIMgrKingdom.Instance.GetNumBuilding(Common.BUILDING_CODE.FARM));
		NoErrors();
	}

	// --- empty and locked plots and the build request ---

	[Fact]
	public void EmptyPlotBuildsTheChosenResourceBuilding()
	{
		EnterWith("[[1,40100101,5],[203,0,0]]");
		Tap(203);
		Click("UIMgrGround.OnClickWater");
		Assert.Equal("building_well", Text("panelGround", "panelBuildingTop(Clone)/lblName"));
		Assert.Equal("100_panelIconB200", Shown("panelGround").transform.Find("panel1/water/frame").GetComponent<UISprite>().spriteName);
		Click("UIMgrGround.OnClickUpgrade");
		Reply("buildBuilding", "[0,[[203,40100203,1]]]");
		Click("UIMgrGround.OnClickBuild");
		Assert.Equal("{\"positionCode\":203,\"buildingCode\":40100203,\"instance\":false}", Sent("buildBuilding"));
		Assert.Equal(1, UIMgrKingdom.Instance.GetNumBuilding(Common.BUILDING_CODE.WELL));
		Assert.Null(Shown("panelGround"));
		NoErrors();
	}

	[Fact]
	public void PlotChoiceLeftUnbuiltLeavesThePlotEmpty()
	{
		EnterWith("[[1,40100101,5],[201,40100202,2],[203,0,0]]");
		Tap(203);
		Click("UIMgrGround.OnClickFarm");
		Click("UIMgrMenu.OnClickBack");
		Assert.Equal(1, UIMgrKingdom.Instance.GetNumBuilding(Common.BUILDING_CODE.FARM));
		Tap(201);
		Assert.Equal("2,400", Text("panelFarm", "panel1/panelInfo/scrContents/Grid/barFarmInfo(Clone)/FarmAmount"));
		NoErrors();
	}

	[Fact]
	public void BuildWithoutTheResourcesShowsTheUpgradeErrorAndNoGoldOffersTheShop()
	{
		JSONArray ek = JSONArray.Parse(EnterKingdomReply);
		ek[2] = JSONArray.Parse("[[1,40100101,5],[213,40100210,0]]");
		ek[1].Array[2].Array[0] = 100;
		Enter(ek.ToString());
		Tap(213);
		Click("UIMgrLockGround.OnClickBuild");
		Assert.Null(Sent("buildBuilding"));
		Assert.NotNull(Shown("popupUpgradeError"));
		Reply("buildBuilding", "[2]");
		Click("UIMgrLockGround.OnClickBuildNow");
		Assert.Equal("1699", Live<UIPopUpConfirm>().lblDesc.text);
		NoErrors();
	}

	[Fact]
	public void UnlockingALockedPlotFreesItsRegion()
	{
		EnterWith("[[1,40100101,5],[213,40100210,0],[214,40100210,0],[215,40100210,0]]");
		Tap(213);
		Reply("buildBuilding", "[0,[213],true]");
		Click("UIMgrLockGround.OnClickBuildNow");
		Assert.Equal("{\"positionCode\":213,\"buildingCode\":40100210,\"instance\":true}", Sent("buildBuilding"));
		Assert.Equal(0, UIMgrKingdom.Instance.GetNumBuilding(Common.BUILDING_CODE.LOCK_GROUND1));
		Assert.Null(Shown("panelLockGround"));
		NoErrors();
	}

	[Fact]
	public void InnerPlotListsWhatIsNotBuiltAndBuildsTheChosenOne()
	{
		EnterWith("[[1,40100101,5],[2,40100102,3],[105,0,0]]");
		Tap(105);
		Transform grid = Shown("panelInnerGround").transform.Find("panel1/buildGrid");
		Assert.False(grid.Find("40100102").gameObject.activeSelf);
		Assert.True(grid.Find("40100108").gameObject.activeSelf);
		Click("UIMgrInnerGround.OnClickBuilding", "buildGrid/40100108");
		Assert.Equal("building_barrack_infantry", Text("panelInnerGround", "panelBuildingTop(Clone)/lblName"));
		Assert.Equal("100_panelIconB200", grid.Find("40100108/frame").GetComponent<UISprite>().spriteName);
		Click("UIMgrInnerGround.OnClickUpgrade");
		Reply("buildBuilding", "[0,[[105,40100108,1]]]");
		Click("UIMgrInnerGround.OnClickBuild");
		Assert.Equal("{\"positionCode\":105,\"buildingCode\":40100108,\"instance\":false}", Sent("buildBuilding"));
		Assert.Equal(1, UIMgrKingdom.Instance.GetNumBuilding(Common.BUILDING_CODE.BARRACK_INFANTRY));
		Assert.Null(Shown("panelInnerGround"));
		NoErrors();
	}

	// --- presets ---

	static void OpenPreset(string info = "[0,[[1,\"[[50100101,2500]]\"]],[[50100101,300,0],[50100201,0,0]]]")
	{
		EnterWith("[[1,40100101,5],[209,40100209,1]]");
		Reply("getPresetInfo", info);
		Tap(209);
	}

	[Fact]
	public void PresetsShowTheirSharesAndAPresetOpensWithItsValues()
	{
		OpenPreset();
		Assert.Equal("{}", Sent("getPresetInfo"));
		Assert.Equal("971", Text("panelPreset", "panel1/1/panel/lblAvailable"));
		Assert.Equal("972", Text("panelPreset", "panel1/2/panel/lblAvailable"));
		Assert.Equal(1, Shown("panelPreset").transform.Find("panel2/troops").childCount);
		Click("UIMgrPreset.OnClickSetting", "panel1/1");
		Assert.Equal(0.25f, Shown("panelPreset").transform.Find("panel2/troops/panelPresetToMarch(Clone)/sliderSoldiers").GetComponent<UISlider>().value);
		Assert.Equal("icon_preset_1", Shown("panelPreset").transform.Find("panel2/iconPreset").GetComponent<UISprite>().spriteName);
		NoErrors();
	}

	[Fact]
	public void TypedShareMovesTheSliderAndOkSavesThePreset()
	{
		OpenPreset();
		Click("UIMgrPreset.OnClickSetting", "panel1/2");
		Input("UIMgrPreset.panel2/troops/panelPresetToMarch(Clone)/panelTroop", "37.456");
		Assert.Equal(0.3745f, Shown("panelPreset").GetComponentInChildren<UISlider>().value, 4);
		Assert.Equal("37.45", Shown("panelPreset").GetComponentInChildren<UIInput>().value);
		Assert.Equal("37.45", Text("panelPreset", "panel2/troops/panelPresetToMarch(Clone)/panelTroop/Label"));
		Assert.Equal("37.45% / 100.00%", Text("panelPreset", "panel2/itemPreset/panel/lblTroops"));
		Reply("setPreset", "[0,[[1,\"[[50100101,2500]]\"],[2,\"[[50100101,3745]]\"]]]");
		Click("UIMgrPreset.OnClickOK");
		Assert.Equal("{\"presetID\":2,\"troopsInfo\":[[50100101,3745]]}", Sent("setPreset"));
		Assert.Equal("2067", Live<UIPopUpInfo>().lblDesc.text);
		NoErrors();
	}

	[Fact]
	public void ShareThatTakesTheTotalOverAHundredPercentIsPulledBack()
	{
		OpenPreset("[0,[],[[50100101,300,0],[50100201,100,0]]]");
		Click("UIMgrPreset.OnClickSetting", "panel1/3");
		UIInput[] inputs = Shown("panelPreset").GetComponentsInChildren<UILabelSlider>(true).Select(l => l.input).ToArray();
		inputs[0].value = "80";
		inputs[1].value = "30";
		Assert.Equal("20", inputs[1].value);
		Assert.Equal("100.00% / 100.00%", Text("panelPreset", "panel2/itemPreset/panel/lblTroops"));
		Click("UIMgrPreset.OnClickOK");
		Assert.Equal("{\"presetID\":3,\"troopsInfo\":[[50100101,8000],[50100201,2000]]}", Sent("setPreset"));
		NoErrors();
	}
}
