using Boomlagoon.JSON;

/// <summary>
/// The data of one quest cell (ControlItemQuest) in a reusable scroll list: the quest row, its
/// reward row (null when there is none to claim) and its bingo letter ('\0' for none).
/// </summary>
public class ItemCellQuestData : IReuseCellData
{
	public JSONArray quest;
	public JSONArray reward;
	public char alphabet;
}
