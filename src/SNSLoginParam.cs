/// <summary>
/// A sign-in through a social account, sent with the login.
/// </summary>
public class SNSLoginParam
{
	public string id;
	public string token;
	public PlatformCode platformCode;
}
