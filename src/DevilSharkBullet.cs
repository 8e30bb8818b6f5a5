/*
 * Moves a shark bullet in a straight line from its start to its end position, checking hits at
 * each step, then stops it through BulletManager. MoveAttack waits one fixed update, runs
 * MoveAttackPart, then waits 0.2 s before stopping; the virtual parts let subclasses change the
 * path or the hit rule.
 */
using UnityEngine;
using System.Collections;
using NORVIRIX;

public class DevilSharkBullet : MonoBehaviour
{
	[SerializeField]
	GameObject longHoneObj;

	public virtual IEnumerator MoveAttack( ChrBall.DevilSharkInfo _execInfo , ChrBall.DevilSharkBulletInfo _bulletInfo )
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		yield return StartCoroutine( MoveAttackPart( _bulletInfo.startPos , _bulletInfo.endPos , _execInfo , _bulletInfo ) );

		yield return this.WaitForFixedSeconds( 0.2f );
		BulletManager.StopBullet( _bulletInfo.id );
	}


	protected virtual IEnumerator MoveAttackPart( Vector3 _startPos , Vector3 _endPos , ChrBall.DevilSharkInfo _execInfo , ChrBall.DevilSharkBulletInfo _bulletInfo )
	{
		float tmpAngle = Vector3Extensions.GetAngle ( _endPos - _startPos );
		// Directions beyond ±90 degrees mirror the sprite with a 180 Y turn and shift Z by 90
		// toward zero: 120 gives Y 180 and Z 30, while 45 gives Y 0 and Z 45.
		bool hasSpinned = ( tmpAngle < -90 || 90 < tmpAngle );

		float angleY	= hasSpinned ? 180 : 0;
		float angleZ	= tmpAngle;
		if( 90 < tmpAngle )
		{
			angleZ -= 90;
		}
		else if( tmpAngle < -90 )
		{
			angleZ += 90;
		}
		longHoneObj.transform.localRotation		= Quaternion.Euler( 0 , angleY , angleZ );

		SoundManagerUI.Instance.PlaySE ( SeId.SE_35 , 1 );
		Vector2 onoPos = Vector2.Lerp( _startPos , _endPos , 0.7f );
		onoPos += Vector2.up * 50;
		SeqBattle.Instance.DevilSharkSkillOnomatopoeia ( onoPos );

		float distance	= ( _endPos - _startPos ).magnitude;
		float turnParam = 0.15f;
		// Longer paths take proportionally longer: a 960-unit path lasts 960 / 480 × 0.15 = 0.3 s.
		float duration	= distance / 480 * turnParam;		//距離によって速度を変更

		yield return StartCoroutine( Fade.FloatFade( ( _t ) =>
		{
			BulletManager.SetBulletPos( _bulletInfo.id , Fade.Lerp( _startPos , _endPos , _t, Easing.Linear ) );
			HitCheck( _execInfo , _bulletInfo );

		} , duration , false ) );

		yield return this.WaitForFixedSeconds( 0.2f );
		longHoneObj.SetActive( false );
	}

	/// <summary>
	/// Returns SeqBattle.CheckComboNowBulletPosHit for half the hit-area width; MoveAttackPart
	/// ignores the result.
	/// </summary>
	protected virtual bool HitCheck( ChrBall.DevilSharkInfo _execInfo , ChrBall.DevilSharkBulletInfo _bulletInfo )
	{
		float subRate	= RingCashManager.GetCharaComboAtackRate( _execInfo.myChrId , _execInfo.myStatus.isBreakOn ) ;
		float size		= _execInfo.hitAreaWidth / 2.0f;

		return SeqBattle.CheckComboNowBulletPosHit( _execInfo.myChrId , _bulletInfo.id , size );
	}
}
