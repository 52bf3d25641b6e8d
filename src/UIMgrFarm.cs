/*
 * Builds the info panel of a resource building (farm, well, lumber camp, quarry, iron, silver or
 * gold mine) when the object wakes. Awake chooses the title and gain-label localization keys by
 * building code, then clears the grid. It refills the grid with rows cloned from one bar prefab:
 * boosted reward, unboosted second reward, total production and, for farm and well only, total
 * consumption. It then wires and gates the destroy button and locks the gain button of a gold mine
 * in CBT. OnClickGain sends the gain button to the shop that matches the building.
 */
using UnityEngine;
using System;
using KingOfSea;
using Boomlagoon.JSON;

public class UIMgrFarm : UIMgrBuildingRoot
{
	/// <summary>
	/// Set in Awake to the most recently woken instance.
	/// </summary>
	public static UIMgrFarm Instance;

	public GameObject panel1;

	public UILabel lblResourceGain;

	void Awake()
	{

		Instance = this;

		InitRoot (false);

		GameObject panelInfo = Common.FindChildObject (panel1, "panelInfo");
		UILocalize titleLocalize = Common.FindChildObject (panelInfo, "banner", "labelTitle").GetComponent<UILocalize> ();

		Common.BUILDING_CODE buildingCode = (Common.BUILDING_CODE)mKingdomGround.BuildingCode;

		// Codes without a case leave the localization keys as they are in the prefab.
		switch (buildingCode) {
		case Common.BUILDING_CODE.FARM:		
			titleLocalize.key = "480";
			lblResourceGain.gameObject.GetComponent<UILocalize> ().SetKey ("481");
			break;
		case Common.BUILDING_CODE.WELL:
			titleLocalize.key = "484";
			lblResourceGain.gameObject.GetComponent<UILocalize> ().SetKey ("485");
			break;
		case Common.BUILDING_CODE.LUMBERCAMP:
			titleLocalize.key = "488";
			lblResourceGain.gameObject.GetComponent<UILocalize> ().SetKey ("489");
			break;
		case Common.BUILDING_CODE.QUARRY:
			titleLocalize.key = "492";
			lblResourceGain.gameObject.GetComponent<UILocalize> ().SetKey ("493");
			break;
		case Common.BUILDING_CODE.IRONMINE:
			titleLocalize.key = "496";
			lblResourceGain.gameObject.GetComponent<UILocalize> ().SetKey ("497");
			break;
		case Common.BUILDING_CODE.SILVERMINE:
			titleLocalize.key = "500";
			lblResourceGain.gameObject.GetComponent<UILocalize> ().SetKey ("501");
			break;
		case Common.BUILDING_CODE.GOLDMINE:
			titleLocalize.key = "2161";
			lblResourceGain.gameObject.GetComponent<UILocalize> ().SetKey ("2160");
			break;
		}

		GameObject grid = Common.FindChildObject (panel1, "panelInfo","scrContents","Grid");


		// Removes rows left in the grid before the new rows are added.
		NGUITools.DestroyChildren (grid.transform);

		Common.ABILITY_CODE abilityCode = Common.ConvertAbilityCode ((Common.BUILDING_CODE)mKingdomGround.BuildingCode);
		// A rate of 1.0 means no booster; any other rate multiplies the shown amounts.
		double boosterRate = GameData.sGameData.GetBoosterRate (abilityCode);

		JSONObject buildingScript = ScriptManager.sInstance.GetBuilding (mKingdomGround.BuildingCode, mKingdomGround.BuildingLevel);

		// Each row is anchored with zero offset to both sides of panelInfo, so it stretches to the
		// panel's width.
		GameObject goPrefab1 = UnityEngine.Object.Instantiate (KOSResources.sKOSResources.gameObjects [(int)Common.GAME_OBJECT.BAR_FRAM_INFO]);
		goPrefab1.transform.SetParent (grid.transform, false);
		goPrefab1.GetComponent<UIWidget> ().leftAnchor.target = panelInfo.gameObject.transform;
		goPrefab1.GetComponent<UIWidget> ().leftAnchor.absolute = 0;
		goPrefab1.GetComponent<UIWidget> ().rightAnchor.target = panelInfo.gameObject.transform;
		goPrefab1.GetComponent<UIWidget> ().rightAnchor.absolute = 0;

		UILabel lblTitle1 = Common.FindChildObject (goPrefab1, "labelFarm").GetComponent<UILabel>();
		lblTitle1.text = Localization.Get("726");

		UILabel lblAmount1 = Common.FindChildObject (goPrefab1, "FarmAmount").GetComponent<UILabel>();

		// At rate 1.0 the raw value is shown; otherwise it is multiplied, so 1000 at rate 1.25
		// shows 1,250. The #,0.# format groups thousands and keeps at most one decimal, so 1234.56
		// becomes 1,234.6.
		if (boosterRate == 1.0d) {
			lblAmount1.text = string.Format ("{0:#,0.#}", buildingScript ["Reward_value_2"].Number);
		} else {
			lblAmount1.text = string.Format ("{0:#,0.#}", buildingScript ["Reward_value_2"].Number * boosterRate);
		}

		GameObject goPrefab2 = UnityEngine.Object.Instantiate (KOSResources.sKOSResources.gameObjects [(int)Common.GAME_OBJECT.BAR_FRAM_INFO]);
		goPrefab2.transform.SetParent (grid.transform, false);
		goPrefab2.GetComponent<UIWidget> ().leftAnchor.target = panelInfo.gameObject.transform;
		goPrefab2.GetComponent<UIWidget> ().leftAnchor.absolute = 0;
		goPrefab2.GetComponent<UIWidget> ().rightAnchor.target = panelInfo.gameObject.transform;
		goPrefab2.GetComponent<UIWidget> ().rightAnchor.absolute = 0;

		UILabel lblTitle2 = Common.FindChildObject (goPrefab2, "labelFarm").GetComponent<UILabel>();
		lblTitle2.text = Localization.Get("727");

		UILabel lblAmount2 = Common.FindChildObject (goPrefab2, "FarmAmount").GetComponent<UILabel>();

		// The second row shows Reward_value_3 with no booster applied.
		lblAmount2.text = Common.ConvertCommaNumber (buildingScript ["Reward_value_3"].Long);
			
		GameObject goPrefab3 = UnityEngine.Object.Instantiate (KOSResources.sKOSResources.gameObjects [(int)Common.GAME_OBJECT.BAR_FRAM_INFO]);
		goPrefab3.transform.SetParent (grid.transform, false);

		goPrefab3.GetComponent<UIWidget> ().leftAnchor.target = panelInfo.gameObject.transform;
		goPrefab3.GetComponent<UIWidget> ().leftAnchor.absolute = 0;
		goPrefab3.GetComponent<UIWidget> ().rightAnchor.target = panelInfo.gameObject.transform;
		goPrefab3.GetComponent<UIWidget> ().rightAnchor.absolute = 0;

		UILabel lblTitle3 = Common.FindChildObject (goPrefab3, "labelFarm").GetComponent<UILabel>();
		lblTitle3.text = Localization.Get("728");

		UILabel lblAmount3 = Common.FindChildObject (goPrefab3, "FarmAmount").GetComponent<UILabel>();
		// Total production gets the same booster handling as the first row.
		if (boosterRate == 1.0d) {
			lblAmount3.text = Common.ConvertCommaNumber (GameData.sGameData.GetTotalProduction ((Common.BUILDING_CODE)mKingdomGround.BuildingCode));
		} else {
			lblAmount3.text = Common.ConvertCommaNumber (GameData.sGameData.GetTotalProduction ((Common.BUILDING_CODE)mKingdomGround.BuildingCode) * boosterRate);
		}

		// Only farm and well get a fourth, consumption row, drawn in red.
		if (mKingdomGround.BuildingCode == (int)Common.BUILDING_CODE.FARM || mKingdomGround.BuildingCode == (int)Common.BUILDING_CODE.WELL) {
			GameObject goPrefab4 = UnityEngine.Object.Instantiate (KOSResources.sKOSResources.gameObjects [(int)Common.GAME_OBJECT.BAR_FRAM_INFO]);
			goPrefab4.transform.SetParent (grid.transform, false);
			goPrefab4.GetComponent<UIWidget> ().leftAnchor.target = panelInfo.gameObject.transform;
			goPrefab4.GetComponent<UIWidget> ().leftAnchor.absolute = 0;
			goPrefab4.GetComponent<UIWidget> ().rightAnchor.target = panelInfo.gameObject.transform;
			goPrefab4.GetComponent<UIWidget> ().rightAnchor.absolute = 0;

			UILabel lblTitle4 = Common.FindChildObject (goPrefab4, "labelFarm").GetComponent<UILabel>();
			lblTitle4.text = Localization.Get("2157");

			UILabel lblAmount4 = Common.FindChildObject (goPrefab4, "FarmAmount").GetComponent<UILabel>();
			lblAmount4.text = Common.ConvertCommaNumber (GameData.sGameData.GetTotalConsume ())  ;	
			lblAmount4.color = new Color32(195, 29, 0, 255);	
		}

		// The grid is switched on only after every row is parented, so its layout covers all of
		// them.
		grid.GetComponent<UIGrid> ().enabled = true;

		btnDestroy = Common.FindChildObject (panel1, "panelBtn", "btnDestory").GetComponent<UIButton>();
		EventDelegate ed = new EventDelegate();
		// The delegate calls OnClickDestroy by name and passes the button's object.
		ed.SetEx(this, "OnClickDestroy", this.btnDestroy.gameObject);
		EventDelegate.Add(this.btnDestroy.onClick, ed);
		// Destroy stays disabled unless the kingdom holds at least two buildings of this code, so
		// with a single building of this kind it can't be pressed.
		btnDestroy.isEnabled = false;
		if (UIMgrKingdom.Instance.GetNumBuilding ((Common.BUILDING_CODE)mKingdomGround.BuildingCode) >= 2) {
			btnDestroy.isEnabled = true;
		}

		// In CBT a gold mine's gain button is disabled both as a component and visually, and its
		// lock child is shown.
		if (Common.isCBT () && mKingdomGround.BuildingCode == (int)Common.BUILDING_CODE.GOLDMINE) {
			GameObject goGainButton = Common.FindChildObject (panel1, "panelBtn", "btnGain");
			UIButton btnGain = goGainButton.GetComponent<UIButton> ();
			btnGain.enabled = false;
			btnGain.SetState (UIButtonColor.State.Disabled, true);

			Common.FindChildObject (goGainButton, "lock").SetActive (true);
		}

		// Shows panel1 only after it is fully built.
		ChangePanel(panel1 , true);
	}

