using UnityEngine;

/// <summary>
/// One package of the gold shop's list: its art and its store price, and its place among the shown packages. A tap
/// opens the shop's package pager at this package, with the shop in the background while it shows.
/// </summary>
public class ControlItemGoldPackage : MonoBehaviour
{
	public GoldPackageData mData;

	public UISprite icon;
	public UILabel lblPrice;

	int mIndex;

	public void SetData(GoldPackageData data, int index)
	{
		mData = data;
		mIndex = index;
		icon.spriteName = data.Asset;
		lblPrice.text = UIMgrGoldShop.sInstance.GetConvertPriceText(data);
	}

	void OnClick()
	{
		GameObject detail = Instantiate(UIMgrGoldShop.sInstance.goPanelGoldShopDetail);
		detail.transform.SetParent(UIMgrGoldShop.sInstance.transform, false);
		detail.GetComponent<ControlPanelGoldShopDetail>().Init(mIndex);
		UIMgrGoldShop.sInstance.IsBackGround = true;
	}
}
