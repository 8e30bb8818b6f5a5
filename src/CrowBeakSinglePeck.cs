/*
 * Plays one beak's peck. The beak moves to its target while fading in, reports the hit, pauses,
 * then moves back while fading out. The target positions come from a CrowBeakPeckProperties built
 * by CrowBeakRandomPeck, which starts this coroutine.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using Holoville.HOTween;

using Beltelio;
using Beltelio.Scene;


//
//  クチバシ単体演出
//
[RequireComponent( typeof( UISprite ) )]
public class CrowBeakSinglePeck : BaseScript
{
	//---------------------------------------------
	#region Members
	//---------------------------------------------
	private UISprite	crowBeak;
	#endregion


	#region Properties
	//---------------------------------------------
	// PROPERTIES
	//---------------------------------------------
	public UISprite	CrowBeak
	{
		// Found on first access and cached; RequireComponent guarantees a UISprite is present on
		// the object.
		get
		{
			if( crowBeak == null )
			{
				crowBeak	= gameObject.GetComponent< UISprite >();
			}

			return	crowBeak;
		}
	}
	#endregion


	#region Interface Methods
	//---------------------------------------------
	// PUBLIC
	//---------------------------------------------
	public virtual IEnumerator	PlayPeck( CrowBeakRandomPeck.CrowBeakPeckProperties peckProp, Action< int, Vector2 > hitEffect )
	{
		List< Coroutine >	coroutineList	= new List< Coroutine >();

		// Position and alpha tweens run in parallel for 0.1 s, and the hit is reported only after
		// both finish.
		coroutineList.Add(
			this.StartCoroutine(
				HOTween.To(
					this.CrowBeak.gameObject.transform,
					CrowBeakRandomPeck.CrowBeakPeckProperties.PECK_DURATION,
					peckProp.PeckAnimationParameter
				)
				.WaitForCompletion()
			)
		);
		coroutineList.Add(
			this.StartCoroutine(
				HOTween.To(
					this.CrowBeak,
					CrowBeakRandomPeck.CrowBeakPeckProperties.PECK_DURATION,
					CrowBeakRandomPeck.CrowBeakPeckProperties.peckAlphaParms
				)
				.WaitForCompletion()
			)
		);

		//	輸入とクチバシが到達する時間とがズレているのをクチバシ到達位置として定義しなおそう.
		yield return	this.WaitForCoroutineGroup( coroutineList );

		// ヒット描画演出
		hitEffect.Call( peckProp.Id, ( Vector2 )this.transform.localPosition );

		//	Crow_Mask_4101_Ashura_P1_0_beakHashakix7でリピートする為のディレイ追加
		yield return	this.WaitForFixedSeconds( CrowBeakRandomPeck.CrowBeakPeckProperties.STAY_DURATION );

		// After the 0.05 s stay, the move back and the fade-out run together for 0.2 s.
		coroutineList.Clear();
		//	修正　Crow PECK演出の位置の問題を解決
		coroutineList.Add(
			this.StartCoroutine(
				HOTween.To(
					this.CrowBeak.gameObject.transform,
					CrowBeakRandomPeck.CrowBeakPeckProperties.RETURN_DURATION,
					peckProp.ReturnAnimationParameter
				)
				.WaitForCompletion()
			)
		);
		coroutineList.Add(
			this.StartCoroutine(
				HOTween.To(
					this.CrowBeak,
					CrowBeakRandomPeck.CrowBeakPeckProperties.RETURN_DURATION,
					CrowBeakRandomPeck.CrowBeakPeckProperties.returnAlphaParms
				)
				.WaitForCompletion()
			)
		);

		// Completes only when the beak is back at its start with alpha 0, ready for a later peck.
		yield return	this.WaitForCoroutineGroup( coroutineList );
	}
	#endregion

}
