// Stand-in for UnityEngine.AssetBundleRequest: a load from a bundle, done as soon as it is made.
namespace UnityEngine
{
	public class AssetBundleRequest : AsyncOperation
	{
		public Object asset { get; private set; }
		public Object[] allAssets { get; private set; }

		public AssetBundleRequest(Object asset, Object[] allAssets)
		{
			this.asset = asset;
			this.allAssets = allAssets;
			Complete();
		}
	}
}
