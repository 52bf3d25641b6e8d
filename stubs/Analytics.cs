// Stand-in for the analytics SDKs (Google Analytics for Android, AppsFlyer): every call does nothing.

public class AndroidGoogleAnalytics
{
	public static readonly AndroidGoogleAnalytics instance = new AndroidGoogleAnalytics();
	public void SendView(string screenName) { }
}

public static class AppsFlyer
{
	public static void setCustomerUserID(string id) { }
}

