/*
 * Shows a small character built from a head and a body sprite from one atlas, with shared alpha
 * and layered depth.
 */
using UnityEngine;

public class CommonShowMiniChara : Beltelio.Scene.BaseScript
{
	[SerializeField]
	private UISprite	headSprite;
	[SerializeField]
	private UISprite	bodySprite;

	public void SetAtlas( UIAtlas _atlas, string _headSpriteName = "stay_head", string _bodySpriteName = "stay_body" )
	{
		headSprite.atlas		= _atlas;
		headSprite.spriteName	= _headSpriteName;
		headSprite.MakePixelPerfect();

		bodySprite.atlas		= _atlas;
		bodySprite.spriteName	= _bodySpriteName;
		bodySprite.MakePixelPerfect();
	}

	public void SetAlpha( float _alpha )
	{
		headSprite.alpha	= _alpha;
		bodySprite.alpha	= _alpha;
	}

	/// <summary>
	/// The head sits one depth above the body: depth 10 gives body 10, head 11.
	/// </summary>
	public void SetDepth( int _depth )
	{
		headSprite.depth = _depth + 1;
		bodySprite.depth = _depth;
	}
}
