/*
 * Controls a straw hat's sprite animation speed and size. startAnimation enables the sprite
 * animation and ramps its frame rate from StartSpeed to MaxSpeed, and stopAnimation disables it.
 * The two Hat coroutines scale hatBase between one and ScaleTo over ScaleToTime with the chosen
 * easing. init stops the animation and places the object at Pos.
 */
using NORVIRIX;
using Beltelio.Scene;
using System.Collections;
using UnityEngine;

public class StrawHatAnimation : BaseScript {

	#region Field

	[SerializeField]
	private UISprite hatSprite;

	[SerializeField]
	private GameObject hatBase;

	[SerializeField]
	private GameObject topBase;

	[SerializeField]
	private UISprite TopSprite;

	[SerializeField]
	private UISpriteAnimation hatAnimation;

	[SerializeField]
	private float ScaleToTime;

	[SerializeField]
	private float StartSpeed;

	[SerializeField]
	private float MaxSpeed;

	[SerializeField]
	private float SpeedUpSpeed;

	[SerializeField]
	private NikuEase.EASING easeType;

	[SerializeField]
	private Vector3 Pos = Vector3.zero;

	[SerializeField]
	private Vector3 ScaleTo = Vector3.one;
	#endregion

	#region Method

	public void init() {
		stopAnimation();
		// 位置のみ調整する
		transform.localPosition = Pos;

	}
	public void startAnimation() {
		hatAnimation.enabled = true;
		// SpeedUpSpeed is the ramp's duration, not a rate. The frame rate is truncated to an int
		// each step, so a 5 → 12 ramp steps through whole values. The ramp coroutine is not
		// stored, so stopAnimation does not halt it.
		StartCoroutine(Fade.FloatFade(
			_t => {
				var speed = NikuEase.Lerp(StartSpeed, MaxSpeed, _t, NikuEase.EASING.Linear);
				hatAnimation.framesPerSecond = (int)speed;
			}
			, SpeedUpSpeed));
	}

	public void stopAnimation() {
		hatAnimation.enabled = false;
	}

	public IEnumerator HatBiggerAnimation() {
		// 指定時間でCONST値を目指す
		yield return StartCoroutine(Fade.FloatFade(
			_t => {
				// The tween starts from one rather than the current scale, so calling this while
				// the hat is already scaled snaps it back to one first; HatSmallerAnimation
				// mirrors this from ScaleTo.
				var scale = NikuEase.Lerp(Vector3.one, ScaleTo, _t, easeType);
				hatBase.transform.localScale = scale;
			}
			, ScaleToTime));
	}
	public IEnumerator HatSmallerAnimation() {
		// 指定時間でCONST値を目指す
		yield return StartCoroutine(Fade.FloatFade(
			_t => {
				var scale = NikuEase.Lerp(ScaleTo, Vector3.one, _t, easeType);
				hatBase.transform.localScale = scale;
			}
			, ScaleToTime));
	}


	#endregion
}
