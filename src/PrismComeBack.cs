/*
 * On enable, hides the particle object, then a coroutine shows it a frame later, waits
 * TimeWaitPrevPlay and polls each frame until the particle system stops playing. It then starts
 * the turn-start heal effect from SeqBattle, waits TimeWaitAfterPlay, and hides both the particles
 * and its own GameObject.
 */
using UnityEngine;
using System.Collections;

public class PrismComeBack : MonoBehaviour
{
	[SerializeField] GameObject objParticleSystem = null;				// パーティクルの方
	private ParticleSystem particleSystem;
    [SerializeField] private float TimeWaitPrevPlay = 0.3f;
	[SerializeField] private float TimeWaitAfterPlay = 0.3f;

		//---------------------------------------------------------
	// Componentからみのため
	void	OnEnable()
	{
		particleSystem = objParticleSystem.GetComponent<ParticleSystem>();
		AnimationPlay();
	}
	//	アニメの再生
	private IEnumerator coRouteAnimation()											
	{
		yield return null;
		objParticleSystem.SetActive(true);
		yield return new WaitForSeconds(TimeWaitPrevPlay);
		while(particleSystem.isPlaying)
		{
			yield return null;
		}
		// The heal coroutine runs on this component, so it continues only until this object is
		// deactivated TimeWaitAfterPlay seconds later.
		StartCoroutine(SeqBattle.Instance.ShowTurnStartHealEffect());
		yield return new WaitForSeconds(TimeWaitAfterPlay);
		objParticleSystem.SetActive(false);
		this.gameObject.SetActive(false);
	}

	/// <summary>
	/// 再生
	/// </summary>
	private void AnimationPlay()
	{
	 	objParticleSystem.SetActive(false);
		StartCoroutine(coRouteAnimation());
	}

	//---------------------------------------------------------
}
