/*
 * Holds the tween components of the colosseum open effect: two text masks with alpha and scale
 * each, an overall scale, a banner scale and four light fades. ResetAnimation puts every one of
 * them back to its start.
 */
using UnityEngine;

public class BattleMenuColiseumOpenAnimation : MonoBehaviour
{
	[SerializeField] private TweenAlpha colosseumTextMaskTweenAlpha;
	[SerializeField] private TweenScale colosseumTextMaskTweenScale;
	[SerializeField] private TweenAlpha colosseumTextMask2TweenAlpha;
	[SerializeField] private TweenScale colosseumTextMask2TweenScale;

	[SerializeField] private TweenScale colosseumTweenScale;
	[SerializeField] private TweenScale colosseumOpenBannerTweenScale;

	[SerializeField] private TweenAlpha light_01;
	[SerializeField] private TweenAlpha light_02;
	[SerializeField] private TweenAlpha light_03;
	[SerializeField] private TweenAlpha light_04;

	public void ResetAnimation()
	{
		// A tweenFactor of 0 is the start of an NGUI tween. Only the progress is set here; the
		// tweens are not enabled or played.
		colosseumTweenScale.tweenFactor = 0f;
		colosseumTextMaskTweenAlpha.tweenFactor = 0f;
		colosseumTextMaskTweenScale.tweenFactor = 0f;
		colosseumTextMask2TweenAlpha.tweenFactor = 0f;
		colosseumTextMask2TweenScale.tweenFactor = 0f;
		colosseumOpenBannerTweenScale.tweenFactor = 0f;
		light_01.tweenFactor = 0f;
		light_02.tweenFactor = 0f;
		light_03.tweenFactor = 0f;
		light_04.tweenFactor = 0f;
	}
}
