/*
 * Runs the scripted SP skill sequences for the battle as Unity coroutines on the SeqBattle partial
 * class. The Four Arm Dragon Fist helpers run hit effects, target shaking and split damage in
 * parallel over a set number of punch rounds. The one-armed shoulder throw chains setup, dash,
 * crouch, mini jump, throw with damage and exit, each awaited in turn, with one info object
 * carrying positions, flags and damage between the steps. Cement armour builds an info object,
 * runs a cement blast, a per-target punch combo and a final lift-and-slam, sums damage for every
 * target and cleans up. Both chains end by setting the phase to TURNEND.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Niku;
using NORVIRIX;

/// <summary>
/// SP発動デモ専用
/// </summary>
public partial class SeqBattle{

    #region FourArmDragonFist

    /// <summary>
    /// 猛壊戯極意《猛壊戯龍殺》演出です。
    private IEnumerator FourArmDragonFistRandomPunch( FourArmDragonFistInfo _sklInfo )
    {
        // Waits one fixed step before the punch effect is switched on.
        yield return YieldInstructionCache.WaitForFixedUpdate;

        _sklInfo.PunchEffect.SetActive(true);

        // The looping sound effect is started and not awaited, so it plays alongside the punches.
        StartCoroutine(SoundManagerUI.Instance.ContinuousPlaySE(SeId.SE_125,LINK_CORE_SIZEY,0.1f,1f));

        // The shaking and the hit effects are started and not awaited. This coroutine's own length
        // comes only from the waits below: one fixed step plus LastPunchTime, the same span the
        // hit-effect loop fills with its punches.
        StartCoroutine( FourArmDragonFistHitChrVibe( _sklInfo ) );
        StartCoroutine( FourArmDragonFistRandomHitEffect( _sklInfo ) );
        yield return YieldInstructionCache.WaitForFixedUpdate;
        yield return this.WaitForFixedSeconds( _sklInfo.LastPunchTime );
    }

    /// <summary>
    /// 猛壊戯極意《猛壊戯龍殺》演出です。
    /// N発目のパンチの部分
    private IEnumerator FourArmDragonFistRandomHitEffect( FourArmDragonFistInfo _sklInfo )
    {
        // Each round puts one hit effect on every target and shakes the camera once. With
        // LastPunchTime 1.2 and 6 punches, each round waits 0.2 s. If RandomPunchMaxNum is 0, no
        // round runs and the division below is never reached.
        for ( int i = 0; i < _sklInfo.RandomPunchMaxNum; i++ )
        {
            foreach ( SPHitInfo chrInfo in _sklInfo.HitCharaList )
            {
                Vector2 size = new Vector2(
                    UnityEngine.Random.Range( 40, 40 ),
                    UnityEngine.Random.Range( 30, 30 ) );

                // The hit is pushed half the effect width away from where the target was hit, left
                // for HitId 0 and right for any other id. With a width of 40 that is 20 units.
                Vector2 pos =
                    chrInfo.PositionWhenHit +
                    new Vector2( chrInfo.HitId == 0 ? -size.x / 2 : size.x / 2, 0f );

                // The weak-hit flag and the attacker's status come from the info object, so each
                // effect reflects how that target was hit.
                _SetSkillHitEffect(
                    _sklInfo.atkId,
                    chrInfo.HitId,
                    pos,
                    0.25f,
                    false,
                    chrInfo.WeakHit,
                    _sklInfo.atkStatus );
            }

            // A single random factor scales the shake; for example 2.0 shakes the camera by 26.
            float cameraShakeRandomPower = UnityEngine.Random.Range( 1.5f , 2.5f );

            G_BoundEffect.SetBoundEx( 13f * cameraShakeRandomPower, 0.06f, false, 1, false );
            // The punches are spread evenly over LastPunchTime, the time the punch phase waits.
            yield return this.WaitForFixedSeconds( _sklInfo.LastPunchTime / _sklInfo.RandomPunchMaxNum );
        }
    }

    /// <summary>
    /// 猛壊戯極意《猛壊戯龍殺》演出です。
    /// 対象キャラの震える演出を始める
    private IEnumerator FourArmDragonFistHitChrVibe( FourArmDragonFistInfo _sklInfo )
    {
        // Every target gets the damage pose and a vibration that is started and not awaited. A
        // fixed step between targets staggers their starts slightly.
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // 対象キャラの震える演出を始める
        foreach ( SPHitInfo chrInfo in _sklInfo.HitCharaList )
        {
            // ダメージ状況／バイブレーション
            SetCharaPat( chrInfo.HitId, NIKU_ENUMS.DISPPAT.DMAGE );
            StartCoroutine( chrInfo.HitBall.SetCharaVibeTime( 0.7f, 2.5f ) );

            yield return YieldInstructionCache.WaitForFixedUpdate;
        }
    }

    /// <summary>
    /// 猛壊戯極意《猛壊戯龍殺》演出です。
    /// ダメージ処理を行う
    private IEnumerator FourArmDragonFistUpdateDamage( FourArmDragonFistInfo _sklInfo )
    {
        // Damage is applied in RandomPunchMaxNum rounds, and each round gives every target one
        // share. With 3 rounds, i = 0 and 1 use SIMPLE and i = 2 uses LAST, so only the final
        // share counts as the closing hit.
        for ( int i = 0; i < _sklInfo.RandomPunchMaxNum; i++ )
        {
            foreach ( var info in _sklInfo.HitCharaList )
            {
                int hitCnt = _sklInfo.RandomPunchMaxNum;
                // Integer division: a skill damage of 100 over 3 hits gives 33 per hit, with the
                // remainder dropped.
                float hitOneSkillDamage = GetSkillDamageWeakCheck( info.HitId, info.WeakHit ) / hitCnt;
                // The popup shows the change in getSklDmage across the update, not the requested
                // share. For example, 120 before and 153 after shows 33.
                int backUpDamage = G_Ring.ChrList[info.HitId].getSklDmage();
                BKUP_SP_UpdateDmage( 
                    info.HitId, 
                    _sklInfo.atkId, 
                    (int)hitOneSkillDamage, 
                    hitCnt, 
                    ( i < ( hitCnt - 1 ) ) ? NIKU_ENUMS.HIT_COUNT_TYPE.SIMPLE : NIKU_ENUMS.HIT_COUNT_TYPE.LAST );

                float addDamage = G_Ring.ChrList[info.HitId].getSklDmage() - backUpDamage;
                SetHitDmagePos( info.HitId, _sklInfo.atkId, (int)addDamage, false, false );
            }

            // The damage rounds are one fixed step apart, so they finish long before the visual
            // punches, which are spread over LastPunchTime.
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }
    }
    #endregion

    /// <summary>
    /// This public entry starts the throw sequence and returns at once; the phase is only changed
    /// when the exit step runs.
    /// </summary>
    public void PhaseSP_OneArmedShoulderThrow()
    {
        StartCoroutine(_PhaseSP_OneArmedShoulderThrow());
    }

    private IEnumerator _PhaseSP_OneArmedShoulderThrow()
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // The info object is built from the current G_SklUseID and G_SklHitID. Every step below is
        // awaited, so the steps run strictly in order and share this one object.
        OneArmedShoulderThrowInfo sklInfo = new OneArmedShoulderThrowInfo( G_SklUseID, G_SklHitID );

        // 演出準備
        yield return StartCoroutine( OneArmedShoulderThrowSetUp( sklInfo ) );

        // ダッシュ
        yield return StartCoroutine( OneArmedShoulderThrowReadyMove( sklInfo ) );

        // ジャンプして振り回し
        yield return StartCoroutine( OneArmedShoulderThrowMiniJump( sklInfo ) );

        // ダメージ処理
        yield return StartCoroutine( OneArmedShoulderThrowUpdateDamage( sklInfo ) );

        // totalDamage was filled in by the damage step just before, so this step must follow it.
        yield return StartCoroutine( spMobAnaStart( sklInfo.totalDamage ) );

        // 演出終了
        OneArmedShoulderThrowExit( sklInfo );
    }

    private IEnumerator OneArmedShoulderThrowSetUp( OneArmedShoulderThrowInfo _sklInfo )
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // The receiver's knockback is allowed to finish before SP mode starts and the damage is
        // worked out.
        yield return StartCoroutine( _sklInfo.rcvBall.WaitKnockBack() );
        StartSP( NIKU_ENUMS.SP_STARTMODE.MODE1VS1, true );
        // isHitWeak is stored first because the damage lookup on the next line needs it.
        // oneHitSkillDamage is then applied in the throw step.
        _sklInfo.isHitWeak = ChkHitWeak( _sklInfo.rcvId, _sklInfo.atkId, -1, true, false, false );
        _sklInfo.oneHitSkillDamage = GetSkillDamageWeakCheck( _sklInfo.rcvId, _sklInfo.isHitWeak );
        _DispSpChrEffectJump( false, _sklInfo.atkId, _sklInfo.rcvId );

		// Idling, life gauge, back fire and boss fire are switched off for both fighters during
		// the sequence. The exit step switches them on again.
		OneArmedShoulderThrowAllEffectsOnOff(false, _sklInfo.atkId, _sklInfo.rcvId);
    }

    /// <summary>
    /// Clears the flags set during the throw: NONPRI on the attacker and HIGHPRI on the receiver.
    /// It restores the attacker's effects, and only then ends the turn.
    /// </summary>
    private void OneArmedShoulderThrowExit( OneArmedShoulderThrowInfo _sklInfo )
    {
        _DispSpChrEffectJump( true, _sklInfo.atkId, _sklInfo.rcvId );
		OneArmedShoulderThrowAllEffectsOnOff(true, _sklInfo.atkId);
        _sklInfo.atkStatus.clrStatusFlag( ChrStatus.CHR_USESTS_NONPRI );
        _sklInfo.rcvStatus.clrStatusFlag( ChrStatus.CHR_USESTS_HIGHPRI );

        // A receiver that did not survive keeps its rotation and pose, and its effects stay off.
        if(isChrAlive(_sklInfo.rcvId))
        {
            _sklInfo.rcvBall.ClearOffsetRotZ();
            _sklInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
            OneArmedShoulderThrowAllEffectsOnOff(true, _sklInfo.rcvId);
        }

        SetPhaseSts( PHASE_STS.TURNEND );
    }

	/// <summary>
	/// params lets a caller toggle one fighter or both in a single call.
	/// </summary>
	private void OneArmedShoulderThrowAllEffectsOnOff(bool _b, params int[] _ids)
	{
		foreach (int id in _ids)
		{
			var ball = G_ChrBall[id];
			var status = G_Ring.ChrList[id];
			var life = G_ChrLife[id];

			ball.ControlCharacterIdling(_b);
			status.ControlLifeGaugeIfMyClientEnemy(_b);
			ball.DispBackFire(_b);
			ball._DispBossFire(_b);
		}
	}
    private IEnumerator OneArmedShoulderThrowReadyMove( OneArmedShoulderThrowInfo _sklInfo )
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // 敵側の移動情報を事前に渡して、カメラを動かします
        Coroutine cameraCo = StartCoroutine(RingCamera.Instance.zoomInFreeCoroutine (
            0f,
            _sklInfo.rcvPos.y,
            0.2f
        ));

        // 掴んで移動
        Vector3 stAtkPos = _sklInfo.atkPos;
        // The attacker stops 0.7 of throwDintance from the receiver: on its right when
        // rcvRingLeftFlg is set, on its left otherwise. A throwDintance of 100 gives 70 units.
        float standDistance = _sklInfo.throwDintance * 0.7f;
        Vector3 edAtkPos = _sklInfo.rcvPos + ( _sklInfo.rcvRingLeftFlg ? Vector3.right : Vector3.left ) * standDistance;

        yield return StartCoroutine( Fade.FloatFade( ( t ) => 
            {
                _sklInfo.atkStatus.setNowPos( NikuEase.Lerp( stAtkPos, edAtkPos, t, NikuEase.EASING.Linear ) ); 
            }, 0.1f ) );
        // The attacker takes HIGHPRI once it reaches the receiver. The throw step later swaps it
        // over to the receiver.
        _sklInfo.atkStatus.setStatusFlag( ChrStatus.CHR_USESTS_HIGHPRI );
        _sklInfo.rcvStatus.SetCharaPat( NIKU_ENUMS.DISPPAT.DMAGE );

        // カメラが動き終わるまで待つ
        yield return cameraCo;

        // 共通演出　開始
        yield return this.StartCoroutine( StartToEndCutinCo( null, null, null ) );

        stAtkPos = _sklInfo.atkPos;
        // Both fighters sink by 0.3 of their own size while their height squashes to 0.8 over 0.3
        // s. A size of 100 sinks 30 units.
        edAtkPos = stAtkPos + Vector3.down * (_sklInfo.atkSize * 0.3f);

        Vector3 stRcvPos = _sklInfo.rcvPos;
        Vector3 edRcvPos = stRcvPos + Vector3.down * (_sklInfo.rcvSize * 0.3f);

        yield return StartCoroutine( Fade.FloatFade( ( t ) =>
            {
                _sklInfo.atkStatus.setNowPos( NikuEase.Lerp( stAtkPos, edAtkPos, t, NikuEase.EASING.QuadOut ) );
                _sklInfo.rcvStatus.setNowPos( NikuEase.Lerp( stRcvPos, edRcvPos, t, NikuEase.EASING.QuadOut ) );
                Vector2 scale = new Vector2( 1f, NikuEase.Lerp( 1f, 0.8f, t, NikuEase.EASING.QuadOut ) );
                _sklInfo.atkBall.SetBodyScale( scale );
                _sklInfo.rcvBall.SetBodyScale( scale );
            }, 0.3f ) );
    }

    private IEnumerator OneArmedShoulderThrowMiniJump( OneArmedShoulderThrowInfo _sklInfo )
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        Vector3 stAtkPos = _sklInfo.atkPos;
        // The jump undoes the sink by raising each fighter 0.3 of its size. It also eases the body
        // scale from the attacker's current scale back to one; both bodies use the attacker's
        // scale.
        Vector3 edAtkPos = stAtkPos + Vector3.up * (_sklInfo.atkSize * 0.3f);

        Vector3 stRcvPos = _sklInfo.rcvPos;
        Vector3 edRcvPos = stRcvPos + Vector3.up * ( _sklInfo.rcvSize * 0.3f );

        Vector2 stBodyScale = _sklInfo.atkBall.GetBodyScale();

        // Both offsets rise to 100. The throw step starts its offsets from this same height of
        // 100.
        Vector2 edJumpPos = Vector2.up * 100f;

        yield return StartCoroutine( Fade.FloatFade( ( t ) =>
            {
                _sklInfo.atkStatus.setNowPos( NikuEase.Lerp( stAtkPos, edAtkPos, t, NikuEase.EASING.QuadOut ) );
                _sklInfo.rcvStatus.setNowPos( NikuEase.Lerp( stRcvPos, edRcvPos, t, NikuEase.EASING.QuadOut ) );
                Vector2 scale = NikuEase.Lerp( stBodyScale, Vector2.one, t , NikuEase.EASING.QuadOut );
                _sklInfo.atkBall.SetBodyScale( scale );
                _sklInfo.rcvBall.SetBodyScale( scale );

                Vector2 pos = NikuEase.Lerp( Vector2.zero, edJumpPos, t, NikuEase.EASING.QuartOut );
                _sklInfo.atkBall.SetOffsetPos( pos );
                _sklInfo.rcvBall.SetOffsetPos( pos );
            }, 0.2f ) );
    }

    private IEnumerator OneArmedShoulderThrowUpdateDamage( OneArmedShoulderThrowInfo _sklInfo )
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        Vector3 stRcvPos = _sklInfo.rcvPos;
        // In the first half of the throw, the receiver travels to half of throwDintance beyond the
        // attacker and rises by twice the attacker's size. It turns to -180 or 180 degrees, with
        // the sign taken from rcvRingLeftFlg.
        Vector3 edRcvPos = _sklInfo.atkPos + ( _sklInfo.rcvRingLeftFlg ? Vector3.right : Vector3.left ) * ( _sklInfo.throwDintance * 0.5f );
        Vector2 stRcvOffsetPos = Vector2.up * 100f;
        Vector2 edRcvOffsetPos = stRcvOffsetPos + Vector2.up * _sklInfo.atkSize * 2f;
        float rcvStRot = 0f;
        float rcvEdRot = _sklInfo.rcvRingLeftFlg ? -180f : 180f;

        yield return StartCoroutine( Fade.FloatFade( ( t ) => 
            {
                // 移動
                _sklInfo.rcvStatus.setNowPos( NikuEase.Lerp( stRcvPos, edRcvPos, t, NikuEase.EASING.QuadIn ) ); 

                // ジャンプ
                _sklInfo.rcvBall.SetOffsetPos( NikuEase.Lerp( stRcvOffsetPos, edRcvOffsetPos, t, NikuEase.EASING.QuadIn ) );

                // 回転
                _sklInfo.rcvBall.SetOffsetRotZ( NikuEase.Lerp( rcvStRot, rcvEdRot, t, NikuEase.EASING.SinOut ) );
            }, 0.1f ) );

        // The flags swap here: the attacker drops HIGHPRI and takes NONPRI, and the receiver takes
        // HIGHPRI. The exit step clears both.
        _sklInfo.atkStatus.clrStatusFlag( ChrStatus.CHR_USESTS_HIGHPRI );
        _sklInfo.atkStatus.setStatusFlag( ChrStatus.CHR_USESTS_NONPRI );
        _sklInfo.rcvStatus.setStatusFlag( ChrStatus.CHR_USESTS_HIGHPRI );

        // ダッシュして向きを変える
        stRcvPos = _sklInfo.rcvPos;
        // In the second half, the receiver moves another half throwDintance and both offsets fall
        // back to zero. The receiver's rotation continues from 180 to 270 degrees in the same
        // direction.
        edRcvPos = stRcvPos + ( _sklInfo.rcvRingLeftFlg ? Vector3.right : Vector3.left ) * ( _sklInfo.throwDintance * 0.5f );
        stRcvOffsetPos = _sklInfo.rcvBall.GetOffsetPos();
        Vector2 stAtkOffsetPos = Vector2.up * 100f;
        rcvStRot = _sklInfo.rcvRingLeftFlg ? -180f : 180f;
        rcvEdRot = _sklInfo.rcvRingLeftFlg ? -270f : 270f;

        yield return StartCoroutine( Fade.FloatFade( ( t ) => 
            {
                // 移動
                _sklInfo.rcvStatus.setNowPos( NikuEase.Lerp( stRcvPos, edRcvPos, t, NikuEase.EASING.QuadOut ) ); 

                // ジャンプ
                _sklInfo.rcvBall.SetOffsetPos( NikuEase.Lerp( stRcvOffsetPos, Vector2.zero, t, NikuEase.EASING.QuadOut ) );
                _sklInfo.atkBall.SetOffsetPos( NikuEase.Lerp( stAtkOffsetPos, Vector2.zero, t, NikuEase.EASING.QuadIn ) );
                // 回転
                _sklInfo.rcvBall.SetOffsetRotZ( NikuEase.Lerp( rcvStRot, rcvEdRot, t, NikuEase.EASING.SinIn ) );
            }, 0.1f ) );

        // The bounce is much stronger than the 13 to 33 of the punch rounds, marking the landing.
        G_BoundEffect.SetBoundEx(50.0, 0.5f, false, 15, false);                //		今回の打撃専用の揺れ
        SoundManagerUI.Instance.PlaySE(SeId.SE_29, 1f);	//	（仮呼び出し

		_StartSkillOnomatopoeia(_sklInfo.rcvId, 30f, 50f, false, 1f, 1f);
		_SetSkillHitEffect(_sklInfo.atkId, _sklInfo.rcvId, _sklInfo.rcvPos, 0.25f, false, _sklInfo.isHitWeak, _sklInfo.atkStatus);

        // The receiver's gauge is switched back on before the damage lands, so the change is
        // shown.
        _sklInfo.rcvStatus.ControlLifeGaugeIfMyClientEnemy(true);

        int backUpDamage = _sklInfo.rcvStatus.getSklDmage();
        // totalDamage is the value returned by ACTUAL_SP_UpdateDamageWithAddStatus, and the popup
        // subtracts the earlier getSklDmage from it. A return of 160 and a backup of 40 shows 120.
        _sklInfo.totalDamage = (int)ACTUAL_SP_UpdateDamageWithAddStatus( _sklInfo.rcvId, _sklInfo.atkId, _sklInfo.oneHitSkillDamage, -1, NIKU_ENUMS.HIT_COUNT_TYPE.LAST );
        SetHitDmagePos( _sklInfo.rcvId, _sklInfo.atkId, _sklInfo.totalDamage - backUpDamage, false, false, true );

        // A short pause, then the zoom-out is awaited so the camera has settled before the mob
        // step.
        yield return this.WaitForFixedSeconds(0.2f);

        // 演出終了
        yield return StartCoroutine( RingCamera.Instance.zoomOutCoroutine( 0.25f ) );
    }
    #region CementArmor

    /// <summary>
    /// セメントアーマー 演出です。
    /// </summary>
    public void PhaseExtremeShoulderArmoryStart() { _PhaseExtremeShoulderArmoryStart(); }

    /// <summary>
    /// The arrow uses a fixed skill-area height rather than one read from the skill data.
    /// </summary>
    public void ExtremeShoulderArmorySkillArrow(bool _firstFlag)
    {
        float sklAreaHeight = 111.2f;

        _UpdateSingleTargetArrowWithArea(_firstFlag, sklAreaHeight);
    }

    /// <summary>
    /// The phase is set to SKLEXECWAIT and SP mode starts for one against all before the coroutine
    /// is launched. This method returns immediately.
    /// </summary>
    private void _PhaseExtremeShoulderArmoryStart() {
        var execInfo = new ExtremeShoulderArmoryInfo();
		execInfo.Initialize (G_SklUseID, G_SklHitID);							//		シグナ野郎演出用の情報登録

		// スキル中は画面外からも矢印を表示する
		SetPhaseSts (PHASE_STS.SKLEXECWAIT);

		StartSP (NIKU_ENUMS.SP_STARTMODE.MODE1VSALL, true);
		StartCoroutine (_PhaseSP_ExtremeShoulderArmory (execInfo));
    }

    /// <summary>
    /// カメラ　－＞　演出開始 ----> 攻撃210-------->セメント殺法演出　-------> セメント殺法　>　ダメージ処理
    /// </summary>
    IEnumerator _PhaseSP_ExtremeShoulderArmory(ExtremeShoulderArmoryInfo execInfo)
    {
        yield return YieldInstructionCache.WaitForEndOfFrame;
        // 攻撃側のポーズを最初待機に
        execInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);

        // The attacker's rotation is reset before the cement step, which sets its own angle.
        execInfo.atkBall.SetOffsetRotZ(0.0f);
        _ExtremeShoulderArmory_Preparation(execInfo);

        // The three attack steps run in order, with 0.2 s pauses between them.
        yield return _ExtremeShoulderArmory_CementAttack(execInfo);

        yield return this.WaitForFixedSeconds(0.2f);

        yield return _ExtremeShoulderArmory_Combo(execInfo);

        yield return this.WaitForFixedSeconds(0.2f);

        yield return _ExtremeShoulderArmory_FinalAttack(execInfo);


		// Every target gets a final update with zero damage and zero hits. The returned values are
		// summed into totalDamage, which the mob step receives; the popups show 0.
		execInfo.rcvList.ForEach(hitInfo =>
		{
			execInfo.totalDamage += (int)ACTUAL_SP_UpdateDamageWithAddStatus(hitInfo.RcvId, execInfo.atkId, 0, 0, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
            SetHitDmagePos(hitInfo.RcvId, execInfo.atkId, 0, false, false, true);
        });

        // The jump back to the starting spot is not awaited. The zoom-out and the mob step run
        // during it, and WaitForConfReady below holds cleanup until it lands.
        execInfo.atkBall.SetCommonJumpTurnTo(execInfo.atkInitialPos, 250f, 2.5f, 0f, 0);

        RingCamera.ZoomOUT(0.25f);

        yield return spMobAnaStart(execInfo.totalDamage);

        // スキル終了
        yield return execInfo.atkBall.WaitForConfReady();
        _ExtremeShoulderArmory_Cleanup(execInfo);

        // The turn ends only after cleanup has restored effects.
        SetPhaseSts(PHASE_STS.TURNEND);
    }

    /// <summary>
    /// Effects go off for the attacker and every target; cleanup switches them on again, for
    /// targets only if they are alive.
    /// </summary>
    private void _ExtremeShoulderArmory_Preparation(ExtremeShoulderArmoryInfo execInfo)
    {
        // 演出時間内だけ、関係者のエフェクトをOFFにします
		execInfo.atkStatus.ToggleAllEffects (false);

        execInfo.rcvList.ForEach(hitInfo => {
            hitInfo.RcvStatus.ToggleAllEffects(false);
        });

        CommonDropToFilterBackOutsideOfCircle(execInfo, execInfo.rcvInitialPos, 194.59999f);
    }

    /// <summary>
    /// Showing the skill effect hides the attacker's body and re-runs Init each time; hiding it
    /// shows the body again.
    /// </summary>
    private void _ExtremeShoulderArmory_ShowEffect(ExtremeShoulderArmoryInfo execInfo, bool show)
    {
        execInfo.skillEfc.SetActive(show);
        if (show)
        {
            execInfo.skillEfc.script.Init();
            execInfo.atkBall.SetBodyDispOFF();
        }
        else
        {
            execInfo.atkBall.SetBodyDispON();
        }
    }

    private IEnumerator _ExtremeShoulderArmory_CementAttack(ExtremeShoulderArmoryInfo execInfo)
    {
		// The direction points from the receiver toward the ring centre, and the attacker lands
		// DistanceFromRcv along it. The next steps wait for that landing.
		Vector2 directionFromRcv = (NIKU.RING_CENTER_POS2 - execInfo.rcvStatus.nowpos2).normalized;
		execInfo.atkBall.SetCommonJumpTurnTo(execInfo.rcvStatus.nowpos2 + directionFromRcv * execInfo.DistanceFromRcv, 250, 2.5f, 0f, 1);
		RingCamera.ZoomINCHR(execInfo.rcvId, execInfo.atkId, 0.25f);
		yield return execInfo.atkBall.WaitForConfReady();

		yield return this.WaitForFixedSeconds(0.2f);
		_ExtremeShoulderArmory_ShowEffect(execInfo, true);
		// The rotation set here is undone at the end of this step.
		execInfo.atkBall.SetOffsetRotZ(Vector2Extensions.GetAngleZ(directionFromRcv) - 90f, false);
		execInfo.skillEfc.script.PlayAbsorbParticleEffects();
		yield return this.WaitForFixedSeconds(1.2f);
		yield return execInfo.skillEfc.script.PlayShoulderSpinAnimation(1f, 10);

		// ボケをだします
		_StartSkillOnomatopoeia(execInfo.rcvId, execInfo.rcvSize + 70, execInfo.rcvSize, false, 1f, 1f);

		execInfo.skillEfc.script.PlayCannonParticleEffects();
 
		SoundManagerUI.Instance.PlaySE(SeId.SE_36, 1f);	//	（仮呼び出し

		yield return this.WaitForFixedSeconds(0.35f);

        // Each target gets the damage pose, a hit effect placed at the main receiver's position,
        // and one LAST hit of its own skill damage. Its body overlays are looked up by its index
        // in rcvList, so bodyEfc and normalBodyEfc must have at least as many entries as rcvList.
        execInfo.rcvList.ForEach(skillTarget =>
        {
            int targetId = skillTarget.RcvId;
            ChrStatus targetStatus = skillTarget.RcvStatus;
            ChrBall targetBall = targetStatus.chrBall;

            targetStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
			targetBall.ChgChrIdleOFF();
			_SetSkillHitEffect(execInfo.atkId, targetId, execInfo.rcvPos, 0.01f, false, false, execInfo.rcvStatus);

            float targetDamage = (int)GetSkillDmage(targetId);
            float dmg = BKUP_SP_UpdateDmage(targetId, execInfo.atkId, (int)targetDamage, 1, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
            SetHitDmagePos(targetId, execInfo.atkId, (int)dmg, false, false, true);

			execInfo.bodyEfc[execInfo.rcvList.IndexOf(skillTarget)].script.ChangeColor(Color.gray);
			execInfo.bodyEfc[execInfo.rcvList.IndexOf(skillTarget)].script.SetFill(0f);
			execInfo.bodyEfc[execInfo.rcvList.IndexOf(skillTarget)].SetActive(true);
			execInfo.normalBodyEfc[execInfo.rcvList.IndexOf(skillTarget)].SetActive(true);
			execInfo.normalBodyEfc[execInfo.rcvList.IndexOf(skillTarget)].script.Initialize(targetStatus, true);
			execInfo.bodyEfc[execInfo.rcvList.IndexOf(skillTarget)].script.Initialize(targetStatus, true);
        });

		yield return this.WaitForFixedSeconds(0.1f);	//次で主役だけ強調して表示したいので

		// The overlays are layered from bottom to top: the normal body, the coloured body, the
		// normal head, then the coloured head.
		execInfo.rcvList.ForEach(skillTarget =>
		{
			execInfo.bodyEfc[execInfo.rcvList.IndexOf(skillTarget)].script.BodyDepth = (execInfo.normalBodyEfc[execInfo.rcvList.IndexOf(skillTarget)].script.BodyDepth + 1);
			execInfo.normalBodyEfc[execInfo.rcvList.IndexOf(skillTarget)].script.HeadDepth = (execInfo.normalBodyEfc[execInfo.rcvList.IndexOf(skillTarget)].script.BodyDepth + 2);
			execInfo.bodyEfc[execInfo.rcvList.IndexOf(skillTarget)].script.HeadDepth = (execInfo.normalBodyEfc[execInfo.rcvList.IndexOf(skillTarget)].script.BodyDepth + 3);
		});

		// The fill rises from 0 to 0.25. The combo step builds on that same 0.25 base.
		yield return Fade.FloatFade((_t) => {
			float colorFill = NikuEase.Lerp( 0f, 0.25f, _t, NikuEase.EASING.Linear);
			execInfo.bodyEfc.ForEach(fx => fx.script.SetFill(colorFill));
		}, MIXER_SCA_UP_MOVE, false);

        execInfo.atkBall.SetOffsetRotZ(0f, false);
        _ExtremeShoulderArmory_ShowEffect(execInfo, false);
    }

    private IEnumerator _ExtremeShoulderArmory_Combo(ExtremeShoulderArmoryInfo execInfo)
    {
        execInfo.comboEfc.SetActive(true);
		for (int i = 0; i < execInfo.rcvList.Count; i++)
		{
			int targetId = execInfo.rcvList[i].RcvId;
			ChrStatus targetSts = execInfo.rcvList[i].RcvStatus;
			ChrBall targetBall = targetSts.chrBall;

            // 右への攻撃フラグによって向きを変える。
            int direction = execInfo.atkPos.x <= targetSts.nowpos2.x ? 1 : -1;
			Vector2 jumpTargetPos = targetSts.nowpos2 + Vector2.left * direction * (execInfo.atkSize + targetSts.sizeH);
			execInfo.atkBall.SetCommonJumpTurnTo(jumpTargetPos, 250f, 2.5f, 0f, 0);
			yield return execInfo.atkBall.WaitForConfReady ();

			// The combo effect is placed at the attacker only after the landing has been awaited.
			execInfo.comboEfc.localPosition = execInfo.atkStatus.nowpos;

			execInfo.comboEfc.script.TargetStatus = targetSts;
			// hitCount restarts for each target. If the combo hits three times, the fill goes 0.5,
			// 0.75, 1.0.
			int hitCount = 0;
			const float fillPerHit = 0.25f;
            // On each hit the callback plays a sound and shows a hit effect, knocks the target
            // back, applies one LAST hit, and raises the fill.
            yield return execInfo.comboEfc.script.PunchCombo(3, (_v) => 
            {
                hitCount++;
				SoundManagerUI.Instance.PlaySE(SeId.SE_21, 1f);
				_SetSkillHitEffect(execInfo.atkId, targetId, (Vector2)_v, 0.25f, false, false, execInfo.atkStatus, 0.2f, 0.2f, true);
                targetSts.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
				targetBall.ChgChrIdleOFF();
				targetBall.SetKnockBack();
                float targetDamage = (int)GetSkillDmage(targetId);
				float dmg = BKUP_SP_UpdateDmage(targetId, execInfo.atkId, (int)targetDamage, 1, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
				SetHitDmagePos(targetId, execInfo.atkId, (int)dmg, true, false, true);

				execInfo.bodyEfc[i].script.SetFill(0.25f + (hitCount * fillPerHit));
			});
		}

		yield return this.WaitForFixedSeconds(0.4f);	//コンボ用でかい演出間隔
	}

    private IEnumerator _ExtremeShoulderArmory_FinalAttack(ExtremeShoulderArmoryInfo execInfo)
    {
        // Sets up the final attack: the attacker lands beside the main receiver at half their
        // combined sizes. Sizes 100 and 80 with direction 1 give an offset of (-90, 0).
        int direction = execInfo.atkPos.x <= execInfo.rcvStatus.nowpos2.x ? 1 : -1;
		Vector2 distanceFromRcv = Vector2.left * direction * (execInfo.atkSize + execInfo.rcvSize) / 2.0f;
        Vector2 jumpTargetPos = execInfo.rcvStatus.nowpos2 + distanceFromRcv;
		execInfo.atkBall.SetCommonJumpTurnTo(jumpTargetPos, 250f, 2.5f, 0f, 0);
		yield return execInfo.atkBall.WaitForConfReady ();

		// The attacker squashes to 0.7 height while its offset drops by atkSize times (1 - scale).
		// With size 100 that ends 30 units down.
		yield return Fade.FloatFade((float t) =>
			{
				float scale = NikuEase.Lerp(1, 0.7f, t, NikuEase.EASING.QuadOut);
				execInfo.atkBall.SetBodyScale(new Vector2(1, scale));
				execInfo.atkBall.SetOffsetPos(Vector2.down * execInfo.atkSize * (1-scale));
			}, 0.1f);
		
		SoundManagerUI.Instance.PlaySE(SeId.SE_58, 1f);	//	（仮呼び出し

		execInfo.rcvLife.HideDamageAnime();

        // Both shadows shrink during the rise and are scaled back in for the fall.
        StartCoroutine(execInfo.atkBall.ShadowScaleOut (0.4f, 0, 0, 0, Easing.Linear));
		StartCoroutine(execInfo.rcvBall.ShadowScaleOut (0.4f, 0, 0, 0, Easing.Linear));

        // JUMP処理
		yield return Fade.FloatFade((float t) => 
			{
				// The scale uses t * 4, so its input reaches 1 when the rise is a quarter done.
				float scale = NikuEase.Lerp(0.7f, 1, t * 4.0f, NikuEase.EASING.QuadOut);
				execInfo.atkBall.SetBodyScale(new Vector2(1, scale));
				Vector2 transOffsetScale = Vector2.down * execInfo.atkSize * (1-scale);
				float height = NikuEase.Lerp(0, 800f, t, NikuEase.EASING.QuadOut);
				execInfo.atkBall.SetOffsetPos(Vector2.up * height + transOffsetScale);
				execInfo.rcvBall.SetOffsetPos(Vector2.up * height);
				// The rotation goes from 0 to 90 times direction, and the attacker's position is
				// the offset turned by that angle about the receiver. The next fade continues from
				// 90 to 180, which leaves the attacker on the receiver's other side.
				float rot = NikuEase.Lerp(0, 90, t, NikuEase.EASING.SinIn) * direction;
				execInfo.rcvBall.SetOffsetRotZ(rot, false);
				execInfo.atkBall.SetOffsetRotZ(rot, false);
				Vector2 pos = execInfo.rcvStatus.nowpos2 + distanceFromRcv.GetRotated(rot);
				execInfo.atkStatus.setNowPos(pos);
				execInfo.atkBall.SetPos(pos);
			}, 0.4f);

		StartCoroutine(execInfo.atkBall.ShadowScaleIn (0.4f, 0, 0, 0, Easing.Linear));
		StartCoroutine(execInfo.rcvBall.ShadowScaleIn (0.4f, 0, 0, 0, Easing.Linear));

		yield return Fade.FloatFade((float t) => 
			{
				// Both fall from 800 back to 0 while the swing completes, so the landing coincides
				// with the 180-degree point.
				float transOffsetHeight = NikuEase.Lerp(800, 0, t, NikuEase.EASING.QuadIn);
				execInfo.atkBall.SetOffsetPos (Vector2.up * transOffsetHeight);
				execInfo.rcvBall.SetOffsetPos (Vector2.up * transOffsetHeight);
				float rot = NikuEase.Lerp(90, 180, t, NikuEase.EASING.SinOut) * direction;
				execInfo.rcvBall.SetOffsetRotZ(rot, false);
				execInfo.atkBall.SetOffsetRotZ(rot, false);
				Vector2 pos = execInfo.rcvStatus.nowpos2 + distanceFromRcv.GetRotated(rot);
				execInfo.atkStatus.setNowPos(pos);
				execInfo.atkBall.SetPos(pos);
			}, 0.4f);
		
		SoundManagerUI.Instance.PlaySE(SeId.SE_28, 1f);	//	（仮呼び出し
        // At impact, the shake, shockwave, crack prop and hit stop all fire at the receiver's
        // position.
        G_BoundEffect.SetBoundEx(120.0, 0.5f, false, 15, false);

        ShowCommonShockWaveEffect(execInfo, execInfo.rcvPos, 194.59999f);
		GimicManager.Instance.SetGimicPrefab(execInfo.rcvStatus.nowpos.x, execInfo.rcvStatus.nowpos.y, GimicManager.GIMIC_OBJ_ID.CRACK, 5f, 1f, 1f);

		HitStop.Instance.SetHitStop(execInfo.atkId, NIKU_ENUMS.HITTYPE.SKILL, true);
		
        execInfo.rcvList.ForEach(rcv =>
            {
				_SetSkillHitEffect(execInfo.atkId, rcv.RcvId, rcv.RcvStatus.nowpos2, 0.5f, false, false, rcv.RcvStatus);
                rcv.RcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
				rcv.RcvStatus.chrBall.ChgChrIdleOFF();
                // Only the main receiver's hit uses LINK_LINE_SIZEH as its hit count; every other
                // target takes 1.
                int hitCount = (rcv.RcvId == execInfo.rcvId ? LINK_LINE_SIZEH : 1);
                float dmg = BKUP_SP_UpdateDmage(rcv.RcvId, execInfo.atkId, (int)GetSkillDmage(rcv.RcvId), hitCount, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
                SetHitDmagePos(rcv.RcvId, execInfo.atkId, (int)dmg, false, false, true);
            });

		yield return this.WaitForFixedSeconds(0.5f);		//ここで切ると突き上げてる対象が浮いて降りてこなくて、最後の方だけ映る。
    }

    /// <summary>
    /// Cleanup clears the skill effects and restores the attacker. A target is reset only when
    /// isEnemyAlive is true.
    /// </summary>
    private void _ExtremeShoulderArmory_Cleanup(ExtremeShoulderArmoryInfo execInfo)
    {
        execInfo.ClearEffects();

		execInfo.atkStatus.ToggleAllEffects(true);

		execInfo.rcvList.ForEach(rcv =>
			{
				if (rcv.RcvStatus.isEnemyAlive)
				{
					rcv.RcvStatus.chrBall.SetOffsetRotZ(0f);
					rcv.RcvStatus.ToggleAllEffects(true);
				}
			});
    }
    #endregion
}
