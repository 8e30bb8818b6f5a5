/*
 * Plays a ground crack together with a shockwave and finishes only when both are done.
 * SetGroundImpactInfo must be called first, since the crack reads its size and angle from the
 * stored info.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Holoville.HOTween;
using NORVIRIX;

public class GroundImpactEffect : MonoBehaviour
{
	[SerializeField]
	private GroundImpactShockWave shockwave;
	[SerializeField]
	private GameObject jiwareObj;
	[SerializeField]
	private UISprite jiwareSprite;
	[SerializeField]
	private UISprite jiwareLightSprite;
	[SerializeField]
	private Transform Base;

	private ChrBall.GroundImpactInfo execInfo;


	public void SetGroundImpactInfo(ChrBall.GroundImpactInfo _execInfo)
	{
		execInfo = _execInfo;
	}

	public IEnumerator PlayAnimation()
	{
		List<Coroutine>		coroutineList	 = new List<Coroutine>();
		coroutineList.Add(StartCoroutine(shockwave.PlayAnimation()));
		coroutineList.Add(StartCoroutine(coRouteAnimation()));
		yield return this.WaitForCoroutineGroup(coroutineList);
	}

	private IEnumerator coRouteAnimation()
	{

		// The crack starts at its hit size divided by 70 and is tweened back to scale 1, so length
		// 350 and width 70 start it at (5, 1); the light sprite keeps this size. Assigning a
		// Vector2 sets Z to 0.
		Vector2 size = new Vector2(execInfo.bulletLength, execInfo.bulletWidth) / 70;
		jiwareSprite.transform.localScale = size;
		jiwareSprite.alpha = 0.5f;
		jiwareLightSprite.transform.localScale = size;
		jiwareLightSprite.alpha = 0.5f;
		jiwareObj.transform.localRotation = Quaternion.Euler( 0 , 0 , execInfo.angleZ + 90 );
		yield return null;




		HOTween.To( jiwareSprite.transform , 0.1f , new TweenParms().Prop( "localScale" , new Vector3 ( 1 , 1 , 1 ) ).Ease( EaseType.EaseOutBack ) );
		HOTween.To( jiwareSprite , 0.2f , new TweenParms().Prop( "alpha" , 1 ).Ease( EaseType.EaseOutBack ) );

		HOTween.To( jiwareLightSprite , 0.2f , new TweenParms().Prop( "alpha" , 1 ).Ease( EaseType.EaseOutBack ) );

		// Timeline from the first frame: both sprites fade in over 0.2 s, the light fades out from
		// 0.3 s, the crack fades from 1.5 s, and the coroutine ends at 1.8 s.
		yield return new WaitForSeconds( 0.3f );

		HOTween.To( jiwareLightSprite , 0.3f , new TweenParms().Prop( "alpha" , 0 ).Ease( EaseType.EaseInQuad ) );

		yield return new WaitForSeconds( 1.2f );

		HOTween.To( jiwareSprite , 0.3f , new TweenParms().Prop( "alpha" , 0 ).Ease( EaseType.Linear ) );

		yield return new WaitForSeconds( 0.3f );

	}

}
