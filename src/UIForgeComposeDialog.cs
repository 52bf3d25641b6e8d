using UnityEngine;
using Boomlagoon.JSON;

/// <summary>
/// The forge's compose/split dialog (UIMgrForge.panelComposeDialog) for one merged inventory row
/// of the material or orb tab. Its grade buttons are named by the grade they pick.
/// </summary>
public class UIForgeComposeDialog
{
	public Common.INVEN_CODE type;
	public bool isDiscomposeMode;

	GameObject mPanel;
	UIMgrForge mOwner;

	public UIForgeComposeDialog(GameObject panel, UIMgrForge owner)
	{
		mPanel = panel;
		mOwner = owner;
	}

	public void Open(Common.INVEN_CODE invenType, long itemID)
	{
		type = invenType;
		mPanel.SetActive(true);
		mOwner.SelectItemInInventory(itemID);
		SelectItem(mOwner.mSelectedItem);
	}

	/// <summary>
	/// Shows the row (null: none).
	/// </summary>
	public void SelectItem(JSONArray item)
	{
		Common.FindChildObject(mPanel, "panelEquipment").GetComponent<PanelEquipment>().SetData(item);
	}

	public void SetDiscomposeMode(bool isDiscompose)
	{
		isDiscomposeMode = isDiscompose;
	}

	/// <summary>
	/// Selects the row of the same code at the grade the button's name gives, if the player has it.
	/// </summary>
	public void ChangeItem(Transform button)
	{
		JSONArray current = mOwner.mSelectedItem;
		if (current == null)
			return;
		int grade = int.Parse(button.name);
		foreach (JSONValue v in mOwner.mItems)
		{
			JSONArray row = v.Array;
			if (row[1].Int == current[1].Int && row[4].Int == grade)
			{
				mOwner.SelectItemInInventory(row[0].Long);
				SelectItem(mOwner.mSelectedItem);
				return;
			}
		}
	}

	public void Close()
	{
		mPanel.SetActive(false);
	}
}
