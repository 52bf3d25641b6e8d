using UnityEngine;
using Boomlagoon.JSON;

/// <summary>
/// One item row of the item lists: the item's icon, name and the number the player owns, and its Use
/// or Buy button. Its button part (ctrlResourceItem) is switched between usable and disabled by the list.
/// Server commands: useItem {itemCode, param (the job's worker code, or 0), param2} (as UIMgrForge sends
/// it), buyItem {itemCode} (one item for its Cost in gold; the reply goes to the popup's callback, as
/// UIMgrBoosterList.CallbackConfirmBuyItem takes it), freeFinishTask {workerCode} (the VIP free finish).
/// An answer of 0 to useItem or buyItem asks for the inventory again, which rebuilds the list the row is in.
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

	public GameObject btnUse;
	public GameObject btnBuy;

	JSONObject mItemData;
	int mWorkerCode;
	JSONArray mParam;

	/// <summary>
	/// The item's table row (the instance ScriptManager holds), or null before SetItem.
	/// </summary>
	public JSONObject GetItemData()
	{
		return mItemData;
	}

	/// <summary>
	/// mode: 1 use on the job of workerCode, 2 owned list, 3 shop, 4 use. count is the number owned.
	/// </summary>
	public void SetItem(int code, int mode, int count, int workerCode, JSONArray param = null)
	{
		JSONObject item = ScriptManager.sInstance.GetItem(code);
		mItemData = item;

		mWorkerCode = workerCode;
		mParam = param;

		icon.spriteName = item["Asset"].Str;
		lblName.text = Localization.Get(item["Name_Code"].Str);
		lblCount.text = Common.ConvertCommaNumber(count);

		// The shop buys; the other lists use what is owned and buy what is not.
		bool buy = mode == 3 || count == 0;
		btnUse.SetActive(!buy);
		btnBuy.SetActive(buy);
	}

	public void OnClickUse()
	{
		JSONObject obj = new JSONObject();
		if (isVipFreeTime)
		{
			obj.Add("workerCode", (double)mWorkerCode);
			Network.sNetwork.Send("freeFinishTask", obj, (json) => { });
			return;
		}

		obj.Add("itemCode", mItemData["Code"].Int);
		obj.Add("param", mWorkerCode);
		obj.Add("param2", mParam == null ? string.Empty : mParam.ToString());
		Network.sNetwork.Send("useItem", obj, CallbackRefreshList);
	}

	public void OnClickBuy()
	{
		if (GameData.sGameData.GetMyGold() < mItemData["Cost"].Int)
		{
			UIMgrMenu.Instance.ShowNoGold();
			return;
		}

		JSONObject obj = new JSONObject();
		obj.Add("itemCode", mItemData["Code"].Int);
		Network.sNetwork.Send("buyItem", obj, CallbackBuyItem);
	}

	void CallbackBuyItem(JSONArray json)
	{
		UIPopUpRoot popup = NGUITools.FindInParents<UIPopUpRoot>(transform);
		if (json[0].Int == 0 && popup != null && popup.mFunc != null)
			popup.mFunc(json);
		CallbackRefreshList(json);
	}

	// The item-for-use popup asks for its own list; the item screen rebuilds the mode it shows (the shop
	// through itemPanelJump, which its rebuild clears).
	void CallbackRefreshList(JSONArray json)
	{
		if (json[0].Int != 0)
			return;
		UIMgrItemForUse forUse = NGUITools.FindInParents<UIMgrItemForUse>(transform);
		UIMgrItem items = NGUITools.FindInParents<UIMgrItem>(transform);
		if (forUse != null)
			forUse.RequestMyItem();
		else if (items != null)
		{
			UIMgrMenu.Instance.itemPanelJump = items.btnMy.activeSelf;
			items.RequestGetInventory(null);
		}
	}

	/// <summary>
	/// Makes this the VIP free-finish row for the job of workerCode.
	/// </summary>
	public void SetVipFree(int workerCode, bool isVipActive, long remain)
	{
		isVipFreeTime = true;
		mWorkerCode = workerCode;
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
