using UnityEngine;

/// <summary>
/// The remove part of the troop ability popup; the popup's opener gets the result through func.
/// </summary>
public class WidgetTroopRemove : MonoBehaviour
{
	public void Init(UnitData unit, PopUpManager.Callback func)
	{
	}
}
