using Boomlagoon.JSON;

/// <summary>
/// A troop or trap unit's row of db_unit_data.
/// </summary>
public class UnitData
{
	public JSONObject mRow;

	public UnitData(int code)
	{
		mRow = ScriptManager.sInstance.GetUnit(code);
	}

	public string Name_Code { get { return mRow["Name_code"].Str; } }
}
