/*
 * On each enable, resets two bomb sprites to zero scale and transparent and clears a fire particle
 * system. From the next frame it shows them and plays staggered bursts, each fading in over 0.05 s
 * while growing to 2.5 before fading out.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;

public class JohnDoesArrowBomb : MonoBehaviour
{
	[SerializeField] ColorObject Bomb1, Bomb2;
	[SerializeField] ParticleSystem Fire;
	private void OnEnable()
	{
		this.AnimationPlay();
	}

	private void AnimationPlay()
	{
		this.Bomb1.gameObject.SetActive(false);
		this.Bomb1.gameObject.transform.localScale = Vector3.zero;
		this.Bomb1.alpha = 0f;
		
		this.Bomb2.gameObject.SetActive(false);
		this.Bomb2.gameObject.transform.localScale = Vector3.zero;
		this.Bomb2.alpha = 0f;

		this.Fire.gameObject.SetActive(false);
		this.Fire.Clear();

		this.StartCoroutine(this.coRouteAnimation());
	}

	private IEnumerator coRouteAnimation()
	{
		yield return null;
		this.Bomb1.gameObject.SetActive(true);
		this.Bomb2.gameObject.SetActive(true);
		this.Fire.gameObject.SetActive(true);

		this.Bomb1.ChangeAlpha(1f, 0.05f, null);
		HOTween.To(this.Bomb1.transform, 0.25f,	new TweenParms().Prop("localScale", new Vector3(2.5f, 2.5f, 0f)).Ease(EaseType.EaseOutQuart));

		yield return new WaitForSeconds(0.1f);

		this.Bomb2.ChangeAlpha(1f, 0.05f, null);
		// The second burst starts 0.1 s after the first and grows over 0.35 s instead of 0.25 s.
		HOTween.To(this.Bomb2.transform, 0.35f,	new TweenParms().Prop("localScale", new Vector3(2.5f, 2.5f, 0f)).Ease(EaseType.EaseOutQuart));

		yield return new WaitForSeconds(0.1f);

		this.Bomb1.ChangeAlpha(0f, 0.1f, null);

		yield return new WaitForSeconds(0.1f);
		
		// Counting from the reveal, Bomb1 fades out from 0.2 s to 0.3 s, and Bomb2 from 0.3 s to
		// 0.55 s.
		this.Bomb2.ChangeAlpha(0f, 0.25f, null);

	}

}
