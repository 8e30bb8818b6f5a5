/*
 * Coroutines for two special-move presentations in the battle sequence: a machine-gun kick that
 * hits repeatedly while throwing present sprites into slots around the attacker, and "Sanzu River
 * Sink", which binds, throws and catches the opponent. In the kick, MachinegunKickContinuousKick
 * yields into MachinegunKickDropPresent for each hit, and that method yields into
 * MachinegunKickThrowPresent. The kick pieces share one MachinegunKickInfo: presentIndex picks the
 * next present, totalDamage adds up hits, and presentObjList holds the present effects that
 * MachinegunKickPresentContact hides and MachinegunKickExit destroys. PhaseSPSanzuRiverSink starts
 * the SP and a coroutine that runs each stage in a fixed order on one SanzuRiverSinkInfo, then
 * ends the turn.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using static NIKU_ENUMS;
using Beltelio;
using NORVIRIX;

public partial class SeqBattle : UIBase
{
	//--------------------------------------------------------------------------------
	// 機関銃キック
	//--------------------------------------------------------------------------------
	private IEnumerator MachinegunKickContinuousKick( MachinegunKickInfo _spInfo )
	{
		// Nothing moves until one fixed-update tick has passed, and every kick coroutine below
		// begins the same way.
		yield return YieldInstructionCache.WaitForFixedUpdate;
		// One sign sets the tilt both ways: +85 degrees when the enemy is on the right, -85
		// otherwise, and the same value is eased back to 0 at the end of each kick.
		float endRot = _spInfo.isEnemyOnRight ? 85.0F : -85.0F;
		SetCharaPat( _spInfo.rcvId, DISPPAT.DMAGE );
		// The hop height is the attacker's own sizeH, so a bigger attacker hops higher.
		float jumpHegiht = _spInfo.atkStatus.sizeH;
		// Five kicks. Each one awaits MachinegunKickDropPresent, which deals one hit and throws
		// one present, so presentIndex goes up by one per kick.
		for( int i = 0 ; i < 5 ; i++ )
		{
			// The rise is started without waiting. It runs for TESLACOIL_STRETCH_MOVE while the
			// loop only waits for the 0.15 s tilt below.
			StartCoroutine( Fade.FloatFade( (_t) =>
												{
													_spInfo.atkBall.SetOffsetPos( Vector2.up * Fade.Lerp( 0f, jumpHegiht, _t, Easing.CubicOut ) );
												}
											, TESLACOIL_STRETCH_MOVE ) );
			yield return StartCoroutine( Fade.FloatFade( (_t) =>
															 {
																 _spInfo.atkBall.SetOffsetRotZ( Fade.Lerp( 0f, endRot, _t, Easing.Linear ) );
															 }
													   , 0.15f ) );
			// Only the vertical body scale changes, through LerpWave with MIXER_SCA_UP_MOVE; the
			// horizontal scale stays 1.
			yield return StartCoroutine( Fade.FloatFade( (_t) =>
															 {
																 _spInfo.atkBall.SetBodyScale( new Vector2( 1f, NikuEase.LerpWave( 1f, MIXER_SCA_UP_MOVE, _t, NikuEase.EASING.QuadOut, NikuEase.EASING.QuadIn, 1f, 0f ) ) );
															 }
													   , 0.1f ) );
			SoundManagerUI.Instance.PlaySE( SeId.SE_27, 1f );
			// The coroutine waits here for the hit and for the whole present flight, so the
			// descent starts only after the present has landed.
			yield return StartCoroutine( MachinegunKickDropPresent( _spInfo ) );
			// The descent is not awaited. The loop waits only for the 0.15 s un-tilt, so if
			// TESLACOIL_STRETCH_MOVE is longer, the next rise starts while this descent is still
			// running.
			StartCoroutine( Fade.FloatFade( (_t) =>
												{
													_spInfo.atkBall.SetOffsetPos( Vector2.up * Fade.Lerp( jumpHegiht, 0f, _t, Easing.CubicOut ) );
												}
											, TESLACOIL_STRETCH_MOVE ) );
			yield return StartCoroutine( Fade.FloatFade( (_t) =>
															 {
																 _spInfo.atkBall.SetOffsetRotZ( Fade.Lerp( endRot, 0f, _t, Easing.QuadOut ) );
															 }
													   , 0.15f ) );
		}
	}

	/// <summary>
	/// Makes one kick hit: the receiver shows damage, the screen shakes, the hit effect plays, the
	/// damage is recorded, and then one present is thrown.
	/// </summary>
	private IEnumerator MachinegunKickDropPresent( MachinegunKickInfo _spInfo )
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		SetCharaPat( _spInfo.rcvId, DISPPAT.DMAGE );
		G_BoundEffect.SetBoundEx( 15, 0.25f, true, 10 );
		_SetSkillHitEffect( _spInfo.atkId, _spInfo.rcvId, _spInfo.rcvPos, 0.1f, false, _spInfo.isHitWeakPoint, _spInfo.atkStatus );
		// The damage returned for this hit is truncated to int. The same value is shown at the hit
		// position and added to the running total.
		int damage = ( int )BKUP_SP_UpdateDmage( _spInfo.rcvId, _spInfo.atkId, _spInfo.hitDamage, 2, HIT_COUNT_TYPE.LAST );
		SetHitDmagePos( _spInfo.rcvId, _spInfo.atkId, damage );
		// totalDamage accumulates over all five kicks and also over the drop kick later.
		_spInfo.totalDamage += damage;
		yield return StartCoroutine( MachinegunKickThrowPresent( _spInfo ) );
	}

	/// <summary>
	/// Takes the present stored under presentIndex and flies it from saveAtkPos to its slot. The
	/// sprite number equals the index, and the landing point is saved back into the entry.
	/// </summary>
	private IEnumerator MachinegunKickThrowPresent( MachinegunKickInfo _spInfo )
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		SpSkillEffect< MachinegunKickAnime > spEffect = _spInfo.presentObjList[ _spInfo.presentIndex ].spEffect;
		spEffect.SetActive( true );
		int spriteNum = _spInfo.presentIndex;
		spEffect.script.ChangeSprite( spriteNum );
		Vector3 startPos = _spInfo.saveAtkPos;
		// Jitter on x and y only, with z left at 0, so presents thrown to the same slot don't
		// stack exactly.
		Vector3 rand = new Vector3( ( float )NikuMath.GetRandFloat( 5f, -5f ), ( float )NikuMath.GetRandFloat( 5f, -5f ) );
		// Example: a base position of (1, 0) and a presentBaseWidth of 100 put the present 100
		// units to the right of saveAtkPos, before jitter.
		Vector3 endPos = _spInfo.saveAtkPos + _spInfo.GetPresentBasePostion( _spInfo.presentIndex ) * _spInfo.presentBaseWidth + rand;
		_spInfo.presentObjList[ _spInfo.presentIndex ].pos = endPos;
		yield return StartCoroutine( Fade.FloatFade( (_t) =>
													 {
														 spEffect.localPosition = Fade.Lerp( startPos, endPos, _t, Easing.QuadOut );
														 // The inner BaseTransform adds a small hop of up to
														 // 15 units on top of the outer flight, which gives
														 // the throw its arc.
														 spEffect.script.BaseTransform.localPosition = NikuEase.LerpWave( Vector3.zero, Vector3.up * 15f, _t, NikuEase.EASING.Linear, NikuEase.EASING.Linear, 1.0f, 0.0f );
													 }
										   , 0.1f ) );
		// The index moves on only after the flight ends, so the next throw takes the next key.
		_spInfo.presentIndex++;
	}

	//--------------------------------------------------------------------------------
	// 機関銃キック（ムッチ）
	//--------------------------------------------------------------------------------
	private IEnumerator MachinegunKickSomerSault( MachinegunKickInfo _spInfo )
	{
		// Same one-tick wait as the other kick coroutines.
		yield return YieldInstructionCache.WaitForFixedUpdate;
		// If no present exists under presentIndex, the whole somersault is skipped.
		if( !_spInfo.presentObjList.ContainsKey( _spInfo.presentIndex ) )
			yield break;
		// 805 degrees is two full turns plus 85, so the spin ends in the same tilt the kicks use.
		float endRot = _spInfo.isEnemyOnRight ? 805.0F : -805.0F;
		// Example: an attacker sizeH of 40 and a receiver sizeH of 50 give 80 + 55 = 135 units
		// between the landing point and the receiver.
		float sizeWidth = _spInfo.atkStatus.sizeH * 2 + _spInfo.rcvStatus.sizeH * 1.1F;
		float jumpHegiht = ( _spInfo.rcvStatus.sizeH * 2 );
		Vector3 startPos = _spInfo.atkPos;
		// The attacker lands on its own side of the receiver: to the left when the enemy is on the
		// right, otherwise to the right.
		Vector3 endPos = _spInfo.isEnemyOnRight ? _spInfo.rcvPos + Vector3.left * sizeWidth : _spInfo.rcvPos + Vector3.right * sizeWidth;
		// Spin, rise and travel share one 0.25 s fade, so they stay in step.
		yield return StartCoroutine( Fade.FloatFade( (_t) =>
													 {
														 _spInfo.atkBall.SetOffsetRotZ( Fade.Lerp( 0f, endRot, _t, Easing.Linear ) );
														 _spInfo.atkBall.SetOffsetPos( Vector2.up * Fade.Lerp( 0f, jumpHegiht, _t, Easing.Linear ) );
														 _spInfo.atkStatus.setNowPos( Fade.Lerp( startPos, endPos, _t, Easing.Linear ) );
													 }
										   , 0.25f ) );

		// Squashes the body to 0.75 height on landing; MachinegunKickDropKick starts its un-squash
		// from this same 0.75.
		yield return StartCoroutine( Fade.FloatFade( (_t) =>
													 {
														 _spInfo.atkBall.SetBodyScale( new Vector2( 1f, Fade.Lerp( 1f, 0.75f, _t, Easing.Linear ) ) );
													 }
										   , 0.15f ) );
		// The vibration lasts 0.3 s and is cleared explicitly afterwards.
		_spInfo.atkBall.SetCharaVibe( 0.3f );
		yield return this.WaitForFixedSeconds( 0.3f );
		_spInfo.atkBall.ClrCharaVibe();
	}

	private IEnumerator MachinegunKickDropKick( MachinegunKickInfo _spInfo )
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		// The dive starts at twice the receiver's sizeH, which is the height the somersault ended
		// at, and drops to 0.45 of it.
		float startJumpHegiht = ( _spInfo.rcvStatus.sizeH * 2 );
		float endJumpHegiht = ( _spInfo.rcvStatus.sizeH * 0.45F );
		Vector3 startPos = _spInfo.atkPos;
		Vector3 endPos = _spInfo.saveAtkPos;
		// The 0.1 s un-squash runs alongside the 0.18 s dive instead of before it.
		StartCoroutine( Fade.FloatFade( (_t) =>
										{
											_spInfo.atkBall.SetBodyScale( new Vector2( 1f, Fade.Lerp( 0.75f, 1f, _t, Easing.QuadIn ) ) );
										}
									  , 0.1f ) );
		yield return StartCoroutine( Fade.FloatFade( (_t) =>
													 {
														 _spInfo.atkBall.SetOffsetPos( Vector2.up * Fade.Lerp( startJumpHegiht, endJumpHegiht, _t, Easing.CircuOut ) );
														 _spInfo.atkStatus.setNowPos( Fade.Lerp( startPos, endPos, _t, Easing.CircuOut ) );
													 }
										   , 0.18f ) );
		SoundManagerUI.Instance.PlaySE( SeId.SE_28, 1f );
		G_BoundEffect.SetBoundEx( 30, 0.5f, true, 15 );
		_SetSkillHitEffect( _spInfo.atkId, _spInfo.rcvId, _spInfo.rcvPos, 0.1f, false, _spInfo.isHitWeakPoint, _spInfo.atkStatus );
		_StartSkillOnomatopoeia( _spInfo.atkId, 30f, 50f );
		// Unlike the kicks, the hit count comes from _GetSkillHitNum().
		int damage = ( int )BKUP_SP_UpdateDmage( _spInfo.rcvId, _spInfo.atkId, _spInfo.hitDamage, ( int )_GetSkillHitNum(), HIT_COUNT_TYPE.LAST );
		SetHitDmagePos( _spInfo.rcvId, _spInfo.atkId, damage );
		_spInfo.totalDamage += damage;
		// Not awaited, so this coroutine finishes as soon as the presents start flying, and its
		// caller can continue during their flight.
		StartCoroutine( MachinegunKickMuchThrowPresent( _spInfo ) );
	}

	private IEnumerator MachinegunKickMuchThrowPresent( MachinegunKickInfo _spInfo )
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		// Throws up to five presents and stops early when presentIndex has no entry. The sprite
		// number follows the loop counter (1 to 5), not the key, so if presentIndex is 3 and keys
		// 3 to 5 exist, three presents fly with sprites 1, 2 and 3.
		for( int i = 1 ; i <= 5 ; i++ )
		{
			if( !_spInfo.presentObjList.ContainsKey( _spInfo.presentIndex ) )
				break;
			SpSkillEffect< MachinegunKickAnime > spEffect = _spInfo.presentObjList[ _spInfo.presentIndex ].spEffect;
			spEffect.SetActive( true );
			int spriteNum = i;
			spEffect.script.ChangeSprite( spriteNum );
			Vector3 startPos = _spInfo.saveAtkPos;
			Vector3 rand = new Vector3( ( float )NikuMath.GetRandFloat( 5f, -5f ), ( float )NikuMath.GetRandFloat( 5f, -5f ) );
			Vector3 endPos = _spInfo.saveAtkPos + _spInfo.GetPresentBasePostion( _spInfo.presentIndex ) * _spInfo.presentBaseWidth + rand;
			_spInfo.presentObjList[ _spInfo.presentIndex ].pos = endPos;
			yield return StartCoroutine( Fade.FloatFade( (_t) =>
														 {
															 spEffect.localPosition = Fade.Lerp( startPos, endPos, _t, Easing.QuadOut );
															 spEffect.script.BaseTransform.localPosition = NikuEase.LerpWave( Vector3.zero, Vector3.up * 15f, _t, NikuEase.EASING.Linear, NikuEase.EASING.Linear, 1.0f, 0.0f );
														 }
											   , 0.1f ) );
			_spInfo.presentIndex++;
		}
	}

	private IEnumerator MachinegunKickDownDamage( MachinegunKickInfo _spInfo )
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		// The jump height is 0.45 of the receiver's size, the same height the drop kick ends at.
		float jumpHeight = _spInfo.rcvStatus.sizeH * 0.45F;
		float speed = 3.5f;
		float endRot = _spInfo.isEnemyOnRight ? KMO_TURN_ROT : 90f;
		// The sign pushes the receiver away from the attacker. Example: with the enemy on the
		// right and sizeH 50, it lands 75 units further right.
		float sizeWidth = _spInfo.isEnemyOnRight ? _spInfo.rcvStatus.sizeH * 1.5F : _spInfo.rcvStatus.sizeH * -1.5F;
		Vector3 endPos = _spInfo.rcvPos + Vector3.right * sizeWidth;
		_spInfo.rcvBall.SetCommonJumpTurn( _spInfo.rcvPos, endPos, jumpHeight, speed, 0f, endRot, 0 );
		// Idle is switched off and the damage is applied only after the receiver's jump reports
		// ready.
		yield return StartCoroutine( _spInfo.rcvBall.WaitForConfReady() );
		_spInfo.rcvBall.ChgChrIdleOFF();
		_spInfo.rcvStatus.ShowLifeGaugeIfMyClientEnemy();
		// This ACTUAL_ call gets zero damage and a zero hit count, and it runs once after the hits
		// that were recorded through BKUP_SP_UpdateDmage.
		ACTUAL_SP_UpdateDamageWithAddStatus( _spInfo.rcvId, _spInfo.atkId, 0, 0, HIT_COUNT_TYPE.LAST );
		SetHitDmagePos( _spInfo.rcvId, _spInfo.atkId, 0 );
	}

	private IEnumerator MachinegunKickReturnJump( MachinegunKickInfo _spInfo )
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		float jumpHeight = _spInfo.rcvStatus.sizeH * 2.0F;
		float speed = 3.5f;
		float startRot = _spInfo.isEnemyOnRight ? 85.0F : -85.0F;
		// Start and end are the same point, so the attacker jumps in place. It turns from the ±85
		// kick tilt back to 0.
		_spInfo.atkBall.SetCommonJumpTurn( _spInfo.atkPos, _spInfo.atkPos, jumpHeight, speed, startRot, 0f, 1 );
		yield return StartCoroutine( _spInfo.atkBall.WaitForConfReady() );
		_spInfo.atkBall.ChgChrIdleOFF();
	}

	/// <summary>
	/// Moves the attacker from atkPos to _endPos along a bowed path instead of a straight line.
	/// </summary>
	private IEnumerator MachinegunKickAToBMotion( MachinegunKickInfo _spInfo, float _duration, Vector3 _endPos )
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		Vector3 tmpStartPos = _spInfo.atkPos;
		Vector3 tmpEndPos = _endPos;
		Vector3 startToEnd = tmpEndPos - tmpStartPos;

		// The fade lasts 80% of _duration; for example, 0.5 becomes 0.4 s.
		yield return StartCoroutine( Fade.FloatFade( (_t) =>
													 {
														 // 3次元をとっぱらい、2Dの範囲でベクトルを扱う
														 Vector3 basePos = Fade.Lerp( tmpStartPos, _endPos, _t, Easing.Linear );
														 // The side offset is the travel direction turned by
														 // KMO_TURN_ROT and scaled by sin(t·π)·30. It is 0 at
														 // both ends and 30 units at t = 0.5.
														 Vector3 morphing = Vector3Extensions.GetZRotated( startToEnd, KMO_TURN_ROT ).normalized * Mathf.Sin( _t * Mathf.PI ) * 30.0F;
														 // The position is set directly with the extra true
														 // argument on every step of the fade.
														 _spInfo.atkStatus.setNowPos( basePos+morphing, true );
													 },
													 _duration * 0.8f ) );
	}

	private void MachinegunKickPresentContact( MachinegunKickInfo _spInfo, int _moveIndex )
	{
		// Every _moveIndex that is not listed below leaves this list empty, so nothing happens.
		List<int> delList = new List<int>();
		switch( _moveIndex )
		{
		case 7:
			delList.Add( 7 );
			break;
		case 4:// right
			delList.AddRange( new List<int>(){ 3, 2, 4 } );
			break;
		case 5:// top
			delList.AddRange( new List<int>(){ 1, 5 } );
			break;
		case 6:// left
			delList.AddRange( new List<int>(){ 10, 6 } );
			break;
		case 8:// bottom
			delList.AddRange( new List<int>(){ 9, 8 } );
			break;
		}
		// Keys that are missing or already collected are skipped, so a repeat call for the same
		// index changes nothing.
		foreach( int presentKey in delList )
		{
			if( !_spInfo.presentObjList.ContainsKey( presentKey ) )
				continue;
			MachinegunKickInfo.PresentInfo info = _spInfo.presentObjList[ presentKey ];
			if( info.isCollected )
				continue;
			info.isCollected = true;
			info.spEffect.SetActive( false );
		}
	}

	private IEnumerator MachinegunKickExit( MachinegunKickInfo _spInfo )
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		// The zoom-out starts first, so it runs while the cleanup below happens, and it is awaited
		// only at the end.
		Coroutine camera = StartCoroutine( RingCamera.Instance.zoomOutCoroutine() );
		foreach( KeyValuePair<int, MachinegunKickInfo.PresentInfo> sp in _spInfo.presentObjList )
		{
			// Every present that still has an effect is destroyed, collected or not.
			if( sp.Value.spEffect != null )
				sp.Value.spEffect.Destroy();
		}
		_DispSpChrEffectJump( true, _spInfo.atkId, _spInfo.rcvId );
		MachinegunKickAllEffectsOnOff( true, _spInfo.atkId );
		_spInfo.atkBall.SetOffsetRotZ( 0f );
		// The receiver's pose, rotation and effects are restored only if it is still alive.
		if( isChrAlive( _spInfo.rcvId ) )
		{
			SetCharaPat( _spInfo.rcvId, DISPPAT.WAIT );
			_spInfo.rcvBall.SetOffsetRotZ( 0f );
			MachinegunKickAllEffectsOnOff( true, _spInfo.rcvId );
		}
		// Yielding the Coroutine handle waits until the zoom-out has finished.
		yield return camera;
	}
	//================================--------------------------------------------------
	// ============//--------------------------------------------------
	// SP処理「サンズ・オブ・ザ川流し」メイン
	//--------------------------------------------------
	public void PhaseSPSanzuRiverSink()
	{
		// The SP is started in 1-vs-1 mode before the coroutine that plays it.
		StartSP( SP_STARTMODE.MODE1VS1, false );
		StartCoroutine( _PhaseSPSanzuRiverSink() );
	}

	private IEnumerator _PhaseSPSanzuRiverSink()
	{
		var execInfo = new SanzuRiverSinkInfo();
		execInfo.Initialize( G_SklUseID, G_SklHitID );
		execInfo.isWeakHit = ChkHitWeak( G_SklHitID, G_SklUseID );
		execInfo.skillDamage = GetSkillDamageWeakCheck( G_SklHitID, execInfo.isWeakHit );
		// The attacker jumps beside the receiver. Example: with directionModifier 1, atkSize 40
		// and rcvSize 50, it lands 90 units to the receiver's left.
		execInfo.atkBall.SetCommonJumpTo( execInfo.rcvStatus.nowpos2 + Vector2.left * execInfo.directionModifier * ( execInfo.atkSize + execInfo.rcvSize ), 200.0F, 2.5F );
		yield return execInfo.atkBall.WaitForConfReady();
		// Each stage is awaited in turn, with short fixed waits between stages and a cut-in placed
		// between the catch and the grapple.
		yield return _SanzuRiverSink_Preparation( execInfo );
		yield return _SanzuRiverSink_NielsAttack( execInfo );
		yield return this.WaitForFixedSeconds( 0.4f );
		yield return _SanzuRiverSink_Throw( execInfo );
		yield return _SanzuRiverSink_Catch( execInfo );
		yield return this.WaitForFixedSeconds( 0.2f );
		yield return StartToEndCutinCo( null, null, null );
		yield return this.WaitForFixedSeconds( 0.2f );
		yield return _SanzuRiverSink_Grapple( execInfo );
		yield return this.WaitForFixedSeconds( 0.2f );
		yield return _SanzuRiverSink_Resolve( execInfo );
		// The total shown to spMobAnaStart is the return value of this final ACTUAL_ call, not a
		// sum of the per-hit damages.
		execInfo.totalDamage = ( int )ACTUAL_SP_UpdateDamageWithAddStatus( execInfo.rcvId, execInfo.atkId, 0, 0, HIT_COUNT_TYPE.LAST );
		SetHitDmagePos( execInfo.rcvId, execInfo.atkId, 0 );
		yield return spMobAnaStart( execInfo.totalDamage );
		_SanzuRiverSink_Cleanup( execInfo );
		// The turn ends only after cleanup has run.
		SetPhaseSts( PHASE_STS.TURNEND ); //最後に
	}

	/// <summary>
	/// SP準備処理
	/// </summary>
	private IEnumerator _SanzuRiverSink_Preparation( SanzuRiverSinkInfo execInfo )
	{
		// SortFlag is cleared and the frame is allowed to end before the fixed priorities are set:
		// 600 for the attacker and 500 for the receiver.
		SortFlag = false;
		yield return new WaitForEndOfFrame();
		execInfo.atkBall.SetPriority( 600 );
		execInfo.rcvBall.SetPriority( 500 );
		execInfo.atkStatus.ToggleAllEffects( showEffect: false );
		execInfo.rcvStatus.ToggleAllEffects( showEffect: false );
	}

	/// <summary>
	/// ニールズ表示処理
	/// </summary>
	/// <param name="isShowNiels"> true=表示, false=非表示</param>
	private IEnumerator _SanzuRiverSink_ShowNiels( SanzuRiverSinkInfo execInfo, bool isShowNiels )
	{
		// 表示の際
		if( isShowNiels )
		{
			// パンチの画像＆回転スクリーントーン表示
			execInfo.atkBall.SetCharaDispON();
			// The show path grows the effect from scale 0 to 1 while turning it from 90 to 0
			// degrees over 0.4 s. The attacker is displayed only during that growth.
			execInfo.Niels.localScale = Vector3.zero;
			execInfo.Niels.SetActive( true );
			yield return Fade.FloatFade( (t) =>
										 {
											 float tmpScale = NikuEase.Lerp( 0f, 1f, t, NikuEase.EASING.QuadIn );
											 execInfo.Niels.localScale = Vector3.one * tmpScale;
											 float tmpRot = NikuEase.Lerp( 90f, 0f, t, NikuEase.EASING.Linear );
											 execInfo.Niels.localRotation = Quaternion.Euler( Vector3.forward * tmpRot );
										 }
									   , 0.4f );
			execInfo.atkBall.SetCharaDispOFF();

		}
		// 隠す場合
		else
		{
			// パンチの画像＆回転スクリーントーン非表示
			execInfo.atkBall.SetCharaDispON();
			// The hide path shrinks from scale 1 to 0 and turns to 90 degrees. It turns the
			// attacker's display back on and leaves it on.
			execInfo.Niels.localScale = Vector3.one;
			execInfo.Niels.SetActive( true );
			yield return Fade.FloatFade( (t) =>
										 {
											 float tmpScale = NikuEase.Lerp( 1f, 0f, t, NikuEase.EASING.QuadIn );
											 execInfo.Niels.localScale = Vector3.one * tmpScale;
											 float tmpRot = NikuEase.Lerp( 0f, 90f, t, NikuEase.EASING.Linear );
											 execInfo.Niels.localRotation = Quaternion.Euler( Vector3.forward * tmpRot );
										 }
									   , 0.4f );
		}
		// The sound plays when either path ends, after the 0.4 s fade.
		SoundManagerUI.Instance.PlaySE( SeId.SE_123, 1f );
	}

	/// <summary>
	/// ニールズ拘束処理
	/// </summary>
	private IEnumerator _SanzuRiverSink_NielsAttack( SanzuRiverSinkInfo execInfo )
	{
		// ズーム
		RingCamera.ZoomINCHR( execInfo.atkId, execInfo.atkId );
		yield return this.WaitForFixedSeconds( 0.25f );

		// ニールズ表示
		yield return _SanzuRiverSink_ShowNiels( execInfo, isShowNiels: true );
		yield return this.WaitForFixedSeconds( 0.2f );
		// The effect's localPosition is set to the attacker's current position at the start of
		// every loop.
		execInfo.PunchCombo.SetActive( true );
		// 絡みつく処理
		var relativePos = -Vector2.right * execInfo.directionModifier * ( execInfo.atkSize + execInfo.rcvSize );
		// Four half-turns of 180 degrees make two full laps around the receiver, and each lap has
		// its own punch combo.
		for( int loop = 0; loop < 4; loop++ )
		{
			// 事前準備
			execInfo.PunchCombo.localPosition = execInfo.atkStatus.nowpos;
			// The callback runs once per punch: it plays the effect and sound, knocks the receiver
			// back and records one hit of skillDamage.
			yield return execInfo.PunchCombo.script.PunchCombo( execInfo.PunchCount, hitEffect: v =>
																							{
																								_SetSkillHitEffect( execInfo.atkId, execInfo.rcvId, v, 0.25f, false, execInfo.isWeakHit, execInfo.atkStatus, 0.5f, 0.5f );
																								SoundManagerUI.Instance.PlaySE( SeId.SE_20, 1f );
																								execInfo.rcvStatus.SetCharaPat( DISPPAT.DMAGE );
																								execInfo.rcvBall.ChgChrIdleOFF();
																								execInfo.rcvBall.SetKnockBack();
																								int damage = ( int )BKUP_SP_UpdateDmage( execInfo.rcvId, execInfo.atkId, execInfo.skillDamage, 1, HIT_COUNT_TYPE.LAST );
																								SetHitDmagePos( execInfo.rcvId, execInfo.atkId, damage, true );
																							} );
			// The receiver's priority alternates between 500, below the attacker's 600, and 700,
			// above it, on each half-turn. The sign of directionModifier decides which comes
			// first, so the attacker seems to pass in front and behind.
			if( ( execInfo.directionModifier >= 0 ) == ( loop % 2 == 0 ) )
				execInfo.rcvBall.SetPriority( 500 );
			else
				execInfo.rcvBall.SetPriority( 700 );
			yield return this.WaitForFixedSeconds( 0.2f );
			//　絡みつく本処理
			yield return Fade.FloatFade( t =>
										 {
											 // Loop 0 turns from 0 to 180 degrees, and loop 3
											 // turns from 540 to 720.
											 float deg = NikuEase.Lerp( 180f * loop, 180f * ( loop + 1 ), t, NikuEase.EASING.QuadIn );
											 execInfo.atkStatus.setNowPos( execInfo.rcvStatus.nowpos2 + Vector2Extensions.GetRotated( relativePos, deg ) );
										 }
									   , 0.3f );
		}

		// 事後処理
		execInfo.rcvBall.SetPriority( 500 );
		yield return _SanzuRiverSink_ShowNiels( execInfo, isShowNiels: false );
	}

	/// <summary>
	/// 投げ開始
	/// </summary>
	private IEnumerator _SanzuRiverSink_Throw( SanzuRiverSinkInfo execInfo )
	{
		// The pivot sits atkSize below the attacker's centre. At 0 degrees, pivot plus the rotated
		// up vector times atkSize is zero offset, so the body swings around its base.
		var pivotPos = Vector2.down * execInfo.atkSize;
		yield return Fade.FloatFade( t =>
									 {
										 // 腕振り
										 float offsetRot = NikuEase.Lerp( 0f, -60, t, NikuEase.EASING.QuadOut ) * execInfo.directionModifier;
										 execInfo.atkBall.SetOffsetRotZ( offsetRot );
										 //--移動位置も含めたオフセットを一時直接入れ込み--
										 Vector2 setPos = pivotPos + Vector2Extensions.GetRotated( Vector2.up, offsetRot ) * execInfo.atkSize;
										 execInfo.atkBall.SetOffsetPos( setPos );
										 //-------------------------------------------
									 }
								   , 0.2f );

		// ライフゲージ非表示
		execInfo.rcvLife.HideDamageAnime();
		// 影を消す
		StartCoroutine( execInfo.rcvBall.ShadowScaleOut( KUMO_SPD_WAIT ) );

		//　flyで飛ばすと難しいので手動で頑張って計算して作ってみた
		yield return Fade.FloatFade( t =>
									 {
										 //--腕振り戻しと打つ構え--
										 float offsetRot = NikuEase.Lerp( -60, 0, t * 2, NikuEase.EASING.QuadOut ) * execInfo.directionModifier;
										 execInfo.atkBall.SetOffsetRotZ( offsetRot );
										 //--移動位置も含めたオフセットを一時直接入れ込み--
										 Vector2 setPos = pivotPos + Vector2Extensions.GetRotated( Vector2.up, offsetRot ) * execInfo.atkSize;
										 execInfo.atkBall.SetOffsetPos( setPos );

										 //------------------------------------
										 float height = NikuEase.Lerp( 0, 1000f, t, NikuEase.EASING.QuadOut ); //回転を見せる為の高さ
										 execInfo.rcvBall.SetOffsetPos( Vector2.up * height );

										 // 720 degrees is two full spins, in the direction given
										 // by directionModifier.
										 float rot = NikuEase.Lerp( 0, 720, t, NikuEase.EASING.Linear ) * execInfo.directionModifier;
										 execInfo.rcvBall.SetOffsetRotZ( rot );
									 }
								   , 0.6f );
	}

	/// <summary>
	/// 川流し開始
	/// </summary>
	private IEnumerator _SanzuRiverSink_Catch( SanzuRiverSinkInfo execInfo )
	{
		// 受け手の優先度を上げて、アリスの腕振りに巻き込まれる処理を実装
		execInfo.rcvBall.SetPriority( 700 );

		// ねえ知ってる？エフェクト
		execInfo.RibsEffect.SetActive( true );
		// The effect is given a much higher priority, 3800, than either character.
		execInfo.RibsEffect.script.SetPriority( 3800 );
		StartCoroutine( execInfo.RibsEffect.script.ClampAnimation( 0.2f, 0.5f, 0.2f ) );// 演出の時間は若干かかるのでここに同期
		yield return this.WaitForFixedSeconds( 0.2f );

		// Both positions are taken once, before the fade, so the receiver flies toward where the
		// attacker stands at this moment.
		Vector2 rcvStartPos = execInfo.rcvStatus.nowpos2;
		Vector2 rcvEndPos = execInfo.atkStatus.nowpos2;
		yield return Fade.FloatFade( t =>
									 {
										 // 出現位置とアリスの頭位置あたりにだんだん移動
										 Vector2 setRcvPos = NikuEase.Lerp( ( Vector3 )rcvStartPos, rcvEndPos, t, NikuEase.EASING.Linear );
										 execInfo.rcvStatus.setNowPos( setRcvPos );

										 // オフセットを行い回転させる。回した際に765度になる
										 float height = NikuEase.Lerp( 1000, 0, t, NikuEase.EASING.QuadIn ); //回転を見せる為の高さ
										 // When the height reaches 0, the receiver sits atkSize
										 // below the attacker's position, shifted by rcvSize along
										 // a 45-degree direction.
										 execInfo.rcvBall.SetOffsetPos( Vector2.up * height
																 + Vector2.down * execInfo.atkSize
																 + Vector2Extensions.GetRotated( Vector2.up, 45 * execInfo.directionModifier ) * execInfo.rcvSize );
										 // 765 is 720 plus 45, so after two full spins the
										 // receiver ends tilted the same 45 degrees as its offset.
										 float rot = NikuEase.Lerp( 0, 765, t, NikuEase.EASING.Linear ) * execInfo.directionModifier;
										 execInfo.rcvBall.SetOffsetRotZ( rot );
									 }
								   , 0.6f );
		//着弾エフェクト
		_SetSkillHitEffect( execInfo.atkId, execInfo.rcvId, execInfo.rcvStatus.nowpos2, 0.5f, false, execInfo.isWeakHit, G_Ring.ChrList[ execInfo.atkId ] );
		SoundManagerUI.Instance.PlaySE( SeId.SE_29, 1.0f );
		//ダメージ計算
		var damage = ( int )BKUP_SP_UpdateDmage( execInfo.rcvId, execInfo.atkId, execInfo.skillDamage, 1, HIT_COUNT_TYPE.LAST );
		SetHitDmagePos( execInfo.rcvId, execInfo.atkId, damage );
		execInfo.rcvStatus.SetCharaPat( DISPPAT.DMAGE );
		execInfo.rcvBall.ChgChrIdleOFF();
	}
}
