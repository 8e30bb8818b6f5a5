/*
 * Scripts three special-attack sequences in battle as Unity coroutines: leap, drop and crush steps
 * under one heading, an overheat crush that also burns nearby characters, and a four-dimension
 * kill. Each public entry only starts its coroutine. That coroutine runs motion helpers in turn
 * with yield return, so each step starts only after the last one ends, and then sets the phase to
 * turn end. The helpers share the skill user and hit indices, the ring's character list and, for
 * the overheat crush, a damage total that its crush and fire steps both add to while running at
 * the same time.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using NORVIRIX;
using Beltelio;

public partial class SeqBattle : UIBase
{







    /// <summary>
    /// Burn radius around the attacker for each skill rank. The fire step clamps the rank to 1..4
    /// before reading this, so the lookup always finds a key; a rank of 7, for example, becomes 4
    /// and reads 120.
    /// </summary>
    Dictionary< int, float > _OverHeatJunkCrush_HitArea = new Dictionary<int, float> {
        { 1, 100.0f },
        { 2, 105.0f },
        { 3, 110.0f },
        { 4, 120.0f },
    };

    // ---------------------------------------------------------------
    //  SP 奈落残酷劇
    // ---------------------------------------------------------------

    IEnumerator _NarakuZanshukei_Jump( ChrStatus MySts, ChrStatus EnSts )
    {
        // Turns the attacker upside down before it leaps.
        MySts.chrBall.SetOffsetRotZ( 180f );
        MySts.SetCharaPat( NIKU_ENUMS.DISPPAT.ATACK );              // 攻撃アニメ

        // Start position is captured once, so both squash tweens below measure from the same point
        // and the body ends where it began.
        Vector2 mypos = MySts.nowpos2;
        // Crouch over 0.1 s: the body's height shrinks to 75% while it sinks 17 units.
        yield return StartCoroutine( Fade.FloatFade( ( _t ) => {
            var scl = Fade.Lerp( Vector2.one, new Vector2(1,0.75f), _t, Easing.QuadOut );
            var pos = Fade.Lerp( mypos, mypos - Vector2.up*17, _t, Easing.QuadOut );
            MySts.chrBall.SetBodyScale( scl );
            MySts.setNowPos( pos );
        }, 0.1f ) );
        // Spring back over 0.1 s, from the crouch to full height and the start position.
        yield return StartCoroutine( Fade.FloatFade( ( _t ) => {
            var scl = Fade.Lerp( new Vector2(1,0.75f), Vector2.one, _t, Easing.QuadOut );
            var pos = Fade.Lerp( mypos - Vector2.up*17, mypos, _t, Easing.QuadOut );
            MySts.chrBall.SetBodyScale( scl );
            MySts.setNowPos( pos );
        }, 0.1f ) );
        SoundManagerUI.Instance.PlaySE( SeId.SE_58 );

        // Idle is turned off so the idle motion doesn't fight the offset tween that lifts the body
        // 1000 units up and off the screen.
        MySts.chrBall.ChgChrIdleOFF();
        MySts.chrBall.SetOffsetMove( Vector2.zero, Vector2.up * 1000, 3f );
        // The shadow fade is started without waiting, so it runs alongside the lift.
        StartCoroutine( MySts.chrBall.ShadowScaleOut( 0.15f, 0, 0, 0, Easing.Linear ) );
        // Waits for the ball to report ready, which ends the leap before the caller moves on.
        yield return StartCoroutine( MySts.chrBall.WaitForConfReady() );
    }
    
    IEnumerator _NarakuZanshukei_Drop( ChrStatus MySts, ChrStatus EnSts )
    {
        // Puts the target half its own height below the attacker, so the two fall in a stack.
        EnSts.setNowPos( MySts.nowpos + Vector3.down * EnSts.sizeH * 0.5f );
        // Both balls start 1000 units up and tween back to zero offset. The target is drawn upside
        // down while it falls.
        MySts.chrBall.SetOffsetRotZ( 0f, true );
        MySts.chrBall.SetOffsetMove( Vector2.up * 1000, Vector2.zero, 4 );
        StartCoroutine( MySts.chrBall.ShadowScaleIn( 0.1f, 0, 0, 0, Easing.Linear ) );
        EnSts.chrBall.SetOffsetRotZ( 180f, true );
        EnSts.chrBall.SetOffsetMove( Vector2.up * 1000, Vector2.zero, 4 );
        StartCoroutine( MySts.chrBall.ShadowScaleIn( 0.1f, 0, 0, 0, Easing.Linear ) );
        // Both waits are needed, so the step ends only when the two falls have landed.
        yield return StartCoroutine( MySts.chrBall.WaitForConfReady() );
        yield return StartCoroutine( EnSts.chrBall.WaitForConfReady() );
    }
    
    IEnumerator _NarakuZanshukei_Crush( ChrStatus MySts, ChrStatus EnSts, bool isHitWeakPoint )
    {
        // Lands the hit: screen bounce, lowered defence on the target, a crack prop at its feet,
        // hit stop, gauges shown again, sound and onomatopoeia text.
        G_BoundEffect.SetBoundEx( 40.0, 0.5f );
        _SetPowerDownStatus( G_SklHitID, 3, 0.5f );     // パワーダウンビット3(防御）を設定する
        GimicManager.Instance.SetGimicPrefab( EnSts.nowpos.x, EnSts.nowpos.y, GimicManager.GIMIC_OBJ_ID.CRACK );
        HitStop.Instance.SetHitStop( G_SklUseID, NIKU_ENUMS.HITTYPE.SKILL, true );
        MySts.chrLife.SetGaugeDisp( MySts.isMyClientEnemy );         // ゲージを表示する
        EnSts.chrLife.SetGaugeDisp( EnSts.isMyClientEnemy );        // ゲージを表示する
        SoundManagerUI.Instance.PlaySE( SeId.SE_28 );
        _StartSkillOnomatopoeia( G_SklHitID, 30, 50, false );
        EnSts.SetCharaPat( NIKU_ENUMS.DISPPAT.DMAGE );

        Vector3 enpos = EnSts.nowpos;
        // Read before this method applies the damage, so a large boss whose hit points are already
        // at zero or below keeps its squashed pose below.
        var isBossFinished = EnSts.isPVEComChara && EnSts.getHitpoint() <= 0 && EnSts.isLBoss;
        _SetSkillHitEffect( G_SklUseID, G_SklHitID, EnSts.nowpos, 0.25f, false, isHitWeakPoint, MySts );
        // Squashes the target to 75% height and sinks it 17 units over 0.1 s, measured from its
        // position captured just above.
        yield return StartCoroutine( Fade.FloatFade( ( _t ) => {
            EnSts.chrBall.SetBodyScale( new Vector2( 1, Fade.Lerp( 1, 0.75f, _t, Easing.QuadOut ) ) );
            EnSts.setNowPos( new Vector3( enpos.x, enpos.y - Fade.Lerp( 0, 17, _t, Easing.QuadOut ), enpos.z ) );
        }, 0.1f ) );
        var skillDamage = GetSkillDamageWeakCheck( G_SklHitID, isHitWeakPoint );
        // The popup shows this total minus the target's stored skill damage, read after the
        // update. If 500 comes back and the target holds 200, the popup shows 300.
        int totalDamage = ( int )ACTUAL_SP_UpdateDmage( G_SklHitID, G_SklUseID, skillDamage, ( -1 ), NIKU_ENUMS.HIT_COUNT_TYPE.LAST );
        var backupDamage = EnSts.getSklDmage();
        SetHitDmagePos( G_SklHitID, G_SklUseID, totalDamage - backupDamage, false, false, true );
        yield return MonoBehaviourExtensions.WaitForFixedSeconds( this, 0.2f );             // 少し待つ

        // A finished boss stays squashed. Any other target springs back up over 0.1 s.
        if( !isBossFinished )
        {
            yield return StartCoroutine( Fade.FloatFade( ( _t ) => {
                EnSts.chrBall.SetBodyScale( new Vector2( 1, Fade.Lerp( 0.75f, 1, _t, Easing.QuadOut ) ) );
                EnSts.setNowPos( new Vector3( enpos.x, enpos.y - Fade.Lerp( 17, 0, _t, Easing.QuadIn ), enpos.z ) );
            }, 0.1f ) );
        }

        // Stops movement for every character in the ring, not only the two involved.
        this.G_Ring.ChrList.ForEach( aChrStatus =>
        {
            aChrStatus.setMoveSpd( 0 );     // 移動を禁止する
        } );

        // Hands the full total, not the popup value, to the mob analysis step.
        yield return StartCoroutine( spMobAnaStart( totalDamage ) );        // ザ・モブの解析（ダメージ演出があるとき）
    }
    
    /// <summary>
    /// Resets the target's pose only if it is still alive and has neither died nor left. Either
    /// way, the SP effect marks hidden at the start are shown again.
    /// </summary>
    void _NarakuZanshukei_Cleanup( ChrStatus MySts, ChrStatus EnSts )
    {
        // 終了処理
        if( EnSts.chkAliveChara() && !EnSts.chkDeadChara() && !EnSts.chkLeaveChara() )
        {   // キャラは生存
            EnSts.chrBall.SetOffsetRotZ( 0 );
            EnSts.SetCharaPat( NIKU_ENUMS.DISPPAT.WAIT );                  // 待機
            EnSts.chrBall.ChgChrIdleON();
        }

        _DispSpChrEffectJump( true, new int[] { G_SklUseID, G_SklHitID } );
    }

    IEnumerator _NarakuZanshukei_MyChr_Cleanup( ChrStatus MySts, ChrStatus EnSts )
    {
        // --------
        // # 味方
        // --------

        MySts.SetCharaPat( NIKU_ENUMS.DISPPAT.WAIT );               // 待機
        // Jumps the attacker back by a fixed offset, raised by the target's height, then waits for
        // it to land before idle and camera zoom-out.
        MySts.chrBall.SetCommonJumpTurnTo( MySts.nowpos + new Vector3( SD_ROT_ATACKJUMP4, SD_ROT_ATACKJUMP4 + EnSts.sizeH, 0 ), 160, 4, 0, 0 );
        yield return StartCoroutine( MySts.chrBall.WaitForConfReady() );
        MySts.chrBall.ChgChrIdleON();
        RingCamera.ZoomOUT( 0.25f );
    }

    // ---------------------------------------------------------------
    //  SP コアオーバーヒートジャンククラッシュ
    // ---------------------------------------------------------------

    public void PhaseSP_OverHeatJunkCrush()
    {
        // Fire-and-forget: the caller gets no handle, and the coroutine ends the phase itself.
        StartCoroutine( _PhaseSP_OverHeatJunkCrush() );
    }
    
    IEnumerator _PhaseSP_OverHeatJunkCrush()
    {
        // Waits one fixed step before reading the shared indices.
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // Sets the skill user from the current phase. The hit index must already point at a valid
        // entry in the ring's list, because both are used directly as list indexes.
        G_SklUseID = G_Ring.G_PhaseID;

        ChrStatus EnSts = G_Ring.ChrList[G_SklHitID];
        ChrStatus MySts = G_Ring.ChrList[G_SklUseID];
        bool isHitWeakPoint = ChkHitWeak( G_SklHitID, G_SklUseID );             // 弱点攻撃かどうか

        StartSP( NIKU_ENUMS.SP_STARTMODE.MODE1VSALL );
        // Hides the SP effect marks on both characters. The cleanup shows them again.
        _DispSpChrEffectJump( false, new int[] { G_SklUseID, G_SklHitID } );

        MySts.chrLife.SetGuageDispOFF();
        EnSts.chrLife.SetGuageDispOFF();
        
        Vector3 mypos = MySts.nowpos;
        RingCamera.ZoomInFree( mypos.x, mypos.y, 0.25f );
        yield return StartCoroutine( _OverHeatJunkCrush_HoldMotion( MySts, EnSts ) );
        yield return StartCoroutine( _OverHeatJunkCrush_ThrowMotion( MySts, EnSts ) );
        yield return StartCoroutine( _OverHeatJunkCrush_JumpMotion( MySts, EnSts ) );
        yield return StartCoroutine( StartToEndCutinCo() );
        yield return StartCoroutine( _OverHeatJunkCrush_DropMotion( MySts, EnSts ) );

        // Reset before the crush and fire steps start, since both add into this total.
        _OverHeatJunkCrushTotalDamage = 0;
        // Crush and fire run at the same time. Each is yielded in turn, so the code goes on only
        // after both have finished, whichever ends first.
        var crushCo = StartCoroutine( _OverHeatJunkCrush_CrushMotion( MySts, EnSts, isHitWeakPoint ) );
        var fireCo = StartCoroutine( _OverHeatJunkCrush_FireMotion( MySts, EnSts ) );
        yield return crushCo;
        yield return fireCo;

        // Gets the summed skill damage from the crush and every burned character.
        yield return StartCoroutine( spMobAnaStart( _OverHeatJunkCrushTotalDamage ) );        // ザ･モブの解析（ダメージ演出があるとき）
        _OverHeatJunkCrush_Cleanup( MySts, EnSts );
        yield return StartCoroutine( _OverHeatJunkCrush_MyChr_Cleanup( MySts, EnSts ) );
        SetPhaseSts( PHASE_STS.TURNEND );           // フェース終了の設定
    }

    IEnumerator _OverHeatJunkCrush_HoldMotion( ChrStatus MySts, ChrStatus EnSts )
    {
        // Angle from the target to the attacker, which keeps the attacker on its own side while it
        // closes in.
        var tmpdir = NikuMath.GetPoint2Ang( EnSts.nowpos2, MySts.nowpos2 );
        var enpos = EnSts.nowpos;
        RingCamera.ZoomInFree( enpos.x, enpos.y, 0.25f );
        // Distance at which the two bodies touch. For sizes 30 and 40 the attacker moves from 70
        // to 49 units from the target's center over 0.1 s.
        var holdDist = MySts.sizeH + EnSts.sizeH;
        yield return StartCoroutine( Fade.FloatFade( ( _t ) => {
            var dist = Fade.Lerp( holdDist, holdDist * 0.7f, _t, Easing.Linear );
            var toPos = NikuMath.GetAng2Vect( dist, tmpdir );
            MySts.setNowPos( enpos + toPos.ToVector3(), false );
        }, 0.1f ) );
        yield return MonoBehaviourExtensions.WaitForFixedSeconds( this, 0.4f );
    }

    IEnumerator _OverHeatJunkCrush_ThrowMotion( ChrStatus MySts, ChrStatus EnSts )
    {
        Vector3 enpos = EnSts.nowpos;
        Vector3 mypos = MySts.nowpos;
        // The target keeps this fixed offset from the attacker through the crouch below, so the
        // pair crouches as one.
        Vector3 offset = enpos - mypos;
        yield return StartCoroutine( Fade.FloatFade( ( _t ) => {
            var scl = Fade.Lerp( Vector2.one, new Vector2(1,0.75f), _t, Easing.QuadOut );
            var pos = Fade.Lerp( mypos, mypos + Vector3.down * 17, _t, Easing.QuadOut );
            MySts.chrBall.SetBodyScale( scl );
            EnSts.chrBall.SetBodyScale( scl );
            MySts.setNowPos( pos );
            EnSts.setNowPos( pos + offset );
        }, 0.1f ) );
        yield return StartCoroutine( Fade.FloatFade( ( _t ) => {
            var scl = Fade.Lerp( new Vector2(1,0.75f), Vector2.one, _t, Easing.QuadOut );
            var pos = Fade.Lerp( mypos + Vector3.down * 17, mypos, _t, Easing.QuadOut );
            MySts.chrBall.SetBodyScale( scl );
            EnSts.chrBall.SetBodyScale( scl );
            MySts.setNowPos( pos );
            EnSts.setNowPos( pos + offset );
        }, 0.1f ) );

        EnSts.chrBall.ChgChrIdleOFF();
        // Throws the target 1000 units up while it turns to 90 degrees over 0.1 s. The drop step
        // later starts it at 90 degrees, so the pose carries on.
        EnSts.chrBall.SetOffsetMove( Vector2.zero, Vector2.up * 1000, 3f );
        StartCoroutine( EnSts.chrBall.ShadowScaleOut( 0.15f, 0, 0, 0, Easing.Linear ) );
        StartCoroutine( Fade.FloatFade( ( _t ) => {
            EnSts.chrBall.SetOffsetRotZ( Fade.Lerp( 0f, 90f, _t, Easing.Linear ) );
        }, 0.1f ) );
        
        // Small in-place hop for the attacker. The fixed 0.3 s wait lets the throw play out, since
        // nothing here waits on the ball.
        MySts.chrBall.SetCommonJumpTo( MySts.nowpos2, 28f, 6f );
        yield return MonoBehaviourExtensions.WaitForFixedSeconds( this, 0.3f );
    }

    IEnumerator _OverHeatJunkCrush_JumpMotion( ChrStatus MySts, ChrStatus EnSts )
    {
        // Same crouch, spring and leap as the leap step above, applied to the attacker after the
        // throw.
        Vector2 mypos = MySts.nowpos2;
        yield return StartCoroutine( Fade.FloatFade( ( _t ) => {
            var scl = Fade.Lerp( Vector2.one, new Vector2(1,0.75f), _t, Easing.QuadOut );
            var pos = Fade.Lerp( mypos, mypos - Vector2.up*17, _t, Easing.QuadOut );
            MySts.chrBall.SetBodyScale( scl );
            MySts.setNowPos( pos );
        }, 0.1f ) );
        yield return StartCoroutine( Fade.FloatFade( ( _t ) => {
            var scl = Fade.Lerp( new Vector2(1,0.75f), Vector2.one, _t, Easing.QuadOut );
            var pos = Fade.Lerp( mypos - Vector2.up*17, mypos, _t, Easing.QuadOut );
            MySts.chrBall.SetBodyScale( scl );
            MySts.setNowPos( pos );
        }, 0.1f ) );
        SoundManagerUI.Instance.PlaySE( SeId.SE_58 );

        MySts.chrBall.ChgChrIdleOFF();
        MySts.chrBall.SetOffsetMove( Vector2.zero, Vector2.up * 1000, 3f );
        StartCoroutine( MySts.chrBall.ShadowScaleOut( 0.15f, 0, 0, 0, Easing.Linear ) );
        yield return StartCoroutine( MySts.chrBall.WaitForConfReady() );
    }

    IEnumerator _OverHeatJunkCrush_DropMotion( ChrStatus MySts, ChrStatus EnSts )
    {
        // キャラの落ちてくる演出
        MySts.SetCharaPat( NIKU_ENUMS.DISPPAT.ATACK );
        // The thrown target falls 0.8 of its height below the attacker, closer than in the leap,
        // drop and crush steps.
        EnSts.setNowPos( MySts.nowpos + Vector3.down * EnSts.sizeH * 0.8f );
        MySts.chrBall.SetOffsetRotZ( 0f, true );
        MySts.chrBall.SetOffsetMove( Vector2.up * 1000, Vector2.zero, 4 );
        StartCoroutine( MySts.chrBall.ShadowScaleIn( 0.1f, 0, 0, 0, Easing.Linear ) );
        EnSts.chrBall.SetOffsetRotZ( 90f, true );
        EnSts.chrBall.SetOffsetMove( Vector2.up * 1000, Vector2.zero, 4 );
        StartCoroutine( EnSts.chrBall.ShadowScaleIn( 0.1f, 0, 0, 0, Easing.Linear ) );
        yield return StartCoroutine( MySts.chrBall.WaitForConfReady() );
        yield return StartCoroutine( EnSts.chrBall.WaitForConfReady() );
    }

    IEnumerator _OverHeatJunkCrush_FireMotion( ChrStatus MySts, ChrStatus EnSts )
    {
        // Lets the crush step, started in the same frame, apply its hit first.
        yield return YieldInstructionCache.WaitForFixedUpdate;
        var hitAreaRadius = 0.0f;
        var rank = StageDataManager.Instance.GetCharaSkillRank1( MySts.chrid );
        rank = Mathf.Clamp( rank, 1, 4 );
        hitAreaRadius = _OverHeatJunkCrush_HitArea[ rank ];
        // Candidates are all target characters except the crushed one, whose damage the crush step
        // handles.
        var targetChrList = this.G_Ring.ChrList.FindAll( aChrStatus => aChrStatus.isTargetChr() );
        targetChrList = targetChrList.FindAll( aChrStatus => aChrStatus.chrid != EnSts.chrid );
        // Circle test on squared distances, so no square root is needed. Rank 2 gives 105; with a
        // character size of 20, r = 125 and r² = 15625. A character 120 units away gives 14400,
        // which is less, so it is hit. One exactly at 125 is not, because the test is strict.
        var hitChrList = targetChrList.FindAll( aChrStatus => {
            var r = hitAreaRadius + aChrStatus.sizeH;
            var sqrR = r*r;
            var sqrDiff = (MySts.nowpos2 - aChrStatus.nowpos2).sqrMagnitude;
            return sqrDiff < sqrR;
        } );
        // Flame effect, sound and bounce play even when no one is in range.
        ParticleEffect.Instance.SetEffect( MySts.nowpos.x, MySts.nowpos.y + MySts.sizeH, MySts.chrBall.BallWidget, ParticleEffect.EFCNO.CNT );
        SoundManagerUI.Instance.PlaySE( SeId.SE_42 );
        G_BoundEffect.SetBoundEx( 120.0, 0.3f );
        hitChrList.ForEach( aChrStatus =>
        {
            // Weakness is checked against the phase character, which the entry coroutine has just
            // copied into the skill user index.
            var isHitWeakPoint = ChkHitWeak( aChrStatus.getChrid(), this.G_Ring.G_PhaseID );
            var skillDamage = GetSkillDamageWeakCheck( aChrStatus.getChrid(), isHitWeakPoint );
            // Unlike the crush, each burned character's hit passes 3 instead of -1, and its popup
            // shows the returned damage unchanged.
            int aChrDamage = ( int )ACTUAL_SP_UpdateDmage( aChrStatus.getChrid(), G_SklUseID, skillDamage, 3, NIKU_ENUMS.HIT_COUNT_TYPE.LAST );

            SetCharaPat( aChrStatus.getChrid(), NIKU_ENUMS.DISPPAT.DMAGE );               // 被ダメージアニメ
            _SetSkillHitEffect( G_SklUseID, aChrStatus.getChrid(), aChrStatus.nowpos, 0.25f, false, isHitWeakPoint, MySts );

            SetHitDmagePos( aChrStatus.getChrid(), -1, aChrDamage, false, false, true );

            // Adds the damage computed before the update, not the returned value, in line with the
            // crush step.
            _OverHeatJunkCrushTotalDamage += skillDamage;
        } );
        // Holds the damage pose for 1 s before every burned character goes back to waiting.
        yield return MonoBehaviourExtensions.WaitForFixedSeconds( this, 1.0f ); 

        hitChrList.ForEach( aChrStatus =>
        {
            aChrStatus.SetCharaPat( NIKU_ENUMS.DISPPAT.WAIT );
        } );
    }

    /// <summary>
    /// Same landing as the crush step above, without the defence power-down and without starting
    /// the mob analysis. The total is added to the shared sum instead, and the entry coroutine
    /// reports it.
    /// </summary>
    IEnumerator _OverHeatJunkCrush_CrushMotion( ChrStatus MySts, ChrStatus EnSts, bool isHitWeakPoint )
    {
        G_BoundEffect.SetBoundEx( 40.0, 0.5f );
        GimicManager.Instance.SetGimicPrefab( EnSts.nowpos.x, EnSts.nowpos.y, GimicManager.GIMIC_OBJ_ID.CRACK );
        HitStop.Instance.SetHitStop( G_SklUseID, NIKU_ENUMS.HITTYPE.SKILL, true );
        MySts.chrLife.SetGaugeDisp( MySts.isMyClientEnemy );         // ゲージを表示する
        EnSts.chrLife.SetGaugeDisp( EnSts.isMyClientEnemy );        // ゲージを表示する
        SoundManagerUI.Instance.PlaySE( SeId.SE_28 );
        _StartSkillOnomatopoeia( G_SklHitID, 30, 50, false );
        EnSts.SetCharaPat( NIKU_ENUMS.DISPPAT.DMAGE );

        Vector3 enpos = EnSts.nowpos;
        // Read before the damage is applied here, so a large boss already at zero hit points stays
        // squashed.
        var isBossFinished = EnSts.isPVEComChara && EnSts.getHitpoint() <= 0 && EnSts.isLBoss;
        _SetSkillHitEffect( G_SklUseID, G_SklHitID, EnSts.nowpos, 0.25f, false, isHitWeakPoint, MySts );
        yield return StartCoroutine( Fade.FloatFade( ( _t ) => {
            EnSts.chrBall.SetBodyScale( new Vector2( 1, Fade.Lerp( 1, 0.75f, _t, Easing.QuadOut ) ) );
            EnSts.setNowPos( new Vector3( enpos.x, enpos.y - Fade.Lerp( 0, 17, _t, Easing.QuadOut ), enpos.z ) );
        }, 0.1f ) );
        var skillDamage = GetSkillDamageWeakCheck( G_SklHitID, isHitWeakPoint );
        int allDamage = ( int )ACTUAL_SP_UpdateDmage( G_SklHitID, G_SklUseID, skillDamage, ( -1 ), NIKU_ENUMS.HIT_COUNT_TYPE.LAST );
        var backupDamage = EnSts.getSklDmage();
        // The popup shows the returned total minus the target's stored skill damage, read after
        // the update.
        SetHitDmagePos( G_SklHitID, G_SklUseID, allDamage - backupDamage, false, false, true );
        yield return MonoBehaviourExtensions.WaitForFixedSeconds( this, 0.2f );             // 少し待つ

        if( !isBossFinished )
        {
            yield return StartCoroutine( Fade.FloatFade( ( _t ) => {
                EnSts.chrBall.SetBodyScale( new Vector2( 1, Fade.Lerp( 0.75f, 1, _t, Easing.QuadOut ) ) );
                EnSts.setNowPos( new Vector3( enpos.x, enpos.y - Fade.Lerp( 17, 0, _t, Easing.QuadIn ), enpos.z ) );
            }, 0.1f ) );
        }

        // Stops movement for every character in the ring.
        this.G_Ring.ChrList.ForEach( aChrStatus =>
        {
            aChrStatus.setMoveSpd( 0 );     // 移動を禁止する
        } );
        // Adds to the shared total only at the end, after the optional spring-back.
        _OverHeatJunkCrushTotalDamage += skillDamage;
    }
    
    void _OverHeatJunkCrush_Cleanup( ChrStatus MySts, ChrStatus EnSts )
    {
        // 終了処理
        if( EnSts.chkAliveChara() && !EnSts.chkDeadChara() && !EnSts.chkLeaveChara() )
        {   // キャラは生存
            EnSts.chrBall.SetOffsetRotZ( 0 );
            EnSts.SetCharaPat( NIKU_ENUMS.DISPPAT.WAIT );               // 待機
            EnSts.chrBall.ChgChrIdleON();
        }

        _DispSpChrEffectJump( true, new int[] { G_SklUseID, G_SklHitID } );
    }

    IEnumerator _OverHeatJunkCrush_MyChr_Cleanup( ChrStatus MySts, ChrStatus EnSts )
    {
        // --------
        // # 味方
        // --------

        MySts.SetCharaPat( NIKU_ENUMS.DISPPAT.WAIT );           // 待機

        // Jumps back by the fixed offset on both axes. Unlike the cleanup in the first group, the
        // target's height is not added.
        Vector2 targetPos = MySts.nowpos2 + new Vector2( SD_ROT_ATACKJUMP4, SD_ROT_ATACKJUMP4 );
        MySts.chrBall.SetCommonJumpTurnTo( targetPos, 160, 4, 0, 0 );
        yield return StartCoroutine( MySts.chrBall.WaitForConfReady() );
        MySts.chrBall.ChgChrIdleON();
        RingCamera.ZoomOUT( 0.25f );
    }

    // ---------------------------------------------------------------
    //  SP 4Ｄクッシュ
    // ---------------------------------------------------------------

    public void PhaseSP_FourDimensionKill()
    {
        // Fire-and-forget: the coroutine ends the phase itself.
        StartCoroutine( _PhaseSP_FourDimensionKill() );
    }
    
    IEnumerator _PhaseSP_FourDimensionKill()
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // Balls and statuses are read by the same two indices: the hit index for the target, the
        // phase index for the attacker.
        ChrBall EnBall  = G_ChrBall[G_SklHitID];
        ChrBall MyBall  = G_ChrBall[G_Ring.G_PhaseID];

        ChrStatus EnSts = G_Ring.ChrList[G_SklHitID];
        ChrStatus MySts = G_Ring.ChrList[G_Ring.G_PhaseID];

        // param

        int  skldmg;                 // スキルダメージ

        // Computes weakness and damage before the motion starts. The damage is used later by the
        // damage step.
        bool tmpweak = _4d_kill_Preparation( out skldmg );

        Transform _trans = null;
        // The layer search runs during the approach. The callback hands back the found transform,
        // which stays null when the search gives up.
        Coroutine cr = StartCoroutine( _4d_kill_SpEffectLayer( (_t )=>{ _trans = _t; }));
        yield return StartCoroutine( _Buster_Approach( MySts, EnSts ) );

        _disp_4d_kill_SpChrEffect( false );

        // Waits for the search in case it outlasts the approach, so the spawn below sees its final
        // result.
        yield return cr;

        yield return StartCoroutine( _4dkill_Throw( MySts, MyBall, EnBall ) );

        // Raises the draw priority of both characters only while the effect and the drop play, and
        // lowers it again after the drop.
        _4d_killPriority( true, new int[]{ G_SklHitID, G_Ring.G_PhaseID } );
        GameObject _anime = _4d_kill_SpSkillEffect( _trans );

        yield return StartCoroutine( _4d_kill_Jump( MySts, MyBall ) );

        yield return StartCoroutine( StartToEndCutinCo( ) );          // スキルカットイン

        yield return StartCoroutine( _4d_kill_Drop( MyBall, EnBall , EnSts ) );

        // The fade is sent only when an effect was spawned and is active, so a failed layer search
        // skips it.
        if( _anime != null && _anime.activeSelf )
        {
            _anime.SendMessage( "FadeAnimationPlay" );
        }
        _4d_killPriority( false, new int[]{ G_SklHitID, G_Ring.G_PhaseID } );

        yield return StartCoroutine( _Buster_Crush( EnSts, EnBall, tmpweak ) );

        // Returns whether the boss was finished, which picks how the target recovers. It also
        // outputs the total damage for the mob analysis.
        var _BossLastF = _Buster_Damage( EnSts, skldmg, out int alldmg );
        
        yield return StartCoroutine( _Buster_Crush_Rutrun( _BossLastF, EnSts, EnBall ) );

        _disp_4d_kill_SpChrEffect( true );

        yield return StartCoroutine( spMobAnaStart( alldmg ) );             // ザ･モブの解析（ダメージ演出があるとき）
        _4d_kill_Cleanup( MyBall, EnBall, _anime );

        RingCamera.ZoomOUT( 0.25f );

        yield return MonoBehaviourExtensions.WaitForFixedSeconds( this, 0.2f );                     // 少し待つ

        SetPhaseSts(PHASE_STS.TURNEND);                     // フェース終了の設定
    }
    void _disp_4d_kill_SpChrEffect( bool _flag )
    {
        _DispSpChrEffectJump( _flag, new int[] { G_SklUseID, G_SklHitID } );
    }
    /// <summary>
    /// Reads the skill user and hit indices as they stand. It returns the weakness flag and gives
    /// the damage through the out parameter.
    /// </summary>
    bool _4d_kill_Preparation( out int _skillDmg )
    {
        bool isStrWeakHit = ChkHitWeak( G_SklHitID, G_SklUseID );                           // 弱点攻撃かどうか

        int skillDamage = GetSkillDamageWeakCheck( G_SklHitID, isStrWeakHit );
        // Starts the SP in one-on-one mode, unlike the overheat crush, which starts it against
        // all.
        StartSP( NIKU_ENUMS.SP_STARTMODE.MODE1VS1 );

        _skillDmg = skillDamage;
        return isStrWeakHit;
    }

    IEnumerator _4d_kill_SpEffectLayer( Action<Transform> _callback )
    {
        Transform _trans = null;
        // Frame budget for the search. With a budget of N, the post-decrement test allows N + 2
        // waits before giving up. With N = 0, it searches, waits, searches again, waits, and then
        // stops.
        int _wait = KIZUNA_DROPITEM_ROTVAL;
        while( (_trans = G_Transform.FindChild("LayerMove/LayerTOP/R3500")) == null )
        {
            yield return YieldInstructionCache.WaitForFixedUpdate;

            if( _wait-- < 0 )
            {
                break;
            }
        }

        // Both branches pass the current value, so the callback runs exactly once, with null if no
        // layer was found.
        if(_trans != null )
        {
            _callback( _trans );
        }
        else
        {
            _callback( null );
        }
    }
    IEnumerator _4dkill_Throw( ChrStatus MySts, ChrBall MyBall, ChrBall EnBall )
    {
        Vector2 _stpos3  = new Vector2( 0, 0 );
        Vector2 _edpos3  = new Vector2( 0, 1000 );

        EnBall.ChgChrIdleOFF();
        // Launches the target 1000 units up over 3 and turns it to 180 degrees over 0.1 s, so it
        // falls upside down.
        EnBall.SetOffsetMove( _stpos3, _edpos3, 3f );
        // The gauge is hidden only when the target counts as an enemy of this client.
        if( ChkMyClientEnemy( EnBall.G_ObjIndex ) )
        {
            G_ChrLife[EnBall.G_ObjIndex].SetGuageDispOFF();
        }

        StartCoroutine( EnBall.ShadowScaleOut ( 0.15f, 0, 0, 0, Easing.Linear ) );
        StartCoroutine( Fade.FloatFade(( _t ) =>{
            var rot = Fade.Lerp( 0f, 180f, _t, Easing.Linear );
            EnBall.SetOffsetRotZ( rot );
        }, 0.1f ));
        
        // Start and end are the same point, so the attacker hops in place.
        MyBall.SetCommonJump( MySts.nowpos2, MySts.nowpos2, 28f, 6f );
        yield return MonoBehaviourExtensions.WaitForFixedSeconds( this ,0.3f);        // エフェクトの再生に使われる時間待ち
    }

    GameObject _4d_kill_SpSkillEffect( Transform _trans )
    {
        // With no layer there is nothing to attach to, so the caller gets null and later skips the
        // fade.
        if( _trans == null )
        {
            return null;
        }

        // The effect takes the camera's local position as its own position inside the layer.
        Vector3 h_pos = MainSystem.G_RingCamera.transform.localPosition;

        // The `as` cast gives null if the instantiated object isn't a GameObject, which the check
        // below handles.
        GameObject _anime = UnityEngine.Object.Instantiate( GetSkillEffect(), Vector3.zero, Quaternion.LookRotation(Vector3.forward) ) as GameObject;

        if( _anime != null )
        {
            // Layer, parent and local transform are set before activation, so the effect first
            // appears in the layer's space at unit scale.
            NGUITools.SetLayer( _anime, _trans.gameObject.layer );
            _anime.transform.parent          = _trans;
            _anime.transform.localScale      = Vector3.one;
            _anime.transform.localRotation   = Quaternion.identity;
            _anime.transform.localPosition   = h_pos;
            _anime.SetActive( true );
        }

        return _anime;
    }
}
