/*
 * Plays a short touch burst each time the object is enabled. Setup hides and resets hit01, hit02
 * and the sparks, and one frame later the coroutine activates them and starts tweens without
 * waiting on them. hit01 grows to 1.2 and fades in 0.1 s, hit02 grows to 3 and fades in 0.25 s,
 * and each spark shrinks to zero while moving to (3,3,3) in 0.15 s.
 */
using System.Collections;
using UnityEngine;
using Holoville.HOTween;
using Beltelio;

public class TouchHitEffect : MonoBehaviour
{
	[SerializeField]
	private ColorObject hit01 = null;
	
	[SerializeField]
	private ColorObject hit02 = null;

	[SerializeField]
	private GameObject[] sparks = null;
	
	
	#region MonoBehaviour実装
	public void OnEnable()
	{
		Setup();
	}
	#endregion
	
	
	#region Public
	/// <summary>
	/// Public so callers can replay the burst. The resets come first because the previous run's
	/// tweens leave scale, alpha and position at their end values.
	/// </summary>
	public void Setup()
	{
		hit01.gameObject.SetActive(false);
		hit01.gameObject.transform.localScale = Vector3.one;
		hit01.alpha = 1;
		
		hit02.gameObject.SetActive(false);
		hit02.gameObject.transform.localScale = Vector3.one;
		hit02.alpha = 1;

		for (int i = 0; i < sparks.Length; i++)
		{
			sparks[i].gameObject.SetActive(false);
			sparks[i].gameObject.transform.localScale = Vector3.one;
			sparks[i].gameObject.transform.localPosition = Vector3.zero;
		}
		
		
		StartCoroutine(CoPlayAnimation());
	}
	#endregion
	
	
	#region コルーチン
	private IEnumerator CoPlayAnimation()
	{
		// Waits one frame after the resets before showing anything.
		yield return null;
		
		
		
		hit01.gameObject.SetActive(true);
		
		HOTween.To(hit01.gameObject.transform,
		           0.1f,
		           new TweenParms().Prop("localScale", Vector3.one * 1.2f)
		                           .Ease(EaseType.EaseOutSine));
		
		hit01.ChangeAlpha(0, 0.1f);
		
		
		
		hit02.gameObject.SetActive(true);
		
		HOTween.To(hit02.gameObject.transform,
		           0.25f,
		           new TweenParms().Prop("localScale", Vector3.one * 3)
		                           .Ease(EaseType.EaseOutQuad));
		
		hit02.ChangeAlpha(0, 0.25f, null, EaseType.EaseInCubic);


		for (int i = 0; i < sparks.Length; i++)
		{
			sparks[i].gameObject.SetActive(true);
			
			HOTween.To(sparks[i].gameObject.transform,
			           0.15f,
			           new TweenParms().Prop("localScale", Vector3.zero)
			                           .Ease(EaseType.Linear));
			
			HOTween.To(sparks[i].gameObject.transform,
			           0.15f,
			           new TweenParms().Prop("localPosition", Vector3.one * 3)
			                           .Ease(EaseType.EaseOutCubic));
		}
		
	}
	#endregion
	
}
