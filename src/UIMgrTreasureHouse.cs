using UnityEngine;

/// <summary>
/// The treasure house panel (UI_ID.TREASURE), a building panel of the kingdom.
/// </summary>
public class UIMgrTreasureHouse : UIMgrRoot
{
	public static UIMgrTreasureHouse Instance;

	void Awake()
	{
		Instance = this;
	}
}
