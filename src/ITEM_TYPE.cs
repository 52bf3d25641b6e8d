/// <summary>
/// Slots of GameData.mMyInventory (by Common.INVEN_CODE) that the enterKingdom reply fills: its
/// inventory [5] holds the consumables.
/// </summary>
public enum ITEM_TYPE
{
	N_BUNDLE1 = (int)Common.INVEN_CODE.consumable,
	N_BUNDLE2 = (int)Common.INVEN_CODE.material,
	N_CRAFT_WEAPON = (int)Common.INVEN_CODE.equipment,
	N_CRAFT_ARMOR = (int)Common.INVEN_CODE.orb,
}
