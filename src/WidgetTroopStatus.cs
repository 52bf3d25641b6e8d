using UnityEngine;

/// <summary>
/// The status part of the troop ability popup: the unit's name.
/// </summary>
public class WidgetTroopStatus : MonoBehaviour
{
	public UILabel lblName;

	public void Init(UnitData unit)
	{
		lblName.text = Localization.Get(unit.Name_Code);
	}
}
