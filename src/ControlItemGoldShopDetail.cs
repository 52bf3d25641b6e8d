using UnityEngine;

/// <summary>
/// One page of the gold shop's package pager: the package's art and price; index is its place in the list.
/// </summary>
public class ControlItemGoldShopDetail : MonoBehaviour
{
	public int index;

	public UISprite icon;
	public UILabel lblPrice;

	public void Init(GoldPackageData data, int index)
	{
		this.index = index;
		icon.spriteName = data.Asset;
		lblPrice.text = UIMgrGoldShop.sInstance.GetConvertPriceText(data);
	}
}
