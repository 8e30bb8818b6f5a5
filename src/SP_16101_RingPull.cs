/*
 * Ring spike effect driven by the caller. Init collapses spike, shadow and crack to zero width and
 * height. Pull scales spike and shadow by a caller-supplied fraction, and the crack grows or
 * shrinks in a short tween whose end can be awaited.
 */
using UnityEngine;
using Holoville.HOTween;

[RequireComponent(typeof(UIPanel))]
public class SP_16101_RingPull : Beltelio.Scene.BaseScript
{
	private const float crackTweenTime = 0.1f;

	// アニメーションを制御するためのTransform群
	[SerializeField]
	private Transform spike;

	[SerializeField]
	private Transform shadow;

	[SerializeField]
	private Transform crack;

	// アニメーション用のtween
	private Tweener crackTween;

	// 拡大開始値
	private readonly Vector3 scaleZero = new Vector3(0f, 0f, 1f);
	// 拡大終了値
	private readonly Vector3 scaleOne = Vector3.one;

	private Vector3 ScaleDiff { get { return scaleOne - scaleZero; } }

	/// <summary>
	/// 初期化.
	/// </summary>
	public override void Init()
	{
		// Z stays 1, so only x and y collapse.
		spike.localScale = scaleZero;
		shadow.localScale = scaleZero;
		crack.localScale = scaleZero;
	}

	/// <summary>
	/// リング上の表示優先度を設定する.
	/// </summary>
	public void SetPriority(int _depth)
	{
		GetComponent<UIPanel>().SetOnRingPriority(_depth);
	}

	/// <summary>
	/// スパイク、シャドウの拡大率を計算
	/// <param name="_lerpValue">0f ~ 1fで指定</param>
	/// </summary>
	public void Pull(float _lerpValue)
	{
		// Linear in the fraction with no clamp: 0.5 gives (0.5, 0.5, 1), and values outside 0 to 1
		// overshoot or go negative.
		spike.localScale = scaleZero + ScaleDiff * _lerpValue;
		shadow.localScale = scaleZero + ScaleDiff * _lerpValue;
	}

	/// <summary>
	/// ひびを表示する.
	/// </summary>
	public void ShowCrack()
	{
		crackTween = HOTween.To(crack, crackTweenTime, new TweenParms().Prop("localScale", scaleOne).Ease(EaseType.EaseOutQuad));
	}

	/// <summary>
	/// ひびを表示終了する.
	/// </summary>
	public void HideCrack()
	{
		crackTween = HOTween.To(crack, crackTweenTime, new TweenParms().Prop("localScale", scaleZero).Ease(EaseType.EaseOutQuad));
	}

	/// <summary>
	/// ひび発生終了を待つコルーチンを返す.
	/// </summary>
	public Coroutine WaitForCrackAnimation()
	{
		// Before any crack tween exists it just waits the tween length; otherwise it waits for the
		// most recent show or hide tween.
		if (crackTween == null)
		{
			return this.WaitForFixedSeconds(crackTweenTime);
		}
		return StartCoroutine(crackTween.WaitForCompletion());
	}
}
