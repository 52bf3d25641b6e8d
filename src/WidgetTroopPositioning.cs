using UnityEngine;
using Boomlagoon.JSON;

/// <summary>
/// The positioning part of the troop ability popup: where the player's troops of the unit are,
/// as the server's getMyAllTroopsInfo reply gives it.
/// </summary>
public class WidgetTroopPositioning : MonoBehaviour
{
	public void Init(UnitData unit, JSONObject param)
	{
	}
}
