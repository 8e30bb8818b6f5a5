/*
 * Grows two sets of UISprites by animating their height: the Main sprites extend first, then after
 * a pause the Branches sprites extend, and a reverse pass shrinks both. Heights are rounded
 * because UISprite height is an int. The min and max lengths are shared by the forward and reverse
 * coroutines, and the five-argument PlayAnimation overwrites the max values for every later play.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;


public class BranchTusk : MonoBehaviour
{	
	[SerializeField] List<UISprite> Main;
	[SerializeField] float mainMinLength;
	[SerializeField] float mainMaxLength = 256;
	
	[SerializeField] List<UISprite> Branches;
	[SerializeField] float branchMinLength;
	[SerializeField] float branchMaxLength = 220;
	
	public void Start()
	{
		Main.ForEach(spr => spr.height = Mathf.RoundToInt(this.mainMinLength));
		Branches.ForEach(spr => spr.height = Mathf.RoundToInt(this.branchMinLength));
	}
	
	public Coroutine PlayAnimation(float duration, Action mainCheck, Action branchCheck)
	{
		return StartCoroutine(Play(duration, mainCheck, branchCheck));
	}
	/// <summary>
	/// The new max lengths stay on the component. Each branch keeps its x, gets y at a quarter of
	/// the main max and z of 0, so a main max of 256 puts branches at y 64.
	/// </summary>
	public Coroutine PlayAnimation(float duration, float maxMainLength, float maxBranchLength, Action mainCheck, Action branchCheck)
	{
		this.mainMaxLength = maxMainLength;
		this.branchMaxLength = maxBranchLength;
		
		Branches.ForEach(branch => {
			Vector3 oriPos = branch.transform.localPosition;
			Vector3 newPos = new Vector3(oriPos.x, this.mainMaxLength/4f);
			branch.transform.localPosition = newPos;
		});
		
		return this.PlayAnimation(duration, mainCheck, branchCheck);
	}
	
	IEnumerator Play(float duration, Action mainCheck, Action branchCheck)
	{

		// The forward play uses four equal slices: main grows over one, the wait covers two,
		// branches grow over the last; duration 2 gives 0.5 + 1.0 + 0.5 s.
		float durationPerAnimation = duration / 4f;
		float scale = 1.2f;
		
		// With scale 1.2 this is sqrt(0.2 / 1.2) / 2 ≈ 0.204, so _t is multiplied by about 0.704
		// before it reaches LerpWave.
		float backoutTime = Mathf.Sqrt((scale - 1) / scale) / 2;
		
		mainCheck.Call();
		
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t =>
		{
			float t = NikuMath.LerpWave(0, 1, _t * (0.5f + backoutTime), NikuMath.EASINGWAVE.LinearWave);
			
			float height = NikuEase.Lerp(mainMinLength, mainMaxLength * scale, t, NikuEase.EASING.QuadOut);
			
			Main.ForEach(spr => spr.height = Mathf.RoundToInt(height));
		}, durationPerAnimation, false));

		yield return this.WaitForFixedSeconds(durationPerAnimation * 2);
		
		branchCheck.Call();
		
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t =>
				{
			float t = NikuMath.LerpWave(0, 1, _t * (0.5f + backoutTime), NikuMath.EASINGWAVE.LinearWave);
			
			float height = NikuEase.Lerp(branchMinLength, branchMaxLength * scale, t, NikuEase.EASING.QuadOut);
			
			Branches.ForEach(spr => spr.height = Mathf.RoundToInt(height));
		}, durationPerAnimation, false));
	}

	public Coroutine PlayReverseAnimation(float duration)
	{
		return StartCoroutine(PlayReverse(duration));
	}
	
	IEnumerator PlayReverse(float duration)
	{
		// The branch shrink lasts a third of the duration and is not waited on, so it runs
		// alongside the main shrink; the returned coroutine ends with the main shrink.
		float branchDuration = duration / 3f;
		
		StartCoroutine(NORVIRIX.Fade.FloatFade(_t =>
				{
			float height = NikuEase.Lerp(branchMaxLength, branchMinLength, _t, NikuEase.EASING.QuadOut);
			
			Branches.ForEach(spr => spr.height = Mathf.RoundToInt(height));
		}, branchDuration, false));
		
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t =>
				{
			float height = NikuEase.Lerp(mainMaxLength, mainMinLength, _t, NikuEase.EASING.QuadOut);
			
			Main.ForEach(spr => spr.height = Mathf.RoundToInt(height));
		}, duration, false));
	}
}
