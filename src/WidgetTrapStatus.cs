using UnityEngine;

/// <summary>
/// The status part of the trap ability popup: the trap's name.
/// </summary>
public class WidgetTrapStatus : MonoBehaviour
{
	public UILabel lblName;

	public void Init(UnitData unit, TrapData trap)
	{
		lblName.text = Localization.Get(unit.Name_Code);
	}
}
