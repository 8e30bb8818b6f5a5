/*
 * Mirrors and tints one serialized sprite for the side the enemy enters from. Both public methods
 * do nothing when the sprite is unassigned.
 */
using Beltelio;
using Beltelio.Scene;
using UnityEngine;

public class AntiChoujinTorpedoUboat : BaseScript
{
	[SerializeField]
	UISprite UboatSprite;

	/// <summary>
	/// 開始時セットアップ
	/// </summary>
	/// <param name="_isLeftIn">敵が左から来ているか。(=イラストの反転)</param>
	public void Setup(bool _isLeftIn)
	{
		if (this.UboatSprite != null)
		{
			// A negative x scale mirrors the image; otherwise the scale goes back to (1, 1, 1).
			this.UboatSprite.transform.localScale = _isLeftIn ? new Vector3(-1f, 1f, 1f) : Vector3.one;
		}
	}

	/// <summary>
	/// カラーを変更
	/// </summary>
	/// <param name="_color"></param>
	public void ChangeColor(Color _color)
	{
		if (this.UboatSprite != null)
		{
			this.UboatSprite.color = _color;
		}
	}


}
