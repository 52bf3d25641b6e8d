using UnityEngine;

/// <summary>
/// The wall panel (UI_ID.WALL), a building panel of the kingdom.
/// </summary>
public class UIMgrWall : UIMgrRoot
{
	public static UIMgrWall sInstance;

	void Awake()
	{
		sInstance = this;
	}
}
