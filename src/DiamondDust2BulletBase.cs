/*
 * Adds a three-leg sweep to the diamond dust bullet: from the ball to one edge, across to the
 * opposite edge, then back to the ball. MoveAttack2 picks the edge points from the bullet's
 * orientation. The inner coroutine sets the character state and bullet scale, moves each leg with
 * hit checks, and calls the turn and finish hooks between legs before stopping the bullet.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;
using NORVIRIX;

public class DiamondDust2BulletBase : DiamondDustBulletBase
{
	
	public IEnumerator MoveAttack2( ChrBall.DiamondDust2Info _execInfo , ChrBall.DiamondDust2BulletInfo _bulletInfo )
	{
		Vector2 targetPos1 = _execInfo.myBall.GetPos();
		Vector2 targetPos2 = _execInfo.myBall.GetPos();
		
		// Vertical keeps the ball's X and sweeps Y to −280 then 460; horizontal keeps the ball's Y
		// and sweeps X to 280 then −280.
		if ( _bulletInfo.isVertical )
		{
			targetPos1.y = -280.0f;
			targetPos2.y = 460.0f;
		}
		else
		{
			targetPos1.x = 280.0f;
			targetPos2.x = -280.0f;
		}
		
		yield return StartCoroutine( _MoveAttack2Inner( _execInfo , _bulletInfo , targetPos1 , targetPos2 ) );
	}
	
	private IEnumerator _MoveAttack2Inner( ChrBall.DiamondDust2Info _execInfo , ChrBall.DiamondDust2BulletInfo _bulletInfo , Vector2 targetPos1 , Vector2 targetPos2 )
	{
		//キャラステータス取得.
		ChrStatus myStatus = SeqBattle.GetChrStatus( _execInfo.myChrId );
		//キャラボール取得.
		ChrBall myBall = SeqBattle.GetChrBall( _execInfo.myChrId );
		//キャラカットイン表現.
		SetChrState( myStatus );
		//攻撃範囲の大きさ変更.
		SetBulletScale( myStatus );

		Vector2 startPos = myBall.GetPos();
		Vector2 endPos = targetPos1;
		yield return StartCoroutine( _MoveAttackPart2( _execInfo , _bulletInfo , startPos , endPos ) );
		yield return StartCoroutine ( OnTurnUp() );
		
		startPos = endPos;
		endPos = targetPos2;
		yield return StartCoroutine( _MoveAttackPart2( _execInfo , _bulletInfo , startPos , endPos ) );
		yield return StartCoroutine ( OnTurnDown() );

		startPos = endPos;
		// The ball's position is read again here, so the last leg ends where the ball is now.
		endPos = myBall.GetPos();
		yield return StartCoroutine( _MoveAttackPart2( _execInfo , _bulletInfo , startPos , endPos ) );
		yield return StartCoroutine ( OnAttackFinish() );

		BulletManager.StopBullet( _bulletInfo.id );
	}
	
	protected IEnumerator _MoveAttackPart2( ChrBall.DiamondDust2Info _execInfo , ChrBall.DiamondDust2BulletInfo _bulletInfo , Vector3 startPos , Vector3 endPos )
	{
		float moveDistance = ( endPos - startPos ).magnitude;
		float StraightLength = (_bulletInfo.isVertical) ? 700.0f : 600.0f;
		// Duration scales with distance: a vertical leg from −280 to 460 is 740 units long, giving
		// DD_MOVE_DEFALTSPD × 740 / 700.
		float duration = DD_MOVE_DEFALTSPD * ( moveDistance / StraightLength );
		
		yield return StartCoroutine( Fade.FloatFade( ( _t ) =>
		{
			BulletManager.SetBulletPos( _bulletInfo.id , Fade.Lerp( startPos , endPos , _t, Easing.Linear ) );
			_DiamondDustHitCheck( _bulletInfo.id , _execInfo.myChrId , _execInfo.comboRank );
		} , duration , false ) );
	}
}
