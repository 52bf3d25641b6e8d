/*
 * Shows the storage building panel: one table lists the player's current amount of six resources
 * and a second lists the storage cap for each. Awake registers the instance, opens panel1 and
 * fills the labels. Update then refills them every frame, so the values follow resource changes
 * without any event wiring.
 */
#define ENABLE_LOG

using UnityEngine;
using Boomlagoon.JSON;

public class UIMgrStorage : UIMgrBuildingRoot
{
	public static UIMgrStorage	sInstance;

	public GameObject panel1;

	/// <summary>
	/// InitRoot runs before anything else here, and the first Refresh fills the labels during Awake
	/// rather than waiting for the first Update.
	/// </summary>
	void Awake()
	{
		InitRoot(false);

		sInstance = this;

		ChangePanel(panel1, true);

		Refresh();
	}

	void OnDestroy()
	{
		DestroyRoot();
	}
	
	void Update()
	{
		Refresh();
	}

	/// <summary>
	/// Looks up every label by its child path on each call, so renaming any node along
	/// panelDetail/Table/contentN/Table/row/itemLabel breaks it. Rows 0 to 5 map in order to food,
	/// water, wood, stone, iron and silver, in both tables.
	/// </summary>
	public void	Refresh()
	{
		GameObject go;
		
		go	= Common.FindChildObject(panel1, new string[] { "panelDetail", "Table", "content1", "Table" });	
		
		UILabel food			= Common.FindChildObject(go, new string[] { "0", "itemLabel" }).GetComponent<UILabel>();
		food.text	=  Common.ConvertCommaNumber(GameData.sGameData.GetResource( Common.RES_IDX.FOOD ) );
		UILabel water	        = Common.FindChildObject(go, new string[] { "1", "itemLabel" }).GetComponent<UILabel>();
		water.text	=  Common.ConvertCommaNumber(GameData.sGameData.GetResource( Common.RES_IDX.WATER) );
		UILabel wood	        = Common.FindChildObject(go, new string[] { "2", "itemLabel" }).GetComponent<UILabel>();
		wood.text	=  Common.ConvertCommaNumber(GameData.sGameData.GetResource( Common.RES_IDX.WOOD) );
		UILabel stone	        = Common.FindChildObject(go, new string[] { "3", "itemLabel" }).GetComponent<UILabel>();
		stone.text	=  Common.ConvertCommaNumber(GameData.sGameData.GetResource( Common.RES_IDX.STONE) );
		UILabel iron	        = Common.FindChildObject(go, new string[] { "4", "itemLabel" }).GetComponent<UILabel>();
		iron.text	=  Common.ConvertCommaNumber(GameData.sGameData.GetResource( Common.RES_IDX.IRON) );
		UILabel silver	        = Common.FindChildObject(go, new string[] { "5", "itemLabel" }).GetComponent<UILabel>();
		silver.text	=  Common.ConvertCommaNumber(GameData.sGameData.GetResource( Common.RES_IDX.SILVER) );

		// The cap comes from the storage building row for the current building level. The single
		// Reward_value_2 value is shown for all six resources, so every resource gets the same
		// cap.
		JSONObject data		= ScriptManager.sInstance.GetBuilding((int)Common.BUILDING_CODE.STORAGE, mKingdomGround.BuildingLevel);
		long		 maxValue	= data["Reward_value_2"].Long;
		go	= Common.FindChildObject(panel1, new string[] { "panelDetail", "Table", "content2", "Table" });
		
		UILabel maxFood			= Common.FindChildObject(go, new string[] { "0", "itemLabel" }).GetComponent<UILabel>();
		maxFood.text	=  Common.ConvertCommaNumber(maxValue);
		UILabel maxWater	   = Common.FindChildObject(go, new string[] { "1", "itemLabel" }).GetComponent<UILabel>();
		maxWater.text	=  Common.ConvertCommaNumber(maxValue);
		UILabel maxWood	        = Common.FindChildObject(go, new string[] { "2", "itemLabel" }).GetComponent<UILabel>();
		maxWood.text	=  Common.ConvertCommaNumber(maxValue);
		UILabel maxStone	    = Common.FindChildObject(go, new string[] { "3", "itemLabel" }).GetComponent<UILabel>();
		maxStone.text	=  Common.ConvertCommaNumber(maxValue);
		UILabel maxIron	        = Common.FindChildObject(go, new string[] { "4", "itemLabel" }).GetComponent<UILabel>();
		maxIron.text	=  Common.ConvertCommaNumber(maxValue);
		UILabel maxSilver	    = Common.FindChildObject(go, new string[] { "5", "itemLabel" }).GetComponent<UILabel>();
		maxSilver.text	=  Common.ConvertCommaNumber(maxValue);
	}
}
