using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The game's prefab tables, filled from the KOSResources prefab: uiObjects by Common.UI_ID and
/// gameObjects by Common.GAME_OBJECT (null where a view is not shipped), and the UI atlases by name.
/// </summary>
public class KOSResources : MonoBehaviour
{
	public enum UI_ATLAS
	{
		AT_RESEARCH,
		AT_RESEARCH_2,
		AT_TROOPS_1,
		AT_TROOPS_2,
		AT_COMPACT_UI,
		AT_COMPACT_UI_2,
		AT_COMPACT_UI_3,
		AT_QUEST,
		AT_QUEST_ALPHABET,
		AT_COMPACT_UI_NO_ALPHA,
		AT_EQUIPMENT,
		AT_MATERIAL,
		AT_RESEARCH_1,
		AT_TRAP,
		AT_GOLD_SHOP,
		AT_ORB,
		AT_ALLIANCE_MARK,
		AT_ITEMS,
		AT_SHOGUN,
		AT_ERROR_UI,
		AT_COMPACT_SANCTUARY,
	}

	/// <summary>
	/// The alliance screens' rows, as indices of gameObjects (the same prefabs as their Common.GAME_OBJECT names).
	/// </summary>
	public enum GameObjectType
	{
		ITEM_PROFILE = Common.GAME_OBJECT.ITEM_PROFILE,
		ITEM_ALLIANCE_MEMBER = Common.GAME_OBJECT.ITEM_ALLIANCE_MEMBER,
		ITEM_MESSAGE = Common.GAME_OBJECT.ALL_ITEM_MESSAGE,
	}

	public static KOSResources sKOSResources;

	public GameObject[] uiObjects;
	public GameObject[] gameObjects;
	public TextAsset[] aviMovies;
	public string[] base_mapping;		// base asset number by kingdom level

	Dictionary<string, UIAtlas> mAtlases = new Dictionary<string, UIAtlas>();

	void Awake()
	{
		sKOSResources = this;
	}

	public UIAtlas GetAtlas(UI_ATLAS id)
	{
		return GetAtlas(Common.GetAtlasName(id));
	}

	/// <summary>
	/// The atlas of that name (Common.atlasNameMap), kept under this object once made.
	/// </summary>
	public UIAtlas GetAtlas(string name)
	{
		UIAtlas atlas;
		if (!mAtlases.TryGetValue(name, out atlas) || atlas == null)
		{
			GameObject go = new GameObject(name);
			go.transform.SetParent(transform, false);
			atlas = go.AddComponent<UIAtlas>();
			mAtlases[name] = atlas;
		}
		return atlas;
	}

	/// <summary>
	/// The atlas of an item's icon: materials (db_material) have their own, other items are in AT_ITEMS.
	/// </summary>
	public UIAtlas GetItemAtlas(int itemCode)
	{
		return GetAtlas(ScriptManager.sInstance.GetMaterial(itemCode) != null ? UI_ATLAS.AT_MATERIAL : UI_ATLAS.AT_ITEMS);
	}

	public UIAtlas GetTroopAtlas(int troopCode)
	{
		return Common.GetTroopAtlas(troopCode);
	}
}
