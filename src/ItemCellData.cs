using System.Collections.Generic;
using Boomlagoon.JSON;

/// <summary>
/// One row of an inventory grid: detailIndex holds the indexes into inven of the row's cells.
/// </summary>
public class ItemCellData : IReuseCellData
{
	public int listIndex;
	public Common.BUILDING_CODE BuildingCode;
	public JSONArray inven;
	public Common.INVEN_CODE invenCode;
	public List<int> detailIndex = new List<int>();
}
