/*
 * Runs two special-move sequences in the battle scene as chains of coroutines, plus a spin-jump
 * coroutine for a character hit by a hurricane move. Each entry point builds a per-use data object
 * from the shared user and target ids (G_SklUseID, G_SklHitID), and the private steps then move,
 * rotate, scale and shake the two characters through that object. Steps yield until their fades,
 * tweens or the balls' CONF_READY state finish, so the order of the yields sets the timeline. Draw
 * order is taken over by clearing SortFlag and setting fixed priorities, and SortFlag is set back
 * to true near the end (in the camel clutch only when the target is not a defeated boss). Damage
 * is applied once per sequence, kept as a running total for spMobAnaStart, and both sequences end
 * by setting the phase status to TURNEND.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using NORVIRIX;
using Holoville.HOTween;
using Niku.Models.Data;

/// <summary>
/// バトルシーン：SP演出シークエンス
/// </summary>
public partial class SeqBattle : UIBase {

	/// <summary>
	/// Raises the receiving ball to JumpHeight while spinning it -1080 degrees (three clockwise
	/// turns) in 0.5 s, pauses, then lowers it while spinning -2250 degrees (6.25 turns) with
	/// QuadOut over 1.2 s. Each leg waits both for the offset move to reach CONF_READY and for its
	/// spin coroutine, so the slower of the two sets the pace.
	/// </summary>
	private IEnumerator HurricaneKaiJump( HurricaneMixerKaiInfo _param ) {

		yield return YieldInstructionCache.WaitForFixedUpdate;

		_param.rcvBall.SetOffsetMove( Vector2.zero, HurricaneKaiConstant.JumpHeight, 2.0f );

		// 初期化
		float startAng = 0f;
		float endAng   = -1080f;

		// 回転
		var cr = StartCoroutine( Fade.FloatFade( ( _t ) => {
			_param.rcvBall.SetOffsetRotZ( Fade.Lerp( startAng, endAng, _t, Easing.Linear ) );
		},  0.5f ) );

		// 敵が上昇し終わった
		while( _param.rcvBall.GetConf() != ChrBall.CONF_STS.CONF_READY ) {
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}

		// 回転終了まで待ち
		yield return cr;
		yield return this.WaitForFixedSeconds( 0.2f );

		// 落下開始
		_param.rcvBall.SetOffsetMove( HurricaneKaiConstant.JumpHeight, Vector2.zero, 2.0f );

		// 初期化
		startAng =            0f;
		// The spin lambdas capture these variables rather than their values, so the first spin has
		// to be awaited (done above) before they are reassigned for the fall.
		endAng   = -2250f;

		// 回転
		cr = StartCoroutine( Fade.FloatFade( ( _t ) => {
			_param.rcvBall.SetOffsetRotZ( Fade.Lerp( startAng, endAng, _t, Easing.QuadOut ) );
		},  1.2f ) );

		// 敵が着地し終わった
		while( _param.rcvBall.GetConf() != ChrBall.CONF_STS.CONF_READY ) {
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}

		// The hit effect fires on landing, possibly while the landing spin is still running; the
		// next yield waits for that spin.
		_SetSkillHitEffect( _param.atkId, _param.rcvId, _param.rcvStatus.nowpos2, 0.2f, true, false, _param.atkStatus );
		yield return cr;
	}

	/// <summary>
	/// Returns at once; the phase only turns to TURNEND when the started coroutine reaches its end.
	/// </summary>
	public void PhaseSP_DaisetsuzanOtoshi() {
		StartCoroutine( _PhaseSP_DaisetsuzanOtoshi() );
		return;
	}

	private IEnumerator _PhaseSP_DaisetsuzanOtoshi() {
		G_SklUseID = G_Ring.G_PhaseID;
		DaisetsuzanOtoshiInfo execInfo = null;
		// Precondition: G_SkillType1 must be one of these two types, since no other branch creates
		// execInfo before Initialize is called on it.
		if( G_SkillType1 == SpecialData.Type.DaisetsuzanOtoshi ) {
			execInfo = new DaisetsuzanOtoshiInfo();
		} else if( G_SkillType1 == SpecialData.Type.JigokuDaisetsuzanOtoshi ) {
			// The Jigoku variant is held in a DaisetsuzanOtoshiInfo variable, so it shares every
			// step below and differs only through its own members.
			execInfo = new JigokuDaisetsuzanOtoshiInfo();
		}
		execInfo.Initialize( G_SklUseID, G_SklHitID );
		execInfo.InitEffect();
		yield return YieldInstructionCache.WaitForFixedUpdate;

		// The weak-point result, IsHitWeakPoint, is used later by the hit effect in
		// DaisetsuzanOtoshiCrashEffect.
		execInfo.CheckWeakPointHit();

		DaisetsuzanOtoshiInitialize( execInfo );
		yield return StartCoroutine( DaisetsuzanOtoshiCameraMoveMotion( execInfo ) );

		// Fixed priorities are set after the camera move and before the rolling motion makes the
		// two characters overlap.
		DaisetsuzanOtoshiPriority( execInfo );

		yield return StartCoroutine( DaisetsuzanOtoshiRollingMotion( execInfo ) );

		yield return StartCoroutine( DaisetsuzanOtoshiThrowAndJumpMotion( execInfo ) );

		yield return StartCoroutine( DaisetsuzanOtoshiShowEmeraldMotion( execInfo ) );

		// Passed to the cut-in coroutine so idle motion is switched off on both characters from
		// there.
		Action sendCharaIdOffAction = () => {
			// 両キャラクターのidleモーションをオフに
			execInfo.atkBall.ChgChrIdleOFF();
			execInfo.rcvBall.ChgChrIdleOFF();
		};
		yield return StartCoroutine( StartToEndCutinCo( null, null, sendCharaIdOffAction ) );

		yield return StartCoroutine( DaisetsuzanOtoshiDropMotion( execInfo ) );

		yield return StartCoroutine( DaisetsuzanOtoshiRestorePosition( execInfo ) );

		yield return StartCoroutine( DaisetsuzanOtoshiEnemyRestoreMotion( execInfo ) );

		// Not awaited, so hiding the emerald runs alongside spMobAnaStart, which receives the
		// TotalDamage set in DaisetsuzanOtoshiDropDamage.
		StartCoroutine( DaisetsuzanOtoshiHideEmeraldMotion( execInfo ) );
		yield return StartCoroutine( spMobAnaStart( execInfo.TotalDamage ) );

		yield return StartCoroutine( DaisetsuzanOtoshiRestoreMotion( execInfo ) );

		execInfo.CleanEffect();
		SetPhaseSts( PHASE_STS.TURNEND );
	}

	private void DaisetsuzanOtoshiInitialize( DaisetsuzanOtoshiInfo _execInfo ) {
		// 両キャラクターのidleモーションをオフに
		_execInfo.atkBall.ChgChrIdleOFF();
		_execInfo.rcvBall.ChgChrIdleOFF();
	}

	/// <summary>
	/// Zooms on the user (its id given for both arguments), starts the special in one-versus-all
	/// mode, hides the life gauge of each side that isMyClientEnemy, then holds for the same 0.25 s
	/// as the zoom.
	/// </summary>
	private IEnumerator DaisetsuzanOtoshiCameraMoveMotion( DaisetsuzanOtoshiInfo _execInfo ) {
		RingCamera.ZoomINCHR( G_SklUseID, G_SklUseID, 0.25f );
		StartSP( NIKU_ENUMS.SP_STARTMODE.MODE1VSALL );

		if( _execInfo.rcvStatus.isMyClientEnemy ) {
			_execInfo.rcvLife.SetGuageDispOFF();
		}
		if( _execInfo.atkStatus.isMyClientEnemy ) {
			_execInfo.atkLife.SetGuageDispOFF();
		}
		yield return this.WaitForFixedSeconds( 0.25f );
	}

	private void DaisetsuzanOtoshiPriority( DaisetsuzanOtoshiInfo _execInfo ) {
		// With automatic sorting off, the attacker keeps the higher value (856) and the receiver
		// 848 until SortFlag is set back in DaisetsuzanOtoshiRestoreMotion.
		SortFlag = false;
		_execInfo.atkBall.SetPriority( 856 );
		_execInfo.rcvBall.SetPriority( 848 );
	}

	private IEnumerator DaisetsuzanOtoshiRollingMotion( DaisetsuzanOtoshiInfo _execInfo ) {
		// 両キャラクターのidleモーションをオフ
		_execInfo.atkBall.ChgChrIdleOFF();
		_execInfo.rcvBall.ChgChrIdleOFF();

		// アップエフェクトをオン
		_DispSpChrEffectJump( false, _execInfo.atkId, _execInfo.rcvId );

		// 味方キャラクターを攻撃モーションにしておく
		SetCharaPat( G_SklUseID, NIKU_ENUMS.DISPPAT.ATACK );

		// The endless shake runs for the whole orbit and is ended by SetBoundFinish after it.
		G_BoundEffect.SetBoundEndless( 1.0f );

		// The orbit starts at the angle pointing from receiver to attacker plus 90 and always ends
		// at 1170, so the sweep depends on the start: a start of 90 gives 1080 degrees, three
		// turns, sped up by QuadIn over 1.25 - 0.25 = 1.0 s.
		float startAngle = ( _execInfo.atkStatus.nowpos - _execInfo.rcvStatus.nowpos ).GetAngleZ() + 90f;
		float endAngle   = 1170f;
		yield return StartCoroutine( Fade.FloatFade( ( _t ) => {
			float angle = Fade.Lerp( startAngle, endAngle, _t, Easing.QuadIn );
			_execInfo.atkBall.SetOffsetRotZ( angle + 90f );

			// 点移動
			Vector3 radiusOffset = new Vector3( -0.5f, -1f ).GetZRotated( angle ) * _execInfo.atkStatus.sizeH;
			Vector3 heightOffset = Vector3.up * _execInfo.rcvStatus.sizeH * 0.3f;
			Vector3 nowpos = _execInfo.rcvStatus.nowpos + heightOffset + radiusOffset;
			_execInfo.atkStatus.setNowPos( nowpos, true );
		}, 1.25f - 0.25f ) );

		G_BoundEffect.SetBoundFinish();
		yield break;
	}

	private IEnumerator DaisetsuzanOtoshiShowEmeraldMotion( DaisetsuzanOtoshiInfo _execInfo ) {
		// Without an emerald this step is only one fixed-update wait.
		if( _execInfo.isShowEmerald ) {
			yield return this.WaitForFixedSeconds( 0.2f );

			// エメラルド表示SE
			Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE( SeId.SE_138 );

			// エメラルド表示
			_execInfo.ShowEmeraldEffect();

			// エメラルド表示ウエイト
			yield return this.WaitForFixedSeconds( 1f );
		}
		yield return YieldInstructionCache.WaitForFixedUpdate;
	}

	/// <summary>
	/// Started without waiting by the caller, so the KUMO_SPD_WAIT hold overlaps spMobAnaStart.
	/// </summary>
	private IEnumerator DaisetsuzanOtoshiHideEmeraldMotion( DaisetsuzanOtoshiInfo _execInfo ) {
		if( _execInfo.isShowEmerald ) {
			// エメラルド消去
			_execInfo.HideEmeraldEffect();

			// エメラルド消去ウエイト
			yield return this.WaitForFixedSeconds( KUMO_SPD_WAIT );
		}
		yield return YieldInstructionCache.WaitForFixedUpdate;
	}

	private IEnumerator DaisetsuzanOtoshiThrowAndJumpMotion( DaisetsuzanOtoshiInfo _execInfo ) {
		// The callback at the start of the sequence launches three parallel coroutines; only the
		// 0.8 s interval sets how long this step waits, so the receiver's 1.2 s spin keeps going
		// while the attacker crouches and jumps.
		var sequence = new Sequence();

		// 投げ上げ
		sequence.AppendCallback( () => {
			const float ShadowScaDurationTime = 0.5f;

			// 影を一瞬小さくする
			StartCoroutine( _execInfo.rcvBall.ShadowScaleOut( ShadowScaDurationTime, 0.4f, 0.4f, 0.4f, Easing.Linear ) );

			// 上方向オフセット
			StartCoroutine( Fade.FloatFade( ( _t ) => {
				Vector2 offset = Fade.Lerp( Vector2.zero, DaisetsuzanOtoshiInfo.JumpTopOffset, _t, Easing.QuadOut );
				_execInfo.rcvBall.SetOffsetPos( offset );
			}, 0.3f ) );

			// 回転
			StartCoroutine( Fade.FloatFade( ( _t ) => {
				// 360 * 5 + 90 = 1890 degrees: five turns plus a quarter, so the receiver ends on
				// its side at the top.
				float angle = Fade.Lerp( 0f, 360f * 5f + 90f, _t, Easing.Linear );
				_execInfo.rcvBall.SetOffsetRotZ( angle );
			}, 0.3f + 0.9f ) );
		} );
		sequence.AppendInterval( 0.8f );
		sequence.Play();

		yield return StartCoroutine( sequence.WaitForCompletion() );

		// 味方キャラの現在位置取得
		var tmpAtkPos = _execInfo.atkStatus.nowpos;

		// IdleモーションをWaitモーションに戻す
		SetCharaPat( G_SklUseID, NIKU_ENUMS.DISPPAT.WAIT );

		// 回転状態を初期化
		_execInfo.atkBall.SetOffsetRotZ( 0 );

		// ジャンプ縮み
		yield return StartCoroutine( Fade.FloatFade( ( _t ) => {
			// The crouch squashes height to 0.75 and sinks 17 units in 0.1 s, so at its end the
			// attacker sits 17 units below tmpAtkPos, which is where the jump below starts.
			_execInfo.atkBall.SetBodyScale( new Vector2( 1f, Fade.Lerp( 1f, 0.75f, _t, Easing.QuadIn ) ) );
			_execInfo.atkStatus.nowpos = tmpAtkPos + (Vector3.down * Fade.Lerp( 0f, 17f, _t, Easing.QuadIn ));
		}, 0.1f ) );

		// ジャンプ伸び
		StartCoroutine( Fade.FloatFade( ( _t ) => {
			// Not awaited: the stretch back to full height runs during the first 0.1 s of the
			// jump.
			_execInfo.atkBall.SetBodyScale( new Vector2( 1f, Fade.Lerp( 0.75f, 1f, _t, Easing.QuadOut ) ) );
			_execInfo.atkStatus.nowpos = tmpAtkPos + (Vector3.down * Fade.Lerp( 17f, 0f, _t, Easing.QuadOut ));
		}, 0.1f ) );

		// 影を一瞬小さくする
		const float AtkShadowScaDurationTime = 0.5f;
		StartCoroutine( _execInfo.atkBall.ShadowScaleOut( AtkShadowScaDurationTime, 0.4f, 0.4f, 0.4f, Easing.Linear ) );

		// 味方キャラの現在位置取得
		Vector3 tmpPos = _execInfo.atkStatus.nowpos;
		// The jump ends half an attacker height above the receiver's position.
		Vector3 jumpTargetPos = _execInfo.rcvStatus.nowpos + ( Vector3.up * _execInfo.atkStatus.sizeH * 0.5f );

		// ジャンプ
		yield return StartCoroutine( Fade.FloatFade( ( _t ) => {
			// 上方向オフセット
			Vector2 offset = Fade.Lerp( Vector2.zero, DaisetsuzanOtoshiInfo.JumpTopOffset, _t, Easing.QuadOut );
			// Position moves linearly while the visual offset rises to the same JumpTopOffset as
			// the receiver, so both are at the top together for the drop.
			Vector2 nowpos = Fade.Lerp( tmpPos, jumpTargetPos, _t, Easing.Linear );
			_execInfo.atkBall.SetOffsetPos( offset );
			_execInfo.atkStatus.setNowPos( nowpos, true );
		}, 0.3f ) );
	}

	/// <summary>
	/// Both balls' offsets fall from JumpTopOffset to zero together in 0.15 s; the attacker's
	/// landing squash starts 0.02 s in, and the crash effect and damage come only after the fall
	/// coroutine ends.
	/// </summary>
	private IEnumerator DaisetsuzanOtoshiDropMotion( DaisetsuzanOtoshiInfo _execInfo ) {
		yield return this.WaitForFixedSeconds( 0.2f );

		// 影大
		StartCoroutine( _execInfo.atkBall.ShadowScaleIn( 0.15f ) );
		StartCoroutine( _execInfo.rcvBall.ShadowScaleIn( 0.15f ) );

		// 落下
		var dropCoroutine = StartCoroutine( Fade.FloatFade( ( _t ) => {
			Vector3 offset = Fade.Lerp( DaisetsuzanOtoshiInfo.JumpTopOffset, Vector2.zero, _t, Easing.Linear );
			_execInfo.atkBall.SetOffsetPos( offset );
			_execInfo.rcvBall.SetOffsetPos( offset );
		}, 0.15f ) );

		yield return this.WaitForFixedSeconds( 0.02f );

		// キャラジャンプ着地時の縮み
		StartCoroutine( Fade.FloatFade( ( _t ) => {
			_execInfo.atkBall.SetBodyScale( new Vector2( 1f, Fade.Lerp( 1f, 0.75f, _t, Easing.QuadIn ) ) );
		}, DEVIL_WAIT_TIME ) );

		yield return dropCoroutine;

		// Also applies the drop and shock-wave damage, via DaisetsuzanOtoshiDropDamage.
		DaisetsuzanOtoshiCrashEffect( _execInfo );
		yield return this.WaitForFixedSeconds( 0.5f );
	}

	private IEnumerator DaisetsuzanOtoshiRestorePosition( DaisetsuzanOtoshiInfo _execInfo ) {
		// 回転状態戻す
		_execInfo.atkBall.SetOffsetPos( Vector2.zero );
		_execInfo.atkBall.SetOffsetRotZ( 0 );
		_execInfo.atkBall.SetBodyScale( Vector2.one );

		// The attacker hops 100 units away from the enemy side: left when the enemy ring is on the
		// right, right otherwise.
		Vector3 jumpOffsetPos = (_execInfo.IsEnemyRingRight ? Vector3.left : Vector3.right ) * 100f;
		Vector3 jumpTarget = _execInfo.atkStatus.nowpos + jumpOffsetPos;
		_execInfo.atkBall.SetCommonJumpTo( jumpTarget, 60f, 4f );

		// Idle motion is turned back on only after the hop reports CONF_READY.
		yield return StartCoroutine( _execInfo.atkBall.WaitForConfReady() );

		// バウンド処理によって一瞬idleモーションになってしまうため、
		// わざとWaitの状態に戻す
		SetCharaPat( G_SklUseID, NIKU_ENUMS.DISPPAT.WAIT );

		// キャラクターのidleモーションをオン
		_execInfo.atkBall.ChgChrIdleON();
	}

	/// <summary>
	/// Plays the landing: screen shake of power 40 for 0.5 s at 15 per second, landing SE,
	/// onomatopoeia, shock wave, emerald clash, a crack left at the attacker's landing point, the
	/// hit effect, and last the damage.
	/// </summary>
	private void DaisetsuzanOtoshiCrashEffect( DaisetsuzanOtoshiInfo _execInfo ) {
		// 地面が割れるエフェクト
		const double VIB_POWER1 = 40d;
		const float TIME1 = 0.5f;
		const int COUNT_PER_SEC = 15;
		const bool IS_TOP_PRIORITY = false;
		Instance.InstanceG_BoundEffect.SetBoundEx( VIB_POWER1, TIME1, IS_TOP_PRIORITY, COUNT_PER_SEC );

		// 着地時のSE
		Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE( SeId.SE_29 );

		// ビックリマーク
		const float ONO_APPEAR_TIME = 30f;
		const float ONO_HIDE_TIME = 50f;
		const bool DISP_HIT = false;
		const float SCALE_XY = 1f;
		const float ONO_RANGE_Z_OFFSET = 1f;
		_StartSkillOnomatopoeia( G_SklHitID, ONO_APPEAR_TIME, ONO_HIDE_TIME, DISP_HIT, SCALE_XY, ONO_RANGE_Z_OFFSET );

		// 衝撃波
		ShowCommonShockWaveEffect( _execInfo, _execInfo.rcvStatus.nowpos, _execInfo.shockWaveRadius );

		// エメラルドクラッシュ
		_execInfo.ClashEmeraldEffect();

		// 地面が割れた跡を残す
		Vector2 gimicPos = _execInfo.atkStatus.nowpos;
		GimicManager.Instance.SetGimicPrefab( gimicPos.x, gimicPos.y, GimicManager.GIMIC_OBJ_ID.CRACK, 5f, 1f, 1f );

		// エフェクト
		_SetSkillHitEffect( _execInfo.atkId, _execInfo.rcvId, _execInfo.rcvStatus.nowpos2, 0.2f, false, _execInfo.IsHitWeakPoint, _execInfo.atkStatus );

		DaisetsuzanOtoshiDropDamage( _execInfo );
	}

	private void DaisetsuzanOtoshiDropDamage( DaisetsuzanOtoshiInfo _execInfo ) {
		// 敵キャラダメージ受けに差し替え
		SetCharaPat( G_SklHitID, NIKU_ENUMS.DISPPAT.DMAGE );

		// 落下ダメージ
		int sklDamage = ( int )ACTUAL_SP_UpdateDmage( G_SklHitID, G_SklUseID, _execInfo.SkillDamage );
		// The popup shows sklDamage minus the receiver's recorded skill damage, while TotalDamage
		// keeps the whole value: 1200 returned with 200 recorded shows 1000 and stores 1200.
		int dropDamage = sklDamage - _execInfo.rcvStatus.getSklDmage();
		SetHitDmagePos( G_SklHitID, G_SklUseID, dropDamage, false, false, true );
		_execInfo.TotalDamage = sklDamage;

		// 衝撃波ダメージ
		ShockWaveHitCheckAndDamageWithAddStatusVs1( _execInfo, _execInfo.rcvStatus.nowpos, _execInfo.shockWaveRadius, _execInfo.shockWaveHitCount, false );
	}

	/// <summary>
	/// A living receiver gets its shadow back and a bounce of up to 20 units shaped by LinearWave
	/// over 0.2 s, then 0.5 s; otherwise the step simply waits 1.0 s.
	/// </summary>
	private IEnumerator DaisetsuzanOtoshiEnemyRestoreMotion( DaisetsuzanOtoshiInfo _execInfo ) {
		yield return this.WaitForFixedSeconds( 0.2f );

		if( _execInfo.rcvStatus.isEnemyAlive ) {
			// 敵のシャドウを戻す
			_execInfo.rcvBall.SetShadowON();

			Vector3 boundStartPos = _execInfo.rcvStatus.nowpos;
			yield return StartCoroutine( Fade.FloatFade( ( _t ) => {
				Vector3 offset = Vector3.up * NikuMath.LerpWave( 0, 20f, _t, NikuMath.EASINGWAVE.LinearWave );
				var resultPos = boundStartPos + offset;
				_execInfo.rcvStatus.setNowPos( resultPos );
			},  0.2f ) );
			yield return this.WaitForFixedSeconds( 0.5f );
		} else {
			yield return this.WaitForFixedSeconds( 0.5f + 0.5f );
		}

		// After either branch every character on the ring has its move speed set to zero.
		G_Ring.ChrList.ForEach( ( aChrStatus ) => {
			aChrStatus.setMoveSpd( 0d );
		} );
	}

	private IEnumerator DaisetsuzanOtoshiRestoreMotion( DaisetsuzanOtoshiInfo _execInfo ) {
		// Hands draw order back to automatic sorting, ending the fixed priorities set in
		// DaisetsuzanOtoshiPriority.
		SortFlag = true;
		if( _execInfo.rcvStatus.isEnemyAlive ) {
			// 敵ネームを戻す
			if( ChkMyClientEnemy( G_SklHitID ) != false ) {
				_execInfo.rcvStatus.chrLife.SetGuageDispON();
			}

			// 敵キャラを動かすため、dmageからwaitに戻す
			SetCharaPat( G_SklHitID, NIKU_ENUMS.DISPPAT.WAIT );

			// The receiver jumps to nowpos2 and the step waits for CONF_READY before the camera
			// zooms out.
			_execInfo.rcvBall.SetCommonJumpTurnTo( _execInfo.rcvStatus.nowpos2,
				40f,
				5f );
			yield return StartCoroutine( _execInfo.rcvBall.WaitForConfReady() );

		}

		RingCamera.ZoomOUT( 0.25f );

		// 味方ネームを戻す
		if( _execInfo.atkStatus.isMyClientEnemy ) {
			_execInfo.atkStatus.chrLife.SetGuageDispON();
		}

		// エフェクトオフ
		_DispSpChrEffectJump( true, G_SklUseID, G_SklHitID );

		// Only the receiver's idle is switched on here; the attacker's was switched on in
		// DaisetsuzanOtoshiRestorePosition.
		_execInfo.rcvBall.ChgChrIdleON();
	}

	public void PhaseStandingCamelClutchStart() {
		_PhaseSP_StandingCamelClutch_Start();
	}

	private void _PhaseSP_StandingCamelClutch_Start() {
		StandingCamelClutchExecutionData execData = new StandingCamelClutchExecutionData();
		_StandingCamelClutch_Preparation( execData );
		// The status is SKLEXECWAIT while the coroutine runs and becomes TURNEND at its end.
		SetPhaseSts( PHASE_STS.SKLEXECWAIT );
		this.StartCoroutine( this._PhaseSP_StandingCamelClutch( execData ) );
	}

	private IEnumerator _PhaseSP_StandingCamelClutch( StandingCamelClutchExecutionData execData ) {
		yield return YieldInstructionCache.WaitForFixedUpdate;
		// Priorities must be set before the zoom and the jump so the attacker is drawn over the
		// receiver from the start.
		yield return this.StartCoroutine( _StandingCamelClutch_ChangePriority( true, execData ) ); // ショック用に一瞬Priorityを下げる
		RingCamera.ZoomINCHR( execData.rcvId, execData.atkId, 0.25f );
		yield return this.WaitForFixedSeconds( 0.4f );
		yield return this.StartCoroutine( _StandingCamelClutch_JumpToBack( execData ) );
		yield return this.StartCoroutine( this.StartToEndCutinCo() ); // カットイン用スリープ
		yield return this.StartCoroutine( _StandingCamelClutch_Execute( execData ) );
		yield return this.WaitForFixedSeconds( 0.3f );
		yield return this.StartCoroutine( _StandingCamelClutch_Pull( execData ) );
		_StandingCamelClutch_ApplyDamage( execData );
		yield return this.WaitForFixedSeconds( 0.5f );
		yield return this.StartCoroutine( _StandingCamelClutch_ChangePriority( false, execData ) ); // ショックが当たった合図でPriorityを元に戻す
		yield return this.StartCoroutine( _StandingCamelClutch_Finishing( execData ) );
		// The splatter is cleared and its object hidden before the camera zooms out.
		execData.atkSkillAnim.ClearSplatter();
		execData.atkSkillObj.SetActive( false );
		RingCamera.ZoomOUT( 0.25f );
		yield return this.StartCoroutine( spMobAnaStart( execData.totalDamage ) );
		_StandingCamelClutch_CleanUp( execData );
		SetPhaseSts( PHASE_STS.TURNEND );
	}

	private void _StandingCamelClutch_Preparation( StandingCamelClutchExecutionData execData ) {
		execData.Initialize( G_SklUseID, G_SklHitID );
		_StandingCamelClutch_PrepareAnimation( execData );
		StartSP( NIKU_ENUMS.SP_STARTMODE.MODE1VS1 );
		SetCharaPat( G_SklUseID, NIKU_ENUMS.DISPPAT.WAIT );
		execData.atkBall.SetOffsetRotZ( 0 );

		if( execData.atkStatus.isMyClientEnemy ) {
			execData.atkLife.SetGuageDispOFF();
		}

		_DispSpChrEffectDefaultChrId( false, execData.atkId );
	}

	private void _StandingCamelClutch_PrepareAnimation( StandingCamelClutchExecutionData execData ) {
		GameObject atkSkillPrefab = GetSkillEffect();
		if( atkSkillPrefab == null ) return;
		// The effect object is parented under the receiver's G_TransChrBase on the receiver's
		// layer so it follows the receiver, and stays inactive until
		// _StandingCamelClutch_ApplyDamage.
		execData.atkSkillObj = Instantiate( atkSkillPrefab, Vector2.zero, Quaternion.LookRotation( Vector3.forward ) ) as GameObject;
		if( execData.atkSkillObj == null ) return;
		NGUITools.SetLayer( execData.atkSkillObj, execData.rcvBall.gameObject.layer );
		execData.atkSkillObj.transform.parent = execData.rcvBall.G_TransChrBase;
		execData.atkSkillObj.transform.Identify();
		execData.atkSkillAnim = execData.atkSkillObj.GetComponent<StandingCamelClutchBloodSplatter>();
		execData.atkSkillBase = execData.atkSkillObj.GetComponent<BulletBase>();
		execData.atkSkillObj.SetActive( false );
	}

	/// <summary>
	/// When isSetToBack is true, automatic sorting stops and fixed priorities 856 and 844 are
	/// applied; otherwise sorting is restored and both CHR_USESTS_EXPRI flags are cleared. Both
	/// paths end with one fixed-update wait.
	/// </summary>
	private IEnumerator _StandingCamelClutch_ChangePriority( bool isSetToBack, StandingCamelClutchExecutionData execData ) {
		if( isSetToBack ) {
			SortFlag = false;
			yield return YieldInstructionCache.WaitForEndOfFrame; /// <see cref="SetSort"/> が終わるのを待つ
			execData.atkBall.SetPriority( 856 );
			execData.rcvBall.SetPriority( 844 );
		} else if( !execData.rcvStatus.isBoss || execData.rcvStatus.isEnemyAlive ) {
			SortFlag = true;
			execData.atkStatus.clrStatusFlag( ChrStatus.CHR_USESTS_EXPRI );
			execData.rcvStatus.clrStatusFlag( ChrStatus.CHR_USESTS_EXPRI );
		}
		yield return YieldInstructionCache.WaitForFixedUpdate;
	}

	private IEnumerator _StandingCamelClutch_JumpToBack( StandingCamelClutchExecutionData execData ) {
		// The attacker lands beside the receiver 0.75 receiver heights times AtkPosAdjustment away
		// (30 units for a sizeH of 40 and an adjustment of 1), raised by VerticalAdjustment unless
		// the receiver is a boss.
		float horizontalAdjustment = 0.75f * execData.AtkPosAdjustment;
		Vector2 jumpPosition = ( Vector2 )execData.RcvPos + Vector2.right * execData.rcvStatus.sizeH * horizontalAdjustment
			 + ( execData.rcvStatus.isBoss ? Vector2.zero : Vector2.up * execData.VerticalAdjustment );
		execData.atkBall.SetCommonJumpTurnTo( jumpPosition, 200f, 2f, 0f, 2 );
		yield return StartCoroutine( execData.atkBall.WaitForConfReady() );
	}

	private IEnumerator _StandingCamelClutch_Execute( StandingCamelClutchExecutionData execData ) {
		SetCharaPat( execData.rcvId, NIKU_ENUMS.DISPPAT.DMAGE );
		execData.atkBall.ChgChrIdleOFF();
		execData.rcvBall.ChgChrIdleOFF();
		float atkRadius = execData.atkStatus.sizeH + ( execData.rcvStatus.isBoss ? 0f : execData.VerticalAdjustment );
		// Each pivot lies one radius below its character, and both characters are then placed at
		// that radius around their pivot at the current bend angle.
		execData.atkPivot = execData.AtkPos - Vector3.up * atkRadius;
		float rcvRadius = execData.rcvStatus.sizeH;
		execData.rcvPivot = execData.RcvPos - Vector3.up * rcvRadius;
		yield return StartCoroutine( Fade.FloatFade( ( _t ) => {
			float scaledTime = Fade.Lerp( 0f, 1.5f, _t, Easing.Linear );
			if( scaledTime > MIXER_SCA_UP_MOVE ) {
				// When MIXER_SCA_UP_MOVE is below 1.5, the last frame gives 2.5 - 1.5 = 1, so the
				// angles end at 50 and 20 times CamelClutchAngleAdjustment, which is where
				// _StandingCamelClutch_Pull starts.
				scaledTime = 2.5f - scaledTime;
			}
			float angleScaler = scaledTime * execData.CamelClutchAngleAdjustment;
			// The attacker bends 50 degrees per unit and the receiver 20, so the attacker leans
			// further back.
			float atkAngle = angleScaler * 50f;
			float rcvAngle = angleScaler * 20f;
			Vector3 atkPos = execData.atkPivot + ( Vector3 )NikuMath.GetAng2Vect( atkRadius, atkAngle + 90f );
			Vector3 rcvPos = execData.rcvPivot + ( Vector3 )NikuMath.GetAng2Vect( rcvRadius, rcvAngle + 90f );
			execData.atkStatus.setNowPos( atkPos );
			execData.atkBall.SetOffsetRotZ( atkAngle );
			execData.rcvStatus.setNowPos( rcvPos );
			execData.rcvBall.SetOffsetRotZ( rcvAngle );
		},  0.15f ) );
	}

	private IEnumerator _StandingCamelClutch_Pull( StandingCamelClutchExecutionData execData ) {
		float atkRadius = execData.atkStatus.sizeH + ( execData.rcvStatus.isBoss ? 0f : execData.VerticalAdjustment );
		float rcvRadius = execData.rcvStatus.sizeH;
		// Starts from the angles where _StandingCamelClutch_Execute ends; with an adjustment of 1
		// the pull takes the attacker from 50 to 65 degrees and the receiver from 20 to 35 over
		// 0.5 s.
		float atkAngle = execData.CamelClutchAngleAdjustment * 50f;
		float rcvAngle = execData.CamelClutchAngleAdjustment * 20f;
		Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE( SeId.SE_31 );
		yield return StartCoroutine( Fade.FloatFade( ( _t ) => {
			float scaledTime = _t * execData.CamelClutchAngleAdjustment;
			float angleOffset = scaledTime * 15;
			Vector3 atkPos = execData.atkPivot + ( Vector3 )NikuMath.GetAng2Vect( atkRadius, atkAngle + angleOffset + 90f );
			Vector3 rcvPos = execData.rcvPivot + ( Vector3 )NikuMath.GetAng2Vect( rcvRadius, rcvAngle + angleOffset + 90f );
			execData.atkStatus.setNowPos( atkPos );
			execData.atkBall.SetOffsetRotZ( atkAngle + angleOffset );
			execData.rcvStatus.setNowPos( rcvPos );
			execData.rcvBall.SetOffsetRotZ( rcvAngle + angleOffset );
		},  0.5f ) );
	}

	private void _StandingCamelClutch_ApplyDamage( StandingCamelClutchExecutionData execData ) {
		// The sign mirrors the effects to the enemy's side: the hit effect sits at 110 degrees
		// when the enemy is on the left and 70 when it is on the right, one receiver height from
		// RcvPos, and the splatter is turned by +90 or -90 degrees.
		float positionAdjustment = execData.IsEnemyOnRight ? -1f : 1f;
		_SetSpeedDownStatus( execData.rcvId, 3, 0.1f );
		int sklDamage = ( int )ACTUAL_SP_UpdateDmage( execData.rcvId, execData.atkId, execData.oneHitDamage );
		float hitEffectAngle = ( positionAdjustment * 20f ) + 90f;
		Vector2 effectPos = ( Vector2 )execData.RcvPos + NikuMath.GetAng2Vect( execData.rcvStatus.sizeH, hitEffectAngle );
		execData.atkSkillBase.SetLocalRotation( Vector3.forward * positionAdjustment * 90f );
		execData.atkSkillObj.SetActive( true );
		execData.atkSkillAnim.ShowSplatter();
		_SetSkillHitEffect( execData.atkId, execData.rcvId, effectPos, 0.2f, false, execData.isHitWeak, execData.atkStatus );
		_StartSkillOnomatopoeia( G_SklHitID, 30, 50 );
		G_BoundEffect.SetBoundEx( 40, 0.4f );
		Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE( SeId.SE_30 );
		HitStop.Instance.SetHitStop( G_SklUseID, NIKU_ENUMS.HITTYPE.SKILL );
		// The popup shows only the increase over the previous total: a total of 0 and sklDamage of
		// 800 shows 800, after which the total becomes 800.
		SetHitDmagePos( execData.rcvId, execData.atkId, sklDamage - execData.totalDamage, true, false, true );
		execData.totalDamage = sklDamage;
	}

	/// <summary>
	/// Pushing the enemy back and the attacker getting up run in parallel, and the step ends when
	/// both have finished.
	/// </summary>
	private IEnumerator _StandingCamelClutch_Finishing( StandingCamelClutchExecutionData execData ) {
		List<UnityEngine.Coroutine> coroutineList = new List<UnityEngine.Coroutine>();
		coroutineList.Add( this.StartCoroutine( this._StandingCamelClutch_PushEnemy( execData ) ) );
		coroutineList.Add( this.StartCoroutine( this._StandingCamelClutch_GetBackUp( execData ) ) );
		yield return this.WaitForCoroutineGroup( coroutineList );
	}

	private IEnumerator _StandingCamelClutch_PushEnemy( StandingCamelClutchExecutionData execData ) {
		if( execData.rcvStatus.isEnemyAlive ) {
			Vector2 targetPos = ( Vector2 )execData.rcvStartPos;
			float positionAdjustment = execData.IsEnemyOnRight ? -1f : 1f;
			// A living receiver jumps back to its starting position turning 90 degrees toward its
			// side; a defeated one only waits one fixed step.
			execData.rcvBall.SetCommonJumpTurnTo( targetPos, 50f, 3f, positionAdjustment * 90f );
			yield return StartCoroutine( execData.rcvBall.WaitForConfReady() );
		} else {
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}
	}

	private IEnumerator _StandingCamelClutch_GetBackUp( StandingCamelClutchExecutionData execData ) {
		float rangeFromReceiver = execData.rcvStatus.sizeH + execData.atkStatus.sizeH;
		// The attacker lands beside the receiver's start position, as far from it as the two
		// heights added (40 + 30 = 70 units), on the side given by AtkPosAdjustment.
		Vector2 targetPos = ( Vector2 )execData.rcvStartPos + Vector2.right * rangeFromReceiver * execData.AtkPosAdjustment;
		execData.atkBall.SetCommonJumpTurnTo( targetPos, 125f, 2f, 0f, 1 );
		yield return StartCoroutine( execData.atkBall.WaitForConfReady() );
	}
}
