/// <summary>
/// The platform an account id or token belongs to, as the server knows it.
/// </summary>
public enum PlatformCode
{
	Facebook = 1,
	GameCenter = 2,
	Helpshift = 3,
}
