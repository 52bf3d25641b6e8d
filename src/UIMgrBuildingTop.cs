using UnityEngine;
using Boomlagoon.JSON;

/// <summary>
/// The top bar of a building screen (uiTop of UIMgrBuildingRoot; prefab gameObjects[104]): the
/// building's or research's name and level, and one button page by mode: home (go to upgrade),
/// upgrade (build / build now), research (information, research / research now), or none.
/// </summary>
public class UIMgrBuildingTop : MonoBehaviour
{
	public UILabel lblName;
	public UILabel lblLevel;
	public GameObject panelHome;
	public GameObject panelUpgrade;
	public GameObject panelResearch;
	public GameObject btnResearch;
	public GameObject btnResearchNow;
	public GameObject btnResearchGrayOut;

	/// <summary>
	/// The building on the slot; an empty slot (or none) shows no name.
	/// </summary>
	public void SetData(KingdomGround ground)
	{
		JSONObject row = ground == null || ground.BuildingCode == 0 ? null : ScriptManager.sInstance.GetBuilding(ground.BuildingCode, 1);
		lblName.text = row == null ? string.Empty : Localization.Get(row["Name_code"].Str);
		lblLevel.text = row == null ? string.Empty : "Lv." + ground.BuildingLevel;
	}

	public void SetResearchData(int code, int level)
	{
		lblName.text = Localization.Get(ScriptManager.sInstance.GetResearch(code, 1)["Name_Code"].Str);
		lblLevel.text = "Lv." + level;
	}

	public void GoHome()		{ Show(panelHome); }
	public void GoUpgrade()		{ Show(panelUpgrade); }
	public void GoResearch()	{ Show(panelResearch); }
	public void GoNone()		{ Show(null); }

	void Show(GameObject page)
	{
		panelHome.SetActive(page == panelHome);
		panelUpgrade.SetActive(page == panelUpgrade);
		panelResearch.SetActive(page == panelResearch);
	}
}
