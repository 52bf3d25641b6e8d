using UnityEngine;

/// <summary>
/// The world map's camera: it can be put over a world position and tells its zoom (1 = normal).
/// </summary>
public class DragCam : MonoBehaviour
{
	public static DragCam sCurrent;

	public float zoomFactor = 1f;

	void Awake()
	{
		sCurrent = this;
	}

	public void SetCameraPos(Vector3 pos)
	{
		transform.position = new Vector3(pos.x, pos.y, transform.position.z);
	}

	public float GetZoomFactor()
	{
		return zoomFactor;
	}
}
