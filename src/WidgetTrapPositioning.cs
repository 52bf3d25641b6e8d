using UnityEngine;

/// <summary>
/// The positioning part of the trap ability popup.
/// </summary>
public class WidgetTrapPositioning : MonoBehaviour
{
	public void Init(UnitData unit, TrapData trap)
	{
	}
}
