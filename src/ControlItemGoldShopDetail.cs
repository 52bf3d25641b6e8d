using UnityEngine;

/// <summary>
/// One page of the gold shop's package pager: the package's art and price; index is its place in the list, and its
/// buy button buys that package (UIMgrGoldShop.OnClickBuy(index)).
/// </summary>
public class ControlItemGoldShopDetail : MonoBehaviour
{
	public int index;

	public UISprite icon;
	public UILabel lblPrice;
	public UIButton btnBuy;

	public void Init(GoldPackageData data, int index)
	{
		this.index = index;
		icon.spriteName = data.Asset;
		lblPrice.text = UIMgrGoldShop.sInstance.GetConvertPriceText(data);

		EventDelegate buy = new EventDelegate(UIMgrGoldShop.sInstance, "OnClickBuy");
		buy.parameters[0].value = index;
		EventDelegate.Add(btnBuy.onClick, buy);
	}
}
