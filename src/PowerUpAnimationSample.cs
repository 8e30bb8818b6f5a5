/*
 * Plays a short power-up burst on enable: everything is hidden and cleared, then the scale object
 * shows at once, both charge effects start 0.1s later, and 0.8s after that all three are hidden
 * and cleared again, 0.9s in total.
 */
using UnityEngine;
using System.Collections;

public class PowerUpAnimationSample : MonoBehaviour
{
	[SerializeField] GameObject	charaScale = null;
	[SerializeField] ParticleSystem	chargeEffect1 = null;
	[SerializeField] ParticleSystem	chargeEffect2 = null;
	//---------------------------------------------------------
	// componentからみのため
	void OnEnable()
	{
		AnimationPlay();
	}

	private void AnimationPlay()
	{
		charaScale.SetActive(false);
		chargeEffect1.gameObject.SetActive(false);
		// Clearing removes particles left from an earlier run before the effect is shown again.
		chargeEffect1.Clear();
		chargeEffect2.gameObject.SetActive(false);
		chargeEffect2.Clear();


		StartCoroutine(coRouteAnimation());
	}

	private IEnumerator coRouteAnimation()
	{
		charaScale.SetActive(true);
		yield return new WaitForSeconds(0.1f);
		chargeEffect1.gameObject.SetActive(true);
		chargeEffect1.Play();
		chargeEffect2.gameObject.SetActive(true);
		chargeEffect2.Play();
		yield return new WaitForSeconds(0.8f);
		charaScale.SetActive(false);
		chargeEffect1.gameObject.SetActive(false);
		chargeEffect1.Clear();
		chargeEffect2.gameObject.SetActive(false);
		chargeEffect2.Clear();
	}
}
