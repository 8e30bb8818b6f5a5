/*
 * Plays a one-shot shatter effect each time the object is enabled. Setup hides and resizes every
 * part, then starts CoPlayAnimation. That coroutine flashes a white plate, then pops a crack and
 * bursts particles. It grows a light cover and opens each mask light in turn, with a sound per
 * light, then expands a white circle. It ends by holding the white plate, hiding the rest, fading
 * the plate out and playing after-particles. Setup is public and starts the coroutine itself, so
 * any call to it also starts a playback. All waits use WaitForSeconds, so they follow scaled time.
 */
using UnityEngine;
using System.Collections;
using Beltelio;
using Holoville.HOTween;

public class OverBodyAnimation : MonoBehaviour
{
	[SerializeField] GameObject crack;
	[SerializeField] GameObject[] maskLight;
	[SerializeField] ColorObject maskLightCover;
	[SerializeField] ParticleSystem piecesEffect;
	[SerializeField] ParticleSystem piecesAfterEffect;
	[SerializeField] GameObject whiteCircle;
	[SerializeField] ColorObject whitePlate;

	public void OnEnable()
	{
		Setup();
	}

	public void Setup()
	{
		crack.SetActive(false);
		// The crack starts at 0.6 scale and is tweened to 1 in 0.02 s once shown.
		crack.transform.localScale = Vector3.one * 0.6f;
		for (int i = 0; i < maskLight.Length; i++)
		{
			maskLight[i].SetActive(false);
			// Each mask light starts at zero scale. It gets its flat starting size only when its
			// turn comes.
			maskLight[i].transform.localScale = Vector3.zero;
		}
		maskLightCover.gameObject.SetActive(false);
		maskLightCover.alpha = 0f;
		maskLightCover.gameObject.transform.localScale = Vector3.zero;
		piecesEffect.gameObject.SetActive(false);
		piecesEffect.Clear();
		piecesAfterEffect.gameObject.SetActive(false);
		piecesAfterEffect.Clear();
		whiteCircle.SetActive(false);
		whiteCircle.transform.localScale = Vector3.one;
		whitePlate.gameObject.SetActive(false);
		// The plate starts fully opaque so the flashes are solid. It is faded out only at the end.
		whitePlate.alpha = 1f;
		StartCoroutine(CoPlayAnimation());
	}

	IEnumerator CoPlayAnimation()
	{
		// Waits one frame after the setup before showing anything.
		yield return null;
		whitePlate.gameObject.SetActive(true);
		// The first white flash lasts 0.03 s.
		yield return new WaitForSeconds(0.03f);
		SoundManagerUI.Instance.PlaySE(SeId.SE_72);
		whitePlate.gameObject.SetActive(false);
        crack.SetActive(true);
        // Waits until the crack tween completes before the particles start.
        yield return StartCoroutine(HOTween.To(crack.transform, 0.02f, new TweenParms().Prop("localScale", Vector3.one).Ease(EaseType.Linear)).WaitForCompletion());

        piecesEffect.gameObject.SetActive(true);
        piecesEffect.Play();
        yield return new WaitForSeconds(0.3f);

        maskLightCover.gameObject.SetActive(true);
        maskLightCover.ChangeAlpha(1f, 0.2f);
        // This tween is not awaited. It runs alongside the 0.2 s alpha fade of the cover.
        HOTween.To(maskLightCover.gameObject.transform, 0.2f, new TweenParms().Prop("localScale", Vector3.one * 2.5f).Ease(EaseType.EaseOutQuad));        

        yield return new WaitForSeconds(0.1f);
		for (int i = 0; i < maskLight.Length; i++)
		{
			maskLight[i].SetActive(true);
			// Each light starts wide and flat at (1.5, 0.1), then tweens to full size in 0.03 s.
			// With the waits, each light takes 0.13 s, so three lights take 0.39 s.
			maskLight[i].transform.localScale = new Vector3(1.5f, 0.1f, 1f);
			yield return new WaitForSeconds(0.03f);
			SoundManagerUI.Instance.PlaySE(SeId.SE_95, 1.5f);
			HOTween.To(maskLight[i].transform, 0.03f, new TweenParms().Prop("localScale", Vector3.one).Ease(EaseType.EaseOutQuad));
			yield return new WaitForSeconds(0.1f);
		}
        yield return new WaitForSeconds(0.2f);
		whiteCircle.SetActive(true);
		SoundManagerUI.Instance.PlaySE(SeId.SE_94, 1.5f);
        // The circle grows to 25 times its size in 0.1 s, and the plate appears only after that
        // tween completes.
        yield return StartCoroutine(HOTween.To(whiteCircle.transform, 0.1f, new TweenParms().Prop("localScale", Vector3.one * 25f).Ease(EaseType.Linear)).WaitForCompletion());

        whitePlate.gameObject.SetActive(true);
		yield return new WaitForSeconds(0.3f);
		// Hides the lights while the opaque plate is shown.
		maskLightCover.gameObject.SetActive(false);
		for (int i = 0; i < maskLight.Length; i++)
		{
			maskLight[i].SetActive(false);
		}

		whiteCircle.SetActive(false);
		crack.SetActive(false);
		// Fades the plate from 1 to 0 over 0.6 s while the after-particles play.
		whitePlate.ChangeAlpha(0f, 0.6f);
		SoundManagerUI.Instance.PlaySE(SeId.SE_73);
		piecesAfterEffect.gameObject.SetActive(true);
		piecesAfterEffect.Play();
	}
}
