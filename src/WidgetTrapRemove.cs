using UnityEngine;

/// <summary>
/// The remove part of the trap ability popup; the popup's opener gets the result through func.
/// </summary>
public class WidgetTrapRemove : MonoBehaviour
{
	public void Init(UnitData unit, TrapData trap, PopUpManager.Callback func)
	{
	}
}
