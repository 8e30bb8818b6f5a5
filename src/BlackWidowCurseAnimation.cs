/*
 * Plays a spider enemy's curse effect and runs the numeric counter shown beside it. PlayAnimation
 * is a coroutine: it fades the spider in, plays the leg and then the head frame animations, and
 * fades a second sprite in and out while shrinking it. It then calls the callback and fades the
 * spider out. SetCounter, ShowCounter, HideCounter and PlayCountDown work on the shared counter
 * state: two digit widgets (current and next), their alphas, and a pulsing scale tween whose
 * duration depends on the count. _usedCharScale is stored by SetCounter and read by PlayCountDown,
 * so both divide the number base by the same factor.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class BlackWidowCurseAnimation : Beltelio.Scene.BaseScript
{
	[SerializeField]
	ColorObject spiderColor;

	[SerializeField]
	UISprite headSprite;
	[SerializeField]
	FrameByFrameAnimation headAnimation;
	[SerializeField]
	FrameByFrameAnimation legAnimation;

	[SerializeField]
	ParticleSystemAdapter curse;

	[SerializeField]
	Transform satanSpriteBase;
	[SerializeField]
	UISprite satanSprite;

	[SerializeField]
	TweenScale numberScaleTween;
	[SerializeField]
	Transform numberScaleBase;
	[SerializeField]
	ColorObject counterBgCo;
	[SerializeField]
	UISprite counterAuraSprite;
	[SerializeField]
	UISprite counterAuraSprite2;
	[SerializeField]
	ColorObject currentCountCO;
	[SerializeField]
	ColorObject nextCountCO;
	[SerializeField]
	UISprite currentCountSprite;
	[SerializeField]
	UISprite nextCountSprite;
	[SerializeField]
	BlackWidowCounter currentCount;
	[SerializeField]
	BlackWidowCounter nextCount;

	/// <summary>
	/// Pulse duration for each count. Counts are clamped to 1..3 before lookup, so 0 or a negative
	/// count uses 0.7s and anything above 3 uses 3.5s; for example 5 -&gt; Min(Max(5,1),3) = 3
	/// -&gt; 3.5s.
	/// </summary>
	static readonly Dictionary<int, float> TweenDurationDict = new Dictionary<int, float>(){
		{1, 0.7f},
		{2, 1.0f},
		{3, 3.5f},
	};

	/// <summary>
	/// Divisor applied to numberScaleBase so the digits keep a steady apparent size when the
	/// surrounding character is scaled.
	/// </summary>
	float _usedCharScale = 1.0f;

	public override void Init()
	{
		base.Init();

		HideCounter();
		spiderColor.alpha = 0.0f;
		satanSprite.alpha = 0.0f;
		satanSpriteBase.localScale = Vector3.one;
		// Stops and clears the curse particles so none are left over from a previous run.
		curse.ForEach((ParticleSystem _ps) => _ps.StopAndClear());
	}

	public IEnumerator PlayAnimation(System.Action _afterFinish, int _strength)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		// The head's attack frames and its idle sprite both use the sprite number derived from
		// _strength, so both match the same strength.
		headAnimation.spriteNamePrefix = string.Format("Attack_Face_{0}_", EnemyGimmick_BlackWidowCurse.GetSpriteNumber(_strength));
		headSprite.spriteName = string.Format("Stay_Face_{0}", EnemyGimmick_BlackWidowCurse.GetSpriteNumber(_strength));
		headSprite.MakePixelPerfect();

		// クモフェードイン時間
		yield return NORVIRIX.Fade.FloatFade((float _t) => {
			spiderColor.alpha = NikuEase.Lerp(0.0f, 1.0f, _t, NikuEase.EASING.QuadOut);
		}, 0.3f);

		// クモアニメーション
		legAnimation.AnimateForward();
		yield return legAnimation.WaitForAnimation();
		yield return this.WaitForFixedSeconds(0.2f);

		headAnimation.AnimateForward();
		yield return headAnimation.WaitForAnimation();

		// サタンフェードイン前の間
		yield return this.WaitForFixedSeconds(0.3f);

		// サタンフェードイン時間
		yield return NORVIRIX.Fade.FloatFade((float _t)=>{
			satanSprite.alpha = NikuEase.Lerp(0.0f, 1.0f, _t, NikuEase.EASING.QuadOut);
		}, 0.5f);

		// サタン表示時間
		yield return this.WaitForFixedSeconds(0.5f);

		// サタンフェードアウト時間
		yield return NORVIRIX.Fade.FloatFade((float _t)=>{
			satanSprite.alpha = NikuEase.Lerp(1.0f, 0.0f, _t, NikuEase.EASING.QuadIn);
			satanSpriteBase.localScale = NikuEase.Lerp(Vector3.one, Vector3.zero, _t, NikuEase.EASING.QuadIn);
		}, 0.3f);

		// The callback fires once the second sprite has vanished but before the spider fades out,
		// so the caller's work overlaps the last 1.0s (0.5s hold plus 0.5s fade).
		_afterFinish.Call();

		yield return this.WaitForFixedSeconds(0.5f);

		// クモフェードアウト時間
		yield return NORVIRIX.Fade.FloatFade((float _t) => {
			spiderColor.alpha = NikuEase.Lerp(1.0f, 0.0f, _t, NikuEase.EASING.QuadOut);
		}, 0.5f);
	}

	public void SetCounter(int _count, int _strength, float _charScale = 1.0f)
	{
		// カウンター数字設定
		currentCount.SetCounterTo(_count);

		// 点滅時間設定
		numberScaleTween.duration = TweenDurationDict[Math.Min(Math.Max(_count, 1), 3)];
		// Puts the pulsing transform back at the tween's start scale, so the new duration starts
		// from rest.
		numberScaleTween.transform.localScale = numberScaleTween.from;

		_usedCharScale = _charScale;
		// For example, _charScale 2 puts numberScaleBase at 0.5.
		numberScaleBase.localScale = Vector3.one / _usedCharScale;

		// Setting the counter also makes it visible in the colours for _strength.
		ShowCounter(_strength);
	}

	public void DisplayCounter(bool _isShow, int _strength)
	{
		if (_isShow)
		{
			ShowCounter(_strength);
		}
		else
		{
			HideCounter();
		}
	}

	public void ShowCounter(int _strength)
	{
		var numColor = EnemyGimmick_BlackWidowCurse.GetCounterNumColor(_strength);

		// カウンター数字色設定
		currentCountSprite.color = numColor;
		// Only the current digit shows; the next digit stays transparent until PlayCountDown swaps
		// them.
		currentCountCO.alpha = 1.0f;
		nextCountSprite.color = numColor;
		nextCountCO.alpha = 0.0f;

		// カウンター外オーラ色設定
		var auraColor = EnemyGimmick_BlackWidowCurse.GetCounterAuraColor(_strength);
		counterAuraSprite.color = auraColor;
		counterAuraSprite2.color = auraColor;

		counterBgCo.alpha = 1.0f;
	}

	/// <summary>
	/// Clears the alpha of the digits and the background only; the aura sprite colours are left as
	/// they were.
	/// </summary>
	public void HideCounter()
	{
		currentCountCO.alpha = 0.0f;
		nextCountCO.alpha = 0.0f;
		counterBgCo.alpha = 0.0f;
	}

	public IEnumerator PlayCountDown(int _cur, int _next, System.Action _afterFinish)
	{

		yield return YieldInstructionCache.WaitForFixedUpdate;
		yield return this.WaitForFixedSeconds(0.3f);

		// With _usedCharScale 1, the number starts at 3x and shrinks to 1x over 0.2s.
		var startScale = Vector3.one * 3 / _usedCharScale;
		var endScale = Vector3.one / _usedCharScale;

		// カウントダウン開始
		numberScaleTween.enabled = false;
		numberScaleTween.transform.localScale = numberScaleTween.from;
		numberScaleBase.localScale = startScale;

		// カウンター数字設定
		currentCount.SetCounterTo(_cur);
		nextCount.SetCounterTo(_next);

		// Shows the next digit in place of the current one. After the 0.3s hold the current digit
		// is set to _next and shown again, which returns to the state ShowCounter leaves.
		currentCountCO.alpha = 0.0f;
		nextCountCO.alpha = 1.0f;
		yield return NORVIRIX.Fade.FloatFade((float _t) => {
			numberScaleBase.localScale = NikuEase.Lerp(startScale, endScale, _t, NikuEase.EASING.QuadOut);
		}, 0.2f);
		yield return this.WaitForFixedSeconds(0.3f);

		currentCount.SetCounterTo(_next);
		// The pulse speed is recomputed for the new count, with the same 1..3 clamp.
		numberScaleTween.duration = TweenDurationDict[Math.Min(Math.Max(_next, 1), 3)];
		numberScaleTween.enabled = true;
		currentCountCO.alpha = 1.0f;
		nextCountCO.alpha = 0.0f;

		_afterFinish.Call();
	}
}
