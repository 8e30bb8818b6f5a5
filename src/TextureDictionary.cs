/*
 * Maps names to textures and returns a fallback texture when a name is missing.
 */
using UnityEngine;
using System.Collections.Generic;

public class TextureDictionary
{
	Dictionary<string, Texture> dictionary = new Dictionary<string, Texture>();
	public Texture GetTexture(string subImage, Texture defaultValue = null)
	{
		Texture result = (defaultValue != null) ? defaultValue : Texture2D.whiteTexture;
		// A name stored with a null texture counts as missing. For example, after SetTexture("a",
		// null), GetTexture("a") returns the default or Texture2D.whiteTexture.
		if (dictionary.ContainsKey(subImage) && dictionary[subImage] != null)
		{
			result = dictionary[subImage];
		}
		return result;
	}

	public void SetTexture(string name, Texture texture)
	{
		// The indexer replaces any existing entry under the same name.
		dictionary[name] = texture;
	}

	public void Clear()
	{
		dictionary.Clear();
	}
}
