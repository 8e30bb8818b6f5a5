/*
 * On enable, two start sprites are reset, then each spins and shrinks to zero on a staggered
 * start. Both are faded out together near the end and disabled once all three fades finish.
 * AnimationExitCoroutine is a separate enumerator for the caller to run: it flips the object 180
 * degrees and fades loopEffect out.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// スーパーブースト演出
/// </summary>
public class SuperBoostEffect : MonoBehaviour
{
	[SerializeField] private UISprite startEffect1;
	[SerializeField] private UISprite startEffect2;
	[SerializeField] private UISprite loopEffect;
	
	/// <summary>
	/// 有効になったら演出開始
	/// </summary>
	void OnEnable()
	{
		AnimationPlay();
	}
	
	/// <summary>
	/// 演出開始
	/// </summary>
	void AnimationPlay()
	{
		startEffect1.enabled = false;
		startEffect1.alpha = 1f;
		startEffect1.transform.localScale = Vector3.one;
		startEffect1.transform.localRotation = Quaternion.Euler(0f, 0f, 0f);
		startEffect2.enabled = false;
		startEffect2.alpha = 1f;
		startEffect2.transform.localScale = Vector3.one;
		startEffect2.transform.localRotation = Quaternion.Euler(0f, 0f, 0f);
		// loopEffect alpha is restored in case a previous exit faded it to 0.
		loopEffect.alpha = 1f;
		
		StartCoroutine(coRouteAnimation());
	}
	
	/// <summary>
	/// 演出開始Coroutine
	/// </summary>
	IEnumerator coRouteAnimation()
	{
		// This collects every fade so that all of them can be awaited together.
		List<Coroutine> coList = new List<Coroutine>();
		
		startEffect1.enabled = true;
		coList.Add(StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
			{
				// Turns through -500 degrees, just under one and a half turns, while the scale
				// shrinks from 1 to 0.
				startEffect1.transform.localRotation = Quaternion.Euler(0f, 0f, NikuEase.Lerp(0f, -500f, _t, NikuEase.EASING.Linear));
				float scale = NikuEase.Lerp(1f, 0f, _t, NikuEase.EASING.Linear);
				startEffect1.transform.localScale = new Vector3(scale, scale, 1f);
			}, 0.5f)));
		
		yield return this.WaitForFixedSeconds(0.12f);
		
		startEffect2.enabled = true;
		coList.Add(StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
			{
				startEffect2.transform.localRotation = Quaternion.Euler(0f, 0f, NikuEase.Lerp(0f, -500f, _t, NikuEase.EASING.Linear));
				float scale = NikuEase.Lerp(1f, 0f, _t, NikuEase.EASING.Linear);
				startEffect2.transform.localScale = new Vector3(scale, scale, 1f);
			}, 0.38f)));
		
		// The timings line up: effect1 runs from 0 to 0.5 s, and effect2 from 0.12 to 0.5 s. The
		// fade starts at 0.12 + 0.295 = 0.415 s and lasts 0.085 s, so all three end at 0.5 s.
		yield return this.WaitForFixedSeconds(0.29500002f);
		
		coList.Add(StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
			{
				float alpha = NikuEase.Lerp(1f, 0f, _t, NikuEase.EASING.Linear);
				startEffect1.alpha = alpha;
				startEffect2.alpha = alpha;
			}, 0.085f)));
		
		// Disabling waits for every fade in coList.
		yield return this.WaitForCoroutineGroup(coList);
		startEffect1.enabled = false;
		startEffect2.enabled = false;
	}
	
	/// <summary>
	/// 解除アニメ
	/// </summary>
	public IEnumerator AnimationExitCoroutine()
	{
		// The z rotation applies to the whole object before loopEffect fades.
		transform.localEulerAngles = Vector3.forward * 180f;
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
			{
				loopEffect.alpha = NikuEase.Lerp(1f, 0f, _t, NikuEase.EASING.Linear);
			}, 0.4f));
	}
}
