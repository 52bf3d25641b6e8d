using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Sprites loaded by asset name and kept for reuse (the gold shop's package art); a screen removes
/// its own when it closes so the unload can free them.
/// </summary>
public static class ResourceCache
{
	public static Dictionary<string, Sprite> SpriteCache = new Dictionary<string, Sprite>();

	public static void RemoveSprite(string asset)
	{
		if (asset != null)
			SpriteCache.Remove(asset);
	}
}
