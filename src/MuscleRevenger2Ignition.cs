/*
 * Plays an ignition effect. Going forward, it shows a fire blast, turns on the trail and burn
 * particles and waits for the blast's animation. Resetting or skipping forward stops, clears and
 * hides everything, and the reverse direction does nothing.
 */
using UnityEngine;
using System.Collections;

public class MuscleRevenger2Ignition : AbstractAnimatedObject
{
	#region Fields 

	[SerializeField]
	private AbstractAnimatedObject fireBlast;

	[SerializeField]
	private ParticleSystem fireTrail;

	[SerializeField]
	private ParticleSystem burn;

	#endregion

	#region Public Methods

	public override void Init()
	{
		ResetForward();

		base.Init();
	}

	#endregion


	#region Protected Methods

	protected override IEnumerator AnimateForwardCoroutineImplementation()
	{
		fireBlast.gameObject.SetActive(true);

		// The blast is active for one fixed update before AnimateForward is called on it.
		yield return YieldInstructionCache.WaitForFixedUpdate;

		fireBlast.AnimateForward();

		fireTrail.gameObject.SetActive(true);
		burn.gameObject.SetActive(true);

		yield return fireBlast.WaitForAnimation();
	}

	protected override IEnumerator AnimateReverseCoroutineImplementation()
	{
		yield break;
	}

	protected override void ResetForward()
	{
		fireBlast.gameObject.SetActive(false);
		// Stopping and clearing before deactivating removes leftover particles, so the next run
		// starts empty.
		fireTrail.Stop();
		fireTrail.Clear();
		fireTrail.gameObject.SetActive(false);

		burn.Stop();
		burn.Clear();
		burn.gameObject.SetActive(false);
	}

	protected override void ResetReverse()
	{
	}

	protected override void SkipForward()
	{
		ResetForward();
	}

	protected override void SkipReverse()
	{
	}

	#endregion
}
