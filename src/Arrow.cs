using UnityEngine;

/// <summary>
/// Arrow shot by a unit on an attack animation event. MgrTroops gives it the Bezier points of its
/// flight (start, two control points, end) and the LeanTween that flies it along them.
/// </summary>
public class Arrow : MonoBehaviour
{
	/// <summary>
	/// Puts the arrow at the start of its flight curve.
	/// </summary>
	public void SetPos(Vector3 start, Vector3 control1, Vector3 control2, Vector3 end)
	{
		transform.position = start;
	}

	/// <summary>
	/// The tween that moves this arrow; it destroys the arrow when the flight ends.
	/// </summary>
	public void SetLt(LTDescr lt)
	{
	}
}
