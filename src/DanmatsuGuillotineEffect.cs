/*
 * Animates a guillotine in two stages on top of a pose that ResetAnimation sets: head at the
 * origin, blade at unit scale, and both frames 500 wide and 600 tall. AnimationReady lifts the
 * head to y 350 while stretching both frames to 950, gives a small bounce and then widens the
 * blade. AnimationDrop shakes the raised head three times, plays the drop sound and brings the
 * head down to y 50. The frames stay at 950 after the drop, and only ResetAnimation restores 600.
 */
using System.Collections;
using NORVIRIX;
using Beltelio;
using UnityEngine;

public class DanmatsuGuillotineEffect : MonoBehaviour
{

	private  const int FrameDimentionWidth = 500;
	private  const int FrameDimentionNormHeight = 600;
	private  const int FrameDimentionLongHeight = 950;
	private  const int FrameDimentionDropHeight = 650;
	[SerializeField] public Transform HeadBase;
	[SerializeField] public Transform Blade;
	[SerializeField] public UISprite FrontFrame;
	[SerializeField] public UISprite BackFrame;

	private Vector3 HeadRiftPos = Vector3.up * 350;
	private Vector3 HeadDropPos = Vector3.up * 50;
	private Vector3 BladeDevelop = new Vector3(1.3f, 1.05f, 1);

	public void ResetAnimation()
	{
		HeadBase.localPosition = Vector3.zero;
		Blade.localScale = Vector3.one;
		FrontFrame.SetDimensions(FrameDimentionWidth, FrameDimentionNormHeight);
		BackFrame.SetDimensions(FrameDimentionWidth, FrameDimentionNormHeight);
	}

	public IEnumerator AnimationReady()
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		// 上昇
		yield return StartCoroutine(Fade.FloatFade((_t) => {
			HeadBase.localPosition = NikuEase.Lerp(Vector3.zero, HeadRiftPos, _t);
			// The lerp result is truncated to int for SetDimensions. At _t = 0.5 it gives 775.
			var frameHeight = (int)NikuEase.Lerp(FrameDimentionNormHeight, FrameDimentionLongHeight, _t);
			FrontFrame.SetDimensions(FrameDimentionWidth, frameHeight);
			BackFrame.SetDimensions(FrameDimentionWidth, frameHeight);
		}, 0.25f));

		// 予備振動
		yield return StartCoroutine(Fade.FloatFade((_t) => {
			// The bounce is added on top of HeadRiftPos, so the head ends where the lift left it.
			HeadBase.localPosition = HeadRiftPos + Vector3.up * NikuMath.LerpWave(0, 5, _t);
		}, 0.05f));

		yield return this.WaitForFixedSeconds(0.2f);

		// ブレード拡大
		yield return StartCoroutine(Fade.FloatFade((_t) => {
			Blade.localScale = NikuEase.Lerp(Vector3.one, BladeDevelop, _t);
		}, 0.1f));
	}

	public IEnumerator AnimationDrop()
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		// ぷるぷる
		for (int ii = 0; ii < 3; ii++) {
			yield return StartCoroutine(Fade.FloatFade((_t) => {
				HeadBase.localPosition = HeadRiftPos + Vector3.up * NikuMath.LerpWave(0, 10, _t);
			}, 0.06f));
			yield return this.WaitForFixedSeconds(0.25f);
		}

		// ギロチン落下
		yield return this.WaitForFixedSeconds(0.4f);
		// The sound starts as the 0.2 s fall begins, not when the head lands.
		SoundManagerUI.Instance.PlaySE(SeId.SE_145, 1.0f);
		yield return StartCoroutine(Fade.FloatFade((_t) => {
			HeadBase.localPosition = NikuEase.Lerp(HeadRiftPos, HeadDropPos, _t);
		}, 0.2f));
	}
}
