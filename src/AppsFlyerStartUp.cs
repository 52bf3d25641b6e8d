/// <summary>
/// Starts install/event tracking for the logged-in user.
/// </summary>
public class AppsFlyerStartUp
{
	public static readonly AppsFlyerStartUp instance = new AppsFlyerStartUp();

	public void Initialize(string userId)
	{
		AppsFlyer.setCustomerUserID(userId);
	}
}
