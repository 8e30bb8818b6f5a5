/*
 * Runs two special-move sequences in a battle. The MachuPicchuCrash coroutines shake, lift, throw
 * and land a target. They share one MachuPicchuCrashParames object, and _MachuPicchuCrash_LiftUp
 * is the one that applies damage. EnemyFallDown writes isRecoveryOffsetPos and SubLand reads it,
 * so EnemyFallDown must finish first. MuscleEvolution starts from _MuscleEvolutionStart.
 * _MuscleEvolutionMain snapshots the four character IDs into a MuscleEvolutionInfo, then runs
 * setup, staged coroutines, pair damage, area damage, landing and exit in a fixed order. The phase
 * moves from SKLEXECWAIT to TURNEND only after exit completes.
 */
using UnityEngine;
using System.Collections;
using System;
using Beltelio;
using Niku;
using Holoville.HOTween;
using System.Collections.Generic;
using Niku.Models.Data;

public partial class SeqBattle : UIBase
{
    //==================================================
    // SP マシュピチュクラッシュ

    // ============================================================
    IEnumerator MachuPicchuCrashEnemyShakeMove( MachuPicchuCrashParames _parames)
    {
        // 振動対象はチェブ
        yield return YieldInstructionCache.WaitForFixedUpdate;
        // The base offset is read once, so the shake swings around a fixed point instead of
        // drifting as each frame's offset feeds the next.
        Vector2 nowPos = _parames.rcvMainBall.GetOffsetPos();
        // Each iteration subtracts one fixedDeltaTime from the 0.35 budget and checks before
        // running the body; with a 0.02 step the check passes for n = 1..17 (0.35 − 0.02·17 = 0.01
        // > 0), giving 17 swings.
        float ReadyMoveTime = 0.35f;
        bool isShake = false;
        while( ( ReadyMoveTime = ReadyMoveTime - Time.fixedDeltaTime ) > 0 )
        {
            Vector2 tmpPos;
            // The two branches sit on opposite sides of nowPos: (+2, +4) one step and (−2, −4) the
            // next, so each swing crosses 4 px horizontally and 8 px vertically.
            if( isShake == true )
            {
                tmpPos = nowPos + Vector2.up * 4.0f;
                tmpPos = tmpPos + Vector2.right * 2.0f;
            }
            else
            {
                tmpPos = nowPos - Vector2.up * 4.0f;
                tmpPos = tmpPos - Vector2.right * 2.0f;
            }
            _parames.rcvMainBall.SetOffsetPos( tmpPos );
            // Flipping the flag after each set makes the next iteration take the opposite branch.
            isShake = !isShake;
            yield return this.WaitForFixedSeconds(0.01f);
        }
        _parames.rcvMainBall.ResetOffsetPos(); // 振動を戻す
        // Holds 0.5 s after the offset is restored before the coroutine ends.
        yield return this.WaitForFixedSeconds( 0.5f );
        yield break;
    }

