using UnityEngine;

/// <summary>
/// The positioning part of the trap ability popup.
/// </summary>
public class WidgetTrapPositioning : MonoBehaviour
{
	UnitData mUnit;
	TrapData mTrap;

	public void Init(UnitData unit, TrapData trap)
	{
		mUnit = unit;
		mTrap = trap;
	}
}
