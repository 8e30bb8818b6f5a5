/*
 * Runs a warning animation each time the object is enabled. The text, triangle and two lines are
 * first hidden and made transparent. Two coroutines then run in parallel: one pulses the text and
 * sweeps the lines, the other blinks the triangle. Nothing stops earlier coroutines, so
 * re-enabling restarts both sequences from a clean state.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using HOTween = Holoville.HOTween.HOTween;
using TweenParms = Holoville.HOTween.TweenParms;

public class DangerLine : MonoBehaviour
{
	[SerializeField]
	private ColorObject DANGER;
	[SerializeField]
	private ColorObject Triangle;
	[SerializeField]
	private ColorObject Line1;
	[SerializeField]
	private ColorObject Line2;
	
	void OnEnable()
	{
		AnimationPlay();
	}
	
	private void AnimationPlay(){
		DANGER.gameObject.SetActive(false);
		DANGER.gameObject.transform.localScale = Vector3.one;
		DANGER.alpha = 0.0f;

		Triangle.gameObject.SetActive(false);
		Triangle.gameObject.transform.localScale = Vector3.one;
		Triangle.alpha = 0.0f;

		Line1.gameObject.SetActive(false);
		Line1.gameObject.transform.localScale = Vector3.one;
		Line1.gameObject.transform.localPosition = Vector3.zero;
		Line1.alpha = 0.0f;
		
		Line2.gameObject.SetActive(false);
		Line2.gameObject.transform.localScale = Vector3.one;
		Line2.gameObject.transform.localPosition = Vector3.zero;
		Line2.alpha = 0.0f;
		
		StartCoroutine(coRouteAnimation());
		StartCoroutine(coRouteAnimationTriangleAlphaAnime());
	}
	
	private IEnumerator coRouteAnimation(){

		// Waits one frame before showing anything, so the hidden reset state is what appears
		// first.
		yield return null;
		DANGER.gameObject.SetActive(true);

		Line1.gameObject.SetActive(true);
		Line2.gameObject.SetActive(true);

		// Two passes. In each pass, Line1 rises 35 units in 0.25 s while fading over 0.3 s, Line2
		// follows 0.15 s later, and 0.4 s after that both snap back to the origin. Each pass takes
		// 0.55 s.
		for ( int i=0 ; i<2 ; i++ ){
			DANGER.alpha = 1.0f;
			
			Line1.alpha = 1.0f;
			HOTween.To(Line1.transform, 0.25f, new TweenParms().Prop("localPosition", new Vector3(0, 35, 0)).Ease(Holoville.HOTween.EaseType.Linear));
			Line1.ChangeAlpha(0.0f, 0.3f);
			yield return new WaitForSeconds(0.15f);

			Line2.alpha = 1.0f;
			HOTween.To(Line2.transform, 0.25f, new TweenParms().Prop("localPosition", new Vector3(0, 35, 0)).Ease(Holoville.HOTween.EaseType.Linear));
			Line2.ChangeAlpha(0.0f, 0.3f);
			yield return new WaitForSeconds(0.4f);
			
			Line1.gameObject.transform.localPosition = Vector3.zero;
			Line2.gameObject.transform.localPosition = Vector3.zero;
		}

		// The text fades out only after both passes, about 1.1 s after it appeared.
		DANGER.ChangeAlpha(0.0f, 0.08f);
		

	}

	
	
	private IEnumerator coRouteAnimationTriangleAlphaAnime(){
		
		yield return null;
		Triangle.gameObject.SetActive(true);
		
		// Three blinks of 0.25 s in, then 0.25 s out. The next blink starts 0.15 s into the
		// fade-out, so each cycle takes 0.4 s and the blinking lasts 1.2 s.
		for ( int i=0 ; i<3 ; i++ ){
			Triangle.ChangeAlpha(1.0f, 0.25f);
			yield return new WaitForSeconds(0.25f);
			Triangle.ChangeAlpha(0.0f, 0.25f);
			yield return new WaitForSeconds(0.15f);
		}
	}
}
