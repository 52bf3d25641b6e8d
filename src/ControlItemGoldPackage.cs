using UnityEngine;

/// <summary>
/// One package of the gold shop's list: its art and its store price, and its place among the shown packages.
/// </summary>
public class ControlItemGoldPackage : MonoBehaviour
{
	public GoldPackageData mData;

	public UISprite icon;
	public UILabel lblPrice;

	public void SetData(GoldPackageData data, int index)
	{
		mData = data;
		icon.spriteName = data.Asset;
		lblPrice.text = UIMgrGoldShop.sInstance.GetConvertPriceText(data);
	}
}
