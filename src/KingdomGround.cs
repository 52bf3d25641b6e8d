using UnityEngine;

/// <summary>
/// A building slot of the kingdom at a position code, with the building on it (code 0 when empty)
/// and its level.
/// </summary>
public class KingdomGround : MonoBehaviour
{
	public int PositionCode;
	public int BuildingCode;
	public int BuildingLevel;
}
