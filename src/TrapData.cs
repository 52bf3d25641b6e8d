/// <summary>
/// A trap kind, by its unit code.
/// </summary>
public class TrapData
{
	public int mCode;

	public TrapData(int code)
	{
		mCode = code;
	}
}
