/*
 * Plays a two-layer explosion. Init hides both ColorObject layers, shrinks them to zero and stops
 * the fire particles. Explode then waits an optional delay and grows the first layer to maxScale,
 * and the second layer 0.15 seconds later. WearOff fades both layers out. OneActionExplosion
 * chains Explode and then, only if wearOffImmediately is set, WearOff. OnEnable starts that chain
 * when startOnEnable is set.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;
using System.Collections.Generic;
using Beltelio;

public class DasvidanyaBasicExplosion : Beltelio.Scene.BaseScript
{
	#region Serialize Variables
	[SerializeField]
	protected bool startOnEnable;
	[SerializeField]
	protected bool wearOffImmediately;

	[SerializeField]
	protected ColorObject mainExplosion1;
	[SerializeField]
	protected ColorObject mainExplosion2;
	[SerializeField]
	protected ParticleSystem fireEffect;

	[SerializeField]
	protected float maxScale = 8.4f;
	[SerializeField]
	protected float explosionTime = 0.3f;
	#endregion Serialize Variables

	#region Unity Methods
	public override void OnEnable()
	{
		base.OnEnable();
		if (startOnEnable)
		{
			OneActionExplosion();
		}
	}
	#endregion Unity Methods

	#region Own Methods
	public override void Init()
	{
		base.Init();
		mainExplosion1.alpha = 0f;
		mainExplosion1.gameObject.SetActive(false);
		// Z stays 1 while X and Y start at 0, so the scale tween in Explode_Inner grows the layer
		// from nothing in the plane.
		mainExplosion1.transform.localScale = new Vector3(0f, 0f, 1f);
		mainExplosion2.alpha = 0f;
		mainExplosion2.gameObject.SetActive(false);
		mainExplosion2.transform.localScale = new Vector3(0f, 0f, 1f);
		fireEffect.Stop();
		fireEffect.gameObject.SetActive(false);
	}

	public virtual Coroutine Explode(float _delay = 0f)
	{
		Init();
		// Init runs before the coroutine, so every call begins from hidden, zero-scaled layers.
		return StartCoroutine(Explode_Inner(_delay));
	}
	protected virtual IEnumerator Explode_Inner(float _delay)
	{
		if (_delay > 0)
		{
			yield return this.WaitForFixedSeconds(_delay);
		}
		fireEffect.gameObject.SetActive(true);

		mainExplosion1.gameObject.SetActive(true);
		mainExplosion1.alpha = 1f;
		HOTween.To(mainExplosion1.transform, explosionTime,
		           new TweenParms()
		           .Prop("localScale", Vector3.one * maxScale)
		           .Ease(EaseType.EaseOutQuart));
		yield return new WaitForSeconds(0.15f);
		mainExplosion2.gameObject.SetActive(true);
		mainExplosion2.alpha = 1f;
		HOTween.To(mainExplosion2.transform, explosionTime,
		           new TweenParms()
		           .Prop("localScale", Vector3.one * maxScale)
		           .Ease(EaseType.EaseOutQuart));
		// A caller yielding on Explode resumes 0.25 seconds after the delay (0.15 + 0.1). With the
		// default explosionTime of 0.3, the second layer is still growing until 0.45.
		yield return new WaitForSeconds(0.1f);
	}

	public virtual Coroutine WearOff()
	{
		return StartCoroutine(WearOff_Inner());
	}
	protected virtual IEnumerator WearOff_Inner()
	{
		mainExplosion1.ChangeAlpha(0f, 0.2f); 
		mainExplosion2.ChangeAlpha(0f, 0.2f); 

		// The wait equals the 0.2 passed to both ChangeAlpha calls, so yielding on WearOff resumes
		// at the end of that fade.
		yield return new WaitForSeconds(0.2f);
	}

	public Coroutine OneActionExplosion()
	{
		return StartCoroutine(OneActionExplosion_Inner());
	}
	protected IEnumerator OneActionExplosion_Inner()
	{
		yield return Explode();
		if (wearOffImmediately)
		{
			yield return WearOff();
		}
	}
	#endregion Own Methods
}
