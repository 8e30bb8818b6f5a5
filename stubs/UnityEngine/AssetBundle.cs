// Stand-in for UnityEngine.AssetBundle: a loaded bundle of assets, as the asset managers hand it on.
namespace UnityEngine
{
	public class AssetBundle : Object
	{
	}
}
