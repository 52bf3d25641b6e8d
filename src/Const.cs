/// <summary>
/// Fixed codes of the server protocol.
/// </summary>
public static class Const
{
	public enum WORKER_CODE
	{
		CRAFT_EQUIPMENT = 2000,	// the forge's craft job (Common.ConvertTaskToString: equipment crafting)
	}
}
