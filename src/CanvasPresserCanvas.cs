/*
 * Each time the object is enabled, plays a slam: two canvas pieces start 75 units above and below
 * centre and tween to the origin, then a blood splash stretches and fades. AnimationPlay hides and
 * resets every piece at once, and the coroutine reveals and tweens them.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;

public class CanvasPresserCanvas : MonoBehaviour
{
	[SerializeField] ColorObject Canvas1, Canvas2, Bg, Blood;

	private void OnEnable()
	{
		this.AnimationPlay();
	}

	private void AnimationPlay()
	{
		this.Canvas1.gameObject.SetActive(false);
		this.Canvas1.gameObject.transform.localPosition = new Vector3(0f, 75f, 0f);
		this.Canvas1.alpha = 0f;
		
		this.Canvas2.gameObject.SetActive(false);
		this.Canvas2.gameObject.transform.localPosition = new Vector3(0f, -75f, 0f);
		this.Canvas2.alpha = 0f;
		
		this.Bg.gameObject.SetActive(false);
		this.Bg.alpha = 0f;
		
		this.Blood.gameObject.SetActive(false);
		// A zero x scale keeps the splash collapsed sideways until it is tweened to 2.5 wide.
		this.Blood.gameObject.transform.localScale = new Vector3(0f, 1F, 1f);
		this.Blood.alpha = 0f;

		this.StartCoroutine(this.coRouteAnimation());
	}

	private IEnumerator coRouteAnimation()
	{
		// The pieces appear only on the next frame, after the reset values above are in place.
		yield return null;
		this.Canvas1.gameObject.SetActive(true);
		this.Canvas1.alpha = 1f;
		
		this.Canvas2.gameObject.SetActive(true);
		this.Canvas2.alpha = 1f;

		this.Bg.gameObject.SetActive(true);
		this.Bg.alpha = 1f;

		this.Blood.gameObject.SetActive(true);
		

		HOTween.To(this.Canvas1.transform, 0.35f,	new TweenParms().Prop("localPosition", Vector3.zero).Ease(EaseType.EaseOutBack));
		HOTween.To(this.Canvas2.transform, 0.35f,	new TweenParms().Prop("localPosition", Vector3.zero).Ease(EaseType.EaseOutBack));
		
		yield return new WaitForSeconds(0.1f);
		this.Blood.alpha = 1f;

		HOTween.To(this.Blood.transform, 0.2f,	new TweenParms().Prop("localScale", new Vector3(2.5f, 1.5f, 1f)).Ease(EaseType.EaseOutCubic));

		yield return new WaitForSeconds(0.1f);
		// The fade starts 0.1 s into the 0.2 s stretch and lasts 0.1 s, so the splash vanishes as
		// the stretch ends.
		this.Blood.ChangeAlpha(0f, 0.1f, null);
	}
}
