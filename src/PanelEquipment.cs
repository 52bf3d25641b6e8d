using UnityEngine;
using Boomlagoon.JSON;

/// <summary>
/// Shows one item (equipment, material, orb): its icon and amount. mData is the inventory row
/// [id, code, amount, type, grade] it shows, null when it shows none.
/// </summary>
public class PanelEquipment : MonoBehaviour
{
	public UISprite icon;
	public UILabel lblValue;

	public JSONArray mData;

	public void SetData(JSONArray item)
	{
		mData = item;
		if (item == null)
		{
			icon.enabled = false;
			lblValue.text = string.Empty;
			return;
		}
		SetCode(item[1].Int, item[4].Int, item[2].Int);
	}

	public void SetCode(int code, int grade)
	{
		SetCode(code, grade, 0);
	}

	/// <summary>
	/// qty 0: no amount shown.
	/// </summary>
	public void SetCode(int code, int grade, int qty)
	{
		icon.enabled = true;
		icon.spriteName = "icon_" + code;
		lblValue.text = qty > 0 ? Common.ConvertCommaNumber(qty) : string.Empty;
	}
}
