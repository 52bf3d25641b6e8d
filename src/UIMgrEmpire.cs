using UnityEngine;
using System.Collections.Generic;
using Boomlagoon.JSON;

/// <summary>
/// The world map scene ("empirefield"): the tile at the centre of the view, in map coordinates,
/// the field objects the server changed while it is open (tile rows [tileID, x, y, type, state,
/// name, level, empire] by tile id), and the marches' units.
/// </summary>
public class UIMgrEmpire : MonoBehaviour
{
	public static UIMgrEmpire Instance;

	/// <summary>
	/// Size of the tile map in tiles (scene data).
	/// </summary>
	public int mSizeX;
	public int mSizeY;

	/// <summary>
	/// The unit of a march on the map (MgrTroops; a tap opens its menu) and the march's menu.
	/// </summary>
	public GameObject goTroops;
	public ControlMarchAction marchAction;

	private int mCenterX;
	private int mCenterY;
	private Dictionary<long, JSONArray> mFieldObjects = new Dictionary<long, JSONArray>();
	private Dictionary<long, MgrTroops> mTroops = new Dictionary<long, MgrTroops>();

	void Awake()
	{
		Instance = this;
	}

	/// <summary>
	/// Centres the view on the tile asked for before the switch (GameData.mTargetCenter), else on
	/// my kingdom, and puts the menu in map mode.
	/// </summary>
	void Start()
	{
		int[] target = GameData.sGameData.mTargetCenter;
		if (target[0] > 0)
			CenterTile(target[0], target[1]);
		else
			CenterMyTile();

		buildMap();

		if (UIMgrMenu.Instance != null)
			UIMgrMenu.Instance.InitEmpire();
	}

	/// <summary>
	/// Whether the map's tiles are built. A low-memory device clears them while a big screen (the gold shop) is
	/// open and builds them again when it closes. Nothing is drawn here, so the tiles are only marked.
	/// </summary>
	public bool IsCreatedMap { get; private set; }

	public void clearMap(bool unloadTiles)
	{
		IsCreatedMap = false;
	}

	/// <summary>
	/// Brings the cleared field back (centred where it was), then calls done.
	/// </summary>
	public void resumeEmpireField(System.Action done, bool moveToMyTile)
	{
		if (moveToMyTile)
			CenterMyTile();
		if (done != null)
			done();
	}

	public void buildMap()
	{
		IsCreatedMap = true;
	}

	public void GetCurrentTile(out int x, out int y)
	{
		x = mCenterX;
		y = mCenterY;
	}

	public void CenterTile(int x, int y)
	{
		mCenterX = x;
		mCenterY = y;
	}

	public void CenterMyTile()
	{
		CenterTile(GameData.sGameData.myFieldTile[1].Int, GameData.sGameData.myFieldTile[2].Int);
	}

	public void SetFieldObject(JSONArray tile)
	{
		mFieldObjects[tile[0].Long] = tile;
	}

	public void RemoveFieldObject(long tileID)
	{
		mFieldObjects.Remove(tileID);
	}

	/// <summary>
	/// A tap on the map's tile "x,y": the field object there (the server's row, my kingdom's own
	/// tile, or an empty tile of this empire) goes to the tile info popup.
	/// </summary>
	public void OnClickTile(string xy)
	{
		string[] parts = xy.Split(',');
		int x = int.Parse(parts[0]);
		int y = int.Parse(parts[1]);

		JSONArray tile = null;
		foreach (JSONArray row in mFieldObjects.Values)
			if (row[1].Int == x && row[2].Int == y)
				tile = row;
		JSONArray mine = GameData.sGameData.myFieldTile;
		if (tile == null && mine[1].Int == x && mine[2].Int == y)
			tile = mine;
		if (tile == null)
			tile = JSONArray.Parse("[0," + x + "," + y + ",0,0,\"\",0," + GameData.sGameData.GetMyEmpireCode() + "]");

		UIMgrMenu.Instance.ShowPanelTileInfo(tile);
	}

	/// <summary>
	/// Where a march is on the map: its current tile, which the menu moves on every second.
	/// </summary>
	public Vector3 GetMarchPos(long marchID)
	{
		CommonData.MarchInfo march = UIMgrMenu.Instance.GetMarchInfo(marchID);
		return march == null ? Vector3.zero : new Vector3(march.mMyMarchLocX, march.mMyMarchLocY, 0f);
	}

	/// <summary>
	/// Each march the menu knows shows its unit at the march's place (the menu moves the marches
	/// on every second); the unit of a march gone goes.
	/// </summary>
	void Update()
	{
		Dictionary<long, CommonData.MarchInfo> marches = UIMgrMenu.Instance.mMarchList;
		foreach (CommonData.MarchInfo march in marches.Values)
		{
			MgrTroops unit;
			if (!mTroops.TryGetValue(march.mMarchID, out unit))
			{
				unit = Instantiate(goTroops).GetComponent<MgrTroops>();
				unit.transform.SetParent(transform, false);
				unit.marchID = march.mMarchID;
				unit.kingdomID = march.mKingdomID;
				mTroops[march.mMarchID] = unit;
			}
			unit.transform.position = GetMarchPos(march.mMarchID);
		}

		foreach (long marchID in new List<long>(mTroops.Keys))
		{
			if (!marches.ContainsKey(marchID))
			{
				Destroy(mTroops[marchID].gameObject);
				mTroops.Remove(marchID);
			}
		}
	}

	/// <summary>
	/// A march's unit on the map was touched: its menu follows it.
	/// </summary>
	public void openMarchTroopsMenu(long marchID, GameObject go)
	{
		marchAction.gameObject.SetActive(true);
		marchAction.SetData(UIMgrMenu.Instance.GetMarchInfo(marchID), go);
	}
}
