/*
 * Animates a mist puff: SetScale sets the target size and collapses the base, Blow grows it to
 * that size while starting the required animated object, and Fade grows it a further 20% while
 * fading the sprite out. Blow and Fade return their coroutines so a caller can yield on each step.
 * The particle burst restarts on every enable and is stopped and cleared on disable.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[RequireComponent( typeof( AbstractAnimatedObject ) )]
public class Combo_5501 : Beltelio.Scene.BaseScript
{
	AbstractAnimatedObject aao {
		// Looked up with GetComponent on every access; RequireComponent keeps the component
		// present.
		get{ return gameObject.GetComponent< AbstractAnimatedObject >(); }
	}

	const float BlowTime = 0.3f;
	const float FadeTime = 0.6f;
	
	[SerializeField]
	private UISprite mistSprite;
	[SerializeField]
	private GameObject mistBase;
	[SerializeField]
	private ParticleSystem mistBlow;

	/// <summary>
	/// Both stay zero until SetScale runs, so calling Blow before SetScale tweens the base to zero
	/// scale.
	/// </summary>
	private Vector3 minScale;
	private Vector3 maxScale;
		
	public override void OnEnable()
	{
		base.OnEnable();
		mistBlow.Clear();
		mistBlow.Play();
	}

	public override void OnDisable()
	{
		base.OnDisable();
		mistBlow.Stop();
		mistBlow.Clear();
	}

	public void SetScale( float scale )
	{
		minScale = new Vector3(0,0,1);
		maxScale = new Vector3(scale,scale,1);
		mistBase.transform.localScale = minScale;
	}

	public Coroutine Blow()
	{
		aao.AnimateForward();
		return StartCoroutine(Blow_Inner());
	}

	private IEnumerator Blow_Inner()
	{
		yield return StartCoroutine(Holoville.HOTween.HOTween.To(mistBase.transform, BlowTime, new Holoville.HOTween.TweenParms().Prop("localScale", maxScale).Ease(Holoville.HOTween.EaseType.EaseOutQuad)).WaitForCompletion());
	}
	
	public Coroutine Fade()
	{
		return StartCoroutine(Fade_Inner());
	}

	private IEnumerator Fade_Inner()
	{
		List<Coroutine> coList = new List<Coroutine>();
		coList.Add(StartCoroutine(Holoville.HOTween.HOTween.To(mistSprite, FadeTime, new Holoville.HOTween.TweenParms().Prop("alpha", 0.0f).Ease(Holoville.HOTween.EaseType.EaseOutQuad)).WaitForCompletion()));
		coList.Add(StartCoroutine(Holoville.HOTween.HOTween.To(mistBase.transform, FadeTime, new Holoville.HOTween.TweenParms().Prop("localScale", maxScale*1.2f).Ease(Holoville.HOTween.EaseType.EaseOutQuad)).WaitForCompletion()));
		// Both 0.6 s tweens run in parallel, and this waits until each has completed.
		yield return this.WaitForCoroutineGroup(coList);
	}
}
