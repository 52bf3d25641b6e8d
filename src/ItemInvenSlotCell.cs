using UnityEngine;

/// <summary>
/// The forge's inventory grid row (GAME_OBJECT.PANEL_INVEN_SLOT_2): draws the rows of inven its cells point at
/// into the PanelEquipment cells, which UIMgrForge.CreateInvenSlotRow names "0".."2".
/// </summary>
public class ItemInvenSlotCell : UIReuseScrollViewCell
{
	public override void UpdateData(IReuseCellData data)
	{
		ItemCellData cell = (ItemCellData)data;
		PanelEquipment[] items = GetComponentsInChildren<PanelEquipment>(true);
		for (int i = 0; i < items.Length && i < cell.detailIndex.Count; i++)
		{
			int index = cell.detailIndex[i];
			items[i].SetData(index < cell.inven.Length ? cell.inven[index].Array : null);
		}
	}
}
