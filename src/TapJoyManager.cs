using UnityEngine;

/// <summary>
/// The offer wall (Tapjoy) behind the gold shop's free-gold button. No offer-wall service is linked in this build,
/// so there is no wall to show.
/// </summary>
public class TapJoyManager : MonoBehaviour
{
	public void showOfferwall()
	{
		Debug.Log("TapJoyManager.showOfferwall: no offer wall");
	}
}
