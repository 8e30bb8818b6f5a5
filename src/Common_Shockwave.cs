/*
 * Plays a two-ring shockwave for the AbstractAnimatedObject forward/reverse/skip lifecycle. The
 * forward reset and the forward skip both hide both rings, set their scale to zero and make them
 * transparent. The forward coroutine then grows and fades them in a staggered sequence. The
 * reverse hooks do nothing. Base sets the overall size: its scale is taken relative to a 125-unit
 * diameter.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;

public class Common_Shockwave : AbstractAnimatedObject
{
	private const float Diameter = 125.0f;
	private const float Radius = Diameter / 2;
	
	[SerializeField]
	private Transform Base;
	[SerializeField]
	private ColorObject ShockWave1;
	[SerializeField]
	private ColorObject ShockWave2;
	
	/// <summary>
	/// Scale is the wanted radius over Radius (62.5): SetRadius(125) gives scale 2. The z scale
	/// stays 1.
	/// </summary>
	public void SetRadius(float _radius){
		float scaleFactor = _radius / Radius;
		Base.localScale = new Vector3(scaleFactor, scaleFactor, 1);
	}
	
	/// <summary>
	/// Same scaling measured by diameter: SetDiameter(62.5) gives 62.5 / 125 = 0.5.
	/// </summary>
	public void SetDiameter(float _diameter){
		float scaleFactor = _diameter / Diameter;
		Base.localScale = new Vector3(scaleFactor, scaleFactor, 1);
	}
	
	protected override void ResetForward ()
	{
		ShockWave1.gameObject.SetActive(false);
		ShockWave1.gameObject.transform.localScale = Vector3.zero;
		ShockWave1.alpha = 0;
		
		ShockWave2.gameObject.SetActive(false);
		ShockWave2.gameObject.transform.localScale = Vector3.zero;
		ShockWave2.alpha = 0;
	}
	
	protected override void ResetReverse ()
	{
	}
	
	/// <summary>
	/// Timeline: ring 1 appears at 0 s, ring 2 at 0.1 s, ring 1 starts fading at 0.2 s, and ring 2
	/// starts fading at 0.3 s. The coroutine returns right after starting the last fade.
	/// </summary>
	protected override IEnumerator AnimateForwardCoroutineImplementation ()
	{
		ShockWave1.gameObject.SetActive(true);
		ShockWave2.gameObject.SetActive(true);
		ShockWave1.ChangeAlpha(1.0f,0.05f);
		// Ring 1 grows from the zero scale set by the reset, over 0.25 s. Ring 2 grows more
		// slowly, over 0.35 s.
		HOTween.To(ShockWave1.transform, 0.25f, new TweenParms().Prop("localScale", new Vector3(1,1,0)).Ease(EaseType.EaseOutQuart));
		yield return this.WaitForFixedSeconds(0.1f);
		ShockWave2.ChangeAlpha(1.0f,0.05f);
		HOTween.To(ShockWave2.transform, 0.35f, new TweenParms().Prop("localScale", new Vector3(1,1,0)).Ease(EaseType.EaseOutQuart));
		yield return this.WaitForFixedSeconds(0.1f);
		ShockWave1.ChangeAlpha(0.0f,0.1f);

		yield return this.WaitForFixedSeconds(0.1f);
		ShockWave2.ChangeAlpha(0.0f,0.25f);
		
	}
	
	protected override IEnumerator AnimateReverseCoroutineImplementation ()
	{
		yield break;
	}
	
	protected override void SkipForward ()
	{
		ShockWave1.gameObject.SetActive(false);
		ShockWave1.gameObject.transform.localScale = Vector3.zero;
		ShockWave1.alpha = 0;
		
		ShockWave2.gameObject.SetActive(false);
		ShockWave2.gameObject.transform.localScale = Vector3.zero;
		ShockWave2.alpha = 0;
	}
	
	protected override void SkipReverse ()
	{
	}
}
