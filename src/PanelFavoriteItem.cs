using UnityEngine;
using Boomlagoon.JSON;

/// <summary>
/// One row of the bookmark list. A row is [empireCode, x, y, name, name, kind (0 favourite, 1 target), ...].
/// </summary>
public class PanelFavoriteItem : MonoBehaviour
{
	public UILabel lblName;
	public UILabel lblLocation;

	public void SetFavorite(JSONArray row)
	{
		lblName.text = row[3].Str;
		lblLocation.text = Common.ConvertLocation(row[0].Int, row[1].Int, row[2].Int);
	}
}
