// Stand-in for the analytics and ad SDKs (Google Analytics for Android, AppsFlyer, Tapjoy offer wall): every call does nothing.
using UnityEngine;

public class AndroidGoogleAnalytics
{
	public static readonly AndroidGoogleAnalytics instance = new AndroidGoogleAnalytics();
	public void SendView(string screenName) { }
}

public static class AppsFlyer
{
	public static void setCustomerUserID(string id) { }
}

// Reached through the game's MonoSingleton<TapJoyManager>.Instance.
public class TapJoyManager : MonoBehaviour
{
	public void showOfferwall() { }
}
