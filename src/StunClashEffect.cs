/*
 * EffectStart runs a clash effect one frame later. The clash object is shown at scale 1 while an
 * Animation clip plays for stopDuration, with its sprite animations reset and disabled. The clip
 * is then stopped, the sprites are re-enabled, and the object grows from 1 to 2 scale over 0.3 s
 * before being hidden.
 */
using UnityEngine;
using NORVIRIX;

using System.Collections;
using System.Collections.Generic;

public class StunClashEffect : MonoBehaviour
{
	[SerializeField]
	private GameObject					clashAnimationObj;
	[SerializeField]
	private Animation					clashAnimation;
	[SerializeField]
	private List<UISpriteAnimation>		clashAnimationList;
	
	[SerializeField]
	private	float	stopDuration				= 0.5f;
	
	void Start()
	{
		// The object stays hidden until EffectStart is called.
		this.clashAnimationObj.SetActive( false );
	}
	
	public void EffectStart()
	{
		StartCoroutine( this.PlayClashStartAnimation() );
	}
	
	private IEnumerator PlayClashStartAnimation()
	{
		yield return null;

		this.clashAnimationObj.transform.localScale = Vector3.one;
		clashAnimationObj.SetActive( true );
		
		this.clashAnimationList.ForEach( ( aAnimation ) =>
			{
				aAnimation.Reset();
			} );
		
		// The sprite animations are disabled so they hold still while the clip plays.
		this.clashAnimationList.ForEach( ( aAnimation ) =>
			{
				aAnimation.enabled = false;
			} );
		
		this.clashAnimation.Play();
		
		yield return new WaitForSeconds( stopDuration );
		
		this.clashAnimation.Stop();
		
		// This fade is not yielded, so it runs alongside the 0.3 s wait below.
		StartCoroutine( Fade.FloatFade( ( _t ) => {
				this.clashAnimationObj.transform.localScale = Vector3.one * Fade.Lerp( 1.0f, 2.0f, _t, Easing.CubicOut );
			}, 0.3f ) );
		
		this.clashAnimationList.ForEach( ( aAnimation ) =>
			{
				aAnimation.enabled = true;
			} );
		
		// They are reset after re-enabling, so they start from their first frame.
		this.clashAnimationList.ForEach( ( aAnimation ) =>
			{
				aAnimation.Reset();
			} );
		
		
		yield return new WaitForSeconds( 0.3f );
		
		clashAnimationObj.SetActive( false );
	}
}