    IEnumerator MachuPicchuCrashSubLand( MachuPicchuCrashParames _parames)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        // Horizontal step uses the attacker main's sizeH and vertical drop uses the attacker sub's
        // sizeH, so differently sized partners land at different distances.
        float sizeHRareX = _parames.atkMainStatus.sizeH * 2;
        float sizeHRareY = _parames.atkSubStatus.sizeH * 2.65f;
        Vector2 subEndPos = _parames.atkSubStatus.nowpos;
        float offsetMoveLate = 1.0f;
        // EnemyFallDown sets this flag when it mirrors the enemy back from past ±300, and the sub
        // then lands 2.8 times farther in.
        if( _parames.isRecoveryOffsetPos == true )
        {
            offsetMoveLate = 2.8f;
        }
        int turnDirection = 1;
        // The sub moves toward x = 0. Example: x = 120, main sizeH 20, flag set gives 120 − 40·2.8
        // = 8; sub sizeH 20 drops y by 53. An x of exactly 0 takes the else branch, moving right
        // with turn −1.
        if( subEndPos.x > 0 )
        {
            subEndPos = new Vector2(subEndPos.x - sizeHRareX * offsetMoveLate, subEndPos.y - sizeHRareY );
            turnDirection = 1;
        } else {
            subEndPos = new Vector2(subEndPos.x+ sizeHRareX * offsetMoveLate, subEndPos.y - sizeHRareY);
            turnDirection = -1;
        }
        // Jump of height 80 over IRG_1STJUMP_TIME with start and end rotation 0 and one turn whose
        // sign follows the side chosen above.
        _parames.atkSubBall.SetCommonJumpTurn( _parames.atkSubStatus.nowpos, subEndPos, 80.0f, IRG_1STJUMP_TIME, 0.0f, 0.0f, 1 * turnDirection );
        // The shadow scale-in runs alongside and is not awaited; only WaitForConfReady gates the
        // end of this step.
        StartCoroutine( _parames.atkSubBall.ShadowScaleIn(0.01f) );
        yield return StartCoroutine( _parames.atkSubBall.WaitForConfReady() );
        yield break;
    }

    IEnumerator MachuPicchuCrashEnemyFallDown( MachuPicchuCrashParames _parames)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        // 落下ポジションを調整
        Vector2 endPos = _parames.atkMainStatus.nowpos;
        // Cleared on every call so a value left by an earlier use cannot reach SubLand.
        _parames.isRecoveryOffsetPos = false;
        float startEnemyRot;
        float endEnemyRot;
        // The enemy lands 2.5·sizeH beyond the attacker on the outer side. Example: attacker x =
        // 260, sizeH 20 gives 310 > 300, so it mirrors to 310 − 100 = 210, rotations flip to
        // 180→270, and the flag is set. An x of exactly 0 uses the else branch.
        if( endPos.x > 0 )
        {
            endPos = endPos + Vector2.right * ( _parames.atkMainStatus.sizeH * 2.5f );
            endEnemyRot = -270.0f;
            startEnemyRot = -180.0f;
            if( endPos.x > 300.0f )
            {
                endPos = endPos - Vector2.right * 2.0f * ( _parames.atkMainStatus.sizeH * 2.5f );
                startEnemyRot = 180.0f;
                endEnemyRot = 270.0f;
                _parames.isRecoveryOffsetPos = true;
            }
        } else {
            endPos = endPos - Vector2.right * ( _parames.atkMainStatus.sizeH * 2.5f );
            startEnemyRot = 180.0f;
            endEnemyRot = 270.0f;
            if( endPos.x < -300.0f )
            {
                endPos = endPos + Vector2.right * 2.0f * ( _parames.atkMainStatus.sizeH * 2.5f );
                endEnemyRot = -270.0f;
                startEnemyRot = -180.0f;
                _parames.isRecoveryOffsetPos = true;
            }
        }

        // Jump of height 100 from the enemy's current position, rotating from startEnemyRot to
        // endEnemyRot.
        _parames.rcvMainBall.SetCommonJumpTurn( _parames.rcvMainStatus.nowpos, endPos, 100.0f, IRG_1STJUMP_TIME, startEnemyRot, endEnemyRot );
        StartCoroutine( _parames.rcvMainBall.ShadowScaleIn(0.01f) );
        yield return StartCoroutine( _parames.rcvMainBall.WaitForConfReady());
        // The shadow is hidden only during the 0.2 s wobble below and turned back on afterwards.
        _parames.rcvMainBall.SetShadowOFF();

        // Only the y offset changes, taking the LerpWave value between 0 and −15 as t runs; x
        // offset stays 0.
        yield return StartCoroutine( NORVIRIX.Fade.FloatFade( (float _t) => {
                // ゆらゆら
                Vector2 wave = new Vector2(0.0f, NikuMath.LerpWave(0.0f,-15.0f,_t,NikuMath.EASINGWAVE.LinearWave));
                _parames.rcvMainBall.SetOffsetPos(wave);
            },
            0.2f
        ));
        _parames.rcvMainBall.SetShadowON();
        yield break;
    }
    int MachuPicchuCrashDamage( int _skillDamage )
    {
        // Full damage, including added status, is applied to G_SklHitID by G_SklUseID and returned
        // to the caller.
        int allDmg = (int)ACTUAL_SP_UpdateDamageWithAddStatus(G_SklHitID,G_SklUseID, _skillDamage );

        //ダメージポップを表示する
        int sklDmg = G_Ring.ChrList[G_SklHitID].getSklDmage();
        // The popup shows allDmg minus the hit character's getSklDmage value, while the full total
        // is returned. Example: 500 total and 200 recorded gives a 300 popup and a return of 500.
        SetHitDmagePos(G_SklHitID, G_SklUseID, allDmg - sklDmg);
        return allDmg;
  
    }

    IEnumerator MachuPicchuCrashDeadEnd(MachuPicchuCrashParames _parames)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        // ダウン処理
        bool isDeadEnd = false;
        // When isDownDead reports the hit character down, it is marked DOWNDEAD for later
        // handling.
        if( isDownDead( G_SklHitID ) )
        {
            _parames.rcvMainStatus.setStatusFlag( ChrStatus.CHR_USESTS_DOWNDEAD );
            isDeadEnd = true;
        }

        // The extra 0.4 s pause applies only to a downed target that is not in the boss slot;
        // otherwise the coroutine ends after one fixed update.
        if( RingCashManager.GetBossSlot() != G_SklHitID && isDeadEnd == true )
        {
            yield return this.WaitForFixedSeconds(0.4f);
        }

        yield break;
    }

    IEnumerator MachuPicchuCrashAfterAction( MachuPicchuCrashParames _parames)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        // Only a living target is walked back inside the ring and reset; the attackers' idle is
        // restored either way.
        if( isChrAlive( G_SklHitID ) == true )
        {
            float enemySizeH = _parames.rcvMainStatus.sizeH;
            Vector2 startPos = _parames.rcvMainStatus.nowpos;
            // The clamp keeps the whole body within ±300. Example: x = 295, sizeH 30 gives 270.
            float endPosX = Mathf.Clamp(startPos.x, -300.0f + enemySizeH, 300.0f-enemySizeH );
            Vector2 endPos = new Vector2( endPosX, startPos.y );
            _parames.rcvMainBall.SetCommonMove( startPos, endPos, PB_1ST_JUMP_HEIGHT );
            yield return StartCoroutine(_parames.rcvMainBall.WaitForConfReady());
            // Rotation, head and body angles are zeroed after the move so the WAIT pattern starts
            // upright.
            _parames.rcvMainBall.SetOffsetRotZ(0.0f);
            _parames.rcvMainBall.SetHeadOnlyAngle(0.0f);
            _parames.rcvMainBall.SetBodyOnlyAngle(0.0f);
            SetCharaPat( G_SklHitID, NIKU_ENUMS.DISPPAT.WAIT );
            _parames.rcvMainBall.ChgChrIdleON();
        }

        _parames.atkMainBall.ChgChrIdleON();
        _parames.atkSubBall.ChgChrIdleON();
        yield break;

    }

    IEnumerator _MachuPicchuCrash_LiftUp( MachuPicchuCrashParames _parames )
    {
        //! 持ち上げ状態
        //----------------------------------------
        float enemyTurnRotZ = 0.0f;
        // Clears any leftover z rotation before the lift begins.
        _parames.rcvMainBall.SetOffsetRotZ(enemyTurnRotZ);

        yield return this.WaitForFixedSeconds(0.3f);

        Vector3 enpos = _parames.rcvMainStatus.nowpos;
        Vector3 mypos = _parames.atkMainStatus.nowpos;

        // The enemy is held above the attacker by 0.8 of their combined half sizes. Example: 20 +
        // 30 = 50 gives 40 units up.
        float targetDist = (_parames.atkMainStatus.sizeH + _parames.rcvMainStatus.sizeH) * 0.8f;
        Vector3 enTargetOffset = Vector3.up * targetDist;

        // Over 0.1 s the enemy slides from its spot to above the attacker while rotating 0→90 with
        // QuadOut.
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade( (t) =>
        {
            _parames.rcvMainStatus.setNowPos( NORVIRIX.Fade.Lerp( enpos, mypos + enTargetOffset, t ) );
            _parames.rcvMainStatus.chrBall.SetOffsetRotZ( NORVIRIX.Fade.Lerp(0.0f,90.0f,t,NORVIRIX.Easing.QuadOut) );
        },0.1f));

        yield return this.WaitForFixedSeconds(0.2f);

        // Positions are re-read because the lift above moved the enemy after the first capture.
        mypos = _parames.atkMainStatus.nowpos;
        enpos = _parames.rcvMainStatus.nowpos;
        StartCoroutine( _parames.rcvMainStatus.chrBall.ShadowScaleOut(0.15f) );
        _parames.atkMainStatus.chrBall.ChgChrIdleOFF();
        _parames.rcvMainStatus.chrBall.ChgChrIdleOFF();

        // Squash: the attacker's body scales to (1, 0.75) and sinks 17 units, and the enemy is
        // placed with the same offset each frame so it stays held.
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade( (t) =>
        {
            Vector2 body = NORVIRIX.Fade.Lerp(Vector2.one, new Vector2(1.0f,0.75f), t, NORVIRIX.Easing.QuadOut);
            Vector2 pos = NORVIRIX.Fade.Lerp( mypos.ToVector2(), mypos.ToVector2() - Vector2.up*17.0f, t, NORVIRIX.Easing.QuadOut);

            _parames.atkMainStatus.chrBall.SetBodyScale( body );
            _parames.atkMainStatus.setNowPos( new Vector3(pos.x,pos.y) );
            _parames.rcvMainStatus.setNowPos( new Vector3(pos.x + enTargetOffset.x, pos.y + enTargetOffset.y ) );

        },0.1f));


        // Body scale returns to 1 while the held enemy's head tilts 0→30 and body goes
        // SD_ROT_RETURNJUMP→330 over DEVIL_WAIT_TIME.
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade( (t) =>
        {
            Vector2 body = NORVIRIX.Fade.Lerp(new Vector2(1.0f,0.75f), Vector2.one, t, NORVIRIX.Easing.QuadOut);
            Vector2 pos = NORVIRIX.Fade.Lerp( mypos.ToVector2() - Vector2.up*17.0f, mypos.ToVector2() + Vector2.up * 50.0f, t, NORVIRIX.Easing.QuadOut);
            _parames.atkMainStatus.chrBall.SetBodyScale( body );
            _parames.rcvMainStatus.chrBall.SetHeadOnlyAngle(NORVIRIX.Fade.Lerp(0, 30.0f , t, NORVIRIX.Easing.Linear));
            _parames.rcvMainStatus.chrBall.SetBodyOnlyAngle(NORVIRIX.Fade.Lerp(SD_ROT_RETURNJUMP , 330.0f , t, NORVIRIX.Easing.Linear));
        },DEVIL_WAIT_TIME));

        SoundManagerUI.Instance.PlaySE(SeId.SE_29);
        // Damage uses the weak-checked skill value passed through BKUP_SP_UpdateDmage with 5;
        // popup and hit effect use the receiver's position and weakHitFlag.
        int skillDamage = GetSkillDamageWeakCheck(G_SklHitID, _parames.weakHitFlag);
        int allDmg = (int)BKUP_SP_UpdateDmage(_parames.rcvMainId, _parames.atkMainId, skillDamage, 5);
        SetHitDmagePos(_parames.rcvMainId, _parames.atkMainId, allDmg, false, false, true);
        _SetSkillHitEffect(_parames.atkMainId, _parames.rcvMainId, _parames.rcvMainStatus.nowpos, 0.25f, false, _parames.weakHitFlag, _parames.rcvMainStatus);

        // Vibration at 0.7 lasts the 0.75 s wait and is cleared before the final 0.3 s pause.
        _parames.rcvMainStatus.chrBall.SetCharaVibe(0.7f);
        SoundManagerUI.Instance.PlaySE(SeId.SE_30);

        yield return this.WaitForFixedSeconds(0.75f);

        _parames.rcvMainStatus.chrBall.ClrCharaVibe();
        yield return this.WaitForFixedSeconds(0.3f);

        yield break;
    }

    void MachuPicchuCrashPriority( MachuPicchuCrashParames _parames )
    {
        // Fixed values keep the three balls in one relative order: sub highest, receiver middle,
        // main lowest.
        _parames.atkSubBall.SetPriority(852);
        _parames.rcvMainBall.SetPriority(848);
        _parames.atkMainBall.SetPriority(844);
    }

    IEnumerator _MachuPicchuCrashSideTurn( MachuPicchuCrashParames _parames )
    {
        //! 側面で一回転
        //----------------------------------------
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // Unlike the other waits here, this uses scaled real-time WaitForSeconds.
        yield return new WaitForSeconds( 0.7f );
        // Turn direction is the sign of attacker x minus receiver x. Equal x gives 0, and the jump
        // then makes no turns.
        float turnDir = Math.Sign(_parames.atkMainStatus.nowpos.x - _parames.rcvMainStatus.nowpos.x);
        int turnCount = 3;
        float jumpHeight = 200.0f;
        float jumpSpeed = 1.5f;

        SoundManagerUI.Instance.PlaySE(SeId.SE_58);

        // The attacker jumps onto the receiver's position with height 200 and time value 1.5,
        // turning three times in turnDir.
        _parames.atkMainBall.SetCommonJumpTurn(
                _parames.atkMainStatus.nowpos,
                _parames.rcvMainStatus.nowpos,
                jumpHeight,
                jumpSpeed,
                0,0,
                turnCount * (int)turnDir
                )
            ;

        yield return StartCoroutine(_parames.atkMainBall.WaitForConfReady());

        yield break;
    }

    public void PhaseMuscleEvolutionStart ()
    {
        _MuscleEvolutionStart();
    }

    public void MuscleEvolutionSkillArrow( bool _firstFlag )
    {
        // Forwards the first-call flag straight to _UpdateTagTargetAim.
        _UpdateTagTargetAim( _firstFlag );
    }

    void _MuscleEvolutionStart(){
        // Starts 2-vs-2 mode and puts the user and tag partner upright in WAIT before the phase is
        // set and the sequence launched.
        StartSP( NIKU_ENUMS.SP_STARTMODE.MODE2VS2 );

        SetCharaPat(G_SklUseID, NIKU_ENUMS.DISPPAT.WAIT);
        SetCharaPat(G_TagRunID, NIKU_ENUMS.DISPPAT.WAIT);
        G_ChrBall[G_SklUseID].SetOffsetRotZ(0f);
        G_ChrBall[G_TagRunID].SetOffsetRotZ(0f);

        SetPhaseSts(PHASE_STS.SKLEXECWAIT);
        StartCoroutine(_MuscleEvolutionMain());
    }

    IEnumerator _MuscleEvolutionMain()
    {
        // A one-frame wait before the IDs are read into the info object.
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // The G_ IDs are copied here once, and every later stage reads them from sklInfo.
        var sklInfo = new MuscleEvolutionInfo( G_SklUseID, G_TagRunID, G_SklHitID, G_SklHitIDSub, G_SkillType2);
        
        _MuscleEvolutionSetup( sklInfo );

        yield return StartCoroutine(_MuscleEvolutionReady ( sklInfo ));
        yield return StartCoroutine(_MuscleEvolutionJump ( sklInfo ));
        yield return StartCoroutine(_MuscleEvolutionSlideIN ( sklInfo ));
        yield return StartCoroutine(_MuscleEvolutionFaceChange ( sklInfo ));
        yield return StartCoroutine(_MuscleEvolutionCharaJoint ( sklInfo ));
        yield return StartCoroutine(_MuscleEvolutionCharaFormation ( sklInfo ));
        yield return StartCoroutine(_MuscleEvolutionSlideOut ( sklInfo ));

        // Damage is applied only after SlideOut finishes, and the pair total is added to the area
        // total.
        var alldmg = _MuscleEvolutionDamage( sklInfo );
        alldmg += _MuscleEvolutionDamageArea( sklInfo );

        // Landing is started but not awaited yet, so it runs alongside the 1 s wait and the HP
        // meter animation.
        var coStatus =
            StartCoroutine(_MuscleEvolutionLanding ( sklInfo ));
        yield return this.WaitForFixedSeconds(1.0f);

        yield return StartCoroutine(spMobAnaStart(alldmg)); // HPをメーターにアニメーションする

        // Waits for landing to finish before exit, even if it ended during the meter animation.
        yield return coStatus;

        yield return StartCoroutine(_MuscleEvolutionExit ( sklInfo ));

        // ターン終了状態に移行
        SetPhaseSts(PHASE_STS.TURNEND);
    }

    void _MuscleEvolutionSetup( MuscleEvolutionInfo _sklInfo )
    {
        // Each of the three effects is optional: a null prefab or failed instantiate leaves its
        // field unset, and Exit checks for null.
        GameObject effectObj = GetSkillEffect();
        if( effectObj != null )
        {
            GameObject bghObj = UnityEngine.Object.Instantiate(effectObj, Vector2.zero, Quaternion.LookRotation(Vector3.forward)) as GameObject;
            if( bghObj != null )
            {
                // The background effect goes under this child path and takes that node's layer so
                // it renders with it.
                Transform effectAreaposition = G_Transform.FindChild("LayerMove/LayerTOP/R3500");
                NGUITools.SetLayer(bghObj, effectAreaposition.gameObject.layer);
                bghObj.transform.parent = effectAreaposition;
                // Identify resets the local transform after reparenting so the effect sits at the
                // parent's origin.
                bghObj.transform.Identify();
                _sklInfo.bgEffectObj = bghObj;
                _sklInfo.bgEffectScript = bghObj.GetComponent<CommonBGChange>();
                // Effects are created inactive.
                bghObj.SetActive(false);
            }
        }

        effectObj = _GetSpOtherEffectPrefab( "Mantaro" , "1" );
        if ( effectObj != null ){
            GameObject mantObj = UnityEngine.Object.Instantiate(effectObj, Vector2.zero, Quaternion.LookRotation(Vector3.forward)) as GameObject;
            if( mantObj != null ){
                NGUITools.SetLayer(mantObj, _sklInfo.atkMainBall.gameObject.layer );
                mantObj.transform.parent = _sklInfo.atkMainBall.G_TransChrBase;
                mantObj.transform.Identify();
                // Scale cancels 0.7 times the character size and applies chrScale. Example: size
                // 1.0 and chrScale 0.7 give 1.0.
                float sclfctr =  ( 1f / (0.7f * RingCashManager.GetCharaSize(_sklInfo.atkMainId) ) ) * _sklInfo.atkMainStatus.chrScale;
                mantObj.transform.localScale = new Vector3(sclfctr,sclfctr,1f);
                _sklInfo.MantaroObj = mantObj;
                _sklInfo.MantaroScript = mantObj.GetComponent<MuscleEvolutionMantaroEffect>();
                mantObj.SetActive(false);
            }
        }

        effectObj = _GetSpOtherEffectPrefab( "Chaos" , "1" );
        if ( effectObj != null ){
            GameObject crsObj = UnityEngine.Object.Instantiate(effectObj, Vector2.zero, Quaternion.LookRotation(Vector3.forward)) as GameObject;
            if( crsObj != null ){
                NGUITools.SetLayer(crsObj, _sklInfo.atkSubBall.gameObject.layer );
                crsObj.transform.parent = _sklInfo.atkSubBall.G_TransChrBase;
                crsObj.transform.Identify();
                float sclfctr =  ( 1f / (0.7f * RingCashManager.GetCharaSize(_sklInfo.atkSubId) ) ) * _sklInfo.atkSubStatus.chrScale;
                crsObj.transform.localScale = new Vector3(sclfctr,sclfctr,1f);
                _sklInfo.ChaosObj = crsObj;
                crsObj.SetActive(false);
            }
        }

        // All four participants' SP jump effects are turned off; Exit turns them back on only for
        // attackers and living receivers.
        _DispSpChrEffectJump( false, new int[]{ _sklInfo.atkMainId, _sklInfo.atkSubId, _sklInfo.rcvMainId, _sklInfo.rcvSubId } );

        _sklInfo.atkMainBall.BackFireStop();
        _sklInfo.atkSubBall.BackFireStop();

        _sklInfo.atkMainStatus.HideLifeGaugeIfMyClientEnemy();
        _sklInfo.atkSubStatus.HideLifeGaugeIfMyClientEnemy();
        _sklInfo.rcvMainStatus.HideLifeGaugeIfMyClientEnemy();
        _sklInfo.rcvSubStatus.HideLifeGaugeIfMyClientEnemy();

        // Idle is off for all four during the sequence; Exit turns it back on.
        _sklInfo.atkMainBall.ChgChrIdleOFF();
        _sklInfo.atkSubBall.ChgChrIdleOFF();
        _sklInfo.rcvMainBall.ChgChrIdleOFF();
        _sklInfo.rcvSubBall.ChgChrIdleOFF();
    }

    IEnumerator _MuscleEvolutionExit( MuscleEvolutionInfo _sklInfo )
    {
        // References are nulled after Destroy so a repeat call skips them.
        if ( _sklInfo.bgEffectObj   != null )
        {
            UnityEngine.Object.Destroy( _sklInfo.bgEffectObj );
            _sklInfo.bgEffectObj = null;
        }
        _sklInfo.bgEffectScript = null;

        if ( _sklInfo.MantaroObj != null )
        {
            UnityEngine.Object.Destroy( _sklInfo.MantaroObj );
            _sklInfo.MantaroObj = null;
        }
        if ( _sklInfo.ChaosObj != null )
        {
            UnityEngine.Object.Destroy( _sklInfo.ChaosObj );
            _sklInfo.ChaosObj = null;
        }

        _DispSpChrEffectJump( true, new int[]{ _sklInfo.atkMainId, _sklInfo.atkSubId } );

        _sklInfo.atkMainBall.SetBodyDispON();
        _sklInfo.atkSubBall.SetBodyDispON();

        _sklInfo.atkMainStatus.ShowLifeGaugeIfMyClientEnemy();
        _sklInfo.atkSubStatus.ShowLifeGaugeIfMyClientEnemy();
        _sklInfo.atkMainBall.ChgChrIdleON();
        _sklInfo.atkSubBall.ChgChrIdleON();

        var coList = new List<Coroutine>();
        // Only living receivers regain their gauge and idle and make a jump in place from and to
        // nowpos2.
        if( isChrAlive( _sklInfo.rcvMainId ) == true ) 
        {
            _sklInfo.rcvMainStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
            _DispSpChrEffectJump( true, new int[]{ _sklInfo.rcvMainId } );
            _sklInfo.rcvMainStatus.ShowLifeGaugeIfMyClientEnemy();
            _sklInfo.rcvMainBall.ChgChrIdleON();
            _sklInfo.rcvMainBall.SetCommonJumpTurn(_sklInfo.rcvMainStatus.nowpos2, _sklInfo.rcvMainStatus.nowpos2,80.0f,5.0f,90.0f);
            coList.Add(StartCoroutine( _sklInfo.rcvMainBall.WaitForConfReady() ));
        }
        if( isChrAlive( _sklInfo.rcvSubId ) == true ) 
        {
            _sklInfo.rcvSubStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
            _DispSpChrEffectJump( true, new int[]{ _sklInfo.rcvSubId } );
            _sklInfo.rcvSubStatus.ShowLifeGaugeIfMyClientEnemy();
            _sklInfo.rcvSubBall.ChgChrIdleON();
            _sklInfo.rcvSubBall.SetCommonJumpTurn(_sklInfo.rcvSubStatus.nowpos2, _sklInfo.rcvSubStatus.nowpos2,80.0f,5.0f,90.0f);
            coList.Add(StartCoroutine( _sklInfo.rcvSubBall.WaitForConfReady() ));
        }
        // Waits for every started receiver jump; with both receivers dead the list is empty.
        yield return this.WaitForCoroutineGroup(coList);

    }

    private int _MuscleEvolutionDamage( MuscleEvolutionInfo _sklInfo )
    {
        //リング側のバウンドエフェクトを発生させる
        G_BoundEffect.SetBoundEx(50.0, 0.3f);

        // A crack gimmick is placed at the attacker sub's position with value 5.
        GimicManager.Instance.SetGimicPrefab(_sklInfo.atkSubStatus.nowpos.x , _sklInfo.atkSubStatus.nowpos.y , GimicManager.GIMIC_OBJ_ID.CRACK, 5f );

        SoundManagerUI.Instance.PlaySE( SeId.SE_28 );

        _StartSkillOnomatopoeia( _sklInfo.atkSubId, 0.0f, 150.0f, true );


        // The main receiver takes its skill damage from the skill user; a down result marks
        // DOWNDEAD right away.
        int firDmg = (int)ACTUAL_SP_UpdateDamageWithAddStatus(_sklInfo.rcvMainId, _sklInfo.skillUseId, (int)GetSkillDmage(_sklInfo.rcvMainId));
        // ダウン処理
        if( isDownDead( _sklInfo.rcvMainId ) )
        {
            _sklInfo.rcvMainStatus.setStatusFlag( ChrStatus.CHR_USESTS_DOWNDEAD );
        }
        // The hit effect goes midway between attacker main and receiver main, offsets included, so
        // it follows shaken or raised bodies.
        Vector2 medPoint = NikuMath.GetMedPoint( _sklInfo.atkMainStatus.nowpos2 + _sklInfo.atkMainBall.GetOffsetPos(), _sklInfo.rcvMainStatus.nowpos2 + _sklInfo.rcvMainBall.GetOffsetPos() );
        _SetSkillHitEffect(_sklInfo.skillUseId, _sklInfo.rcvMainId, medPoint, 0.25f, false, false, _sklInfo.skillUseStatus );
        SetHitDmagePos(_sklInfo.rcvMainId, _sklInfo.skillUseId, firDmg);

        int scondDmg = (int)ACTUAL_SP_UpdateDamageWithAddStatus(_sklInfo.rcvSubId, _sklInfo.skillUseId, (int)GetSkillDmage(_sklInfo.rcvSubId));
        // ダウン処理
        if( isDownDead( _sklInfo.rcvSubId ) )
        {
            _sklInfo.rcvSubStatus.setStatusFlag( ChrStatus.CHR_USESTS_DOWNDEAD );
        }
        // The second hit pairs attacker sub with receiver sub the same way.
        medPoint = NikuMath.GetMedPoint( _sklInfo.atkSubStatus.nowpos2 + _sklInfo.atkSubBall.GetOffsetPos(), _sklInfo.rcvSubStatus.nowpos2 + _sklInfo.rcvSubBall.GetOffsetPos() );
        _SetSkillHitEffect(_sklInfo.skillUseId, _sklInfo.rcvSubId, medPoint, 0.25f, false, false, _sklInfo.skillUseStatus );
        SetHitDmagePos(_sklInfo.rcvSubId, _sklInfo.skillUseId, scondDmg);


        // The two pair amounts are summed and returned.
        return firDmg + scondDmg;
    }

    private int _MuscleEvolutionDamageArea( MuscleEvolutionInfo _sklInfo )
    {
        int damage = 0;
        // The shock wave is drawn at the attacker sub's position, but hits are measured from
        // RING_CENTER_POS2 below.
        ShowCommonShockWaveEffect( null, _sklInfo.atkSubStatus.nowpos, _sklInfo.shockWaveRadius);
        // Scans character slots 0 to 19, skipping non-targets and both receivers already hit.
        for( int id = 0; id < 20; ++id )
        {
            if( isTargetChr( id ) ==  false ) continue;
            if( id == _sklInfo.rcvMainId || id == _sklInfo.rcvSubId ) continue; // HIT済み

            var stat = G_Ring.ChrList[id];

            double dist = ( NIKU.RING_CENTER_POS2 - stat.nowpos2 ).magnitude;
            // A hit needs dist ≤ radius + sizeH. Example: radius 200, sizeH 30 hits at 225 and
            // skips at 231.
            if( dist > _sklInfo.shockWaveRadius + stat.sizeH ) continue; // 範囲外

            _SetSkillHitEffect(_sklInfo.skillUseId, id, stat.nowpos2, 0.2f, false, false, _sklInfo.skillUseStatus);
            // Area hits pass an extra 1 to the damage update, unlike the pair hits.
            var dmg = (int)ACTUAL_SP_UpdateDamageWithAddStatus(id, _sklInfo.skillUseId, (int)GetSkillDmage(id), 1);
            SetHitDmagePos(id, _sklInfo.skillUseId, dmg);
            // Each area victim is knocked back as well as damaged, and its amount is added to the
            // returned total.
            G_ChrBall[id].SetKnockBack();

            damage += dmg;

        }

        return damage;
    }

    IEnumerator _MuscleEvolutionReady( MuscleEvolutionInfo _sklInfo )
    {
        // スキル開始演出
        _sklInfo.atkMainStatus.SetCharaPat( NIKU_ENUMS.DISPPAT.WAIT );
        // The user gets SKILLWAIT before the opening jumps start.
        _sklInfo.skillUseStatus.setStatusFlag(NIKU_ENUMS.STATUSFLAG.SKILLWAIT);
        // Attacker main jumps to just below receiver main and attacker sub to just above receiver
        // sub, both with height 160.
        _sklInfo.atkMainBall.SetCommonJumpTurn(_sklInfo.atkMainStatus.nowpos2,_sklInfo.rcvMainStatus.nowpos2 - Vector2.up,160.0f,4.0f);
        _sklInfo.atkSubBall.SetCommonJumpTurn(_sklInfo.atkSubStatus.nowpos2,_sklInfo.rcvSubStatus.nowpos2 + Vector2.up,160.0f,4.0f);

        var crList = new List<Coroutine>();
        crList.Add( StartCoroutine(_sklInfo.atkMainBall.WaitForConfReady()) );
        crList.Add( StartCoroutine(_sklInfo.atkSubBall.WaitForConfReady()) );

        // Returns only after both attackers' jumps report ready.
        yield return this.WaitForCoroutineGroup( crList );
    }

}
