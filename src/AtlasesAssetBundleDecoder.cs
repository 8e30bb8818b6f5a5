/*
 * Returns the UIAtlas component of the first GameObject in the bundle that has one, or null if
 * none does.
 */
using UnityEngine;

public class AtlasesAssetBundleDecoder
{
	public static UIAtlas DecodeAssetBundle(AssetBundle assetBundle)
	{
		UIAtlas atlas = null;
		if (assetBundle != null)
		{
			GameObject[] objects = assetBundle.LoadAllAssets<GameObject>();
			foreach (GameObject obj in objects)
			{
				atlas = obj.GetComponent<UIAtlas>();
				if (atlas != null)
				{
					break;
				}
			}
		}
		return atlas;
	}
}
