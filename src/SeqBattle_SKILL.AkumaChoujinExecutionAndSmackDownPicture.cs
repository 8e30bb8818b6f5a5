/*
 * Runs two player skill sequences on the battle class. The first is a chain of coroutines that
 * share one AkumaChoujinExecutionInfo. In order, they set up the skill, hop the attacker beside
 * the target, swing the target and throw it toward ring centre, dash the attacker spinning to the
 * far post, play a cut-in, then drop the target and drive it into the far post while dragging
 * nearby characters along. Damage, a follow-up coroutine and a jump back come after that. Setup
 * reports success through a callback; on failure the main routine goes straight to the exit step,
 * which ends the turn. The second sequence derives a skill direction from the stored input vectors
 * and starts its own coroutine.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using NORVIRIX;

// プレイヤーのスキル処理
public partial class SeqBattle : UIBase
{
	/// <summary>
	/// Starts the main coroutine and returns at once, so the caller does not wait for the skill to
	/// finish.
	/// </summary>
	public void AkumaChoujinExecutionStart()
	{
		StartCoroutine( AkumaChoujinExecutionMain() );
	}
	
	public void AkumaChoujinExecutionSkillArrow( bool _firstFlag )
	{
		_UpdateTagergetArrow(_firstFlag);
	}
	
	private IEnumerator AkumaChoujinExecutionMain()
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		// Built from the current G_SklUseID and G_SklHitID, so both must be set before the skill
		// starts. Every later stage reads and mutates this one instance, including totalDamage,
		// pushChrList and afterImageEffect.
		AkumaChoujinExecutionInfo sklInfo = new AkumaChoujinExecutionInfo( G_SklUseID, G_SklHitID );

		// A coroutine cannot return a value, so the lambda writes into this captured flag. It
		// stays false unless setup invokes the callback with true.
		bool setupStatus = false;
		yield return StartCoroutine( AkumaChoujinExecutionSetup( sklInfo,
		                                                         (bool rr) => { setupStatus = rr; }
		                                                       ) );
		
		if( !setupStatus )
		{
			// On failure the exit step still runs, so the phase still reaches TURNEND and the turn
			// ends.
			AkumaChoujinExecutionExit( sklInfo );
			yield break;
		}

		// The stages run strictly one after another because each one starts from the positions and
		// poses the previous stage left behind.
		yield return StartCoroutine( AkumaChoujinExecutionMoveTarget( sklInfo ) );
		yield return StartCoroutine( AkumaChoujinExecutionThrow( sklInfo ) );
		yield return StartCoroutine( AkumaChoujinExecutionShadowMove( sklInfo ) );
		yield return StartCoroutine( StartToEndCutinCo() );
		yield return StartCoroutine( AkumaChoujinExecutionNeeRift( sklInfo ) );

		// Runs after the drive into the post has finished. The totalDamage it accumulates is what
		// spMobAnaStart receives below.
		AkumaChoujinExecutionNeeHit( sklInfo );

		yield return this.WaitForFixedSeconds( 0.5f );

		yield return StartCoroutine( spMobAnaStart( sklInfo.totalDamage ) );

		// The camera zoom-out and the attacker's jump back are started together, and the group is
		// awaited before cleanup.
		List<Coroutine> coList = new List<Coroutine>()
		{
			StartCoroutine( RingCamera.Instance.zoomOutCoroutine( 0.2f )  ),
			StartCoroutine( AkumaChoujinExecutionReturn( sklInfo ) )
		};

		yield return this.WaitForCoroutineGroup( coList );

		AkumaChoujinExecutionExit( sklInfo );
	}

	private IEnumerator AkumaChoujinExecutionSetup( AkumaChoujinExecutionInfo _sklInfo, System.Action<bool> _callback )
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		// The after-image effect is built on the attacker's "Layer1" child. If its script is null,
		// setup reports false and the skill aborts.
		_sklInfo.afterImageEffect = new SpSkillEffect<AfterImageChara>( _sklInfo.atkBall.transform.FindChild( "Layer1" ).gameObject, SpSkillEffectPrefabType.Main );

		if( _sklInfo.afterImageEffect.script == null )
		{
			_callback.Invoke( false );
			yield break;
		}

		_sklInfo.atkBall.SetOffsetRotZ( 0.0f );
		_sklInfo.atkStatus.SetCharaPat( NIKU_ENUMS.DISPPAT.WAIT );
		_sklInfo.afterImageEffect.SetActive( true );
		// The effect is visible for one frame around ChrImageSet, then hidden until the shadow
		// move turns it on again.
		_sklInfo.afterImageEffect.script.ChrImageSet( _sklInfo.atkBall, "AkumaChoujinExecution" );

		yield return YieldInstructionCache.WaitForEndOfFrame;

		_sklInfo.afterImageEffect.SetActive( false );


		// Hides life gauges, idling and fire effects on both attacker and target (false) for the
		// duration, and sets the phase to SKLEXECWAIT.
		StartSP( NIKU_ENUMS.SP_STARTMODE.MODE1VSALL );
		_DispSpChrEffectJump( false, _sklInfo.atkId, _sklInfo.rcvId );
		AkumaChoujinExecutionEffect( false, _sklInfo.atkId, _sklInfo.rcvId );
		SetPhaseSts(PHASE_STS.SKLEXECWAIT);

		_callback.Invoke( true );
	}

	private void AkumaChoujinExecutionExit( AkumaChoujinExecutionInfo _sklInfo )
	{
		// Throw turns SortFlag off so that fixed draw priorities can be used; this turns it back
		// on.
		SortFlag = true;

		_sklInfo.afterImageEffect.Destroy();

		_DispSpChrEffectJump( true, _sklInfo.atkId, _sklInfo.rcvId );
		AkumaChoujinExecutionEffect( true, _sklInfo.atkId );

		// The target's rotation, offset and pose are reset, and its effects shown again, only if
		// it is still alive after the hit.
		if( isChrAlive( _sklInfo.rcvId ) )
		{
			_sklInfo.rcvBall.ClearOffsetRotZ();
			_sklInfo.rcvBall.ClrOffsetPos();
			_sklInfo.rcvStatus.SetCharaPat( NIKU_ENUMS.DISPPAT.WAIT );
			AkumaChoujinExecutionEffect( true, _sklInfo.rcvId );
		}

		SetPhaseSts(PHASE_STS.TURNEND);
	}
	
	/// <summary>
	/// _b true shows and false hides these effects. Each id indexes both G_Ring.ChrList and
	/// G_ChrBall, so it must be a valid slot in both.
	/// </summary>
	private void AkumaChoujinExecutionEffect( bool _b, params int[] _ids )
	{
		foreach( int sklId in _ids )
		{
			ChrStatus chrStatus = G_Ring.ChrList[sklId];
			ChrBall   chrBall   = G_ChrBall[sklId];

			chrStatus.ControlLifeGaugeIfMyClientEnemy( _b );
			chrBall.ControlCharacterIdling( _b );
			chrBall.DispBackFire( _b );
			chrBall._DispBossFire( _b );

		}
	}

	private IEnumerator AkumaChoujinExecutionMoveTarget( AkumaChoujinExecutionInfo _sklInfo )
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		
		Vector3 startPos = _sklInfo.atkPos;
		// Stops standLength to one side of the target. For example, a left stand with rcvPos
		// (400,300) and standLength 80 gives (320,300).
		Vector3 endPos   = _sklInfo.rcvPos + ( _sklInfo.isLeftStand ? Vector3.left : Vector3.right ) * _sklInfo.standLength;
		Vector2 JumpHeight = Vector2.up * 200.0f;

		yield return StartCoroutine( Fade.FloatFade( (float _t) =>
		                                            {
			_sklInfo.atkStatus.setNowPos( NikuEase.Lerp( startPos, endPos, _t, NikuEase.EASING.Linear ) );
			// The position moves linearly while the vertical offset follows a wave between zero
			// and 200 units, all over 0.3 s.
			_sklInfo.atkBall.SetOffsetPos( NikuEase.LerpWave( Vector2.zero, JumpHeight, _t, NikuEase.EASINGWAVE.QuadOutInWave, 1.0f, 0.0f ) );

		} , 0.3f ) );
	}
	
	private IEnumerator AkumaChoujinExecutionThrow( AkumaChoujinExecutionInfo _sklInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		_sklInfo.rcvStatus.SetCharaPat( NIKU_ENUMS.DISPPAT.DMAGE );
		_sklInfo.rcvBall.ChgChrIdleOFF();

		// Sorting is switched off, and after one frame fixed priorities are set: 848 for the
		// attacker and 852 for the target. The pair is swapped back at the end.
		SortFlag = false;

		yield return YieldInstructionCache.WaitForEndOfFrame;

		_sklInfo.atkBall.SetPriority( 848 );
		_sklInfo.rcvBall.SetPriority( 852 );

		{
			// 振りかぶり

			float pullAngle = _sklInfo.isLeftStand ? 45.0f : -45.0f;
			Vector2 pullStartPos = _sklInfo.rcvPos;
			// Pulls the target to rcvSize beside the attacker on the side it faces, tilting it to
			// plus or minus 45 degrees with quad-out easing.
			Vector2 pullEndPos   = _sklInfo.atkPos + ( _sklInfo.isLeftStand ? Vector3.right : Vector3.left )  * _sklInfo.rcvSize;

			yield return StartCoroutine( Fade.FloatFade( (float _t) =>
			                                            {
				_sklInfo.rcvStatus.setNowPos( NikuEase.Lerp( pullStartPos, pullEndPos, _t, NikuEase.EASING.QuadOut ) );
				_sklInfo.rcvBall.SetOffsetRotZ( NikuEase.Lerp( 0.0f, pullAngle, _t, NikuEase.EASING.QuadOut ) );

			} , 0.2f ) );
		}

		yield return this.WaitForFixedSeconds( 0.2f );

		{
			// 振り下ろし

			float swingStartAngle = _sklInfo.isLeftStand ? -45.0f : -135.0f;
			float swingEndAngle   = _sklInfo.isLeftStand ? -180.0f : 0.0f;
			// The swing centre sits rcvSize from rcvPos, opposite swingStartAngle. At
			// swingStartAngle the two offsets point in opposite directions, so the arc begins at
			// rcvPos.
			Vector2 swingCenter = (Vector2)_sklInfo.rcvPos + NikuMath.GetAng2Vect( _sklInfo.rcvSize, swingStartAngle + 180.0f );

			yield return StartCoroutine( Fade.FloatFade( (float _t) =>
			                                            {
				float angle      = NikuEase.Lerp( swingStartAngle, swingEndAngle, _t, NikuEase.EASING.Linear );
				Vector2 nowPos   = swingCenter + NikuMath.GetAng2Vect( _sklInfo.rcvSize, angle );
				Vector3 pos      = (Vector3)nowPos;

				_sklInfo.rcvStatus.setNowPos( pos );
				_sklInfo.rcvBall.SetPos( pos );
				_sklInfo.rcvBall.SetOffsetRotZ( angle + 90.0f );

			} , 0.15f ) );
		}
		{
			// ふっとばし

			Vector3 throwStartPos = _sklInfo.rcvPos ;
			Vector3 throwEndPos   = NIKU.RING_CENTER_POS3;
			Vector2 throwOffset   = Vector2.up * 1000.0f;
			// The target spins from its start angle to plus or minus 1440 degrees while it travels
			// linearly to ring centre and its offset rises to 1000 units.
			float throwStartAngle = _sklInfo.isLeftStand ? KMO_TURN_ROT : 90.0f;
			float throwEndAngle   = _sklInfo.isLeftStand ? -1440.0f : 1440.0f;

			// The shadow scale-out is not awaited; it runs alongside the throw.
			StartCoroutine( _sklInfo.rcvBall.ShadowScaleOut( 0.15f ) );

			yield return StartCoroutine( Fade.FloatFade( (float _t) =>
			                                            {
				Vector3 pos = NikuEase.Lerp( throwStartPos, throwEndPos, _t, NikuEase.EASING.Linear );

				_sklInfo.rcvStatus.setNowPos( pos );
				_sklInfo.rcvBall.SetPos( pos );
				_sklInfo.rcvBall.SetOffsetPos( NikuEase.Lerp( Vector2.zero, throwOffset, _t, NikuEase.EASING.Linear ) );
				_sklInfo.rcvBall.SetOffsetRotZ( NikuEase.Lerp( throwStartAngle, throwEndAngle, _t, NikuEase.EASING.Linear ) );
				
			} , 0.3f ) );
		}

		// Restores the priority order for the rest of the skill.
		_sklInfo.atkBall.SetPriority( 852 );
		_sklInfo.rcvBall.SetPriority( 848 );
	}

	private IEnumerator AkumaChoujinExecutionShadowMove( AkumaChoujinExecutionInfo _sklInfo )
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		_sklInfo.afterImageEffect.SetActive( true );

		SoundManagerUI.Instance.PlaySE( SeId.SE_58, 1.0F );

		float startAngle = 0.0f;
		// Three full turns of spin, with the direction given by isLeftStand.
		float endAngle = _sklInfo.isLeftStand ? -1080.0f : 1080.0f;
		float reverseDir = NikuMath.GetPoint2AngF( NIKU.RING_CENTER_POS2, _sklInfo.atkPos );
		
		Vector3 startPos     = _sklInfo.atkPos;
		// The end point is the farthest post from the attacker, stepped atkSize along the angle
		// from ring centre to the attacker.
		Vector3 endPos       = (Vector3)( NikuMath.GetFarthestPostPos( startPos ) + NikuMath.GetAng2Vect( _sklInfo.atkSize , reverseDir ) );
		Vector2 jumpOffset   = Vector2.up * 200.0f;

		List<Coroutine> coList = new List<Coroutine>()
		{
			StartCoroutine( Fade.FloatFade( ( float _t ) =>
			                               {
				Vector3 pos   = NikuEase.Lerp( startPos, endPos, _t, NikuEase.EASING.Linear );
				Vector2 jump  = NikuEase.LerpWave( Vector2.zero, jumpOffset, _t, NikuEase.EASINGWAVE.QuadOutInWave );
				float   angle = NikuEase.Lerp( startAngle, endAngle, _t, NikuEase.EASING.QuadInOut );

				_sklInfo.atkStatus.setNowPos( pos );
				_sklInfo.atkBall.SetPos( pos );
				_sklInfo.atkBall.SetOffsetPos( jump );
				_sklInfo.atkBall.SetOffsetRotZ( angle );
				// Each step also feeds the after-image buffer, which SetAfterImage, running in
				// parallel, consumes.
				_sklInfo.afterImageEffect.script.SetAfteraImageBuffer( pos, jump, Vector3.forward * angle );

			}, 0.8F ) ),
			StartCoroutine( _sklInfo.afterImageEffect.script.SetAfterImage( _sklInfo.atkStatus ) )
		};

		yield return this.WaitForCoroutineGroup( coList );

		_sklInfo.afterImageEffect.SetActive( false );
	}

	private IEnumerator AkumaChoujinExecutionNeeRift( AkumaChoujinExecutionInfo _sklInfo )
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		Vector2 startOffset = Vector2.up * 800.0f;
		Vector3 startPos    = _sklInfo.atkPos;
		Vector3 medPos      = NIKU.RING_CENTER_POS3;
		// moveDir points from the attacker to ring centre. holdOffset is atkSize along that
		// direction, so held characters stay in front of the attacker.
		float moveDir       = (float)NikuMath.GetPoint2Ang( startPos, medPos );
		Vector3 holdOffset  = (Vector3)NikuMath.GetAng2Vect( _sklInfo.atkSize, moveDir );
		// The final stop is backed off from the far post by twice holdOffset.
		Vector3 endPos      = (Vector3)NikuMath.GetFarthestPostPos( startPos ) + ( holdOffset * 2.0f * -1.0f );

		List<Coroutine> coList = new List<Coroutine>()
		{
			StartCoroutine( _sklInfo.rcvBall.ShadowScaleIn( 0.3f ) ),
			StartCoroutine( Fade.FloatFade( ( float _t ) =>
			                               {
				_sklInfo.rcvBall.SetOffsetPos( NikuEase.Lerp( startOffset, Vector3.zero, _t, NikuEase.EASING.Linear ) );
				_sklInfo.rcvBall.SetOffsetRotZ( NikuEase.Lerp( 0.0f, 1440.0f, _t, NikuEase.EASING.Linear ) );

			}, 0.3f ) )
		};

		// The attacker starts its dash 0.06 s after the target's drop begins.
		yield return this.WaitForFixedSeconds( 0.060000002f );

		_sklInfo.atkStatus.setMoveDir( moveDir );
		_sklInfo.atkStatus.SetCharaPat( NIKU_ENUMS.DISPPAT.ATACK );
		_sklInfo.atkBall.SetOffsetRotZ( moveDir + 90.0f );
		_sklInfo.atkBall.ShotFireON();

		yield return StartCoroutine( Fade.FloatFade( ( float _t ) =>
		                                            {
			Vector3 pos = NikuEase.Lerp( startPos, medPos, _t, NikuEase.EASING.Linear );
			_sklInfo.atkStatus.setNowPos( pos );
			_sklInfo.atkBall.SetPos( pos );
			AkumaChoujinExecutionPushOther( _sklInfo, pos + holdOffset );
			
		} , 0.2f ) );

		yield return this.WaitForCoroutineGroup( coList );

		// The target joins the held list only after its drop has finished, so on the second leg it
		// is dragged with the others.
		_sklInfo.pushChrList.Add( _sklInfo.rcvStatus );
		StartCoroutine( RingCamera.Instance.zoomInFreeCoroutine( endPos.x, endPos.y, 0.2f ) );

		yield return StartCoroutine( Fade.FloatFade( ( float _t ) =>
		                                            {
			Vector3 pos = NikuEase.Lerp( medPos, endPos, _t, NikuEase.EASING.Linear );
			_sklInfo.atkStatus.setNowPos( pos );
			_sklInfo.atkBall.SetPos( pos );
			AkumaChoujinExecutionPushOther( _sklInfo, pos + holdOffset );
			
		} , 0.2f ) );
	}

	/// <summary>
	/// Scans slots 0 to 19 and skips non-targets, the receiver and characters already caught. A
	/// character is caught when its distance from atkPos is at most atkSize plus its sizeH; for
	/// example, 40 plus 30 catches anything within 70. Each caught character gets a hit effect and
	/// the damage pose, and is kept in the list. Every listed character is then pinned to _holdPos.
	/// </summary>
	private void AkumaChoujinExecutionPushOther( AkumaChoujinExecutionInfo _sklInfo, Vector3 _holdPos )
	{
		for( int i=0; i<20; i++ )
		{
			if( !isTargetChr( i ) )
				continue;

			if( i == _sklInfo.rcvId )
				continue;

			ChrStatus chrStatus = G_Ring.ChrList[i];

			if( _sklInfo.pushChrList.Contains( chrStatus ) )
				continue;

			float size = _sklInfo.atkSize + chrStatus.sizeH;

			if( size < Vector2.Distance( _sklInfo.atkPos, chrStatus.nowpos2 ) )
				continue;

			HitEffectManager.Instance.SetHitEffectPos( HitEffectManager.HIT_TYPE_STS.HITEFFECT_01, chrStatus.nowpos2, 0.15f, 0.0f, 0.0f, 0.5f, 0.5f, HitEffect.HIT_REGIST_MODE.COMMON );
			chrStatus.SetCharaPat( NIKU_ENUMS.DISPPAT.DMAGE );
			_sklInfo.rcvBall.ChgChrIdleOFF();
			_sklInfo.pushChrList.Add( chrStatus );
		}

		foreach( ChrStatus status in _sklInfo.pushChrList )
		{
			status.setNowPos( _holdPos );
			status.chrBall.SetPos( _holdPos );
		}
	}

	private IEnumerator AkumaChoujinExecutionReturn( AkumaChoujinExecutionInfo _sklInfo )
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;


		_sklInfo.atkBall.ShotFireOFF();
		_sklInfo.atkStatus.SetCharaPat( NIKU_ENUMS.DISPPAT.WAIT );
		// Jumps from the current position back to atkInitialPos, then waits until the attacker's
		// ball reports ready.
		_sklInfo.atkBall.SetCommonJumpTurn( _sklInfo.atkPos, _sklInfo.atkInitialPos, 250, 4, 0, 0, 2 );
		
		yield return StartCoroutine( _sklInfo.atkBall.WaitForConfReady() );
	}

	private void AkumaChoujinExecutionNeeHit( AkumaChoujinExecutionInfo _sklInfo )
	{
		SoundManagerUI.Instance.PlaySE( SeId.SE_28, 1.0f );
		
		G_BoundEffect.SetBoundEx( 70, 0.4f, true, 15 );
		
		_StartSkillOnomatopoeia(  _sklInfo.atkId, 70, 100, false );
		_SetSkillHitEffect(  _sklInfo.atkId, _sklInfo.rcvId, _sklInfo.rcvPos,
			0.25f, false, false, _sklInfo.atkStatus
		);

		int bossSlot = GetBossSlot();

		// The list holds the characters dragged along during the drive into the post plus the
		// target, which is added last.
		foreach( ChrStatus status in _sklInfo.pushChrList )
		{
			int chrSlot = status.chrid;
			// The receiver takes _GetSkillHitNum hits; every other dragged character takes 2.
			int counter = chrSlot == _sklInfo.rcvId ? (int)_GetSkillHitNum() : 2;

			int dmg = (int)ACTUAL_SP_UpdateDamageWithAddStatus( chrSlot, _sklInfo.atkId, (int)GetSkillDmage( chrSlot ), counter, NIKU_ENUMS.HIT_COUNT_TYPE.LAST );

			SetHitDmagePos( chrSlot, _sklInfo.atkId, dmg, true, false, true );

			_sklInfo.totalDamage += dmg;

			// Each offset is 32 minus a random value based on 64, which scatters the character
			// around rcvPos. For example, a draw of 10 gives 22.
			float px = 32.0f - (float)NikuMath.GetRandFLogic( 64.0f );
			float py = 32.0f - (float)NikuMath.GetRandFLogic( 64.0f );
			Vector3 animatePos = _sklInfo.rcvPos + new Vector3( px, py, 0.0f );
			
			status.setNowPos( animatePos );
			status.chrBall.SetPos( animatePos );

			// Once a boss slot exists and that boss is dead, the loop stops, so any remaining
			// characters take no damage.
			if( bossSlot != -1 && !isChrAlive( bossSlot ) )
				break;
		}
	}

	public void PhaseAbsorbSDPictureStart()
	{
		_PhaseAbsorbSDPictureStart( );
	}
	
	public void SmackDownPictureSkillArrow( bool _firstFlag )
	{
		// Scales the input area with a fixed value of 90.
		_InputAreaScale(  _firstFlag , 90.0f );
	}
	
	
	private void _PhaseAbsorbSDPictureStart( )
	{
		//Medium Chara Angle
		G_ChrBall[G_Ring.G_PhaseID].SetOffsetRotZ( 0 );
		SetCharaPat( G_Ring.G_PhaseID , NIKU_ENUMS.DISPPAT.WAIT  );
		// The phase character becomes the skill user.
		G_SklUseID = G_Ring.G_PhaseID;
		
		//Sp Effect Mode Set
		StartSP( NIKU_ENUMS.SP_STARTMODE.MODE1VSALL );
		
		//Direction Calculation
		
		Vector2 vectST = new Vector2( G_VectED.x , G_VectED.y );
		// Start and end are taken crosswise, from G_VectED and G_VectST respectively.
		Vector2 vectED = new Vector2( G_VectST.x , G_VectST.y );
		
		// A zero-length input is nudged down by one unit so that an angle can still be computed.
		if( vectED.x - vectST.x == 0 && vectED.y - vectST.y == 0)
		{
			vectED = new Vector2( vectED.x , vectED.y - 1 );
		}

		double rad =  NikuMath.GetPoint2Ang(  vectED , vectST );
		rad += 90;
		if (rad >= 360)
		{
			rad = rad % 360;
		}
		float currentBgmPlayProgress = (float)_GetPoint2NormSpd( vectST , vectED );
		float waitTime = currentBgmPlayProgress - 0.5f;
		if (waitTime < DEVIL_WAIT_TIME) waitTime = DEVIL_WAIT_TIME;

		// The skill direction is the angle from vectST to vectED, and the power is fixed at 1.
		G_Ring.ChrList[G_Ring.G_PhaseID].setSklDir(  NikuMath.GetPoint2Ang( vectST , vectED ) );
		G_Ring.ChrList[G_Ring.G_PhaseID].setSklPow(  1  );
		SetPhaseSts( PHASE_STS.SKLEXECWAIT );
		
		//SP_Effect_Coroutine Start
		StartCoroutine( _PhaseSP_SDPicture( ) );
	}
}
