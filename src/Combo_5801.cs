/*
 * Plays a hand attack: SetupHand chooses the right or left hand sprite, and AttackAnimation shakes
 * the base sideways, waits, then fades the chosen hand out. IsAnimationExec is true from
 * AttackAnimation until that fade ends, so callers can poll it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using NORVIRIX;


public class Combo_5801 : Beltelio.Scene.BaseScript
{
	[SerializeField]
	UISprite		_RightHandSprite;
	[SerializeField]
	UISprite		_LeftHandSprite;
	
	[SerializeField]
	Transform		_BaseTrans;
	
	private	bool			_AnimationExecF = false;
	
	public bool IsAnimationExec
	{
		get{ return _AnimationExecF; }
	}
	
	private bool	_UseHandSide = true;
	
	public void SetupHand( bool _sideF )
	{
		_UseHandSide = _sideF;
		
		if( _UseHandSide )
		{
			_RightHandSprite.enabled = true;
			_LeftHandSprite.enabled = false;
		}else{
			_RightHandSprite.enabled = false;
			_LeftHandSprite.enabled = true;
		}
		// Vector3.forward is (0, 0, 1), which collapses X and Y to zero.
		transform.localScale = Vector3.forward;
	}
	
	public void AttackAnimation()
	{
		_AnimationExecF = true;
		StartCoroutine( AttackAnimation_Inner () );
	}
	
	private IEnumerator AttackAnimation_Inner()
	{
		//右と左へ交互に動かし続ける.
		float moveValue = 12f;
		// Four 0.04 s sine strokes alternating +12, −12, +12, −12 along X; the base is reset to
		// zero afterwards.
		for( int ii = 0 ; ii < 4 ; ii++ )
		{
			yield return StartCoroutine( Fade.FloatFade( ( _t ) =>
			                                            {
				_BaseTrans.localPosition = Vector3.right * NikuMath.LerpWave( 0 , moveValue, _t, NikuMath.EASINGWAVE.SinWave );
			} , 0.04f , false ) );
			moveValue *= -1f;
		}
		_BaseTrans.localPosition = Vector3.zero;
		yield return this.WaitForFixedSeconds( 0.5f );
		
		UISprite tmpSprite = ( _UseHandSide ) ? _RightHandSprite : _LeftHandSprite;
		yield return StartCoroutine( Holoville.HOTween.HOTween.To ( tmpSprite , 0.15f , new Holoville.HOTween.TweenParms().Prop( "alpha" , 0.0f ).Ease( Holoville.HOTween.EaseType.Linear ) ).WaitForCompletion() );
		
		
		// Calling AttackAnimation again during a run starts another coroutine, and whichever
		// finishes first clears the flag.
		_AnimationExecF = false;
	}
	

}
