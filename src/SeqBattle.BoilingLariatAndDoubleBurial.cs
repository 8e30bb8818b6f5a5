/*
 * Runs skill animations for the battle sequence as Unity coroutines that move characters, chains,
 * props and camera through eased interpolations and apply damage at set points. The lariat steps
 * each take one shared info object and are meant to run in order: crack display, ring fall,
 * damage, return to ring, then exit, which destroys the assets. The chain skill is driven by
 * _PhaseSP_DoubleBurial, which yields preparation, throw, prop setup, fall, final damage, prop
 * removal and finish one after another, accumulating damage in its info object and ending the
 * turn. The driver skill entry sets the phase, builds its info, applies the filter and starts its
 * coroutine.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using static NIKU_ENUMS;
using NORVIRIX;
using Beltelio;

/// <summary>
///
/// 三ツ星伝説 大乱闘シークエンス :: シークエンス 戦闘管理
///
/// </summary>
public partial class SeqBattle : UIBase
{

	#region 「熱き痛み」
	
//
//	====================================================================================================
//		「熱き痛み」スキルアニメーション
//	==================================================
//

	/////////////////////////////////////////////
	/// BoilingLariat-沸騰 1Hit System
	/// 
	/// 沸騰ラリアット （猛虎戒拳奥義）
	
	private IEnumerator BoilingLariatShowCrack( BoilingLariatInfo _spInfo ){

		// Each step first waits one fixed update so its setup starts on a physics tick instead of
		// the frame the previous step ended on.
		yield return YieldInstructionCache.WaitForFixedUpdate;

		// Crack height is receiver size times the rate; with rcvSize 100 and rate 0.5 it is 50, so
		// the crack sits 25 right and 50 up from the receiver's position plus its ball offset.
		float crackHegith = _spInfo.rcvSize * _spInfo.spParameter.CrackHegithRate;
		Vector3 crackPos = _spInfo.rcvPos + (Vector3)_spInfo.rcvBall.GetOffsetPos() + new Vector3( crackHegith * 0.5f, crackHegith, 0f );
		_spInfo.screenCrack.localPosition = crackPos;
		// Alpha is zeroed before activation so the crack never shows at full opacity for a frame.
		_spInfo.screenCrack.script.alpha = 0f;
		_spInfo.screenCrack.SetActive( true );

		yield return StartCoroutine( Fade.FloatFade( _t => {

			_spInfo.screenCrack.script.alpha = NikuEase.LerpWave( 0f, 1f, _t, NikuEase.EASINGWAVE.ExpoOutInWave );

		}, 0.8f ) );

		// The crack is only hidden here; it is destroyed later by BoilingLariatAssetDestory in the
		// exit step.
		_spInfo.screenCrack.SetActive( false );
	}

	private IEnumerator BoilingLariatRingFall( BoilingLariatInfo _spInfo ){

		yield return YieldInstructionCache.WaitForFixedUpdate;

		Vector3 startPos = _spInfo.rcvPos;
		float	offsetHeight = _spInfo.GetOffsetHeight;
		// Landing point is horizontally centred and lowered by the offset height; an offset height
		// of 25 gives y = 60.
		Vector2 endPos = new Vector2( 0f, 85f - offsetHeight );

		Vector2 startOffsetPos = _spInfo.rcvBall.GetOffsetPos();

		yield return StartCoroutine( Fade.FloatFade( _t => {

			// startPos is a Vector3 and endPos a Vector2, so endPos converts with z = 0 and the
			// result lands at z = 0 when the fall ends.
			Vector3 nowPos = NikuEase.Lerp( startPos, endPos, _t, NikuEase.EASING.Linear );
			// Status and ball are both set each frame so the logical position used by later damage
			// and hit code matches the drawn one.
			_spInfo.rcvStatus.setNowPos( nowPos, true );
			_spInfo.rcvBall.SetPos( nowPos );
			_spInfo.rcvBall.SetOffsetPos( NikuEase.Lerp( startOffsetPos, Vector2.zero, _t, NikuEase.EASING.Linear ) );

			// Body scale shrinks from 2 to 1 with QuadIn, so most of the shrink happens near the
			// landing.
			float nowSiz = NikuEase.Lerp( 2f, 1f, _t, NikuEase.EASING.QuadIn );
			_spInfo.rcvBall.SetBodyScale( Vector2.one * nowSiz );

		}, _spInfo.spParameter.RingFallMoveTakeTime ) );

		// Sound and screen bounce fire only after the fall fade finishes, marking the landing.
		SoundManagerUI.Instance.PlaySE( SeId.SE_34 );
		G_BoundEffect.SetBoundEx( 30.0, 0.25f );

		yield return StartCoroutine( Fade.FloatFade( _t => {

			// Receiver rotation eases from -45 to KMO_TURN_ROT with ExpoOut, so it snaps most of
			// the way almost at once.
			_spInfo.rcvBall.SetOffsetRotZ(NikuEase.Lerp( -45f, KMO_TURN_ROT, _t, NikuEase.EASING.ExpoOut ));

		}, _spInfo.spParameter.AttackerRotMoveTakeTime ) );

		// The attacker's offset rises toward RingFallOffsetHeight and, through the wave easing, is
		// driven back again within AttackerBridgeTakeTime.
		Vector2 endBoundOffsetPos = Vector2.up * _spInfo.spParameter.RingFallOffsetHeight;

		yield return StartCoroutine( Fade.FloatFade( _t => {

			_spInfo.atkBall.SetOffsetPos( NikuEase.LerpWave( Vector2.zero, endBoundOffsetPos, _t, NikuEase.EASINGWAVE.QuartOutInWave ));

		}, _spInfo.spParameter.AttackerBridgeTakeTime ));
	}

	private IEnumerator BoilingLariatDamageAction( BoilingLariatInfo _spInfo ){

		yield return YieldInstructionCache.WaitForFixedUpdate;

		// Damage animation and the gauge are shown before the wait so they are visible when the
		// number appears.
		_spInfo.rcvLife.DispDamageAnime( true );
		_spInfo.rcvStatus.ShowLifeGaugeIfMyClientEnemy();

		yield return this.WaitForFixedSeconds(_spInfo.spParameter.DamageBeforeWaitTime);

		// Damage is computed here with zero base arguments and the LAST hit type, stored in
		// totalDamage, and the same value is passed on for display.
		_spInfo.totalDamage = (int)ACTUAL_SP_UpdateDamageWithAddStatus( _spInfo.rcvId, _spInfo.atkId, 0, 0, _hitCntType: HIT_COUNT_TYPE.LAST );
		SetHitDmagePos( _spInfo.rcvId, _spInfo.atkId, _spInfo.totalDamage, false, false, true );

		yield return this.WaitForFixedSeconds(_spInfo.spParameter.DamageAfterWaitTime);
	}

	private IEnumerator BoilingLariatReturnToRing( BoilingLariatInfo _spInfo ){

		yield return YieldInstructionCache.WaitForFixedUpdate;

		// Offset and rotation are cleared before the jump so it starts from atkPos itself and not
		// from the bridged pose.
		_spInfo.atkBall.ClrOffsetPos();
		_spInfo.atkBall.SetOffsetRotZ( 0f );

		_spInfo.atkStatus.SetCharaPat( DISPPAT.WAIT );
		_spInfo.atkBall.ChgChrIdleOFF();

		Vector2 startPos = (Vector2)_spInfo.atkPos;
		Vector2 endPos = (Vector2)_spInfo.atkInitialPos;
		// Jump goes from the current attacker position back to atkInitialPos with the configured
		// height and speed.
		_spInfo.atkBall.SetCommonJump( startPos, endPos, _spInfo.spParameter.ReturnJumpHeight, _spInfo.spParameter.ReturnJumpSpped );

		// Holds the step until the attacker's ball reports ready, so the exit step never runs
		// mid-jump.
		yield return _spInfo.atkBall.WaitForConfReady();
	}

	private IEnumerator BoilingLariatExit( BoilingLariatInfo _spInfo ){

		yield return YieldInstructionCache.WaitForFixedUpdate;

		// Assets are destroyed first so the crack and blood effect are gone before effects are
		// switched back on.
		this.BoilingLariatAssetDestory( _spInfo );

		_spInfo.atkLife.DispDamageAnime( true );
		this.BoilingLariatAllEffectsOnOff( true, _spInfo.atkId );
		DispSpChrEffectJump( true, _spInfo.atkId, _spInfo.rcvId );

		// The receiver's pose, offsets and effects are restored only while it is alive; a defeated
		// receiver is left as it is.
		if( this.isChrAlive( _spInfo.rcvId ) ){
            _spInfo.rcvStatus.SetCharaPat( DISPPAT.WAIT );
			_spInfo.rcvBall.SetOffsetRotZ( 0f );
			_spInfo.rcvBall.ClrOffsetPos();
			this.BoilingLariatAllEffectsOnOff( true, _spInfo.rcvId );
		}
	}

	private void BoilingLariatAssetDestory( BoilingLariatInfo _spInfo ){

		_spInfo.screenCrack.SafeDestroy();
		_spInfo.bloodEffect.SafeDestroy();
	}

	#endregion

	#region 「スパイラルライン」

	//
	// Process
	//
	public void DoubleBurialSkillArrow( bool _firstFlag ){ this._UpdateTagergetArrow( _firstFlag ); }
	/// <summary>
	/// Phase is set to SKLEXECWAIT before the coroutine starts and is only moved to TURNEND at the
	/// coroutine's end, so the phase stays waiting for the whole skill.
	/// </summary>
	public void PhaseSP_DoubleBurial(){
		this.SetPhaseSts( PHASE_STS.SKLEXECWAIT );
		StartSP( SP_STARTMODE.MODE1VSALL );
		StartCoroutine( this._PhaseSP_DoubleBurial() );
	}

	private IEnumerator _PhaseSP_DoubleBurial(){
		var execInfo = new DoubleBurialInfo();
		// The info object is built from the current skill user and hit ids and is shared by every
		// step below.
		execInfo.Initialize( this.G_SklUseID, this.G_SklHitID );
		yield return this.WaitForFixedSeconds( 0.3f );

		// 本来基本情報取得は ReciprocalValueAction で行うが、
		// 投げやガードブレイクの関係で値が変わるため（危ないので）ここで取得している
		_DoubleBurial_Preparation( execInfo );

		// Yielding an IEnumerator runs it as a nested coroutine and waits for it, so each step
		// fully completes before the next.
		yield return _DoubleBurial_ThrowEnemy( execInfo );
		yield return this.WaitForFixedSeconds( 0.2f );
		yield return _DoubleBurial_SetPunishmentX( execInfo );
		yield return this.WaitForFixedSeconds( 0.2f );
		yield return _DoubleBurial_Fall( execInfo );

		// Adds the final hit to totalDamage, which already holds swing hits from
		// _DoubleBurial_SwingHitCheck and both fall impacts are reported separately; the sum goes
		// to spMobAnaStart.
		execInfo.totalDamage += (int)this.ACTUAL_SP_UpdateDamageWithAddStatus( execInfo.rcvId, execInfo.atkId, 0, 0, _hitCntType: HIT_COUNT_TYPE.LAST );
		this.SetHitDmagePos( execInfo.rcvId, execInfo.atkId, 0, false, false, true );

		// mobage用アクションパラメータ
		yield return StartCoroutine(this.spMobAnaStart(execInfo.totalDamage));

		// Finish処理
		yield return StartCoroutine( _DoubleBurial_RemovePunishmentX( execInfo ) );
		// Finish runs after the prop has blinked out, restoring sorting, effects and positions.
		_DoubleBurial_Finish( execInfo );

		this.SetPhaseSts( PHASE_STS.TURNEND );
	}

	/// <summary>
	/// 準備
	/// </summary>
	private void _DoubleBurial_Preparation( DoubleBurialInfo execInfo ){

		// skillDmg is read once here and reused for both impacts in _DoubleBurial_Fall, so later
		// changes to the target do not alter them.
		execInfo.skillDmg = this.GetSkillDamageWeakCheck( execInfo.rcvId, false );

		// プレイヤー
		execInfo.atkStatus.SetCharaPat( DISPPAT.WAIT );
		execInfo.atkBall.SetOffsetRotZ( 0f );
		// あとで戻すので念のため記憶
		execInfo.AtkEffectsParam = new ChrStatus.ToggleEffectsParam();
		// BackFire is set false in the stored parameters; the same object is passed back in
		// _DoubleBurial_Finish to switch effects on again.
		execInfo.AtkEffectsParam.BackFire = false;
		execInfo.atkStatus.ToggleAllEffects( false, execInfo.AtkEffectsParam );

		execInfo.atkBall.BackFireOFF();

		// 敵
		execInfo.rcvBall.StopDamagedAnim();
		execInfo.rcvBall.ChgChrIdleOFF();
		execInfo.rcvStatus.SetCharaPat( DISPPAT.DMAGE );
		execInfo.RcvEffectsParam = new ChrStatus.ToggleEffectsParam();
		// The receiver's parameters are kept too, and reused only if it is still alive at the
		// finish.
		execInfo.rcvStatus.ToggleAllEffects( false, execInfo.RcvEffectsParam );
	}

	// ####################################################################################

	/// <summary>
	///  ぶん投げ
	/// </summary>
	private IEnumerator _DoubleBurial_ThrowEnemy( DoubleBurialInfo execInfo ){
		
		// 変更が早めに予想される定数
		const float	FIRSTPULL_EXTENT = 20f;

		// Start positions are captured once; the chain keeps atkStartPos as its anchor for the
		// whole throw.
		Vector2 atkStartPos = execInfo.atkStatus.nowpos2;
		Vector2 rcvStartPos = execInfo.rcvStatus.nowpos2;

		// 呪縛発射＆投げ始め
			execInfo.PiranianBrace.SetActive( true );
			execInfo.PiranianBrace.script.ShowBrace( true );
			// The chain's far end eases from attacker to receiver over 0.3 seconds, reaching the
			// receiver before the pull begins.
			yield return Fade.FloatFade(_t => {
				Vector2	chainPos = NikuEase.Lerp( atkStartPos, rcvStartPos, _t, NikuEase.EASING.QuadOut );
				execInfo.PiranianBrace.script.SetChain( atkStartPos, chainPos );
			}, 0.3f );

		// トゲ解除、敵びっくり
			execInfo.PiranianBrace.script.ShowBrace( false );
			execInfo.rcvBall.ChgChrIdleOFF();
			execInfo.rcvStatus.SetCharaPat( DISPPAT.DMAGE );

		// ちょっとググッ
			yield return Fade.FloatFade(_t => {

				float	tremble = NikuEase.Lerp( FIRSTPULL_EXTENT, 0f, _t, NikuEase.EASING.QuadIn );
				// direc swings between -1 and 1 several times while tremble decays from 20 to 0,
				// giving a shake that dies out; the offset is their product along x.
				float	direc = NikuEase.LerpWave( -1f, 1f, _t, NikuEase.EASINGWAVE.QuadOutInWave, 5, ( 1f - Mathf.Sqrt( 0.5f ) ) / 2f );
				Vector2	offsetPos = Vector2.right * tremble * direc;

				execInfo.rcvBall.SetOffsetPos( offsetPos );
				execInfo.PiranianBrace.script.SetChain( atkStartPos, rcvStartPos + offsetPos );
			}, 0.4f );

		// ブンブン始め
			Vector2	pullVector = ( execInfo.atkStatus.nowpos2 - execInfo.rcvStatus.nowpos2 ).normalized;
			// pullVector points from receiver to attacker, and pullEndPos lies 175 beyond the
			// attacker; with attacker at (0,0) and receiver at (-100,0), pullVector is (1,0),
			// pullEndPos (175,0) and pullDirection 1.
			Vector2	pullEndPos = execInfo.atkStatus.nowpos2 + pullVector * 175f;
			int		pullDirection = (pullVector.x >= 0f) ? 1 : -1;

			execInfo.rcvLife.HideDamageAnime();
			yield return Fade.FloatFade(_t => {
				
				float nowAngle = NikuEase.LerpWave( 0f, -45f, _t, NikuEase.EASINGWAVE.QuadOutInWave ) * pullDirection;
				execInfo.atkBall.SetOffsetRotZ( nowAngle );
				// The attacker's x offset is atkSize times the x of the up vector rotated by the
				// lean angle, so the body shifts sideways in step with its tilt.
				execInfo.atkBall.SetOffsetPos( Vector2.right * execInfo.atkSize * Vector2.up.GetRotated( nowAngle ).x );
	
				Vector2	nowPos2 = NikuEase.Lerp( rcvStartPos, pullEndPos, _t, NikuEase.EASING.QuadOut );
				execInfo.rcvStatus.setNowPos( nowPos2 );
				execInfo.rcvBall.SetPos( nowPos2 );
				execInfo.PiranianBrace.script.SetChain( atkStartPos, nowPos2 );
			}, 0.3f );

		// 確定アーチ移動

			float	startAngle = pullVector.GetAngle() - 90f;
			if( startAngle < -180f ){
				startAngle += SD_ROT_RETURNJUMP;
			}
			startAngle += SD_ROT_RETURNJUMP * 4f * pullDirection;
			float	endAngle = 45f * pullDirection;

			yield return Fade.FloatFade(_t => {

				float nowAngle = NikuEase.Lerp( startAngle, endAngle, _t, NikuEase.EASING.QuadIn );
				// The receiver travels a circle of radius 175 around atkStartPos, the same
				// distance pullEndPos was placed at, so the arc starts where the pull ended.
				Vector2	nowPos2 = atkStartPos + Vector2.up.GetRotated( nowAngle ) * 175f;

				execInfo.rcvStatus.setNowPos( nowPos2 );
				execInfo.rcvBall.SetPos( nowPos2 );
				execInfo.PiranianBrace.script.SetChain( atkStartPos, nowPos2 );

				// Hits are checked every frame of the swing, so anyone the receiver passes through
				// can take damage.
				_DoubleBurial_SwingHitCheck( execInfo );
			}, 1.6f );	// ← 数値直打ち（演出なのである程度値はずれる）

		// 投げ、放り投げ移動
			Vector2	rcvThrowPos = execInfo.rcvStatus.nowpos2;

			execInfo.PiranianBrace.script.ShowBrace( true );
			// Shadow scale-out runs in parallel while the receiver is lifted, since it is started
			// rather than yielded.
			StartCoroutine( execInfo.rcvBall.ShadowScaleOut( KUMO_SPD_WAIT, 0f, 0f, 0f, NORVIRIX.Easing.QuadOut ) );
			yield return Fade.FloatFade(_t => {

				Vector2	nowPos2 = NikuEase.Lerp( rcvThrowPos, atkStartPos, _t, NikuEase.EASING.QuadOut );
				execInfo.PiranianBrace.script.SetChain( atkStartPos, nowPos2 );

				// Only the ball's offset rises to 800 and spins two turns; its position is
				// unchanged, so the chain end alone slides back toward the attacker.
				float nowHeight = NikuEase.Lerp( 0f, 800f, _t, NikuEase.EASING.QuadOut );
				execInfo.rcvBall.SetOffsetPos( Vector2.up * nowHeight );

				float nowAngle = NikuEase.Lerp( 0f, 360f * 2f, _t, NikuEase.EASING.Linear );
				execInfo.rcvBall.SetOffsetRotZ( nowAngle );

			}, 0.4f );	// ← 数値直打ち（演出なのである程度値はずれる）

			execInfo.PiranianBrace.SetActive( false );
	}

	/// <summary>
	/// ぶん回しの最中判定
	/// </summary>
	private void _DoubleBurial_SwingHitCheck( DoubleBurialInfo execInfo ){
		// 3vs3及び2vs2で直接用いることを想定したチェック処理
		G_Ring.ChrList.ForEach(( ChrStatus checkSts ) => {
			// Each ring character is tested against the swung receiver, skipping the receiver
			// itself and anyone isTargetChr rejects.
			int	checkId = checkSts.chrid;

			if( checkId == execInfo.rcvId ){ return; }	// 投げの相手は対象外
			if( !checkSts.isTargetChr() ){ return; }

			float	dist = Vector2.Distance( execInfo.rcvStatus.nowpos2, checkSts.nowpos2 );
			// Overlap uses the checked character's sizeH against the receiver's size; distance
			// 150, sizeH 60 and rcvSize 100 gives 90 <= 100, a hit.
			if( dist - checkSts.sizeH <= execInfo.rcvSize ){
				// 相手に当たっていたら
				if ( HitManager.chkHit(execInfo.atkId, checkId) ){ return; }	// 相手に判定濃度を当てたかどうかのチェック
				HitManager.setHit(execInfo.atkId, checkId, checkSts.nowpos2);
				// ぶん回し中の当たり判定でWeakチェックはしない(回転中なので倒れた演出を行わない為)
				checkSts.chrBall.SetKnockBack();	// 当たった相手に被弾ポーズ
				int	curDmage = (int)this.ACTUAL_SP_UpdateDmage( checkId, execInfo.atkId, (int)GetSkillDmage( checkId ), 1, _hitCntType: HIT_COUNT_TYPE.LAST );
				this.SetHitDmagePos( checkId, execInfo.atkId, curDmage );
				this._SetSkillHitEffect( execInfo.atkId, checkId, checkSts.nowpos2, 0.25f, false, false, execInfo.atkStatus, 1f, 1f, true );
				SoundManagerUI.Instance.PlaySE( SeId.SE_29 );

				// Swing damage adds to totalDamage, which later joins the final hit for
				// spMobAnaStart.
				execInfo.totalDamage += curDmage;

			} else {
				// 当たっていない場合は判定濃度を戻す
				HitManager.clrHit(execInfo.atkId, checkId);
			}
		});
	}

	// ####################################################################################

	/// <summary>
	/// パニッシュメントＥＸセットアップ
	/// </summary>
	private IEnumerator _DoubleBurial_SetPunishmentX( DoubleBurialInfo execInfo ){

		// ここから技演出
		CommonDropOtherToFilterBack( execInfo, new List<ChrStatus> { execInfo.atkStatus, execInfo.rcvStatus } );

		// 攻撃側のバラつき防止
		Vector2	atkSetupPos = NIKU.RING_CENTER_POS2 + Vector2.right * 250f * (float)execInfo.directionModifier;
		// Jump target is 250 from ring centre on the side given by directionModifier; -1 puts it
		// 250 left.
		execInfo.atkBall.SetCommonJumpTo( atkSetupPos, 250f, 2.5f );
		yield return execInfo.atkBall.WaitForConfReady();

		yield return this.WaitForFixedSeconds( 0.2f );
		
		Vector2	pxSetupPos = execInfo.PunishmentXSetupPos;

		// 810 degrees is two full turns plus 90, added on top of the angle to the setup point, so
		// the chain whirls twice before pointing there.
		float	endAngle = 810f * execInfo.directionModifier + ( ( atkSetupPos - pxSetupPos ) * (float)execInfo.directionModifier ).GetAngle();
		float	startLength = execInfo.PiranianBrace.script.minChainLength;
		float	endLength = 1000f;

		// 呪縛再発射
			execInfo.PiranianBrace.script.ShowBrace( true );
			execInfo.PiranianBrace.SetActive( true );

				// soundFlag lives outside the lambda so it persists across frames; each time the
				// signed angle passes the next multiple of SD_ROT_RETURNJUMP one sound plays and
				// the threshold advances.
				int	soundFlag = 1;

			yield return Fade.FloatFade(_t => {
		
				float	nowAngle = NikuEase.Lerp( 0f, endAngle, _t, NikuEase.EASING.QuadIn );
				float	nowLength = NikuEase.Lerp( startLength, endLength, _t, NikuEase.EASING.QuadIn );
				Vector2	nowPos = atkSetupPos + Vector2.up.GetRotated( nowAngle ) * nowLength;
				execInfo.PiranianBrace.script.SetChain( atkSetupPos, nowPos );

					if( execInfo.directionModifier * nowAngle >= SD_ROT_RETURNJUMP * soundFlag ){
						SoundManagerUI.Instance.PlaySE( SeId.SE_21 );
						soundFlag++;
					}

			}, 0.8f );

		yield return this.StartToEndCutinCo();
		yield return this.WaitForFixedSeconds( 0.2f );

		// パニッシュメントＥＸ射出＆振り回し
			Vector2	pxStartPos = atkSetupPos + Vector2.up.GetRotated( endAngle ) * ( endLength - 250f );
			Vector2	pxEndPos = pxSetupPos;

			execInfo.PiranianBrace.script.ShowBrace( false );
			execInfo.PunishmentX.SetActive( true );
			SoundManagerUI.Instance.PlaySE( SeId.SE_35 );

			yield return Fade.FloatFade(_t => {

				float nowAngle = NikuEase.LerpWave( 0f, -45f, _t, NikuEase.EASINGWAVE.QuadInOutWave ) * execInfo.directionModifier;
				execInfo.atkBall.SetOffsetRotZ( nowAngle );
				Vector2	offsetPos = Vector2.right * execInfo.atkSize * Vector2.up.GetRotated( nowAngle ).x;
				execInfo.atkBall.SetOffsetPos( offsetPos );

				Vector2	nowPos = NikuEase.Lerp( pxStartPos, pxEndPos, _t, NikuEase.EASING.QuadIn );
				execInfo.PunishmentX.localPosition = nowPos;

				// The chain starts at the attacker plus its lean offset so it stays attached to
				// the tilted body.
				Vector2 braceStartPos = atkSetupPos + offsetPos;
				execInfo.PiranianBrace.script.SetChain( braceStartPos, nowPos );
			}, 0.35f );

	}

	/// <summary>
	/// ぶん回し終了
	/// </summary>
	private IEnumerator _DoubleBurial_Fall( DoubleBurialInfo execInfo ){

		// 敵操作
		execInfo.rcvBall.ChgChrIdleOFF();
		execInfo.rcvStatus.SetCharaPat( DISPPAT.DMAGE );
		// Receiver is placed 800 above the prop's setup point with its offset cleared, replacing
		// the height faked by the throw's offset.
		Vector2	rcvStartPos = execInfo.PunishmentXSetupPos + Vector2.up * 800f;
		execInfo.rcvStatus.setNowPos( rcvStartPos );
		execInfo.rcvBall.SetPos( rcvStartPos );
		execInfo.rcvBall.SetOffsetPos( Vector2.zero );

		// インパクトエフェクト
		float	pxImpactHeight = 500f;
		Vector2 impactPos = execInfo.PunishmentXSetupPos + Vector2.up * ( pxImpactHeight + execInfo.PunishmentX.script.HitCheckHeight );
		Vector2 cameraMovement = impactPos - NIKU.RING_CENTER_POS2;
		// Camera moves by the impact point's distance from ring centre.
		RingCamera.ZoomInFree( cameraMovement.x, cameraMovement.y, 0.4f );

		// 地面への落下開始
		StartCoroutine( execInfo.rcvBall.ShadowScaleIn( KUMO_SPD_WAIT, 0f, 0f, 0f, NORVIRIX.Easing.QuadIn ) );

		yield return Fade.FloatFade(_t => {

			Vector2	nowPos = NikuEase.Lerp( rcvStartPos, impactPos, _t, NikuEase.EASING.QuadIn );
			execInfo.rcvStatus.setNowPos( nowPos );

			float	nowAngle = NikuEase.Lerp( 0f, 360f, _t, NikuEase.EASING.Linear );
			execInfo.rcvBall.SetOffsetRotZ( nowAngle );

			// In the second half of the fall the prop rises from 0 to 500; (_t - 0.5) * 2 maps
			// 0.5..1 to 0..1, so _t = 0.75 gives 0.5.
			if( _t >= 0.5f ){
				float	nowHeight = NikuEase.Lerp( 0f, pxImpactHeight, ( _t - 0.5f ) * 2f, NikuEase.EASING.QuadOut );
				execInfo.PunishmentX.script.SetOffsetPos( Vector2.up * nowHeight );
				
				Vector2	braceEndPos = execInfo.PunishmentXSetupPos + Vector2.up * nowHeight;
				execInfo.PiranianBrace.script.SetChain( execInfo.atkStatus.nowpos2, braceEndPos );

				float	pxAngle = NikuEase.LerpWave( 0f, -45f, ( _t - 0.5f ) * 2f, NikuEase.EASINGWAVE.QuadInOutWave ) * execInfo.directionModifier;
				execInfo.atkBall.SetOffsetRotZ( pxAngle );
			}

		}, 0.4f );

		this._StartSkillOnomatopoeia( execInfo.rcvId, 120f, 0f, true );
		this._SetSkillHitEffect( execInfo.atkId, execInfo.rcvId, execInfo.rcvStatus.nowpos2 + Vector2.down * execInfo.rcvSize, 0.25f, false, false, execInfo.atkStatus, 1f, 1f, true );
		SoundManagerUI.Instance.PlaySE( SeId.SE_29 );
		G_BoundEffect.SetBoundEx(80.0, 0.2f);

		int iDmg = 0;
		// First impact uses the skillDmg captured in preparation.
		iDmg = (int)this.BKUP_SP_UpdateDmage( execInfo.rcvId, execInfo.atkId, execInfo.skillDmg, 10, _hitCntType: HIT_COUNT_TYPE.LAST );
		this.SetHitDmagePos( execInfo.rcvId, execInfo.atkId, iDmg );

		execInfo.rcvBall.ChgChrIdleOFF();

		// ぐちゃぐちゃ
		// ( プテレスポンピングの技をぐちゃぐちゃに改変 )
			Vector2	relativePos = Vector2.up * execInfo.PunishmentX.script.HitCheckHeight;
			Vector2	rotationPivotPos = execInfo.PunishmentXSetupPos + Vector2.up * pxImpactHeight;
			yield return Fade.FloatFade(_t => {

				// ( プテレスポンピングだと左右共用で値が変わってしまうので )
				float	rcvAngle = NikuEase.Lerp( 0f, 1260f, _t, NikuEase.EASING.QuadOut ) * execInfo.directionModifier;
				Vector2	rotLength = relativePos.GetRotated( rcvAngle );
				Vector2	nowPos = rotationPivotPos + rotLength;

				execInfo.rcvStatus.setNowPos( nowPos );
				execInfo.rcvBall.SetPos( nowPos );
				execInfo.rcvBall.SetOffsetRotZ( rcvAngle );
				execInfo.PunishmentX.script.SetOffsetRotZ( rcvAngle );

			}, 0.75f );

		// シェイクしない代わりにズームをOutにしてみる
		RingCamera.ZoomOUT( 0.2f );

		// 真ん中へ落下	
			yield return Fade.FloatFade(_t => {

				float nowHeight = NikuEase.Lerp( pxImpactHeight, 0f, _t, NikuEase.EASING.QuadIn );
				execInfo.PunishmentX.script.SetOffsetPos( Vector2.up * nowHeight );
				Vector2	braceEndPos = execInfo.PunishmentXSetupPos + Vector2.up * nowHeight;
				execInfo.PiranianBrace.script.SetChain( execInfo.atkStatus.nowpos2, braceEndPos );

				// Receiver hangs HitCheckHeight below the falling chain end, keeping the end pose
				// of the spin.
				Vector2	nowPos = braceEndPos + relativePos.GetRotated( 180f );
				execInfo.rcvStatus.setNowPos( nowPos );
				execInfo.rcvBall.SetPos( nowPos );

				float	pxAngle = NikuEase.LerpWave( 0f, 45f, _t, NikuEase.EASINGWAVE.QuadInOutWave ) * execInfo.directionModifier;
				execInfo.atkBall.SetOffsetRotZ( pxAngle );

			}, 0.2f );	// インパクトと間隔狭めて

		// パニッシュメント破壊
			HitStop.Instance.SetHitStop( this.G_SklUseID, HITTYPE.SKILL );
			// Crack gimmick is placed at the receiver's position after the drop.
			GimicManager.Instance.SetGimicPrefab( execInfo.rcvStatus.nowpos2.x, execInfo.rcvStatus.nowpos2.y, GimicManager.GIMIC_OBJ_ID.CRACK );

		// 確定ヒット＠４被
			this._StartSkillOnomatopoeia( execInfo.rcvId, 120f, 120f, true );
			HitStop.Instance.SetHitStop( this.G_SklUseID, HITTYPE.SKILL );
			this._SetSkillHitEffect( execInfo.atkId, execInfo.rcvId, execInfo.rcvStatus.nowpos2 + Vector2.down * execInfo.rcvSize, 0.25f, false, false, execInfo.atkStatus, 1f, 1f, false );
			SoundManagerUI.Instance.PlaySE( SeId.SE_28 );	// ガラスが割れる音
			G_BoundEffect.SetBoundEx(150.0, 0.2f);

			int dropDmg = 0;
			// Second impact repeats the first damage call with the same stored skillDmg.
			dropDmg = (int)this.BKUP_SP_UpdateDmage( execInfo.rcvId, execInfo.atkId, execInfo.skillDmg, 10, _hitCntType: HIT_COUNT_TYPE.LAST );
			this.SetHitDmagePos( execInfo.rcvId, execInfo.atkId, dropDmg );
			execInfo.rcvBall.ChgChrIdleOFF();
	}

	/// <summary>
	/// 呪縛再回収
	/// </summary>
	private IEnumerator _DoubleBurial_Pullback( DoubleBurialInfo execInfo ){
		
		// 毎回 PunishmentX.localPosition を取得すると最終位置がずれる可能性があるので、開始時に取得
		Vector2	braceStartPos = execInfo.PunishmentX.localPosition;
		// 変更してずれる可能性を潰しておく(自キャラが画面外に行って最終ダメージが落ちる場合があったので)
		Vector2	braceEndPos = execInfo.atkStatus.nowpos2;

		execInfo.PiranianBrace.script.ShowBrace( true );

		yield return Fade.FloatFade(_t => {
			Vector2 nowPos = NikuEase.Lerp( braceStartPos, braceEndPos, _t, NikuEase.EASING.QuadOut );
			execInfo.PiranianBrace.script.SetChain( execInfo.atkStatus.nowpos2, nowPos );
		}, 0.25f );

		// Chain is hidden once retracted; this runs alongside the blinking in
		// _DoubleBurial_RemovePunishmentX.
		execInfo.PiranianBrace.SetActive( false );
	}


	/// <summary>
	/// パニッシュメントＥＸ点滅＆削除
	/// </summary>
	private IEnumerator _DoubleBurial_RemovePunishmentX( DoubleBurialInfo execInfo ){
		// 呪縛削除
			StartCoroutine( this._DoubleBurial_Pullback( execInfo ) );

			// 点滅
			for( int cnt = 0; cnt < 8; cnt ++ ){
				// Each blink gets 0.02 seconds shorter, from 0.15 on the first to 0.01 on the
				// eighth, about 1.28 seconds in all, and the prop ends hidden.
				yield return this.WaitForFixedSeconds( 0.15f - cnt * 0.02f );
				execInfo.PunishmentX.SetActive( true );
				yield return this.WaitForFixedSeconds( 0.15f - cnt * 0.02f );
				execInfo.PunishmentX.SetActive( false );
			}
	}
	
	/// <summary>
	/// ソート戻し＆画面位置戻し
	/// </summary>
	private void _DoubleBurial_Finish( DoubleBurialInfo execInfo ){
		// Sorting is switched back on before characters move again.
		this.SortFlag = true;

		// エフェクトはここで削除
		execInfo.ClearEffects();
		
		// Rope display uses the enum value offset from LEFTTOP by directionModifier, tying the
		// shown rope to the side the skill used.
		RingRope.Instance.SetRopeDisp( (NIKUDIR)((int)NIKUDIR.LEFTTOP + execInfo.directionModifier), true );

		// エフェクトOnとリング前進
		execInfo.atkStatus.ToggleAllEffects( true, execInfo.AtkEffectsParam );
		// Attacker effects come back with the stored parameters before it jumps back to its
		// initial position.
		execInfo.atkBall.SetCommonJumpTurnTo( execInfo.atkInitialPos, 300f, 3f, 0f, 1 );
		
		// 敵はエフェクトOnと位置回転を「既に」戻した上で、突き飛ばしそうなのでチェック
		if( execInfo.rcvStatus.isEnemyAlive ){
			execInfo.rcvStatus.ToggleAllEffects( true, execInfo.RcvEffectsParam );
			execInfo.rcvBall.SetOffsetRotZ( 0f );
		}
	}

	#endregion

	#region 「ＧＯＤ　ＫＩＮＮＩＫＵ　ＤＲＩＶＥＲ」
	/// <summary>
	/// ＧＯＤ　ＫＩＮＮＩＫＵ　ＤＲＩＶＥＲ
	/// </summary>

	/// -----------------------------------------------Process------------------------------------------------------

	public void PhaseSP_GodKinnikuDriver_Start(){
		this._PhaseSP_GodKinnikuDriver_Start();
	}

	public void GodKinnikuDriverSkillArrow( bool _firstFlag ){ 
		// Fixed area distance passed to the single-target arrow for this skill.
		const float distance = 111.2f;
		this._UpdateSingleTargetArrowWithArea( _firstFlag, distance ); 
	}

	/// <summary>
	///  スキル発動
	/// </summary>
	private void _PhaseSP_GodKinnikuDriver_Start(){

		// Phase is set to waiting before the info is built and the coroutine starts.
		this.SetPhaseSts( PHASE_STS.SKLEXECWAIT );

		var	spInfo = new GodKinnikuDriverInfo( this.G_SklUseID, this.G_SklHitID );

		// フィルターバック
		GodKinnikuDriverFilterBackOutsideOfCircle( spInfo );

		StartCoroutine( this._PhaseSP_GodKinnikuDriver( spInfo ) );
	}

	#endregion

}
