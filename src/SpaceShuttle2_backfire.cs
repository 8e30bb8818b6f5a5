/*
 * Animates one backfire flame sprite. flyAnim and finalAnim each wait, then grow the flame from
 * animSizeFrom toward a target scale while fading it from 1 to 0, then wait again. hideFire fades
 * it out, and Reset restores full alpha at scale 5, 5, 1. The methods that return IEnumerator
 * start nested coroutines on this component, so the caller must run them with StartCoroutine while
 * this object is active.
 */
using System.Collections;
using UnityEngine;
using NORVIRIX;

public class SpaceShuttle2_backfire : MonoBehaviour
{
	[SerializeField] private ColorObject sprite = null;

	/// <summary>大きくなる前のディレイ</summary>
	[SerializeField] private float delayIn = 0;
	/// <summary>消える前のディレイ</summary>
	[SerializeField] private float delayOut = 0;

	/// <summary>膨らむイージング</summary>
	[SerializeField] private ValtetecEase.EASING sizeEasing;

	/// <summary>消えるイージング</summary>
	[SerializeField] private ValtetecEase.EASING alphaEasing;

	/// <summary>最終膨らんだ時のディレイ</summary>
	[SerializeField] private float finalDelayIn = 0;

	/// <summary>最終消える前のディレイ</summary>
	[SerializeField] private float finalDelayOut = 0;

	[SerializeField] private float hideSpeed = 0.2f;

	//火の大きさの変化
	[SerializeField]
	private Vector3 animSizeFrom = Vector3.zero;
	[SerializeField]
	private Vector3 animSizeTo = Vector3.zero;
	[SerializeField]
	private float animSizeSpeed = 0.2f;
	[SerializeField]
	private float animAlphaSpeed = 0.2f;

	/// <summary>最終膨らみ度</summary>
	[SerializeField] private Vector3 finalAnimSizeTo = Vector3.zero;
	/// <summary>最終膨らむ速度</summary>
	[SerializeField] private float finalAnimSizeSpeed = 0.2f;

	/// <summary>
	/// Unity also calls a method named Reset in the editor when the component is added or reset.
	/// </summary>
	public void Reset()
	{
		this.sprite.alpha = 1;
		this.sprite.gameObject.transform.localScale = new Vector3(5, 5, 1);
	}

	public IEnumerator hideFire()
	{
		// Always fades from alpha 1, so a flame that has already faded will appear at full alpha
		// again for a moment.
		yield return StartCoroutine(Fade.FloatFade((_t) =>
		{
			var alpha = ValtetecEase.Lerp(1f, 0f, _t, ValtetecEase.EASING.Linear);
			this.sprite.alpha = alpha;
		}, this.hideSpeed, false));
	}
	public IEnumerator flyAnim()
	{
		yield return this.WaitForFixedSeconds(delayIn);

		// Growth and fade run together, so the flame disappears as it reaches full size.
		// sizeEasing and alphaEasing shape the two curves separately.
		yield return StartCoroutine(Fade.FloatFade((_t) =>
		{
			var scale = ValtetecEase.Lerp(animSizeFrom, animSizeTo, _t, sizeEasing);
			this.sprite.gameObject.transform.localScale = scale;

			var alpha = ValtetecEase.Lerp(1f, 0f, _t, alphaEasing);
			this.sprite.alpha = alpha;
		}, this.animSizeSpeed, false));

		yield return this.WaitForFixedSeconds(delayOut);
	}

	public IEnumerator finalAnim()
	{
		yield return this.WaitForFixedSeconds(finalDelayIn);

		// Starts from the same animSizeFrom as flyAnim but uses finalAnimSizeTo,
		// finalAnimSizeSpeed and the final delays.
		yield return StartCoroutine(Fade.FloatFade((_t) =>
		{
			var scale = ValtetecEase.Lerp(animSizeFrom, finalAnimSizeTo, _t, sizeEasing);
			this.sprite.gameObject.transform.localScale = scale;

			var alpha = ValtetecEase.Lerp(1f, 0f, _t, alphaEasing);
			this.sprite.alpha = alpha;
		}, this.finalAnimSizeSpeed, false));

		yield return this.WaitForFixedSeconds(finalDelayOut);
	}
}
