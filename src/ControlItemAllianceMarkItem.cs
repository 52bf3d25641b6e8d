using UnityEngine;

/// <summary>
/// One alliance emblem of the emblem picker; sCode is its emblem code as text.
/// </summary>
public class ControlItemAllianceMarkItem : MonoBehaviour
{
	public string sCode;
}
