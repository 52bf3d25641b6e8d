using Boomlagoon.JSON;
using UnityEngine;
using Xunit;

/// <summary>
/// The kingdom scene (UIMgrKingdom): a tap on a slot opens its building's panel or the plot's screen; the castle burns
/// while the fire buff lasts.
/// </summary>
public class KingdomTests : GameTest
{
	static GameObject Panel(string name) { return UIMgrMenu.Instance.transform.Find(name + "(Clone)")?.gameObject; }

	[Fact]
	public void TapOnABuildingOrAPlotOpensItsScreen()
	{
		JSONArray ek = JSONArray.Parse(EnterKingdomReply);
		ek[2] = JSONArray.Parse("[[1,40100101,5],[4,40100104,2],[5,0,0],[203,0,0]]");
		Enter(ek.ToString());
		Click("UIMgrKingdom.OnClickGround", "ground4");
		Assert.Equal("building_storage", Label("panelStorage(Clone)/panelBuildingTop(Clone)/lblName"));
		Click("UIMgrMenu.OnClickBack");
		Click("UIMgrKingdom.OnClickGround", "ground203");
		Assert.True(Panel("panelGround").activeSelf);
		Assert.Equal(203, GameData.sGameData.mCurrentPositionCode);
		Click("UIMgrMenu.OnClickBack");
		Click("UIMgrKingdom.OnClickGround", "ground5");
		Assert.True(Panel("panelInnerGround").activeSelf);
		Assert.Equal(5, GameData.sGameData.mCurrentPositionCode);
		NoErrors();
	}

	[Fact]
	public void CastleBurnsWhileTheFireBuffLasts()
	{
		JSONArray ek = JSONArray.Parse(EnterKingdomReply);
		ek[16] = JSONArray.Parse("[[1,435,2,0,0,1700090000]]");
		Enter(ek.ToString());
		GameObject fire = UIMgrKingdom.Instance.transform.Find("fire").gameObject;
		Assert.True(fire.activeInHierarchy);
		Push("kingdom.update.buff", "{\"data\":[]}");
		Assert.False(fire.activeInHierarchy);
		NoErrors();
	}
}
