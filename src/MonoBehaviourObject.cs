using UnityEngine;

/// <summary>
/// The MonoBehaviour base of UIPopupPanel: shows or hides its own object.
/// </summary>
public class MonoBehaviourObject : MonoBehaviour
{
	public void SetActive(bool active)
	{
		gameObject.SetActive(active);
	}
}
