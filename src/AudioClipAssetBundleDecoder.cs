/*
 * Returns the first AudioClip loaded from the bundle, or null when the bundle is null or holds no
 * clips.
 */
using UnityEngine;

public class AudioClipAssetBundleDecoder
{
	public static AudioClip DecodeAssetBundle(AssetBundle assetBundle)
	{
		AudioClip audioClip = null;
		if (assetBundle != null)
		{
			AudioClip[] audioClips = assetBundle.LoadAllAssets<AudioClip>();
			if (audioClips.Length > 0)
			{
				audioClip = audioClips[0];
			}
		}
		return audioClip;
	}
}
