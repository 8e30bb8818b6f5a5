using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;

/// <summary>
/// Repeatedly emits expanding, fading rings from a pool of effect objects until stopped. The rings
/// grow from 0.2× to radius/100, so a radius of 250 gives 2.5×. A new ring launches every 0.3s,
/// cycling through the list. Each ring lasts 0.3s × list size, so with 4 effects that is 1.2s and
/// the last ring is still animating when the cycle reuses the first. The loop runs while
/// animationFlag is set, and AnimationStop stops the coroutine but leaves rings as they are.
/// </summary>
public class SingDemolitionWaveEffect : MonoBehaviour {
	[SerializeField] List<ColorObject> effectList;
	float radius;
	public bool animationFlag { get; set; }
	/// <summary>
	/// Never reset, so the every-third shortening keeps its rhythm across runs and list cycles.
	/// </summary>
	int count = 0;
	IEnumerator playRoutine;

	private float effectScale { get { return radius / 100;} }

	/// <summary>
	/// 半径 _m
	/// </summary>
	public void SetRadius( float radius )
	{
		this.radius = radius;
	}


	// Use this for initialization
	public void Awake () {
		
		ResetAll();
	}

	void ResetAll()
	{
		effectList.ForEach( aEffect => Reset( aEffect ) );
	}

	void Reset( ColorObject aEffect )
	{
		aEffect.gameObject.SetActive(false);
		aEffect.gameObject.transform.localScale = Vector3.one * 0.2f;
		aEffect.alpha = 0.8f;
	}

	[ContextMenu("AnimationStart")]
	public void AnimationStart()
	{
		// The flag guards against a second concurrent loop; calling start while it is already
		// playing does nothing.
		if( animationFlag == false )
		{
			animationFlag = true;
			ResetAll();
			playRoutine = PlayAnimation();
			StartCoroutine( playRoutine );
		}
	}

	public void AnimationStop()
	{
		if( animationFlag == true )
		{
			if( playRoutine != null )
				StopCoroutine( playRoutine );
			animationFlag = false;
		}
	}

	IEnumerator PlayAnimation()
	{
		while( animationFlag )
		{
			foreach( ColorObject aEffect in effectList )
			{
				count++;
				Reset( aEffect );
				aEffect.gameObject.SetActive(true);
				float duration = 0.3f*effectList.Count;
				// Every third ring runs at 60% of the duration, for example 0.72s instead of 1.2s
				// with 4 effects.
				if( count%3 == 0 )duration = duration * 0.6f;
				HOTween.To ( aEffect.gameObject.transform , duration, new TweenParms().Prop( "localScale" , Vector3.one * effectScale ).Ease( EaseType.EaseOutQuad ) );
				aEffect.ChangeAlpha( 0 , duration , null , EaseType.EaseInCubic);
				yield return new WaitForSeconds( 0.3f );
			}
		}
	}
}
