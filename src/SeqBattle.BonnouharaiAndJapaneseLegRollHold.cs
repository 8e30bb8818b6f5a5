/*
 * Plays two tag-team special moves as Unity coroutines that work on shared battle state: the
 * G_Ring character list, the G_ChrBall visuals, the G_ChrLife gauges and SortFlag. The first
 * coroutine puts two attackers and two defenders into left and right pairs, lifts all four away,
 * plays a cutin, and slams the defenders between the attackers at the centre. It then applies
 * damage to both targets and jumps the attackers back. The second, started by PhaseJLRHStart, runs
 * a hold on one target through _StartHold, _JumpOut, a cutin, _FallIn and _StartReturn, applying
 * one damage value. Both hide gauges and status effects first, clear SortFlag while they set draw
 * priorities themselves, and end by setting the phase to TURNEND.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Niku.Models.Data;
using Beltelio;
using NORVIRIX;

public partial class SeqBattle : UIBase
{
	/// <summary>
	/// Four-character special: the phase character and the tag partner (G_TagRunID) each hit one of
	/// the two targets (G_SklHitID, G_SklHitIDSub).
	/// </summary>
	private IEnumerator _PhaseSP_Bonnou()
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		// These are filled later with each defender's sizeH and set where each pair stops at the
		// centre.
		float sizeOfsLT	= 0;
		float sizeOfsRT	= 0;

		int atkid_LT	= 0;
		int atkid_RT	= 0;
		int defid_LT	= 0;
		int defid_RT	= 0;
		// Adds up both targets' damage so spMobAnaStart gets one total.
		int dmage_sum	= 0;
		int skldmg		= 0;
		int alldmg		= 0;
		bool weakchk	= false;

		// Pairs sides by the targets' x positions. For example, if G_SklHitID is at x=-100 and
		// G_SklHitIDSub is at x=200, the main target is on the left, so the phase character takes
		// the left and the tag partner the right.
		if( G_Ring.ChrList[G_SklHitID].nowpos2.x <= G_Ring.ChrList[G_SklHitIDSub].nowpos2.x )
		{
			atkid_LT = G_Ring.G_PhaseID;
			atkid_RT = G_TagRunID;
			defid_LT = G_SklHitID;
			defid_RT = G_SklHitIDSub;
		}
		else
		{
			atkid_LT = G_TagRunID;
			atkid_RT = G_Ring.G_PhaseID;
			defid_LT = G_SklHitIDSub;
			defid_RT = G_SklHitID;
		}

		// With sorting off, these fixed priorities (852 > 848 > 844 > 840) put attackers above
		// defenders and left above right. SortFlag goes back to true only after the return jump.
		SortFlag = false;
		G_ChrBall[atkid_LT].SetPriority( 852 );
		G_ChrBall[atkid_RT].SetPriority( 848 );
		G_ChrBall[defid_LT].SetPriority( 844 );
		G_ChrBall[defid_RT].SetPriority( 840 );

		// Captured before any movement, because the final SetCommonJump sends the attackers back
		// to these points.
		Vector2		_startposA	= G_Ring.ChrList[atkid_LT].nowpos2;
		Vector2		_startposB	= G_Ring.ChrList[atkid_RT].nowpos2;
		//HPゲージ一時削除
		if( ChkMyClientEnemy( G_Ring.G_PhaseID ) )
		{
			G_ChrLife[atkid_LT].SetGuageDispOFF();
			G_ChrLife[atkid_RT].SetGuageDispOFF();
		}
		else if( ChkMyClientEnemy( defid_LT ) )
		{
			// Only defid_LT is tested, and defid_RT's gauge is hidden on that same result.
			G_ChrLife[defid_LT].SetGuageDispOFF();
			G_ChrLife[defid_RT].SetGuageDispOFF();
		}
		G_ChrBall[atkid_LT].ChgChrIdleOFF();
		G_ChrBall[atkid_RT].ChgChrIdleOFF();
		G_ChrBall[defid_LT].ChgChrIdleOFF();
		G_ChrBall[defid_RT].ChgChrIdleOFF();

		SetCharaPat( atkid_LT, NIKU_ENUMS.DISPPAT.WAIT );
		SetCharaPat( atkid_RT, NIKU_ENUMS.DISPPAT.WAIT );

		G_ChrBall[atkid_LT].SetOffsetRotZ( 0.0f );
		G_ChrBall[atkid_RT].SetOffsetRotZ( 0.0f );

		// Each attacker jumps toward the defender on its own side. The loop below waits until both
		// attackers report CONF_READY.
		G_ChrBall[atkid_LT].SetReturnJump( defid_LT, 0, 24f );
		G_ChrBall[atkid_RT].SetReturnJump( defid_RT, 0, 24f );

		G_ChrBall[atkid_LT].SetStatusEffectBaseDisp ( false );
		G_ChrBall[atkid_RT].SetStatusEffectBaseDisp ( false );
		G_ChrBall[defid_LT].SetStatusEffectBaseDisp ( false );
		G_ChrBall[defid_RT].SetStatusEffectBaseDisp ( false );
		
		G_ChrBall[atkid_LT].SetBatStatusEffectBaseDisp ( false, true );
		G_ChrBall[atkid_RT].SetBatStatusEffectBaseDisp ( false, true );
		G_ChrBall[defid_LT].SetBatStatusEffectBaseDisp ( false, true );
		G_ChrBall[defid_RT].SetBatStatusEffectBaseDisp ( false, true );
		
		G_ChrBall[atkid_LT].SetStatusIconEffectBaseDisp ( false );
		G_ChrBall[atkid_RT].SetStatusIconEffectBaseDisp ( false );
		G_ChrBall[defid_LT].SetStatusIconEffectBaseDisp ( false );
		G_ChrBall[defid_RT].SetStatusIconEffectBaseDisp ( false );

		//画面中央に走って行く
		while ( G_ChrBall[atkid_LT].GetConf() != ChrBall.CONF_STS.CONF_READY
			||	G_ChrBall[atkid_RT].GetConf() != ChrBall.CONF_STS.CONF_READY  ) {
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}
		
		//移動停止
		for( int ii=0;ii<20;ii++ )
		{
			// Zeroes the move speed of slots 0 to 19, which assumes ChrList holds at least 20
			// entries.
			G_Ring.ChrList[ii].setMoveSpd( 0.0 );
		}

		yield return this.WaitForFixedSeconds( 0.1f );

		Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE( SeId.SE_58, 1.0f );

		//ボール分離！
		Vector2 _stpos1 = new Vector2( 0.0f, 0.0f );
		// All four balls get the same offset move from (0,0) to (0,1000) with 4.0f, and their
		// shadows shrink over 0.15 s.
		Vector2 _edpos1 = new Vector2( 0.0f, 1000.0f );
		G_ChrBall[atkid_LT].SetOffsetMove( _stpos1, _edpos1, 4.0f );
		StartCoroutine( G_ChrBall[atkid_LT].ShadowScaleOut( 0.15f, 0, 0, 0, NORVIRIX.Easing.Linear ) );

		Vector2 _stpos3 = new Vector2( 0.0f, 0.0f );
		Vector2 _edpos3 = new Vector2( 0.0f, 1000.0f );
		G_ChrBall[defid_LT].SetOffsetMove( _stpos3, _edpos3, 4.0f );
		StartCoroutine( G_ChrBall[defid_LT].ShadowScaleOut( 0.15f, 0, 0, 0, NORVIRIX.Easing.Linear ) );

		Vector2 _stpos2 = new Vector2( 0.0f, 0.0f );
		Vector2 _edpos2 = new Vector2( 0.0f, 1000.0f );
		G_ChrBall[atkid_RT].SetOffsetMove( _stpos2, _edpos2, 4.0f );
		StartCoroutine( G_ChrBall[atkid_RT].ShadowScaleOut( 0.15f, 0, 0, 0, NORVIRIX.Easing.Linear ) );

		Vector2 _stpos4 = new Vector2( 0.0f, 0.0f );
		Vector2 _edpos4 = new Vector2( 0.0f, 1000.0f );
		G_ChrBall[defid_RT].SetOffsetMove( _stpos4, _edpos4, 4.0f );
		StartCoroutine( G_ChrBall[defid_RT].ShadowScaleOut( 0.15f, 0, 0, 0, NORVIRIX.Easing.Linear ) );
		// Only the two attackers are polled here; the defenders' moves are not waited on.
		while ( G_ChrBall[atkid_LT].GetConf() != ChrBall.CONF_STS.CONF_READY
			||	G_ChrBall[atkid_RT].GetConf() != ChrBall.CONF_STS.CONF_READY  ) {
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}

		// _StartCutin is polled until it accepts, and only then is _WaitCutinEnd polled until the
		// cutin has finished.
		while ( ! _StartCutin( 0 ) ) {
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}
		while ( ! _WaitCutinEnd() ) {
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}

		SetCharaPat( defid_LT, NIKU_ENUMS.DISPPAT.DMAGE );
		SetCharaPat( defid_RT, NIKU_ENUMS.DISPPAT.DMAGE );

		// Example: with a sizeH of 60, defid_LT ends at x=-60 and atkid_LT at x=-84, because
		// attackers stop 24 further out. The right side is mirrored.
		sizeOfsLT = G_Ring.ChrList[defid_LT].sizeH;
		sizeOfsRT = G_Ring.ChrList[defid_RT].sizeH;

		// The defenders are turned in opposite directions, -90 on the left and +90 on the right.
		G_ChrBall[defid_LT].SetOffsetRotZ( -90.0f );
		G_ChrBall[defid_RT].SetOffsetRotZ( 90.0f );

		// Snaps all four to fixed start points and keeps each z. Attackers go to ±524 at y=109 and
		// defenders to ±500 at y=85, ready for the converging fade.
		G_Ring.ChrList[atkid_LT].setNowPos( new Vector3( -524, 109, G_Ring.ChrList[atkid_LT].nowpos.z ), false );
		G_Ring.ChrList[atkid_RT].setNowPos( new Vector3( 524, 109, G_Ring.ChrList[atkid_RT].nowpos.z ), false );
		G_Ring.ChrList[defid_LT].setNowPos( new Vector3( -500, 85, G_Ring.ChrList[defid_LT].nowpos.z ), false );
		G_Ring.ChrList[defid_RT].setNowPos( new Vector3( 500, 85, G_Ring.ChrList[defid_RT].nowpos.z ), false );	

		// Waits one fixed update after the snap before the shadows expand.
		yield return YieldInstructionCache.WaitForFixedUpdate;

		//影を展開
		StartCoroutine( G_ChrBall[atkid_LT].ShadowScaleIn( 0.1f, 0, 0, 0, NORVIRIX.Easing.Linear ) );
		StartCoroutine( G_ChrBall[atkid_RT].ShadowScaleIn( 0.1f, 0, 0, 0, NORVIRIX.Easing.Linear ) );
		StartCoroutine( G_ChrBall[defid_LT].ShadowScaleIn( 0.1f, 0, 0, 0, NORVIRIX.Easing.Linear ) );
		StartCoroutine( G_ChrBall[defid_RT].ShadowScaleIn( 0.1f, 0, 0, 0, NORVIRIX.Easing.Linear ) );

		//ボールが内側に移動
		yield return StartCoroutine( NORVIRIX.Fade.FloatFade( delegate ( float _t ) {
			// Over 0.3 s, each x moves linearly toward the centre. Each vertical offset falls from
			// 200 to 0 with QuadOut, so the balls drop as they close in.
			G_Ring.ChrList[atkid_LT].setNowPos( new Vector3( NORVIRIX.Fade.Lerp( -524, -( sizeOfsLT + 24 ), _t, NORVIRIX.Easing.Linear ), 109, G_Ring.ChrList[atkid_LT].nowpos.z ), false );
			G_ChrBall[atkid_LT].SetOffsetPos( new Vector2( 0, NORVIRIX.Fade.Lerp( 200, 0, _t, NORVIRIX.Easing.QuadOut ) ) );
			G_Ring.ChrList[atkid_RT].setNowPos( new Vector3( NORVIRIX.Fade.Lerp( 524, sizeOfsRT + 24, _t, NORVIRIX.Easing.Linear ), 109, G_Ring.ChrList[atkid_RT].nowpos.z ), false );
			G_ChrBall[atkid_RT].SetOffsetPos( new Vector2( 0, NORVIRIX.Fade.Lerp( 200, 0, _t, NORVIRIX.Easing.QuadOut ) ) );
			G_Ring.ChrList[defid_LT].setNowPos( new Vector3( NORVIRIX.Fade.Lerp( -500, -(sizeOfsLT ), _t, NORVIRIX.Easing.Linear ), 85, G_Ring.ChrList[defid_LT].nowpos.z ), false );
			G_ChrBall[defid_LT].SetOffsetPos( new Vector2( 0, NORVIRIX.Fade.Lerp( 200, 0, _t, NORVIRIX.Easing.QuadOut ) ) );
			G_Ring.ChrList[defid_RT].setNowPos( new Vector3( NORVIRIX.Fade.Lerp( 500, sizeOfsRT, _t, NORVIRIX.Easing.Linear ), 85, G_Ring.ChrList[defid_RT].nowpos.z ), false );
			G_ChrBall[defid_RT].SetOffsetPos( new Vector2( 0, NORVIRIX.Fade.Lerp( 200, 0, _t, NORVIRIX.Easing.QuadOut ) ) );
		}, 0.3f ) );

		G_BoundEffect.SetBoundEx( 80f, 0.5f, true, 15 ); 

		//スキルヒットストップ
        HitStop.Instance.SetHitStop(G_Ring.G_PhaseID, NIKU_ENUMS.HITTYPE.SKILL, true, 0.0f);
		Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE( SeId.SE_28, 1.0f );

		//スキルオノマトペ表示
		if( G_SkillType2 == TagSpecialData.Type.BonnouharaituriganeMain )
		{
			// The onomatopoeia is anchored on the phase character for the Main variant and on the
			// tag partner otherwise.
			_StartSkillOnomatopoeia( G_Ring.G_PhaseID, 30, 50f );
		}
		else
		{
			_StartSkillOnomatopoeia( G_TagRunID, 30, 50f );
		}
		
		// Weakness and skill damage are worked out per target. The hit effect is drawn only once,
		// for G_SklHitID, at the centre point (0,85).
		weakchk = ChkHitWeak( G_SklHitID, G_Ring.G_PhaseID, -1, true );
		skldmg	= GetSkillDamageWeakCheck( G_SklHitID, weakchk );
		_SetSkillHitEffect( G_Ring.G_PhaseID, G_SklHitID, new Vector3( 0.0f, 85, 0 ), 0.25f, false, weakchk, G_Ring.ChrList[G_Ring.G_PhaseID] );

		yield return this.WaitForFixedSeconds( 0.3f );

		//吹き飛ばし実行・ACTUAL_ATTACKなどの処理と同様のものをここで処理する
		alldmg = (int)ACTUAL_SP_UpdateDmage( G_SklHitID, G_Ring.G_PhaseID, skldmg, -1, NIKU_ENUMS.HIT_COUNT_TYPE.LAST );
		// The result is cast to int and shown as that target's damage number. For example, hits of
		// 120 and 80 give dmage_sum = 200.
		SetHitDmagePos( G_SklHitID, G_Ring.G_PhaseID, alldmg, false, false, true );
		dmage_sum += alldmg;

		weakchk = ChkHitWeak( G_SklHitIDSub, G_Ring.G_PhaseID, -1, true );
		skldmg	= GetSkillDamageWeakCheck( G_SklHitIDSub, weakchk );

		alldmg = (int)ACTUAL_SP_UpdateDmage( G_SklHitIDSub, G_Ring.G_PhaseID, skldmg, -1, NIKU_ENUMS.HIT_COUNT_TYPE.LAST );
		SetHitDmagePos( G_SklHitIDSub, G_Ring.G_PhaseID, alldmg, false, false, true );
		dmage_sum += alldmg;

		//移動停止
		for( int ii=0;ii<20;ii++ )
		{
			// Speeds are zeroed a second time, after both damage updates and before spMobAnaStart
			// runs.
			G_Ring.ChrList[ii].setMoveSpd( 0.0 );
		}

		yield return StartCoroutine( spMobAnaStart( dmage_sum ) );
		
		//HPゲージ元に戻す
		if( ChkMyClientEnemy( G_Ring.G_PhaseID ) ) 
		{
			// Gauges come back only for characters whose G_DeadEffectFlg is clear.
			if( !G_ChrBall[atkid_LT].G_DeadEffectFlg )
			{
				G_ChrLife[atkid_LT].SetGuageDispON();
			}
			if( !G_ChrBall[atkid_RT].G_DeadEffectFlg )
			{
				G_ChrLife[atkid_RT].SetGuageDispON();
			}
		}
		else if( ChkMyClientEnemy( defid_LT ) ) 
		{
			if( !G_ChrBall[defid_LT].G_DeadEffectFlg )
			{
				G_ChrLife[defid_LT].SetGuageDispON();
			}
			if( !G_ChrBall[defid_RT].G_DeadEffectFlg )
			{
				G_ChrLife[defid_RT].SetGuageDispON();
			}
		}

		//復帰
		if( ! G_ChrBall[defid_LT].G_DeadEffectFlg ) {
			// Only a defender without G_DeadEffectFlg is restored: its rotation is reset and it
			// gets the WAIT pose, idle motion, shadow and status displays.
			G_ChrBall[defid_LT].SetOffsetRotZ( 0.0f );
			SetCharaPat( defid_LT, NIKU_ENUMS.DISPPAT.WAIT );
			G_ChrBall[defid_LT].ChgChrIdleON();
			G_ChrBall[defid_LT].SetShadowON();

			G_ChrBall[defid_LT].SetStatusEffectBaseDisp ( true );
			G_ChrBall[defid_LT].SetBatStatusEffectBaseDisp  ( true, true );
			G_ChrBall[defid_LT].SetStatusIconEffectBaseDisp ( true );
		}

		if( ! G_ChrBall[defid_RT].G_DeadEffectFlg ) {
			G_ChrBall[defid_RT].SetOffsetRotZ( 0.0f );
			SetCharaPat( defid_RT, NIKU_ENUMS.DISPPAT.WAIT );
			G_ChrBall[defid_RT].ChgChrIdleON();
			G_ChrBall[defid_RT].SetShadowON();

			G_ChrBall[defid_RT].SetStatusEffectBaseDisp ( true );
			G_ChrBall[defid_RT].SetBatStatusEffectBaseDisp  ( true, true );
			G_ChrBall[defid_RT].SetStatusIconEffectBaseDisp ( true );
		}

		// The attackers' displays and idle motion are restored without a death check.
		G_ChrBall[atkid_RT].SetStatusEffectBaseDisp ( true );
		G_ChrBall[atkid_LT].SetStatusEffectBaseDisp ( true );
		
		G_ChrBall[atkid_RT].SetBatStatusEffectBaseDisp  ( true, true );
		G_ChrBall[atkid_LT].SetBatStatusEffectBaseDisp  ( true, true );

		G_ChrBall[atkid_RT].SetStatusIconEffectBaseDisp ( true );
		G_ChrBall[atkid_LT].SetStatusIconEffectBaseDisp ( true );

		G_ChrBall[atkid_RT].ChgChrIdleON();
		G_ChrBall[atkid_LT].ChgChrIdleON();

		//ジャンプして戻る
		G_ChrBall[atkid_LT].SetCommonJump( G_Ring.ChrList[atkid_LT].nowpos, _startposA, 160.0f, 4.0f );
		G_ChrBall[atkid_RT].SetCommonJump( G_Ring.ChrList[atkid_RT].nowpos, _startposB, 160.0f, 4.0f );

		while ( G_ChrBall[atkid_LT].GetConf() != ChrBall.CONF_STS.CONF_READY
			||	G_ChrBall[atkid_RT].GetConf() != ChrBall.CONF_STS.CONF_READY  ) {
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}

		// Sorting is turned back on only after both attackers report CONF_READY.
		SortFlag = true;

		//終了
		SetPhaseSts( SeqBattle.PHASE_STS.TURNEND );
	}

	//// -------------------- スペシャル！(4)日本のお家芸・四の字固め -----
	public void PhaseJLRHStart()
	{
		// Starts the coroutine and returns at once; the sequence then runs across fixed updates.
		StartCoroutine( _PhaseJLRHStart() );
	}

	private IEnumerator _PhaseJLRHStart()
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		GameObject tmpgo = null;

		// Weakness and damage are computed once, before any motion. weakchk is reused for both hit
		// effects.
		bool weakchk	= ChkHitWeak( G_SklHitID, G_Ring.G_PhaseID, -1, true );
		int jlrh_ski_dmg	= GetSkillDamageWeakCheck( G_SklHitID, weakchk );

		Vector2 startpos;

		// The return point is the tag partner's position in the Main variant and the skill user's
		// otherwise. It is handed to _StartReturn at the end.
		if( G_SkillType2 == TagSpecialData.Type.JapaneselegrollholdMain )
		{
			startpos = G_Ring.ChrList[G_TagRunID].nowpos2;
		}
		else
		{
			startpos = G_Ring.ChrList[G_SklUseID].nowpos2;
		}

		//HPゲージ一時削除
		if( ChkMyClientEnemy( G_SklHitID ) )
		{
			// If the target passes ChkMyClientEnemy, only its gauge is hidden; otherwise the
			// user's and tag partner's gauges are hidden.
			G_ChrLife[G_SklHitID].SetGuageDispOFF();
		}
		else if( ChkMyClientEnemy( G_SklUseID ) )
		{
			G_ChrLife[G_SklUseID].SetGuageDispOFF();
			G_ChrLife[G_TagRunID].SetGuageDispOFF();
		}
		
		StartSP( NIKU_ENUMS.SP_STARTMODE.MODE2VS1, false );

		G_ChrBall[G_SklUseID].SetStatusEffectBaseDisp ( false );
		G_ChrBall[G_TagRunID].SetStatusEffectBaseDisp ( false );
		G_ChrBall[G_SklHitID].SetStatusEffectBaseDisp ( false );
		
		G_ChrBall[G_SklUseID].SetBatStatusEffectBaseDisp  ( false, true );
		G_ChrBall[G_TagRunID].SetBatStatusEffectBaseDisp  ( false, true );
		G_ChrBall[G_SklHitID].SetBatStatusEffectBaseDisp  ( false, true );
		
		G_ChrBall[G_SklUseID].SetStatusIconEffectBaseDisp ( false );
		G_ChrBall[G_TagRunID].SetStatusIconEffectBaseDisp ( false );
		G_ChrBall[G_SklHitID].SetStatusIconEffectBaseDisp ( false );

		G_ChrBall[G_SklUseID].ChgChrIdleOFF();
		G_ChrBall[G_TagRunID].ChgChrIdleOFF();
		G_ChrBall[G_SklHitID].ChgChrIdleOFF();

		yield return this.WaitForFixedSeconds( 0.3f );

		SortFlag = false;
		// From here on, priorities are refreshed by explicit SetChrPriority calls rather than by
		// sorting.
		SetChrPriority();
		
		// Each sub-step is yielded, so the hold, jump-out, cutin and fall-in run strictly one
		// after another.
		yield return StartCoroutine( _StartHold( weakchk ) );

		yield return StartCoroutine( _JumpOut() );

		// The camera zoom and the wait both last 0.25 s, so the cutin starts once the zoom is
		// done.
		RingCamera.ZoomINCHR( G_SklHitID, G_SklUseID, 0.25f );
		yield return this.WaitForFixedSeconds( 0.25f );

		while ( ! _StartCutin( 0 ) ) {
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}
		while ( ! _WaitCutinEnd() ) {
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}

		yield return StartCoroutine( _FallIn() );

		//HPゲージ元に戻す
		if( ChkMyClientEnemy( G_SklUseID ) ) 
		{
			G_ChrLife[G_SklUseID].SetGuageDispON();
			G_ChrLife[G_TagRunID].SetGuageDispON();
		}
		else if( ChkMyClientEnemy( G_SklHitID ) )
		{
			G_ChrLife[G_SklHitID].SetGuageDispON();
		}

		G_BoundEffect.SetBoundEx( 40f, 0.5f, false, 15 ); 
		// The particle object is rotated by the user's getSklDir() minus 90 degrees. It is kept in
		// tmpgo so it can be destroyed after the return.
		tmpgo	= ParticleEffect.Instance.SetEffect( G_Ring.ChrList[G_SklUseID].nowpos.x, G_Ring.ChrList[G_SklUseID].nowpos.y, G_ChrBall[G_SklUseID].BallWidget, ParticleEffect.EFCNO.CNT );
		tmpgo.transform.localRotation	= Quaternion.Euler( 0.0f, 0.0f, (float)( G_Ring.ChrList[G_SklUseID].getSklDir() - 90.0f ) );

		Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE( SeId.SE_28, 1.0f );

		_StartSkillOnomatopoeia( G_SklHitID, 30, 50f );

		SetCharaPat( G_SklHitID, NIKU_ENUMS.DISPPAT.DMAGE );

		// The whole skill damage is applied to the main target in one LAST-type hit update.
		int jlrh_alldmg = (int)ACTUAL_SP_UpdateDmage( G_SklHitID, G_Ring.G_PhaseID, jlrh_ski_dmg, -1, NIKU_ENUMS.HIT_COUNT_TYPE.LAST );

		_SetSkillHitEffect( G_Ring.G_PhaseID, G_SklHitID, G_Ring.ChrList[G_SklHitID].nowpos, 0.25f, false, weakchk, G_Ring.ChrList[G_Ring.G_PhaseID] );

		int _bkupDamage = G_Ring.ChrList[G_SklHitID].getSklDmage();
		// The number shown is the total minus getSklDmage(). For example, a total of 300 with
		// getSklDmage() of 100 shows 200.
		SetHitDmagePos( G_SklHitID, G_Ring.G_PhaseID, jlrh_alldmg - _bkupDamage, false, false, true );

		yield return this.WaitForFixedSeconds( 0.2f );
		
		SortFlag = true;

		//大ダメージ判定
		{
			// Clears this status flag value on the target once the hit has landed.
			G_Ring.ChrList[G_SklHitID].clrStatusFlag( 134217728ul );
		}

		//移動停止
		for( int ii=0;ii<20;ii++ )
		{
			G_Ring.ChrList[ii].setMoveSpd( 0.0 );
		}

		// spMobAnaStart gets the full total, not the displayed difference.
		yield return StartCoroutine( spMobAnaStart( jlrh_alldmg ) );
		
		yield return StartCoroutine( _StartReturn( startpos ) );

		// tmpgo is destroyed only after the return has finished, so the effect stays visible
		// through it.
		if( tmpgo != null )
		{
			Destroy( tmpgo );
			tmpgo = null;
		}

		yield return this.WaitForFixedSeconds( 0.2f );

		//終了
		SetPhaseSts( SeqBattle.PHASE_STS.TURNEND );
	}

	/// <summary>
	/// Pulls the target onto the holder and rolls both into the hold pose.
	/// </summary>
	private IEnumerator _StartHold( bool tmpweak )
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		ChrBall _MyBall;
		ChrStatus _MySts;
		// The holder is the skill user in the Main variant and the tag partner otherwise; _JumpOut
		// picks the opposite character.
		if( G_SkillType2 == TagSpecialData.Type.JapaneselegrollholdMain )
		{
			_MyBall = G_ChrBall[G_SklUseID];
			_MySts	= G_Ring.ChrList[G_SklUseID];
		}
		else
		{
			_MyBall = G_ChrBall[G_TagRunID];
			_MySts	= G_Ring.ChrList[G_TagRunID];
		}

		// In the Sub variant the holder first jumps to the target and waits until it is ready. In
		// the Main variant the holder starts where it stands.
		if( G_SkillType2 == TagSpecialData.Type.JapaneselegrollholdSub )
		{
			_MyBall.SetReturnJump( G_SklHitID, 0, 24f );
			while ( _MyBall.GetConf() != ChrBall.CONF_STS.CONF_READY )
			{
				yield return YieldInstructionCache.WaitForFixedUpdate;
			}
		}

		_MyBall.ChgChrIdleOFF();	
		G_ChrBall[G_SklHitID].ChgChrIdleOFF();	

		SetChrPriority();

		yield return this.WaitForFixedSeconds( 0.2f );

		// The hit effect always comes from G_SklUseID, whichever character is holding.
		_SetSkillHitEffect( G_SklUseID, G_SklHitID, G_Ring.ChrList[G_SklHitID].nowpos, 0.25f, false, tmpweak, G_Ring.ChrList[G_SklUseID] );

		// Both positions are captured before the fade, so the lerp runs between fixed points even
		// though the target is moved every frame.
		Vector3 enpos	= G_Ring.ChrList[G_SklHitID].nowpos;
		Vector3 mypos	= _MySts.nowpos;

        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE( SeId.SE_29, 1.0f );

		// Example: a sizeH of 65 gives an offset of 50, which is how far from the holder the
		// target lands.
		float _ENHitSize = G_Ring.ChrList[G_SklHitID].sizeH / 1.3f;
		// If the target is right of the holder, it is pulled to the holder's x plus the offset and
		// 5 above, while the holder rolls to 90 and the target to 180. The other side mirrors this
		// with negative values, and idle motion is turned off on every frame.
		if( enpos.x > mypos.x )
		{
			yield return StartCoroutine( NORVIRIX.Fade.FloatFade( delegate ( float _t ) {
				float _x				= NORVIRIX.Fade.Lerp( enpos.x, mypos.x + _ENHitSize, _t, NORVIRIX.Easing.QuadIn );
				float _y				= NORVIRIX.Fade.Lerp( enpos.y, mypos.y + 5f, _t, NORVIRIX.Easing.QuadIn );
				Vector3 _position		= new Vector3( _x, _y, 0f );
				G_ChrBall[G_SklHitID].SetPos( _position );
				SetCharaPosi( G_SklHitID, _position );
				_MyBall.SetOffsetRotZ( NORVIRIX.Fade.Lerp( 0f, 90f, _t, NORVIRIX.Easing.QuadOut ) );
				G_ChrBall[G_SklHitID].SetOffsetRotZ( NORVIRIX.Fade.Lerp( 0.0f, 180.0f, _t, NORVIRIX.Easing.QuadOut ) );
				_MyBall.ChgChrIdleOFF();	
				G_ChrBall[G_SklHitID].ChgChrIdleOFF();	
			}, 0.3f ) );
		}
		else
		{
			yield return StartCoroutine( NORVIRIX.Fade.FloatFade( delegate ( float _t ) {
				float _x				= NORVIRIX.Fade.Lerp( enpos.x, mypos.x - _ENHitSize, _t, NORVIRIX.Easing.QuadIn );
				float _y				= NORVIRIX.Fade.Lerp( enpos.y, mypos.y + 5f, _t, NORVIRIX.Easing.QuadIn );
				Vector3 _position		= new Vector3( _x, _y, 0f );
				G_ChrBall[G_SklHitID].SetPos( _position );
				SetCharaPosi( G_SklHitID, _position );
				_MyBall.SetOffsetRotZ( NORVIRIX.Fade.Lerp( 0f, -90f, _t, NORVIRIX.Easing.QuadOut ) );
				G_ChrBall[G_SklHitID].SetOffsetRotZ( NORVIRIX.Fade.Lerp( 0.0f, -180.0f, _t, NORVIRIX.Easing.QuadOut ) );
				_MyBall.ChgChrIdleOFF();	
				G_ChrBall[G_SklHitID].ChgChrIdleOFF();	
			}, 0.3f ) );
		}

		SetChrPriority();

		yield return this.WaitForFixedSeconds( 0.2f );

		// Idle motion is turned off again after the settle wait.
		_MyBall.ChgChrIdleOFF();	
		G_ChrBall[G_SklHitID].ChgChrIdleOFF();	
	}

	/// <summary>
	/// The partner who is not holding does a squash-and-stretch hop and then lifts away.
	/// </summary>
	private IEnumerator _JumpOut()
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		ChrBall _MyBall;
		ChrStatus _MySts;
		if( G_SkillType2 == TagSpecialData.Type.JapaneselegrollholdMain )
		{
			_MyBall = G_ChrBall[G_TagRunID];
			_MySts	= G_Ring.ChrList[G_TagRunID];
		}
		else
		{
			_MyBall = G_ChrBall[G_SklUseID];
			_MySts	= G_Ring.ChrList[G_SklUseID];
		}

		// Both dips are measured from this one saved position, so the ball ends exactly where it
		// began.
		Vector3 mypos	= _MySts.nowpos;

		// The two 0.1 s fades run side by side: the body squashes from y scale 1 to 0.75 while the
		// position sinks 17. Yielding cr1 and then cr2 waits for both to finish.
		Coroutine cr1	= StartCoroutine( NORVIRIX.Fade.FloatFade( delegate ( float _t ) {
			_MyBall.SetBodyScale( new Vector2( 1.0f, NORVIRIX.Fade.Lerp( 1.0f, 0.75f, _t, NORVIRIX.Easing.QuadOut ) ) );
		}, 0.1f ) );

		Coroutine cr2	= StartCoroutine( NORVIRIX.Fade.FloatFade( delegate ( float _t ) {
			_MySts.setNowPos( new Vector3( mypos.x, mypos.y - NORVIRIX.Fade.Lerp( 0f, 17f, _t, NORVIRIX.Easing.QuadOut ), mypos.z ), false  );
		}, 0.1f ) );

		SetChrPriority();
		yield return cr1;
		yield return cr2;

		// This is the reverse: the scale goes back to 1 and the position rises back by 17.
		cr1	= StartCoroutine( NORVIRIX.Fade.FloatFade( delegate ( float _t ) {
			_MyBall.SetBodyScale( new Vector2( 1.0f, NORVIRIX.Fade.Lerp( 0.75f, 1f, _t, NORVIRIX.Easing.QuadOut ) ) );
		}, 0.1f ) );

		cr2	= StartCoroutine( NORVIRIX.Fade.FloatFade( delegate ( float _t ) {
			_MySts.setNowPos( new Vector3( mypos.x, mypos.y - NORVIRIX.Fade.Lerp( 17f, 0f, _t, NORVIRIX.Easing.QuadIn ), mypos.z ), false );
		}, 0.1f ) );

		SetChrPriority();
		yield return cr1;
		yield return cr2;

		//影を収束勢い良く！
		Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE( SeId.SE_58, 1.0f );
		Vector2 _stpos = new Vector2( 0.0f, 0.0f );
		Vector2 _edpos = new Vector2( 0.0f, 1000.0f );
		// This uses the same (0,0) to (0,1000) offset move at 4.0f and the same shadow shrink as
		// the lift in the four-character special.
		_MyBall.SetOffsetMove( _stpos, _edpos, 4.0f );
		StartCoroutine( _MyBall.ShadowScaleOut( 0.15f, 0, 0, 0, NORVIRIX.Easing.Linear ) );
		
		// Polls the ball at G_Ring.G_PhaseID on each fixed update until it reports CONF_READY,
		// then refreshes priorities.
		while ( G_ChrBall[G_Ring.G_PhaseID].GetConf() != ChrBall.CONF_STS.CONF_READY ) {
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}
		SetChrPriority();
	}
}
