using UnityEngine;

/// <summary>
/// Arrow shot by a unit on an attack animation event. MgrTroops gives it the Bezier points of its
/// flight (start, two control points, end) and the LeanTween that flies it along them.
/// </summary>
public class Arrow : MonoBehaviour
{
	Vector3[] mPath;
	LTDescr mLt;

	/// <summary>
	/// Keeps the flight curve and puts the arrow at its start.
	/// </summary>
	public void SetPos(Vector3 start, Vector3 control1, Vector3 control2, Vector3 end)
	{
		mPath = new Vector3[] { start, control1, control2, end };
		transform.position = start;
	}

	/// <summary>
	/// Keeps the tween that moves this arrow; it destroys the arrow when the flight ends.
	/// </summary>
	public void SetLt(LTDescr lt)
	{
		mLt = lt;
	}
}
