/*
 * Plays a short charge-up each time the component is enabled. AnimationPlay hides the character
 * object and both particle effects, clearing their particles, then starts the coroutine. The
 * coroutine shows the character, starts both effects 0.1 s later, and after another 0.8 s hides
 * and clears everything again.
 */
using System.Collections;
using UnityEngine;

public class SpeedUpAnimationSample : MonoBehaviour
{
	[SerializeField] GameObject charaScale;
	[SerializeField] ParticleSystem chargeEffect1;
	[SerializeField] ParticleSystem chargeEffect2;

	void OnEnable()
    {
		AnimationPlay();
    }

    void AnimationPlay()
    {
        charaScale.SetActive(false);
        chargeEffect1.gameObject.SetActive(false);
        // Clearing removes particles left from an earlier run, so a replay starts without
        // leftovers.
        chargeEffect1.Clear();
        chargeEffect2.gameObject.SetActive(false);
        chargeEffect2.Clear();

        StartCoroutine(coRouteAnimation());
    }

    IEnumerator coRouteAnimation()
    {
        charaScale.SetActive(true);

        yield return new WaitForSeconds(0.1f);

		chargeEffect1.gameObject.SetActive(true);
        chargeEffect1.Play();

        chargeEffect2.gameObject.SetActive(true);
        chargeEffect2.Play();
       
        yield return new WaitForSeconds(0.8f);

        // The sequence ends 0.9 s after the coroutine starts, leaving the same hidden, cleared
        // state that AnimationPlay sets up.
        charaScale.SetActive(false);
        chargeEffect1.gameObject.SetActive(false);
        chargeEffect1.Clear();
        chargeEffect2.gameObject.SetActive(false);
        chargeEffect2.Clear();
    }
}
