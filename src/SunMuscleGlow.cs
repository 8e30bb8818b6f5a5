/*
 * Builds a glow around a character: a large glow shrinks to nothing while it brightens, and just
 * before it ends the character's head and body shift to shineColor. UserStatus must be set before
 * use, because it binds the head and body shader changers to that character's ball sprites. Glow
 * resets everything through Init before running; LightsOut finishes by collapsing the glow.
 */
using System.Collections;
using NORVIRIX;
using Holoville.HOTween;
using Beltelio.Scene;
using UnityEngine;

public class SunMuscleGlow : BaseScript
{
	[SerializeField]
	private Transform glowBase;
	[SerializeField]
	private ColorObject glowCO;
	[SerializeField]
	private Shader whiteShader;
	[SerializeField]
	private UISpriteChangeShader headChanger;
	[SerializeField]
	private ColorObject headColor;
	[SerializeField]
	private UISpriteChangeShader bodyChanger;
	[SerializeField]
	private ColorObject bodyColor;
	[SerializeField]
	private Color shineColor;
	private ChrStatus _userStatus;
	
	public ChrStatus UserStatus
	{
		set
		{
			_userStatus = value;
			// Hands the character's head and body sprites, the white shader, and the "SunMuscle"
			// label to the shader changers.
			headChanger.Init(value.chrBall.headSprite, whiteShader, "SunMuscle", 2);
			bodyChanger.Init(value.chrBall.bodySprite, whiteShader, "SunMuscle", 2);
		}
	}
	
	public override void Init()
	{
		base.Init();
		// Starts the glow at eight times its size and invisible, with the character drawn black.
		glowBase.localScale = Vector3.one * 8f;
		glowCO.alpha = 0f;
		headColor.color = Color.black;
		bodyColor.color = Color.black;
	}
	
	public Coroutine Glow(float _animationTime)
	{
		Init();
		return StartCoroutine(Glow_Inner(_animationTime));
	}
	
	/// <summary>
	/// The white-out starts 0.1 s before the end so the 0.1 s colour tween finishes with the glow.
	/// For example, with a time of 1.0, the colours change from 0.9 s and the routine returns at
	/// 1.0 s. If the time is under 0.1, the delay clamps to 0 and the colours change immediately.
	/// </summary>
	private IEnumerator Glow_Inner(float _animationTime)
	{
		float whiteOutDelay = Mathf.Max(0f, _animationTime - 0.1f);
		HOTween.To(glowBase, _animationTime, new TweenParms().Prop("localScale", Vector3.zero).Ease(EaseType.EaseInCubic));
		HOTween.To(glowCO, _animationTime, new TweenParms().Prop("alpha", 1f).Ease(EaseType.EaseInCubic));
		yield return this.WaitForFixedSeconds(whiteOutDelay);
		HOTween.To(headColor, 0.1f, new TweenParms().Prop("color", shineColor).Ease(EaseType.Linear));
		HOTween.To(bodyColor, 0.1f, new TweenParms().Prop("color", shineColor).Ease(EaseType.Linear));
		yield return this.WaitForFixedSeconds(_animationTime - whiteOutDelay);
	}
	
	public Coroutine LightsOut(float _animationTime)
	{
		return StartCoroutine(LightsOut_Inner(_animationTime));
	}
	
	/// <summary>
	/// Tweens the glow to zero size and the body parts to shineColor, then sets the scale to zero
	/// exactly once the wait ends.
	/// </summary>
	private IEnumerator LightsOut_Inner(float _animationTime)
	{
		HOTween.To(glowBase, _animationTime, new TweenParms().Prop("localScale", Vector3.zero).Ease(EaseType.Linear));
		HOTween.To(headColor, _animationTime, new TweenParms().Prop("color", shineColor).Ease(EaseType.Linear));
		HOTween.To(bodyColor, _animationTime, new TweenParms().Prop("color", shineColor).Ease(EaseType.Linear));
		yield return this.WaitForFixedSeconds(_animationTime);
		glowBase.localScale = Vector3.zero;
	}
}
