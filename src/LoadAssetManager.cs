using UnityEngine;
using System.Collections;

/// <summary>
/// Loads pictures from asset bundles. No bundles ship, so a load gives a blank sprite named after
/// the asset.
/// </summary>
public class LoadAssetManager : MonoSingleton<LoadAssetManager>
{
	/// <summary>
	/// Run as a coroutine; its last Current is the loaded Sprite.
	/// </summary>
	public IEnumerator LoadSpriteAsync(string bundleName, string assetName, bool unloadBundle)
	{
		yield return null;

		Texture2D texture = new Texture2D(1, 1);
		texture.name = assetName;
		yield return Sprite.Create(texture, new Rect(0, 0, 1, 1), new Vector2(0.5f, 0.5f));
	}

	/// <summary>
	/// Where the downloadable pictures (event icons) are served from; a path from the tables follows it.
	/// </summary>
	public string getCDNAddress()
	{
		return "http://cdn.local/";
	}
}
