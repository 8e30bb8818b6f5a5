/*
 * Animates an enemy jelly body. It can appear, vanish and wobble when hit. G_BodySprite handles
 * the fade-in and fade-out, while Jelly carries the hit wobble. The hit wobble alternates X and Y
 * squash tweens until Update sees that more than cycle seconds have passed since the last hit.
 * Update then clears isPlayAnimation and sets Jelly's scale to one.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class EnemyGimmick_JellyBody : MonoBehaviour , IExobjEventMessage
{
#region SERIALIZE_PARAMETER
	[SerializeField] MotionObject Jelly;

	/// <summary>
	/// Seconds since the last hit. Each AnimationPlayHIT sets it back to 0.
	/// </summary>
	float timer = 0;
	[SerializeField] bool isPlayAnimation = false;
	[SerializeField] UISprite		G_BodySprite;
	[SerializeField] float			duration = 0.15f;
	[SerializeField] float			cycle = 1;
	[SerializeField] float			minSize = 0.8f;
	[SerializeField] float			maxSize = 1.5f;

#endregion

	const float JELLY_BASE_SCALE = 0.8f;
	private Coroutine hitRoutine;
	/// <summary>
	/// Once the timer passes cycle, this runs every frame and keeps setting Jelly's scale to one.
	/// </summary>
	void Update() {
		this.timer += Time.deltaTime;
		if (this.timer > this.cycle) {
			this.isPlayAnimation = false;
			this.Jelly.transform.localScale = Vector3.one;
		}
	}

// Animation Timing 1.Now debuf turn 2.Fadein after Destroy turn
	public void AnimationPlayON()
	{
		this.Jelly.gameObject.SetActive(true);
		this.Jelly.alpha = 1;
		this.G_BodySprite.alpha = 1;
		this.G_BodySprite.transform.localScale = new Vector3(JELLY_BASE_SCALE, JELLY_BASE_SCALE, 1);
	}
	/// <summary>
	/// Scale and alpha rise together from 0 to 0.8 over the given duration, so the body ends at 0.8
	/// alpha.
	/// </summary>
	public void AnimationPlayIN(float _frame) {
		this.Jelly.gameObject.SetActive(true);
		this.Jelly.alpha = 1;
		this.G_BodySprite.alpha = 0;
		StartCoroutine(_AnimationPlayIN(_frame));

	}
	private IEnumerator _AnimationPlayIN(float _frame){

        yield return StartCoroutine(
		  NORVIRIX.Fade.FloatFade((_t) =>
		  {
				  float a = NORVIRIX.Fade.Lerp(0, JELLY_BASE_SCALE, _t, NORVIRIX.Easing.Linear);
				  this.G_BodySprite.transform.localScale = new Vector3(a, a, 1);
				  this.G_BodySprite.alpha = a;
				}, _frame, false));
		yield break;

	}

// Animation Timing Now Destroy
	public void AnimationPlayOUT(float _frame)
	{
		this.Jelly.gameObject.SetActive(true);
		this.Jelly.alpha = 1;
		StartCoroutine(_AnimationPlayOUT(_frame));
	}
	/// <summary>
	/// Over the given duration, the scale grows from 0.8 to 1.6 while the alpha drops from 1 to 0.
	/// </summary>
	private IEnumerator _AnimationPlayOUT(float _frame){

		yield return StartCoroutine( 
			NORVIRIX.Fade.FloatFade((_t) =>
			{
					float a = NORVIRIX.Fade.Lerp(JELLY_BASE_SCALE, 1.6f, _t, NORVIRIX.Easing.Linear);
					this.G_BodySprite.transform.localScale = new Vector3(a, a, 1);
					this.G_BodySprite.alpha = NORVIRIX.Fade.Lerp(1, 0, _t, NORVIRIX.Easing.Linear);
			}
	  ,_frame,false));

		yield break;
	}


// Hit Timing
	public void AnimationPlayHIT()
	{
		this.Jelly.gameObject.SetActive(true);
		this.Jelly.alpha = 1;

		this.timer = 0;
		// A hit during a running wobble stops the old loop and resets its scale first, so only one
		// wobble loop runs.
		if(isPlayAnimation) {
			if (hitRoutine != null) StopCoroutine(hitRoutine);
			this.Jelly.transform.localScale = Vector3.one;
		}

		isPlayAnimation = true;

		hitRoutine = StartCoroutine(_AnimationPlayHIT());
	}

	/// <summary>
	/// isPlayAnimation is checked only after a full X then Y pair, so the loop exits up to two
	/// tween durations after the flag clears.
	/// </summary>
	private IEnumerator _AnimationPlayHIT () {
		while (this.isPlayAnimation)
		{
			yield return StartCoroutine(Jelly.JellyMotionTween(MotionObject.MotionDirection.X , minSize , maxSize , duration));
			yield return null;
			yield return StartCoroutine(Jelly.JellyMotionTween(MotionObject.MotionDirection.Y , minSize , maxSize , duration));
			yield return null;
		}

	}
}
