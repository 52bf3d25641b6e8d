using Boomlagoon.JSON;
using UnityEngine;
using Xunit;

/// <summary>
/// The battle monitor (its march slots, march buttons and quick slots), the marches' units on the map with their
/// menu, and the ready-to-march popup with its troops.
/// </summary>
public class BattleTroopTests : GameTest
{
	// A march row of mine (kingdom 9001, march worker 5001): id, type, state, from (x, 400) to (x + 20, 400), from
	// 1699999950 to 1700000550, its tile, commander, name, speed and troops.
	static void MyMarch(long id, Common.MARCH_TYPE type, Common.MARCH_STATE state, int x = 300)
	{
		Push("march.new", "{\"data\":[" + id + ",9001,8000,0,5001," + (int)type + "," + (int)state + ",1," + x + ",400," + (x + 20) + ",400"
			+ ",1699999950,1700000550,150,false,\"x\",101,3,\"Kingdom77\",0,[[50100101,100],[50100201,50]]]}");
	}

	/// <summary>
	/// Logs in, my attack march 7 sets out, the map opens and, once the menu's refresh shows its button, the monitor.
	/// </summary>
	static void OpenMonitor(Common.MARCH_STATE state = Common.MARCH_STATE.MARCH_TO_TARGET)
	{
		Enter();
		MyMarch(7, Common.MARCH_TYPE.MARCH_TYPE_ATTACK, state);
		Click("UIMgrMenu.OnClickEmpireMap");
		Wait(1f);
		Click("UIMgrMenu.OnClickBattleMonitor");
		Wait(0.2f);
	}

	static string Monitor(string path) { return Label("panelBattleMonitor(Clone)/" + path); }

	// --- the monitor ---

	[Fact]
	public void MonitorButtonInTheKingdomOpensTheMapWithTheMonitorOverIt()
	{
		Enter();
		MyMarch(7, Common.MARCH_TYPE.MARCH_TYPE_ATTACK, Common.MARCH_STATE.MARCH_TO_TARGET);
		Wait(1f);
		Click("UIMgrMenu.OnClickBattleMonitor");
		Wait(1f);
		Assert.NotNull(UIMgrEmpire.Instance);
		Assert.Equal("595 1924", Monitor("panel1/lblState"));
		Assert.Equal("976", Label("panelMenu(Clone)/panelTopBar/labelTitle/Label"));
		NoErrors();
	}

	[Fact]
	public void MarchSlotSelectsItsMarchAndSpeedUpOffersTheMarchItems()
	{
		OpenMonitor();
		MyMarch(8, Common.MARCH_TYPE.MARCH_TYPE_RALLY, Common.MARCH_STATE.RALLY);
		Wait(1f);
		Assert.Equal("595 1924", Monitor("panel1/lblState"));
		Click("UIMgrBattleMonitor.OnClickMarchSlot", "8");
		Assert.Equal("436 1928", Monitor("panel1/lblState"));
		Assert.Null(Monitor("panel1/btnAccel"));
		Click("UIMgrBattleMonitor.OnClickMarchSlot", "7");
		Assert.Equal("150", Monitor("panel1/lbNumTroops"));
		Click("UIMgrBattleMonitor.OnClickAccel");
		Assert.Equal("436", Shown("popupItemForUse").GetComponent<UIPopUpRoot>().mParam);
		NoErrors();
	}

	[Fact]
	public void MoveCentresTheMapOnTheTargetAndClosesTheMonitor()
	{
		OpenMonitor();
		Click("UIMgrBattleMonitor.OnClickMove");
		Assert.Null(Shown("panelBattleMonitor"));
		int x, y;
		UIMgrEmpire.Instance.GetCurrentTile(out x, out y);
		Assert.Equal((320, 400), (x, y));
		NoErrors();
	}

	[Fact]
	public void MarchHeadingHomeShowsItsTimeLeft()
	{
		OpenMonitor(Common.MARCH_STATE.MARCH_TO_HOME);
		Assert.Equal("595 1925", Monitor("panel1/lblState"));
		Assert.Equal("00:09:07", Monitor("panel1/lbTime"));
		NoErrors();
	}


	[Fact]
	public void AWonMarchRemovedDuringTheAttackMovieShowsTheWin()
	{
		Enter();
		Push("march.new", "{\"data\":[7,9001,8000,0,5001,1,1,1,300,400,320,400,1699999950,1700000001,150,false,\"x\",101,3,\"Kingdom77\",0,[[50100101,100]]]}");
		Click("UIMgrMenu.OnClickEmpireMap");
		Wait(1f);
		Click("UIMgrMenu.OnClickBattleMonitor");
		Wait(2f);
		Push("battle.finish3", "{\"march\":7,\"data\":[0]}");
		Push("march.delete", "{\"data\":7}");
		Wait(2f);
		Assert.Equal("2579", Monitor("sprAnimation/lblResult"));
		NoErrors();
	}