	void OnDestroy()
	{
		DestroyRoot ();
	}

	/// <summary>
	/// Adds nothing to the base behaviour.
	/// </summary>
	public override void OnChangePanel()
	{
		base.OnChangePanel ();
	}

	/// <summary>
	/// Resource buildings open the resource shop with values 1 to 6 in building order, and the gold
	/// mine opens the gold shop popup instead. Other codes do nothing.
	/// </summary>
	public void OnClickGain()
	{
		switch ((Common.BUILDING_CODE)mKingdomGround.BuildingCode) {
		case Common.BUILDING_CODE.FARM:
			UIMgrMenu.Instance.OpenPanel (Common.UI_ID.RESOURCESHOP, 1, null);
			break;
		case Common.BUILDING_CODE.WELL:
			UIMgrMenu.Instance.OpenPanel (Common.UI_ID.RESOURCESHOP, 2, null);
			break;
		case Common.BUILDING_CODE.LUMBERCAMP:
			UIMgrMenu.Instance.OpenPanel (Common.UI_ID.RESOURCESHOP, 3, null);
			break;
		case Common.BUILDING_CODE.QUARRY:
			UIMgrMenu.Instance.OpenPanel (Common.UI_ID.RESOURCESHOP, 4, null);
			break;
		case Common.BUILDING_CODE.IRONMINE:
			UIMgrMenu.Instance.OpenPanel (Common.UI_ID.RESOURCESHOP, 5, null);
			break;
		case Common.BUILDING_CODE.SILVERMINE:
			UIMgrMenu.Instance.OpenPanel (Common.UI_ID.RESOURCESHOP, 6, null);
			break;
		case Common.BUILDING_CODE.GOLDMINE:
			UIMgrMenu.Instance.AddPopUp (Common.UI_ID.GOLDSHOP, string.Empty, string.Empty, null, null);
			break;
		}
	}
}
