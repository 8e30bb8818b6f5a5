/*
 * Wraps one sprite and its panel so that callers can set draw order and choose between two sprite
 * images.
 */
using UnityEngine;

public class KawaraObject : MonoBehaviour
{
	public UISprite KawaraSprite;
	
	public UIPanel KawaraPanel;
	
	public int RenderQueue
	{
		set
		{
			KawaraPanel.renderQueue = UIPanel.RenderQueue.StartAt;
			// The stored queue adds the sprite depth, so the getter does not return what was set:
			// with depth 5, setting 3000 reads back 3005. Changing SpriteDepth later does not
			// update the queue.
			KawaraPanel.startingRenderQueue = value + SpriteDepth;
		}
		get
		{
			return KawaraPanel.startingRenderQueue;
		}
	}
	
	public int SpriteDepth
	{
		set
		{
			KawaraSprite.depth = value;
		}
		get
		{
			return KawaraSprite.depth;
		}
	}
	
	public bool isDefault
	{
		set
		{
			if (value)
        	{
        		KawaraSprite.spriteName = "Type159_kawara_02";
        	}
        	else
        	{
        		KawaraSprite.spriteName = "Type159_kawara_01";
        	}
		}
		
		get
		{
			// Any sprite name other than the _02 one reads as false.
			if (KawaraSprite.spriteName == "Type159_kawara_02")
			{
        		return true;
        	}
        	else
        	{
        		return false;
        	}
		}
	}
}
