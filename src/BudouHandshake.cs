/*
 * Animates one handshake grab. SetupHand mirrors and scales the arm and picks the drain particle
 * material. StartGraspAnime then runs a timed sequence: the player's hand slides in, the enemy
 * hand appears and slides in, the fingers close, and the drain effect, sound and damage callback
 * fire before a short jitter. IsGraspAnime stays true from the start call until the jitter ends,
 * so callers can poll it instead of waiting on the returned Coroutine.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class BudouHandshake : Beltelio.Scene.BaseScript
{
	[SerializeField] private Transform	G_ArmBase			= null;
	[SerializeField] private Transform	G_EnemyHand			= null;
	[SerializeField] private Transform	G_MyHand			= null;
	[SerializeField] private Transform	G_MyFingerUP		= null;
	[SerializeField] private Transform	G_MyFingerDW		= null;
	[SerializeField] private ParticleSystem DrainEffect	= null;

	[SerializeField] private UIWidget	BaseWidget			= null;

	[SerializeField] protected List<Material> Attributes = null;

	private bool G_GraspAnimeFlag = false;

	public float Alpha
	{
		get { return BaseWidget.alpha; }
		set { BaseWidget.alpha = value; }
	}

	[SerializeField] protected float _defaultLength = 360f;
	public float DefaultLength { get { return _defaultLength; } }

	public bool IsGraspAnime { get { return G_GraspAnimeFlag; } }

	public void SetupHand(bool _leftF, float _scale, HeroAttribute attr = HeroAttribute.Fire)
	{
		// The factors multiply to 0.672, so a _scale of 1 gives a local scale of 0.672 on x and y.
		float  ctrl_scale = 0.56f * _scale * 1.2f;

		// A 180-degree turn about Y when _leftF is false mirrors the arm.
		G_ArmBase.localEulerAngles	= new Vector3(0f, (_leftF ? 0f : 180f), 0f);
		G_ArmBase.localScale		= new Vector3(ctrl_scale, ctrl_scale, 1.0f);

		BaseWidget.alpha			= 1f;
		// The list is indexed by the attribute's integer value minus one, so it needs an entry at
		// each such index or this throws.
		DrainEffect.GetComponent<ParticleSystemRenderer>().material = Attributes[(int)attr - 1];
	}

	public Coroutine StartGraspAnime(Action damageCallback)
	{
		G_GraspAnimeFlag = true;

		return StartCoroutine(_graspAnime(damageCallback));
	}


	private IEnumerator _graspAnime(Action damageCallback)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		yield return this.WaitForFixedSeconds(0.05f);

		Vector3 myHandStart = Vector3.right * 50;
		yield return StartCoroutine( NORVIRIX.Fade.FloatFade( (_t) => {
			G_MyHand.localPosition = NikuEase.Lerp(myHandStart, Vector3.zero, _t, NikuEase.EASING.Linear);
		}, 0.1f ));

		G_EnemyHand.gameObject.SetActive(true);

		yield return this.WaitForFixedSeconds(0.05f);

		Vector3 enemyHandStart = Vector3.right * (-50);
		yield return StartCoroutine( NORVIRIX.Fade.FloatFade( (_t) => {
			G_EnemyHand.localPosition = NikuEase.Lerp(enemyHandStart, Vector3.zero, _t, NikuEase.EASING.Linear);
		}, 0.1f ));


		Vector3 myFingerStart = Vector3.down * 10;

		yield return StartCoroutine( NORVIRIX.Fade.FloatFade( (_t) => {
			// Multiplying Vector3.back by a value lerped from 20 to 0 turns the upper finger from
			// -20 degrees about Z to rest, while the lower finger rises from 10 units below.
			G_MyFingerUP.localEulerAngles	= Vector3.back * NikuEase.Lerp(20, 0, _t, NikuEase.EASING.Linear);
			G_MyFingerDW.localPosition		= NikuEase.Lerp(myFingerStart, Vector3.zero, _t, NikuEase.EASING.Linear);
		}, 0.1f ));


		// Stopping a playing effect first makes Play restart it from the beginning.
		if(DrainEffect.isPlaying) DrainEffect.Stop();
		DrainEffect.Play();

		SoundManagerUI.Instance.PlaySE(SeId.SE_188);

		damageCallback.Call();

		// 痙攣
		for (int ii = 0; ii < 10; ii++)
		{
			yield return StartCoroutine( NORVIRIX.Fade.FloatFade( (_t) => {
				// A new random offset is drawn on every frame of each 0.04 s step, so the arm
				// jitters instead of moving one way; subtracting half of 5 lets the offsets go
				// negative.
				float rand_x	= (float)NikuMath.GetRandF(5f) - (5f * 0.5f);
				float rand_y	= (float)NikuMath.GetRandF(5f) - (5f * 0.5f);

				Vector3 randPos	= new Vector3(rand_x, rand_y, 1f);

				G_ArmBase.localPosition	= NikuEase.LerpWave(Vector3.zero, randPos, _t, NikuEase.EASINGWAVE.QuadOutInWave, 1, 0);
			}, 0.04f ));
		}

		G_GraspAnimeFlag = false;
	}
}
