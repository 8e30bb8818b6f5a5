/*
 * Write-only properties that push one alpha or one colour value to every sprite in the
 * Inspector-assigned list.
 */
using UnityEngine;

/// <summary>
/// [NMT・カジノ][ラスボス]インダストリアルデビル（全滅）
/// </summary>
public class DemonSpriteController : MonoBehaviour
{
	[SerializeField] System.Collections.Generic.List<UISprite> affectedSprites;

	public float Alpha
	{
		set
		{
			affectedSprites.ForEach(spr => spr.alpha = value);
		}
	}

	public Color Tint
	{
		set
		{
			affectedSprites.ForEach(spr => spr.color = value);
		}
	}
}
