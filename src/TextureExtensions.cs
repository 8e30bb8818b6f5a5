/*
 * Checks whether a texture is Unity's built-in white or black texture by reference. A null texture
 * gives false.
 */
using UnityEngine;

public static class TextureExtensions
{
	/// <summary>
	/// テクスチャがnullかも。
	/// </summary>
	public static bool IsWhiteTexture(this Texture thisValue)
	{
		return thisValue == Texture2D.whiteTexture;
	}
	
	public static bool IsBlackTexture(this Texture thisValue)
	{
		return thisValue == Texture2D.blackTexture;
	}
}
