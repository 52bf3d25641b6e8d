using UnityEngine;

/// <summary>
/// Base of the list rows (ranking rows).
/// </summary>
public class ControlItemClip : MonoBehaviour
{
}
