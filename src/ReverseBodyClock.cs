/*
 * Plays a healing effect on enable and then disables its own object. After TimeWaitPrevPlay it
 * restarts the two main particle systems, runs four healing sweeps and starts the turn-start heal
 * effect from SeqBattle. It then waits TimeWaitAfterPlay and deactivates itself.
 */
using UnityEngine;
using System.Collections;
using NORVIRIX;

public class ReverseBodyClock : MonoBehaviour
{
	[SerializeField]ParticleSystem particleSystem;
	[SerializeField]ParticleSystem particleSystemSub;
	[SerializeField]ParticleSystem healingMatter;
	[SerializeField]ParticleSystem healingMatterAdditive;
	[SerializeField] private float TimeWaitPrevPlay = 0.3f;
    [SerializeField] private float TimeWaitAfterPlay = 0.6f;

	//---------------------------------------------------------
	// componentからみのため
	void	OnEnable()
	{
		AnimationPlay();
	}
	// 再生
	private void AnimationPlay()
	{
		StartCoroutine(coRouteAnimation());
	}

	/// <summary>
	/// メイン
	/// </summary>
	/// <returns>The route animation.</returns>
	private IEnumerator coRouteAnimation()
	{
		yield return new WaitForSeconds(TimeWaitPrevPlay);
		// Stopping and clearing every system first makes each run start from no particles.
		particleSystem.Stop();
		particleSystem.Clear();
		particleSystemSub.Stop();
		particleSystemSub.Clear();
		healingMatter.Stop();
		healingMatter.Clear();
		healingMatterAdditive.Stop();
		healingMatterAdditive.Clear();
		particleSystem.Play();
		particleSystemSub.Play();
		yield return StartCoroutine(HealingAnimation());
		StartCoroutine(SeqBattle.Instance.ShowTurnStartHealEffect());
		yield return new WaitForSeconds(TimeWaitAfterPlay);
		this.gameObject.SetActive(false);
	}

	private IEnumerator HealingAnimation()
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		healingMatter.transform.localPosition = new Vector3(-35,-35);
		healingMatterAdditive.transform.localPosition = new Vector3(-35,-35);
		Vector3 curPos = healingMatter.transform.localPosition;
		// Each sweep runs 0.2s from x=-35 to x=35 while rising 17.5, and both ends then move up
		// 17.5: pass one goes from (-35,-35) to (35,-17.5), and pass four from (-35,17.5) to
		// (35,35).
		Vector3 nextPos = new Vector3(35,curPos.y + 17.5f);
		for(int i=0;i<4;++i){
			healingMatter.Play();
			healingMatterAdditive.Play();
			yield return StartCoroutine(NORVIRIX.Fade.FloatFade( x=> { 
				var pos = NikuEase.Lerp(curPos,nextPos,x, NikuEase.EASING.Linear);
				healingMatter.transform.localPosition = pos;
				healingMatterAdditive.transform.localPosition = pos;
			},0.2f));
			curPos += Vector3.up * 17.5f;
			nextPos += Vector3.up * 17.5f;
			healingMatter.Stop();
			healingMatterAdditive.Stop();
			// No pause follows the fourth sweep, so the heal effect starts right after it.
			if(i < 3)
			{
				yield return this.WaitForFixedSeconds(0.2f);
			}
		}
	}
}
