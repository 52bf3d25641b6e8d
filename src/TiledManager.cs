using UnityEngine;
using Boomlagoon.JSON;

/// <summary>
/// The world map drawn in Tiled: the tile ids of its source layers, read from the map's JSON export
/// (Resources "Data/empire_tiled": width and layers[].data, row by row) when the game ships one.
/// </summary>
public class TiledManager : MonoSingleton<TiledManager>
{
	private JSONObject mMap;
	private bool mLoaded;

	/// <summary>
	/// Tile id of a source layer at map tile (x, y); 0 where the layer has none.
	/// </summary>
	public int getSourceLayerTileId(int layer, int x, int y)
	{
		if (!mLoaded)
		{
			mLoaded = true;
			TextAsset asset = Resources.Load<TextAsset>("Data/empire_tiled");
			if (asset != null)
				mMap = JSONObject.Parse(asset.text);
		}

		if (mMap == null || layer >= mMap["layers"].Array.Length)
			return 0;

		JSONArray data = mMap["layers"].Array[layer].Obj["data"].Array;
		int index = y * mMap["width"].Int + x;
		return (index >= 0 && index < data.Length) ? data[index].Int : 0;
	}
}
