/*
 * On enable, grows a drill sprite from zero height to full size, holds it for about a second,
 * shrinks it back to zero height and fades it out; the scale is zeroed before the coroutine
 * starts, so no full-size frame shows during the one-frame wait.
 */
using System.Collections;
using UnityEngine;
using Holoville.HOTween;
using NORVIRIX;
	
public class BigTuskDrill : MonoBehaviour 
{
	[SerializeField]
	private ColorObject     Drill;

//--------- private	
	void OnEnable()
	{
		if (this.gameObject.activeSelf) {
			this.AnimationPlay();
		}
	}

	private void AnimationPlay()
	{
		this.Drill.gameObject.transform.localScale = new Vector3( 1.0f, 0.0f, 1.0f );
		
		StartCoroutine( this.coRouteAnimation() );
	}
	
	private IEnumerator coRouteAnimation()
	{
		yield return null;
		
		this.Drill.alpha = 1.0f;

		HOTween.To( this.Drill.transform, 0.18f, 
							new TweenParms()
							.Prop( "localScale", new Vector3( 1.0f, 1.0f, 1.0f ) )
							.Ease( EaseType.EaseOutBack ));

		yield return new WaitForSeconds( 1.0f );

		yield return null;

		HOTween.To( this.Drill.transform, 0.10f, 
							new TweenParms()
							.Prop( "localScale", new Vector3( 1.0f, 0.0f, 1.0f ) )
							.Ease( EaseType.EaseInOutQuad ));

		// The fade starts 0.05 s into the 0.1 s shrink, so the last half of the shrink and the
		// fade overlap.
		yield return new WaitForSeconds( 0.05f );
		
		this.Drill.ChangeAlpha( 0.0f, 0.05f );
	}
}
