/*
 * Animates a spinning swirl sprite. OnEnable resets it, UzuAnimationIN starts a continuous spin
 * alongside a scale-and-fade-in of the base transform, and UzuAnimationOUT enlarges and fades the
 * sprite, then hides it and ends the spin. The spin coroutine and the fade-out share the UzuStopF
 * flag, which is the spin's only exit.
 */
using Beltelio.Scene;
using System.Collections;
using UnityEngine;

public class CycloneBackBreakerEffect : BaseScript
{
	[SerializeField] private UISprite sprite;
	[SerializeField] private Transform _BaseTrans;

	bool UzuStopF = false;

	public override void OnEnable()
	{
		base.OnEnable();
		UzuInitialize();
	}

	private void UzuInitialize()
	{
		sprite.gameObject.SetActive(true);
		// The sprite starts at scale 2.5 and invisible; the fade-in raises alpha while scaling
		// _BaseTrans, not the sprite itself.
		sprite.gameObject.transform.localScale = new Vector3(2.5f, 2.5f, 1.0f);
		sprite.alpha = 0.0f;
	}

	//	出現演出
	//	=============================================================================================
	public void UzuAnimationIN(float _scale)
	{
		StartCoroutine(_UzuAnimationRolling());
		StartCoroutine(_UzuAnimationIN(_scale));
	}

	private IEnumerator _UzuAnimationIN(float _scale)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		// Vector3.forward is (0,0,1), so the base grows from zero width and height to _scale over
		// 0.4 s while z stays 1.
		Vector3 startScale = Vector3.forward;
		Vector3 endScale = new Vector3(_scale, _scale, 1.0f);
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
		{
			_BaseTrans.localScale = NORVIRIX.Fade.Lerp(startScale, endScale, _t, NORVIRIX.Easing.Linear);
			sprite.alpha = NORVIRIX.Fade.Lerp(0, 1.0f, _t, NORVIRIX.Easing.Linear);
		}
		, 0.4f
		));
	}

	//	消滅演出
	//	=============================================================================================
	public void UzuAnimationOUT()
	{
		StartCoroutine(_UzuAnimationOUT());
	}

	private IEnumerator _UzuAnimationOUT()
	{
		Vector3 StartScale = sprite.transform.localScale;
		// The sprite grows by a factor of 1.6 from its current scale; from the initial 2.5 it ends
		// at 4.0.
		Vector3 EndScale = new Vector3(StartScale.x * 1.6f, StartScale.y * 1.6f, 1.0f);
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
		{
			sprite.transform.localScale = NORVIRIX.Fade.Lerp(StartScale, EndScale, _t, NORVIRIX.Easing.QuadOut);
			sprite.alpha = NORVIRIX.Fade.Lerp(1f, 0.2f, _t, NORVIRIX.Easing.QuadOut);
		}
		, 0.4f
		));
		UzuStopF = true;
		sprite.gameObject.SetActive(false);
	}

	private IEnumerator _UzuAnimationRolling()
	{
		float rotZ = 0;

		while (UzuStopF == false)
		{
			// The angle decreases by 720 times deltaTime each step, about two full turns per
			// second of elapsed deltaTime.
			rotZ -= (360.0f * Time.deltaTime * 2);
			sprite.transform.localEulerAngles = Vector3.forward * rotZ;
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}
	}
}