	[Fact]
	public void QuickSlotEditorSavesThePickedMenusWhichTheMonitorShows()
	{
		OpenMonitor();
		Click("UIMgrBattleMonitor.OnClickEditQuickSlot");
		Wait(0.1f);
		Click("UIPopUpEditQuickSlot.OnClickMenu", "1");
		Click("UIPopUpEditQuickSlot.OnClickMenu", "421");
		Assert.False(Shown("popupEditQuickSlot").transform.Find("1/selected").gameObject.activeSelf);
		Click("UIPopUpEditQuickSlot.OnClickSave");
		Assert.Null(Shown("popupEditQuickSlot"));
		Wait(0.1f);
		Assert.Equal("[0,2,3,9]", PlayerPrefs.GetString(Common.c_kos_quick_slot, null));
		Assert.Equal("421", Label("panelBattleMonitor(Clone)/gridQuickSlot/9/Label"));
		Assert.Null(Label("panelBattleMonitor(Clone)/gridQuickSlot/1/Label"));
		NoErrors();
	}

	// --- a march's unit on the map ---

	[Fact]
	public void AMarchUnitTappedByItsPlaceWhenUncoveredOpensItsMenuWhoseButtonsRecallShowTheTroopsAndSpeedUp()
	{
		Enter();
		MyMarch(7, Common.MARCH_TYPE.MARCH_TYPE_ATTACK, Common.MARCH_STATE.MARCH_TO_TARGET);
		Click("UIMgrMenu.OnClickEmpireMap");
		Wait(1f);
		MyMarch(8, Common.MARCH_TYPE.MARCH_TYPE_ATTACK, Common.MARCH_STATE.MARCH_TO_TARGET, 200);
		Wait(1f);
		Click("UIMgrMenu.OnClickBattleMonitor");
		Assert.Equal("a panel or popup covers the scene", Assert.Throws<System.ArgumentException>(() => Click("tk2dUIItem.OnClick")).Message);
		Click("UIMgrMenu.OnClickBack");
		Click("tk2dUIItem.OnClick", "301,400");
		Assert.Equal(7, Live<ControlMarchAction>().MarchInfo.mMarchID);
		Assert.False(Live<ControlMarchAction>().btnAttack.activeSelf);
		Click("ControlMarchAction.OnClickReturn");
		Reply("returnMarch", "[0]");
		Click("UIPopUpConfirm.OnClickOK");
		Assert.Equal("{\"marchID\":7}", Sent("returnMarch"));
		Click("ControlMarchAction.OnClickTroops");
		Assert.Equal("595", Shown("popupTroopsInfo").transform.Find("lbl2").GetComponent<UILabel>().text);
		Click("UIPopUpTroopsInfo.OnClose");
		Click("ControlMarchAction.OnClickAccel");
		Assert.Equal("436", Shown("popupItemForUse").GetComponent<UIPopUpRoot>().mParam);
		NoErrors();
	}

	// --- the ready-to-march popup ---

	[Fact]
	public void ReadyToMarchListsMyTroopsAndATroopsIconShowsItsAbilities()
	{
		JSONArray ek = JSONArray.Parse(EnterKingdomReply.Replace("[555,300,400,1,", "[555,300,400,101,"));
		ek[13] = JSONArray.Parse("[[50100101,1200,0],[50100301,0,0],[50100201,30,0]]");
		Enter(ek.ToString());
		Click("UIMgrMenu.OnClickEmpireMap");
		Wait(1f);
		Push("empire.update.fieldobject", "{\"data\":[9002,120,130,101,0,\"Eve\",7,1]}");
		Reply("getEmpireKingdomInfo", "[0,[3,\"Eve\",0,12345,1,1,120,130,\"jp\",555,\"XY\",0,\"Wolves\",7,31,[]]]");
		Click("UIMgrEmpire.OnClickTile", "120,130");
		Click("UIPopUpOtherKingdom.OnClickAttack");
		Transform rows = Shown("popupReadyToMarch").transform.Find("tblTroops");
		Assert.Equal(2, rows.childCount);
		Assert.Equal("1,200", rows.GetChild(0).Find("lblNum").GetComponent<UILabel>().text);
		Reply("getMyAllTroopsInfo", "[0,{}]");
		Click("UIMgrPanelTroopToMarch.OnClickIcon");
		Assert.Equal("{}", Sent("getMyAllTroopsInfo"));
		Assert.Equal(rows.GetChild(1).Find("lblName").GetComponent<UILabel>().text,
			Shown("popupTroopAbilityInfo").transform.Find("status/lblName").GetComponent<UILabel>().text);
		Click("UIPopUpTroopAbilityInfo.OnClose");
		Assert.Null(Shown("popupTroopAbilityInfo"));
		NoErrors();
	}
}
