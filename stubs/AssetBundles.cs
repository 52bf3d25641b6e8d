// Stand-in for Unity's AssetBundleManager sample (namespace AssetBundles): no bundles are ever loaded, so unloading does nothing.
namespace AssetBundles
{
	public static class AssetBundleManager
	{
		public static void UnloadAssetBundle(string assetBundleName) { }
	}
}
