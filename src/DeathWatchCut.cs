/*
 * Exposes the depth, render order, spacing and opacity of a cut-in built from a sprite list and
 * its panel. The getters read the first sprite, while the depth and alpha setters write every
 * sprite in the list.
 */
using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// 必殺技死のドブライトチョップアニメーション
/// </summary>
public class DeathWatchCut : MonoBehaviour
{
	public List<UISprite> CutSprite;//カット絵
	public UIPanel CutPanel;//パネル
	public UISprite FlashSprite;//画面用

	/// <summary>
	/// レンダーキュー
	/// </summary>
	public int RenderQueue
	{
		get
		{
			return CutPanel.startingRenderQueue;
		}
		set
		{	
			CutPanel.renderQueue = UIPanel.RenderQueue.StartAt;
			// The start queue is offset by the current sprite depth, so SpriteDepth must be set
			// first. For example, 3000 with depth 5 starts at 3005.
			CutPanel.startingRenderQueue = value + SpriteDepth;
		}
	}

	/// <summary>
	/// カットスプライトの深度
	/// </summary>
	public int SpriteDepth
	{
		get
		{
			return CutSprite[0].depth;
		}
		set
		{
			CutSprite.ForEach((spr) => {
				spr.depth = value;
			});
		}
	}

	/// <summary>
	/// カットスプライトの位置
	/// </summary>
	public float CutDistance
	{
		set
		{
			// Places the first two sprites symmetrically: a distance of 100 puts them at x = -50
			// and x = +50.
			var size = value / 2f;
			this.CutSprite[0].cachedTransform.localPosition = Vector2.left * size;
			this.CutSprite[1].cachedTransform.localPosition = Vector2.right * size;
		}
	}

	/// <summary>
	/// カットスプライトのアルファ
	/// </summary>
	public float CutAlpha{
		get
		{
			return this.CutSprite[0].alpha;
		}
		set
		{
			CutSprite.ForEach((spr)=>{
				spr.alpha = value;
			});
		}
	}
}
