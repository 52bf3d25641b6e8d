using UnityEngine;

/// <summary>
/// A recommended package's banner in the gold shop's slideshow (its recommend art).
/// </summary>
public class itemPackBanner : MonoBehaviour
{
	public UISprite banner;

	public void Init(ControlItemGoldPackage package)
	{
		banner.spriteName = package.mData.Recommend_Asset;
	}
}
