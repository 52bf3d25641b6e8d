/// <summary>
/// Resource codes as the tables' need_code columns give them (the ability code that adds it).
/// </summary>
public enum ResourceCodes
{
	SILVER = Common.ABILITY_CODE.ADD_SILVER,
}
