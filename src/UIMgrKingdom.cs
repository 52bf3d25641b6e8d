using System.Collections.Generic;
using UnityEngine;
using Boomlagoon.JSON;

/// <summary>
/// The kingdom scene: its building slots by position code, filled from the building rows
/// [positionCode, buildingCode, level] of the enterKingdom reply (GameData.kingdomData[2]), and the
/// castle's fire: shown while mFireType (buff 435, set by UIMgrMenu.RefreshBuff) is not NONE.
/// </summary>
public class UIMgrKingdom : MonoBehaviour
{
	public static UIMgrKingdom Instance;

	public Dictionary<int, KingdomGround> dicGrounds = new Dictionary<int, KingdomGround>();
	public Common.FIRE_TYPE mFireType;
	public UIMgrFire fire;

	Common.FIRE_TYPE mShownFireType;

	void Awake()
	{
		Instance = this;
	}

	void Update()
	{
		if (mFireType == mShownFireType)
			return;
		mShownFireType = mFireType;
		fire.gameObject.SetActive(mFireType != Common.FIRE_TYPE.NONE);
		if (mFireType != Common.FIRE_TYPE.NONE)
			fire.init((int)mFireType);
	}

	/// <summary>
	/// Loaded with the kingdom data already in (back from the world map, or after the login
	/// reply): shows the buildings and puts the menu in kingdom mode.
	/// </summary>
	void Start()
	{
		if (null == GameData.sGameData.kingdomData || 0 == GameData.sGameData.kingdomData.Length || UIMgrMenu.Instance == null)
			return;

		RefreshBuildings(GameData.sGameData.kingdomData[2].Array, true);
		UIMgrMenu.Instance.InitKingdomScene();
	}

	/// <summary>
	/// Clears the buildings before going back to the title.
	/// </summary>
	public void Initialize()
	{
		dicGrounds.Clear();
		mFireType = Common.FIRE_TYPE.NONE;
	}

	public KingdomGround FindBuilding(Common.BUILDING_CODE buildingCode)
	{
		foreach (KingdomGround ground in dicGrounds.Values)
		{
			if (ground.BuildingCode == (int)buildingCode)
				return ground;
		}
		return null;
	}

	public int GetNumBuilding(Common.BUILDING_CODE buildingCode)
	{
		int count = 0;
		foreach (KingdomGround ground in dicGrounds.Values)
			if (ground.BuildingCode == (int)buildingCode)
				count++;
		return count;
	}

	/// <summary>
	/// A building row [positionCode, buildingCode, level] changed: on its slot and in the kept rows.
	/// </summary>
	public void RefreshBuilding(JSONArray building, bool init, bool effect)
	{
		JSONArray rows = UIMgrMenu.ReplaceRow(GameData.sGameData.kingdomData[2].Array, building[0].Long, building);
		GameData.sGameData.kingdomData[2] = rows;
		RefreshBuildings(rows, true);
	}

	/// <summary>
	/// The building on that slot (position code) is gone: the slot is empty.
	/// </summary>
	public void DestroyBuilding(int positionCode)
	{
		RefreshBuilding(JSONArray.Parse("[" + positionCode + ",0,0]"), false, false);
	}

	/// <summary>
	/// The lock of region 1..3 (slots 213-215, 216-218, 219-221, building LOCK_GROUND1..3) is
	/// lifted: its slots that still hold it are empty.
	/// </summary>
	public void HideLockGround(int region)
	{
		foreach (KingdomGround ground in new List<KingdomGround>(dicGrounds.Values))
			if (ground.BuildingCode == (int)Common.BUILDING_CODE.LOCK_GROUND1 + region - 1)
				DestroyBuilding(ground.PositionCode);
	}

	/// <summary>
	/// Puts each row's building on its slot, creating the slot on first use. With init, the rows
	/// are the whole kingdom and slots they do not name are emptied.
	/// </summary>
	public void RefreshBuildings(JSONArray buildings, bool init)
	{
		if (init)
		{
			foreach (KingdomGround ground in dicGrounds.Values)
			{
				ground.BuildingCode = 0;
				ground.BuildingLevel = 0;
			}
		}

		for (int i = 0; i < buildings.Length; i++)
		{
			JSONArray row = buildings[i].Array;
			KingdomGround ground;
			if (!dicGrounds.TryGetValue(row[0].Int, out ground))
			{
				ground = new GameObject("ground" + row[0].Int).AddComponent<KingdomGround>();
				ground.transform.SetParent(transform, false);
				ground.PositionCode = row[0].Int;
				dicGrounds.Add(ground.PositionCode, ground);
			}
			ground.BuildingCode = row[1].Int;
			ground.BuildingLevel = row[2].Int;
		}
	}

	/// <summary>
	/// A tap on a slot (a "ground<positionCode>" object): a building opens its panel; a resource
	/// building, the preset, a locked or an empty plot (inner slots below 200, outer above) opens its
	/// screen for that slot. An inner building without a panel of its own opens nothing.
	/// </summary>
	public void OnClickGround(GameObject go)
	{
		KingdomGround ground = go.GetComponent<KingdomGround>();
		Common.BUILDING_CODE code = (Common.BUILDING_CODE)ground.BuildingCode;
		if (UIMgrMenu.Instance.OpenPanel(code) != null)
			return;

		Common.UI_ID id;
		if (Common.isLockGround(code))
			id = Common.UI_ID.PANEL_LOCK_GROND;
		else if (Common.isOuterGround(code))
			id = Common.UI_ID.FARM;
		else if (code == Common.BUILDING_CODE.PRESET)
			id = Common.UI_ID.PRESET;
		else if (Common.isInnerGround(code))
			return;
		else if (ground.PositionCode < (int)Common.POSITION_CODE.OUTER_GROUND)
			id = Common.UI_ID.PANEL_INNER_GROUND;
		else
			id = Common.UI_ID.GROUND;
		UIMgrMenu.Instance.OpenPanel(id, ground.PositionCode);
	}

	/// <summary>
	/// The move of UIMgrBuildingChangeStep is confirmed: the server answers with the building rows.
	/// </summary>
	public void SendMoveBuilding(JSONArray data)
	{
		Network.sNetwork.Send("moveBuilding", new JSONObject(), CallbackMoveBuilding);
	}

	private void CallbackMoveBuilding(JSONArray json)
	{
		if (json[0].Int != 0)
			return;

		GameData.sGameData.kingdomData[2] = json[1].Array;
		RefreshBuildings(json[1].Array, true);
	}

	/// <summary>
	/// The move is dropped: the buildings go back to the stored rows.
	/// </summary>
	public void SendMoveBuildingCancel(JSONArray data)
	{
		RefreshBuildings(GameData.sGameData.kingdomData[2].Array, true);
	}
}
