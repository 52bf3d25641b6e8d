using UnityEngine;
using Boomlagoon.JSON;

/// <summary>
/// The items gained (UI_ID.PANEL_ITEM_GAIN), as the forge's "compose all" hands them in param3:
/// one goItem a row [id, code, amount, type, grade].
/// </summary>
public class UIPopUpItemGain : UIPopUpRoot
{
	public GameObject goItem;
	public UIGrid grid;

	void Start()
	{
		for (int i = 0; i < mParam3.Length; i++)
		{
			GameObject go = Instantiate(goItem);
			go.GetComponent<PanelEquipment>().SetData(mParam3[i].Array);
			go.transform.SetParent(grid.transform, false);
		}
		grid.repositionNow = true;
	}
}
