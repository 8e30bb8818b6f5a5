/*
 * Drives a glow that collapses onto a character. The UserStatus setter swaps the head and body
 * sprites through UISpriteChangeShader with whiteShader. Init resets the glow to scale 8 and alpha
 * 0 and paints both colour targets black. Glow shrinks the glow to zero while fading it in,
 * turning head and body white over its last 0.1 seconds. LightsOut shrinks the glow and whitens
 * both targets linearly over the given time.
 */
using System.Collections;
using System.Collections.Generic;
using Beltelio;
using Holoville.HOTween;

using UnityEngine;

public class DasvidanyaGlow : Beltelio.Scene.BaseScript
{
	#region Serialize Variables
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
	#endregion Serialize Variables

	#region Privete Variables
	ChrStatus _userStatus;
	#endregion Privete Variables

	#region Properties
	public ChrStatus UserStatus
	{
		set 
		{
			_userStatus = value;
			// スプライトを切り替え
			headChanger.Init(value.chrBall.headSprite, whiteShader, "Dasvidanya", 2);
			bodyChanger.Init(value.chrBall.bodySprite, whiteShader, "Dasvidanya", 2);
		}
	}
	#endregion Properties

	#region Own Methods
	public override void Init()
	{
		base.Init();
		// Glow always starts from this fixed scale of 8 and eases down to zero, so any change here
		// changes how far the glow travels.
		glowBase.localScale = Vector3.one * 8f;
		glowCO.alpha = 0.0f;
		headColor.color = Color.black;
		bodyColor.color = Color.black;
	}

	public Coroutine Glow(float _animationTime)
	{
		Init();
		return StartCoroutine(Glow_Inner(_animationTime));
	}
	private IEnumerator Glow_Inner(float _animationTime)
	{
		// Whitening starts 0.1 seconds before the end, so the 0.1-second colour tween finishes
		// together with the shrink. For 0.5 this gives 0.4; for times under 0.1 it clamps to 0 and
		// whitening starts at once.
		float whiteOutDelay = Mathf.Max(0.0f, _animationTime - 0.1f);

		HOTween.To(glowBase, _animationTime,
		           new TweenParms().Prop("localScale", Vector3.zero).Ease(EaseType.EaseInCubic));
		HOTween.To(glowCO, _animationTime,
		           new TweenParms().Prop("alpha", 1.0f).Ease(EaseType.EaseInCubic));
		yield return this.WaitForFixedSeconds(whiteOutDelay);
		HOTween.To(headColor, 0.1f,
		           new TweenParms().Prop("color", Color.white).Ease(EaseType.Linear));
		HOTween.To(bodyColor, 0.1f,
		           new TweenParms().Prop("color", Color.white).Ease(EaseType.Linear));
		// Waits the remainder, normally 0.1, so the two waits add up to _animationTime and the
		// coroutine ends when the shrink does.
		yield return this.WaitForFixedSeconds(_animationTime - whiteOutDelay);
	}

	public Coroutine LightsOut(float _animationTime)
	{
		return StartCoroutine(LightsOut_Inner(_animationTime));
	}
	private IEnumerator LightsOut_Inner(float _animationTime)
	{
		HOTween.To(glowBase, _animationTime,
		           new TweenParms().Prop("localScale", Vector3.zero).Ease(EaseType.Linear));
		HOTween.To(headColor, _animationTime,
		           new TweenParms().Prop("color", Color.white).Ease(EaseType.Linear));
		HOTween.To(bodyColor, _animationTime,
		           new TweenParms().Prop("color", Color.white).Ease(EaseType.Linear));
		yield return this.WaitForFixedSeconds(_animationTime);
		// Once the wait is over, the final scale is set to exactly zero.
		glowBase.localScale = Vector3.zero;
	}
	#endregion Own Methods
}
