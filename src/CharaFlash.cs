/*
 * Tints a character's head and body toward a colour and back to black. ShaderSet must run first:
 * it applies the colour-change shader to the ball's head and body sprites and stores the target
 * colour. Glow resets both colours to black, then tweens them linearly to that colour; LightsOut
 * tweens them back to black. Both return the Coroutine, so callers can yield until the duration
 * has passed.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;

/// <summary>
/// チャラ光らせる
/// </summary>
public class CharaFlash : Beltelio.Scene.BaseScript
{
	// Inspector
	[SerializeField]
	Shader colorChangeShader;

	[SerializeField]
	UISpriteChangeShader headChanger;
	[SerializeField]
	ColorObject headColor;

	[SerializeField]
	UISpriteChangeShader bodyChanger;
	[SerializeField]
	ColorObject bodyColor;

	// 変更する色
	Color ChangeColor ;

	public override void Init()
	{
		base.Init();

		headColor.color = Color.black;
		bodyColor.color = Color.black;
	}

	public void ShaderSet( ChrBall _chrball, string _DictName, Color _changeColor )
	{
		headChanger.Init(_chrball.headSprite, colorChangeShader, _DictName, 2);
		bodyChanger.Init(_chrball.bodySprite, colorChangeShader, _DictName, 2);
		
		ChangeColor = _changeColor ;
	}

	/// <summary>
	/// 光らせる
	/// </summary>
	public Coroutine Glow( float _animationTime )
	{
		// Snapping to black first means each glow starts from black even if an earlier glow or
		// fade was still under way.
		Init();
		return StartCoroutine( Glow_Inner( _animationTime ) );
	}

	/// <summary>
	/// 光らせる
	/// </summary>
	IEnumerator Glow_Inner( float _animationTime )
	{
		// 光る
		HOTween.To(headColor, _animationTime, new TweenParms().Prop("color", ChangeColor ).Ease(EaseType.Linear));
		HOTween.To(bodyColor, _animationTime, new TweenParms().Prop("color", ChangeColor).Ease(EaseType.Linear));
		yield return this.WaitForFixedSeconds(_animationTime);
	}

	/// <summary>
	/// 消灯
	/// </summary>
	public Coroutine LightsOut( float _animationTime )
	{
		// Unlike Glow, there is no reset, so the fade starts from the current colour.
		return StartCoroutine( LightsOut_Inner( _animationTime ) );
	}

	/// <summary>
	/// 消灯
	/// </summary>
	IEnumerator LightsOut_Inner( float _animationTime )
	{
		// 消灯
		HOTween.To(headColor, _animationTime, new TweenParms().Prop("color", Color.black ).Ease(EaseType.Linear));
		HOTween.To(bodyColor, _animationTime, new TweenParms().Prop("color", Color.black).Ease(EaseType.Linear));
		yield return this.WaitForFixedSeconds(_animationTime);
	}
}
