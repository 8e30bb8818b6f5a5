using UnityEngine;

public class TextureDictionaryAssetBundleDecoder
{
	public static TextureDictionary DecodeAssetBundle(AssetBundle assetBundle)
	{
		// Every texture in the bundle is kept under its own name. Never returns null: a null bundle
		// gives an empty dictionary, whose lookups fall back to their default.
		TextureDictionary textureDictionary = new TextureDictionary();
		if (assetBundle != null)
		{
			foreach (Texture texture in assetBundle.LoadAllAssets<Texture>())
			{
				textureDictionary.SetTexture(texture.name, texture);
			}
		}
		return textureDictionary;
	}
}
