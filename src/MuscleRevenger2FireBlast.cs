/*
 * Plays a fire burst with a light flash that grows and fades, using the forward hooks of
 * AbstractAnimatedObject; the reverse hooks do nothing.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;
/// <summary>
/// 相撲上手の炎爆発エフェクト
/// </summary>
public class MuscleRevenger2FireBlast : AbstractAnimatedObject
{
	[SerializeField]
	private ColorObject  _light;
	[SerializeField]
	private ParticleSystem _fireBurst;

	[SerializeField]
	private float maxLightScale = 10.0f;

	public override void Init()
	{
		// Puts the parts back in their hidden, pre-blast state before the base initialisation
		// runs.
		ResetForward();
		base.Init();
	}
	
	protected override void ResetForward()
	{
		_fireBurst.gameObject.SetActive(false);
		
		_light.gameObject.SetActive(false);
		_light.transform.localScale = Vector3.one;

		_light.alpha = 1;
	}
	
	protected override void ResetReverse()
	{
	}
	
	protected override System.Collections.IEnumerator AnimateForwardCoroutineImplementation()
	{
		this._fireBurst.gameObject.SetActive(true);
		
		this._light.gameObject.SetActive(true);
		// The light grows to maxLightScale (10 unless set in the inspector) over 0.2 s while
		// ChangeAlpha takes it toward 0 with 0.3; the 0.5 s wait covers both.
		HOTween.To(_light.transform, 0.2f, new TweenParms().Prop("localScale", new Vector3(maxLightScale, maxLightScale, 1)).Ease(EaseType.EaseOutCubic));
		this._light.ChangeAlpha(0.0f, 0.3f);
		
		yield return this.WaitForFixedSeconds(0.5f);
	}
	
	protected override System.Collections.IEnumerator AnimateReverseCoroutineImplementation()
	{
		yield break;
	}
	
	protected override void SkipForward()
	{
		// Skipping just restores the hidden start state.
		ResetForward();
	}
	
	protected override void SkipReverse()
	{
	}
}
