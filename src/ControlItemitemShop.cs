using UnityEngine;
using Boomlagoon.JSON;

/// <summary>
/// One item row of the item lists: the item's icon, name and the number the player owns. Its button
/// part (ctrlResourceItem) is switched between usable and disabled by the list.
/// </summary>
public class ControlItemitemShop : MonoBehaviour
{
	public ControlItemShopBase ctrlResourceItem;

	// True for the VIP free-finish row (SetVipFree) rather than an item.
	public bool isVipFreeTime;

	public UISprite icon;
	public UILabel lblName;
	public UILabel lblCount;

	// The captions of the use button (owned list) and of the buy button (shop).
	public UILocalize myItemBtnLabel;
	public UILocalize btnLabel;

	JSONObject mItemData;

	/// <summary>
	/// The item's table row (the instance ScriptManager holds), or null before Setitem.
	/// </summary>
	public JSONObject GetItemData()
	{
		return mItemData;
	}

	/// <summary>
	/// mode: 1 use on the job of workerCode, 2 owned list, 3 shop, 4 use. count is the number owned.
	/// </summary>
	public void Setitem(int code, int mode, int count, int workerCode, JSONArray param = null)
	{
		JSONObject item = ScriptManager.sInstance.GetItem(code);
		mItemData = item;

		icon.spriteName = item["Asset"].Str;
		lblName.text = Localization.Get(item["Name_Code"].Str);
		lblCount.text = Common.ConvertCommaNumber((long)count);
	}

	/// <summary>
	/// Makes this the VIP free-finish row for the job of workerCode.
	/// </summary>
	public void SetVipFree(int workerCode, bool isVipActive, long remain)
	{
		isVipFreeTime = true;
		icon.spriteName = "icon_10101097";
		UIUpdateVipFree(isVipActive, remain);
	}

	/// <summary>
	/// remain is the job's time left beyond the VIP free time. The free finish is usable once it is 0
	/// while VIP is active; until then the label counts it down.
	/// </summary>
	public void UIUpdateVipFree(bool isVipActive, long remain)
	{
		lblCount.text = remain > 0 ? Common.ConvertSecToTimeString(remain, Common.CONVERT_SEC_TYPE.TYPE1) : string.Empty;

		if (isVipActive && remain <= 0)
		{
			ctrlResourceItem.BtnEnabled();
		}
		else
		{
			ctrlResourceItem.BtnDisabled();
		}
	}
}
