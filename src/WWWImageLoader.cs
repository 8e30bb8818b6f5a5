/*
 * Downloads an image with Unity's WWW in a coroutine and hands the callback the texture, or null
 * when the request reports an error.
 */
using UnityEngine;
using System.Collections;
using System;

public class WWWImageLoader : Beltelio.Singleton<WWWImageLoader>
{
	public void GetUrlImage (string url, Action<Texture> onComplete)
	{
		StartCoroutine (GetUrlImageExec (url, onComplete));
	}

	IEnumerator GetUrlImageExec (string url, Action<Texture> onComplete)
	{
		WWW www = new WWW(url);
		yield return www;

		Texture texture = www.error == null ? www.texture : null;
		if (texture != null) {
			onComplete.Call (texture);
		} else {	
			onComplete.Call ((Texture)null);
		}
	}
}
