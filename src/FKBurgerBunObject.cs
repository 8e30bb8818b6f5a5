/*
 * Exposes a bun sprite's reference size and its draw order. Width and height fall back to the
 * sprite's measured size when no positive override is set, and RenderQueue and SpriteDepth pass
 * straight through to the panel and the sprite.
 */
using UnityEngine;


public class FKBurgerBunObject : MonoBehaviour
{
	#region Fields

	[SerializeField]
	private UISprite BunSprite;

	[SerializeField]
	private UIPanel BunPanel;

	[SerializeField]
	private float heightReference;

	public float HeightReference
	{
		get
		{
			// A zero or negative serialized value means the sprite height times its local y scale
			// is used instead, so 100 at scale 0.5 gives 50.
			if(heightReference <= 0)
			{
				return BunSprite.height * BunSprite.cachedTransform.localScale.y;
			}

			return heightReference;
		}
	}

	[SerializeField]
	private float widthReference;
	public float WidthReference
	{
		get
		{
			if(widthReference <= 0)
			{
				return BunSprite.width * BunSprite.cachedTransform.localScale.x;
			}

			return widthReference;
		}
	}

	#endregion

	#region Properties

	public int RenderQueue
	{
		get
		{
			return BunPanel.startingRenderQueue;
		}
		set
		{
			BunPanel.renderQueue = UIPanel.RenderQueue.StartAt;
			BunPanel.startingRenderQueue = value;
		}
	}

	public int SpriteDepth
	{
		get
		{
			return BunSprite.depth;
		}
		set
		{
			BunSprite.depth = value;
		}
	}

	#endregion
}
