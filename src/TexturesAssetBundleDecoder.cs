/*
 * Returns the bundle's first Texture, falling back to Texture2D.whiteTexture instead of returning
 * null.
 */
using UnityEngine;

public class TexturesAssetBundleDecoder
{
	public static Texture DecodeAssetBundle(AssetBundle assetBundle)
	{
		Texture texture = null;
		if (assetBundle != null)
		{
			Texture[] textures = assetBundle.LoadAllAssets<Texture>();
			if (textures.Length > 0)
			{
				texture = textures[0];
			}
		}
		texture = (texture != null) ? texture : Texture2D.whiteTexture;
		return texture;
	}
}
