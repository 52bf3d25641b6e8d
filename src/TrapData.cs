/// <summary>
/// A trap kind, by its unit code.
/// </summary>
public class TrapData
{
	public TrapData(int code)
	{
	}
}
