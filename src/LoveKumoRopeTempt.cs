/*
 * Plays the fourth boss eye-catch, the tempting heart. Init lifts the heart base to BaseHeight and
 * makes the heart fully visible. PlayScaleUpFadeOut then grows and fades the heart in parallel,
 * finishing when the longer of the two ends. Read-only properties expose the heart base, its
 * height, a move time and wave settings to other code.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using Beltelio.Scene;

/// <summary>
/// BOSSアイキャッチ ④ 誘惑
/// </summary>
public class LoveKumoRopeTempt : BaseScript
{
	/// <summary>
	/// スプライト
	/// </summary>
    [SerializeField]
    UISprite HeartSprite = null;

	/// <summary>
	/// ハートのベース
	/// </summary>
	[SerializeField]
	Transform _HeartBaseTrans = null;
	public Transform HeartBaseTrans { get { return _HeartBaseTrans; } }

	/// <summary>
	/// ベース高さ
	/// </summary>
	[SerializeField]
	float _BaseHeight;
	public float BaseHeight { get { return _BaseHeight; } }

	/// <summary>
	/// 移動時間
	/// </summary>
	[SerializeField]
	float _MoveTakeTime;
	public float MoveTakeTime { get { return _MoveTakeTime; } }

	/// <summary>
	/// タレの値
	/// </summary>
	[SerializeField]
	float _SinWaveValue;
	public float SinWaveValue { get { return _SinWaveValue; } }

	/// <summary>
	/// タレのイージング
	/// </summary>
	[SerializeField]
	NikuEase.EASINGWAVE _WaveType;
	public NikuEase.EASINGWAVE WaveType { get { return _WaveType; } }

	/// <summary>
	/// 拡大値
	/// </summary>
	[SerializeField]
    Vector3 ScaleUpValue = Vector3.one;

	/// <summary>
	/// 拡大時間
	/// </summary>
	[SerializeField]
	float ScaleUpTakeTime;

	/// <summary>
	/// 消え時間
	/// </summary>
	[SerializeField]
	float FadeOutTakeTime;

	/// <summary>
	/// Init
	/// </summary>
	public override void Init()
    {
        base.Init();

        if (HeartBaseTrans != null)
        {
			// Only the y axis is set, so x and z of the base are forced to 0.
			HeartBaseTrans.localPosition = Vector3.up * BaseHeight;
        }
        if (HeartSprite != null)
        {
            HeartSprite.alpha = 1f;
        }
    }

	/// <summary>
	/// 演出
	/// </summary>
	/// <returns></returns>
	public IEnumerator PlayScaleUpFadeOut()
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

		var coList = new List<Coroutine>();
		coList.Add(StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
		{
			// Scale always starts from Vector3.one, so a replay does not build on the scale left
			// by an earlier run.
			HeartSprite.transform.localScale = NikuEase.Lerp(Vector3.one, ScaleUpValue, _t);
		}, ScaleUpTakeTime)));

		coList.Add(StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
		{
			// QuadIn keeps the heart mostly opaque early in the fade and drops alpha faster toward
			// the end.
			HeartSprite.alpha = NikuEase.Lerp(1f, 0f, _t, NikuEase.EASING.QuadIn);
		}, FadeOutTakeTime)));

		// Scale and fade use separate durations; the coroutine ends only when both have finished.
		yield return this.WaitForCoroutineGroup(coList);
    }
}
