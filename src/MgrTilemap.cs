using System.Collections;
using UnityEngine;

/// <summary>
/// The world map's tile map, from the additive "empirefield_map" scene. It is kept across scene
/// loads, so a map built once is reused on the next visit.
/// </summary>
public class MgrTilemap : MonoBehaviour
{
	public static MgrTilemap Instance;

	public bool IsCreated;

	void Awake()
	{
		Instance = this;
		DontDestroyOnLoad(gameObject);
	}

	/// <summary>
	/// Builds the map over a frame; IsCreated is set when it is done.
	/// </summary>
	public IEnumerator CreateTileMapNew()
	{
		yield return null;
		IsCreated = true;
	}

	public void destroyMap()
	{
		IsCreated = false;
		Destroy(gameObject);
	}
}
