/*
 * Reveals hearts one by one after each enable. OnEnable makes every heart transparent and starts a
 * coroutine that waits startDelay, then handles each heart interval seconds apart. Each heart is
 * shown, its TweenPosition is restarted with a duration that shrinks by interval per index, and a
 * delayed fade-out is started. tweenPositions is indexed by heart index, so it needs at least as
 * many entries as hearts.
 */
using System.Linq;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using Beltelio.Scene;

/// <summary>
/// Valentine package hearts.
/// </summary>
public class ValentinePackageHearts : BaseScript
{
	[SerializeField]
	private ColorObject[] hearts;

	[SerializeField]
	private float startDelay = 0.765f;

	[SerializeField]
	private float interval = 2f;

	[SerializeField]
	private float lifeTime = 1.5f;

	[SerializeField]
	private TweenPosition[] tweenPositions;

	public override void OnEnable()
	{
		base.OnEnable();

		hearts.ForEach(h =>{
			ColorObject.ChangeAlpha(h.gameObject, 0, 0.001f);
		});

		AnimationPlay();
	}

	private void AnimationPlay()
	{
		StartCoroutine(_AnimationPlay());
	}

	private IEnumerator _AnimationPlay()
	{
		yield return new WaitForSeconds(startDelay);

		for (var i = 0; i < hearts.Count(); i++)
		{
			var obj = hearts[i];

			ColorObject.ChangeAlpha(obj.gameObject, 1, 0.001f);
			yield return new WaitForSeconds(0.001f);

			// With the defaults, i=0 gives 1.5-0.765 = 0.735 s of motion and an alphaTime of
			// (0.735-0.1)/2 = 0.3175, which is passed twice to ChangeDelayAlpha.
			var time = lifeTime - startDelay - i * interval;
			var alphaTime = (time - 0.1f) / 2;

			tweenPositions[i].duration = time;
			tweenPositions[i].enabled = true;
			// ResetToBeginning before PlayForward makes the tween start from its first position on
			// every enable.
			tweenPositions[i].ResetToBeginning();
			tweenPositions[i].PlayForward();

			StartCoroutine(ColorObject.ChangeDelayAlpha(obj, 0, alphaTime, alphaTime));

			yield return new WaitForSeconds(interval);
		}
	}
}
