/*
 * On enable, hides the kiss object, sets this transform to scale 2 and starts a coroutine. After
 * delayTime, the coroutine shows the object and shrinks it linearly to 0.45 in x and y over 0.1 s.
 * It then holds, fades the object out with a 0.1 argument and restores scale 2 for the next
 * enable.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;
using Beltelio.Scene;
/// <summary>
/// Valentine package kiss.
/// </summary>
public class ValentinePackageKiss : BaseScript
{
	[SerializeField]
	private ColorObject obj;

	[SerializeField]
	private float delayTime;

	[SerializeField]
	private float lifeTime = 1.5f;

	public override void OnEnable()
	{
		base.OnEnable();

		ColorObject.ChangeAlpha(obj.gameObject, 0, 0.0001f);
		AnimationPlay();
		// Set after the coroutine starts; its first step only waits, so the scale is 2 before the
		// shrink tween begins.
		gameObject.transform.localScale = Vector3.one * 2;
	}

	private void AnimationPlay()
	{
		StartCoroutine(_AnimationPlay());
	}

	private IEnumerator _AnimationPlay()
	{
		yield return new WaitForSeconds(delayTime);

		ColorObject.ChangeAlpha(obj.gameObject, 1, 0.001f);
		yield return new WaitForSeconds(0.001f);

		var time = 0.1f;
		var alphaTime = 0.1f;

		HOTween.To(
			gameObject.transform,
			time,
			new TweenParms().Prop("localScale", new Vector3(0.45f,0.45f,1)).Ease(EaseType.Linear)
			);

		yield return new WaitForSeconds(time);

		// The hold keeps the whole run near lifeTime; for example, a lifeTime of 1.5 and a
		// delayTime of 0.2 give 1.5-0.1-0.2-0.1 = 1.1 s.
		var waitTime = lifeTime - time - delayTime - alphaTime;
		yield return new WaitForSeconds(waitTime);

		ColorObject.ChangeAlpha(obj.gameObject, 0, alphaTime);
		yield return new WaitForSeconds(alphaTime);

		gameObject.transform.localScale = Vector3.one * 2;
	}
}
