/*
 * Pops up a body sprite, spins and tilts a rotor sprite, then collapses both and deactivates its
 * own GameObject. OnEnable hides the rotor. Start and AnimStart both run Setup, which flattens the
 * body and resets the rotor. AnimStart then runs CoPlayAnimation, a chain of HOTween tweens in
 * which most steps wait for the previous one. Because the coroutine ends by deactivating the
 * object, each play needs the object re-enabled and AnimStart called again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using Holoville.HOTween;


//
// プロペラ・飛行機を下から出して飛ばす演出
//
public class Combo_3801 : MonoBehaviour
{
	//******************************************************
	[SerializeField] private GameObject Rotorblade;
	[SerializeField] private GameObject ApacheBody;

	//---------------------------------------------
	void Awake()
	{
	}

	void	Start()
	{
        Setup();
	}

	//---------------------------------------------
	public void	OnEnable()
	{
		// The rotor stays hidden until the body has finished growing in CoPlayAnimation.
		Rotorblade.SetActive( false );
	}

	/// <summary>
	/// A Y scale of zero collapses the body to a flat line, so the first tween grows it upward from
	/// there; the rotor is reset to unit scale and no rotation.
	/// </summary>
	private void	Setup()
	{
		Rotorblade.transform.localScale	    = Vector3.one;
		Rotorblade.transform.localRotation	= Quaternion.Euler( 0, 0, 0 );
		ApacheBody.transform.localScale	    = new Vector3( 1f, 0f, 1f );
	}

	public void AnimStart()
	{
        Setup();

		ApacheBody.SetActive( true );
		StartCoroutine( CoPlayAnimation() );
	}

	private IEnumerator	CoPlayAnimation()
	{
		// Waits one end-of-frame so the values from Setup are applied before tweening starts.
		yield return	YieldInstructionCache.WaitForEndOfFrame;

		// apache expansion
        yield return StartCoroutine(
            HOTween.To(
		        ApacheBody.transform,
		        0.05f,
		        new TweenParms()
			        .Prop("localScale", Vector3.one)
			        .Ease( EaseType.EaseInExpo )
			    )
                .WaitForCompletion()
                );

		// プロペラ
		Rotorblade.SetActive( true );

			// 立ち上がり
		    yield return StartCoroutine(
		        HOTween.To(
				    Rotorblade.transform,
				    0.3f,
				    new TweenParms()
					    .Prop("localEulerAngles", new Vector3(0, 0, 360f) , true)
					    .Prop("localScale", Vector3.one * 1.0f)
				        .Ease( EaseType.EaseInQuad )
			        )
                    .WaitForCompletion()
                    );

            // Passing true makes the 360° target relative. This second spin and the one after each
            // add a full turn, giving three turns over 0.8 s: easing in, then steady, then easing
            // out.
            yield return StartCoroutine(
			    HOTween.To(
					    Rotorblade.transform,
					    0.2f,
					    new TweenParms()
						    .Prop("localEulerAngles", new Vector3(0, 0, 360f) , true)
						    .Prop("localScale", Vector3.one * 1.0f)
						    .Ease( EaseType.Linear )
				    )
                    .WaitForCompletion()
                    );

            yield return StartCoroutine(
			    HOTween.To(
					    Rotorblade.transform,
					    0.3f,
					    new TweenParms()
						    .Prop("localEulerAngles", new Vector3(0, 0, 360f) , true)
						    .Prop("localScale", Vector3.one * 1.0f)
						    .Ease( EaseType.EaseOutSine )
				    )
                    .WaitForCompletion()
                    );

		// 空舞
		HOTween.To(
			    Rotorblade.transform,
			    0.3f,
			    new TweenParms()
				    .Prop("localRotation", Quaternion.Euler(0, 0, 60))
			        .Ease( EaseType.EaseOutCubic )
		    );

            // The tilt to 60° above is not awaited and runs in parallel. This tween's scale target
            // equals the rotor's current unit scale, so it acts as a 0.3 s hold while the tilt
            // finishes.
            yield return StartCoroutine(
			        HOTween.To(
					        Rotorblade.transform,
					        0.3f,
					        new TweenParms()
						        .Prop("localScale", Vector3.one * 1.0f)
						        .Ease( EaseType.EaseInExpo )
				        )
                        .WaitForCompletion()
                        );

		//---------------------------------------------
	    // 収める
		StartCoroutine(
			HOTween.To(
					ApacheBody.transform,
					0.05f,
					new TweenParms()
						.Prop("localScale", new Vector3(1f, 0f, 1f))
						.Ease( EaseType.EaseInExpo )
				)
                .WaitForCompletion());

		// The body collapse above is started without waiting. This rotor collapse has the same
		// 0.05 s duration, so yielding on it covers both.
		yield return StartCoroutine(
			HOTween.To(
					Rotorblade.transform,
					0.05f,
					new TweenParms()
						.Prop("localScale", new Vector3(1f, 0f, 1f))
						.Ease( EaseType.EaseInExpo )
				)
                .WaitForCompletion());

		// Gives the final flattened scales one frame to show before the object is turned off.
		yield return YieldInstructionCache.WaitForEndOfFrame;

		// Ends the effect. The next OnEnable hides the rotor again and Setup restores the scales.
		gameObject.SetActive( false );
	}
}
