/*
 * Runs two special-attack cutscenes as coroutines on the battle sequence. The first is a
 * grab-and-throw move that uses a separate arm object, a swapped background and an area slam. The
 * second is a jump-and-stomp move. The first move's steps all share one DinosaurBackBreakerInfo,
 * which holds the attacker and receiver status and ball objects, the arm and effect objects, the
 * shoulder offset and the running damage total. Most motion is driven by FloatFade callbacks,
 * which get a progress value _t and set positions, rotations or offsets each frame. Cleanup turns
 * back on the sorting, effects and life gauges that Preparation and DinosaurBackBreakerChangeBG
 * turn off. PhaseLegLariat2Start runs its motions in a fixed order, adds their damage into
 * LegLariat2Info and ends the turn.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using Beltelio;

public partial class SeqBattle : UIBase
{
    /// <summary>
    /// Sets up the move. It switches off the attacker's back fire, starts the special in
    /// one-versus-all mode, and hides the default and jump effects and the life gauges of the
    /// attacker and receiver.
    /// </summary>
    private void _DinosaurBackBreaker_Preparation( DinosaurBackBreakerInfo execInfo ){
        execInfo.atkBall.BackFireOFF();
        StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VSALL, true);
        _DispSpChrEffectDefault(false);
        _DispSpChrEffectJump(false, new int[]{execInfo.atkId,execInfo.rcvId});
        execInfo.atkStatus.HideLifeGaugeIfMyClientEnemy();
        execInfo.rcvStatus.HideLifeGaugeIfMyClientEnemy();
    }

    private IEnumerator _DinosaurBackBreaker_ReadyPosition( DinosaurBackBreakerInfo execInfo ){
        // Keeps the receiver far enough from x = 300 for the attacker to fit beside it. For
        // example, with receiver sizeH 20 and attacker sizeH 30, distanceX is 20 + 45 = 65 and
        // minWidthFromRightRope is 65 + 60 = 125. A receiver at x = 200 gives 325 >= 300, so it is
        // moved to x = 175.
        float distanceX = execInfo.rcvStatus.sizeH + execInfo.atkStatus.sizeH*1.5f;
        float minWidthFromRightRope = distanceX + 2*execInfo.atkStatus.sizeH;
        if(execInfo.rcvStatus.nowpos.x + minWidthFromRightRope >= 300f){
            execInfo.rcvStatus.setNowPos(new Vector3(300f - minWidthFromRightRope,execInfo.rcvStatus.nowpos.y), true);
        }
        RingCamera.ZoomINCHR(execInfo.rcvId, execInfo.atkId, 0.25f);
        yield return this.WaitForFixedSeconds(0.4f);

        // Picks the attacker position whose shoulder lands distanceX from the receiver, along
        // Vector2.up rotated by -60. The shoulder offset is subtracted because the arm pivots at
        // attacker position plus shoulderPos.
        Vector2 relativePos = ((Vector2.up*distanceX).GetRotated(-60) - (Vector2)execInfo.shoulderPos);
        Vector2 readyPos = execInfo.rcvStatus.nowpos2 + relativePos;
        // Clamps the attacker's lower edge (y minus sizeH) so it never goes below -260.
        if(readyPos.y - execInfo.atkStatus.sizeH < -260f){
            readyPos = new Vector2(readyPos.x,-260f + execInfo.atkStatus.sizeH);
        }
        execInfo.atkBall.SetCommonJumpTo( readyPos, 70.0f, 3.0f);
        // The jump must finish before idle is turned off and the arm is shown; WaitForConfReady
        // blocks until then.
        yield return StartCoroutine(execInfo.atkBall.WaitForConfReady());
        execInfo.atkBall.ChgChrIdleOFF();

        // Passes false so the jaw is set up behind. The arm script must be initialized here before
        // its clamp angle is set on the following lines.
        yield return StartCoroutine(_DinosaurBackBreaker_ShowEffect(execInfo, false));
        // Puts the arm at the shoulder with its bone offset rotated 120 degrees about Z, the same
        // angle the throw later starts from.
        execInfo.DinoArm.localPosition = execInfo.shoulderPos + execInfo.skeletonDistance.GetZRotated(120);
        execInfo.DinoArm.localRotation = Quaternion.Euler(Vector3.forward*120f);
        execInfo.DinoArm.script.SetClampAngle(0f);

        //骨のグンって感じに持ち上がる
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t)=>{
            // Eases the clamp angle from 20 to 0 with an elastic curve over 0.3 s, the lift before
            // the hit.
            float t = NikuEase.Lerp(20f,0f,_t, NikuEase.EASING.ElasticInOut);
            execInfo.DinoArm.script.SetClampAngle(t);
        },0.3f,false));

        _SetSkillHitEffect(execInfo.atkId, execInfo.rcvId, execInfo.rcvStatus.nowpos2, 0.25f, false, execInfo.isWeakHit, execInfo.atkStatus);
        SoundManagerUI.Instance.PlaySE( SeId.SE_29 );

        execInfo.rcvBall.ChgChrIdleOFF();
        execInfo.rcvStatus.SetCharaPat( NIKU_ENUMS.DISPPAT.DMAGE );

        // Applies the catch damage as hit count 4 with the LAST hit type. The returned value is
        // cast to int and shown at the receiver.
        int catchDmg = (int)BKUP_SP_UpdateDmage(execInfo.rcvId, execInfo.atkId, execInfo.skillDamage, 4, NIKU_ENUMS.HIT_COUNT_TYPE.LAST );
        SetHitDmagePos(execInfo.rcvId, execInfo.atkId, catchDmg);

        execInfo.rcvBall.ChgChrIdleOFF();
        execInfo.rcvStatus.SetCharaPat( NIKU_ENUMS.DISPPAT.DMAGE );

        // Stores the receiver's position before the shake so the shake is relative to it. The
        // position is set back exactly after the fade, whatever the last frame's offset was.
        Vector3 rcvNowPos = execInfo.rcvStatus.nowpos;
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t)=>{
            float t = _t;
            // Feeds the progress through LinearWave twice before easing it into an x offset
            // between -15 and 15. The arm and receiver get the same offset, so they shake together
            // for 0.2 s.
            for(int i = 0;i<2;++i){
                t = NikuMath.LerpWave( 0f, 1f, t, NikuMath.EASINGWAVE.LinearWave );
                }
            float x = NORVIRIX.Fade.Lerp(-15,15, t, NORVIRIX.Easing.QuadInOut);

            execInfo.DinoArm.localPosition = execInfo.shoulderPos+execInfo.skeletonDistance.GetZRotated(120)+Vector3.right*x;
            execInfo.rcvStatus.setNowPos( rcvNowPos+Vector3.right*x, false);
        },0.2f,false));
        execInfo.DinoArm.localPosition = execInfo.shoulderPos+execInfo.skeletonDistance.GetZRotated(120);
        execInfo.rcvStatus.setNowPos( rcvNowPos, false);
    }

    /// <summary>
    /// Swings the receiver over the attacker's shoulder and launches it upward. It uses the
    /// attacker position and shoulder offset that were set by the earlier ready step.
    /// </summary>
    private IEnumerator _DinosaurBackBreaker_Throw( DinosaurBackBreakerInfo execInfo ){
        execInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
        execInfo.rcvLife.HideDamageAnime();

        Vector2 atkPos = execInfo.atkStatus.nowpos2;
        Vector2 rcvPos = execInfo.rcvStatus.nowpos2;
        Vector3 pivotPos = ((Vector3)atkPos + execInfo.shoulderPos);
        // The receiver's orbit radius is its current distance from the pivot, stored as a vertical
        // vector so it can be rotated by the arm angle.
        Vector3 rcvRelativePos = Vector3.up * (float)NikuMath.GetPoint2Dist( rcvPos, pivotPos );

        // The shadow fade is started but not waited on, so it runs during the swing.
        StartCoroutine(execInfo.rcvBall.ShadowScaleOut(0.3f,0,0,0));
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t)=>{
            // Over 1/6 s the arm angle goes from 120 to 180 degrees. The receiver is placed on the
            // circle around the pivot at that angle, and its spin is t - 120, so it starts at 0
            // with no jump.
            float sinT = NikuMath.LerpWave(0f, 1f,NikuEase.EaseFunc(_t, NikuEase.EASING.ExpoIn), NikuMath.EASINGWAVE.LinearWave );
            float t = NORVIRIX.Fade.Lerp(120f, 180f, sinT, NORVIRIX.Easing.CubicOut);
            execInfo.DinoArm.localPosition = execInfo.shoulderPos + execInfo.skeletonDistance.GetZRotated(t); 
            execInfo.DinoArm.localRotation = Quaternion.Euler(Vector3.forward*t);
            execInfo.rcvStatus.setNowPos(pivotPos + rcvRelativePos.GetZRotated(t), false);
            execInfo.rcvBall.SetOffsetRotZ(t-120, false);
        },0.16666667f,false));

        //骨が戻る演出と上空のキャラの演出
        StartCoroutine(NORVIRIX.Fade.FloatFade((_t)=>{
            float t = NORVIRIX.Fade.Lerp(120f, 0, _t, NORVIRIX.Easing.CubicOut);
            execInfo.DinoArm.localPosition = execInfo.shoulderPos + execInfo.skeletonDistance.GetZRotated(t);
            execInfo.DinoArm.localRotation = Quaternion.Euler(Vector3.forward*t);
            float clampAngle = NORVIRIX.Fade.Lerp(0f, 20f, _t, NORVIRIX.Easing.CubicOut);
            execInfo.DinoArm.script.SetClampAngle(clampAngle);
        },0.3f,false));
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t)=>{
            // The receiver rises from its own height to 1000 above the attacker, keeping its x. It
            // spins 540 degrees times HorizontalModifier over the same 0.5 s.
            float t = NORVIRIX.Fade.Lerp(rcvPos.y, atkPos.y + 1000f, _t, NORVIRIX.Easing.QuadOut);
            execInfo.rcvStatus.setNowPos(new Vector3(rcvPos.x, t), false);
            float t2 = NORVIRIX.Fade.Lerp(0, execInfo.HorizontalModifier * 540f, _t, NORVIRIX.Easing.Linear);
            execInfo.rcvBall.SetOffsetRotZ(t2, false);
        },0.5f,false));

    }

    /// <summary>
    /// Swaps the attacker's normal body for the Body and DinoArm objects and turns sorting off;
    /// Cleanup sets SortFlag back to true.
    /// </summary>
    private IEnumerator _DinosaurBackBreaker_ShowEffect( DinosaurBackBreakerInfo execInfo, bool isJawInFront = true ){
        execInfo.atkBall.SetBodyDispOFF();
        execInfo.Body.obj.SetActive(true);
        execInfo.DinoArm.obj.SetActive(true);
        SortFlag = false;
        // Waits one end of frame after activating the objects, so the arm script is initialized
        // only after they have been active for a frame.
        yield return YieldInstructionCache.WaitForEndOfFrame;
        execInfo.DinoArm.script.Initialize(execInfo.atkBall,execInfo.rcvBall,isJawInFront);
        yield break;
    }

    private IEnumerator DinosaurBackBreakerChangeBG( DinosaurBackBreakerInfo execInfo ){
        // 背景を変化及びカメラ位置調整
        for(int chrId=0;chrId<20;chrId++){
            if(chrId == execInfo.atkId)continue;
            if(chrId == execInfo.rcvId)continue;
            ChrStatus chrSts = G_Ring.ChrList[chrId];
            if(chrSts.isTargetChr()==false) continue;
            chrSts.chrBall.SetPriority( 500 + chrId );
            _DispSpChrEffectJump(false, new int[]{chrId});
            chrSts.HideLifeGaugeIfMyClientEnemy();
        }
        execInfo.Background.obj.SetActive(true);
        // Yields the background's ChangeBG enumerator, which runs as a nested coroutine. Its
        // callback zooms the camera out in 0.01 s.
        yield return execInfo.Background.script.ChangeBG(()=>{
            RingCamera.ZoomOUT(0.01f);
        });
    }
    private IEnumerator DinosaurBackBreakerEnterBG( DinosaurBackBreakerInfo execInfo ){
        // Vector2.down times -1000 is an upward offset of 1000, so the attacker starts off-screen
        // above the ring centre.
        execInfo.atkBall.SetOffsetPos(Vector2.down* -1000);
        execInfo.atkStatus.setNowPos(NIKU.RING_CENTER_POS3, false);
        execInfo.atkBall.SetPos(NIKU.RING_CENTER_POS3);
        float atkOffsetDifferences = 545f;

        // The receiver floats straight above the attacker's shoulder, at twice the attacker's
        // sizeH plus its own.
        Vector2 enemyDistance = Vector2.up * (execInfo.atkStatus.sizeH * 2 + execInfo.rcvStatus.sizeH);
        Vector2 rcvFloatPos = (execInfo.atkStatus.nowpos2 + enemyDistance + (Vector2)execInfo.shoulderPos);
        execInfo.rcvBall.SetOffsetPos(Vector2.down* -1000);
        execInfo.rcvStatus.setNowPos(rcvFloatPos, false);
        execInfo.rcvBall.SetPos(rcvFloatPos);
        // Sets how far below its floating point the receiver starts. For example, rcvFloatPos.y =
        // 100 gives 100 + 260 + 200 = 560, and the BackOut fade brings that offset back to 0 in
        // 0.5 s.
        float rcvOffsetDifferences = rcvFloatPos.y - (-260f) + 200;
        StartCoroutine(NORVIRIX.Fade.FloatFade((_t)=>{
            // Spins the receiver 90 + 3 * 360 degrees over 1 s. It ends at 90 degrees modulo 360,
            // which matches the 90 + t spin of the later swing when t starts at 0.
            float rot = NikuEase.Lerp(0f, 90f + 360*3, _t, NikuEase.EASING.QuadOut);
            execInfo.rcvBall.SetOffsetRotZ(rot, false);
        },1.0f,false));
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t)=>{
            float y = NikuEase.Lerp(rcvOffsetDifferences,0, _t, NikuEase.EASING.BackOut);
            execInfo.rcvBall.SetOffsetPos(Vector2.down* y);
        },0.5f,false));
        // The attacker rises from 545 below into place without waiting. The fixed 0.4 s wait that
        // follows lets it mostly arrive before the arm snaps.
        StartCoroutine(NORVIRIX.Fade.FloatFade((_t)=>{
            float y = NikuEase.Lerp(atkOffsetDifferences,0, _t, NikuEase.EASING.QuadOut);
            execInfo.atkBall.SetOffsetPos(Vector2.down* y);
        },0.5f,false));

        yield return this.WaitForFixedSeconds(0.4f); 
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t)=>{
            // The clamp angle closes from 20 to 0 in 0.1 s; the catch hit follows.
            float t = NORVIRIX.Fade.Lerp(20f, 0f, _t, NORVIRIX.Easing.CircuIn);
            execInfo.DinoArm.script.SetClampAngle(t);
        },0.1f,false));

        execInfo.rcvBall.ChgChrIdleOFF();

        _SetSkillHitEffect(execInfo.atkId, execInfo.rcvId, execInfo.rcvStatus.nowpos2, 0.25f, false, execInfo.isWeakHit, execInfo.atkStatus);
        SoundManagerUI.Instance.PlaySE( SeId.SE_29 );

        execInfo.rcvStatus.SetCharaPat( NIKU_ENUMS.DISPPAT.DMAGE );

        int catchDmg = (int)BKUP_SP_UpdateDmage(execInfo.rcvId, execInfo.atkId, execInfo.skillDamage, 4, NIKU_ENUMS.HIT_COUNT_TYPE.LAST );
        SetHitDmagePos(execInfo.rcvId, execInfo.atkId, catchDmg);

        // Starts the bound effect after the catch damage, then holds for 0.3 s before the shake.
        G_BoundEffect.SetBoundEx( 50.0, 0.005f, true, 3 );

        yield return this.WaitForFixedSeconds(0.3f);

        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t)=>{
            float t = _t;
            for(int i = 0;i<2;++i){
                t = NikuMath.LerpWave( 0f, 1f, t, NikuMath.EASINGWAVE.LinearWave );
                }
            float x = NORVIRIX.Fade.Lerp(-15,15, t, NORVIRIX.Easing.QuadInOut);

            // The same two-wave shake as in the ready step, but around the unrotated bone offset
            // (angle 0) and the floating receiver position.
            execInfo.DinoArm.localPosition = execInfo.shoulderPos+execInfo.skeletonDistance+Vector3.right*x;
            execInfo.rcvStatus.setNowPos( rcvFloatPos + Vector2.right*x, false);
        },0.2f,false));
        execInfo.DinoArm.localPosition = execInfo.shoulderPos+execInfo.skeletonDistance;
        execInfo.rcvStatus.setNowPos( rcvFloatPos, false);

        // The pivot is captured once, and the receiver objects are kept in locals, so the swing
        // lambda reads fixed values every frame.
        Vector2 pivotPos = (Vector2)(execInfo.atkStatus.nowpos + execInfo.shoulderPos);
        ChrStatus rcvSts = execInfo.rcvStatus;
        ChrBall rcvBall = execInfo.rcvBall;

        execInfo.rcvLife.HideDamageAnime();
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t)=>{
            // Over 0.4 s the arm turns from 0 to 180 degrees. The receiver orbits the shoulder
            // pivot at enemyDistance rotated by the same angle and spins 90 + t, so it stays
            // aligned with the arm.
            float t = NORVIRIX.Fade.Lerp(0f, 180f, _t, NORVIRIX.Easing.CircuIn);
            execInfo.DinoArm.localPosition = execInfo.shoulderPos + execInfo.skeletonDistance.GetZRotated(t);
            execInfo.DinoArm.localRotation = Quaternion.Euler(Vector3.forward*t); 

            Vector2 pos = pivotPos + enemyDistance.GetRotated(t);
            rcvSts.setNowPos(pos, false);
            rcvBall.SetPos(pos);
            rcvBall.SetOffsetRotZ(90+t, false);
        },0.4f,false));
    }

    private IEnumerator DinosaurBackBreakerFalloutBG( DinosaurBackBreakerInfo execInfo ){
        execInfo.rcvLife.HideDamageAnime();
        // The 545 drop matches the attacker's entry offset in DinosaurBackBreakerEnterBG.
        Vector2 endOffsetPos = Vector2.down*545f;
        Vector2 beamStartPos = (execInfo.atkStatus.nowpos2 + execInfo.rcvStatus.nowpos2)/2;
        yield return this.WaitForFixedSeconds(0.3f); 
        // After 0.3 s, both balls get the same offset, eased from zero down to 545 over 0.35 s, so
        // they fall out together.
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t)=>{
            Vector2 pos = NikuEase.Lerp(Vector2.zero,endOffsetPos, _t, NikuEase.EASING.QuadIn);
            execInfo.atkBall.SetOffsetPos(pos);
            execInfo.rcvBall.SetOffsetPos(pos);
        },0.35f,false));
    }

    private IEnumerator DinosaurBackBreakerRevertBG( DinosaurBackBreakerInfo execInfo ){
        // Waits for the background to revert before deactivating it.
        yield return execInfo.Background.script.RevertBG();
        execInfo.Background.obj.SetActive(false);
    }

    private IEnumerator DinosaurBackBreakerFallMotion( DinosaurBackBreakerInfo execInfo ){
        // Places the pair again from the receiver's stored start position. The receiver is there,
        // and the attacker is set so its shoulder sits enemyDistance above. For example, attacker
        // sizeH 30 and receiver sizeH 20 put the pivot 80 above the receiver.
        Vector2 rcvPos = (Vector2)execInfo.rcvInitialPos;
        execInfo.rcvStatus.setNowPos(rcvPos, false);
        Vector2 enemyDistance = Vector2.down * (execInfo.atkStatus.sizeH * 2 + execInfo.rcvStatus.sizeH);
        Vector2 pivotPos = rcvPos - enemyDistance;
        Vector2 atkPos = pivotPos - (Vector2)execInfo.shoulderPos;
        execInfo.atkStatus.setNowPos(atkPos, false);
        // Waits one end of frame after moving both characters before zooming, so the camera
        // targets the new positions.
        yield return YieldInstructionCache.WaitForEndOfFrame;
        RingCamera.ZoomINCHR(execInfo.rcvId, execInfo.atkId, 0.25f);

        Vector2 startOffsetPos = Vector2.up*900f;
        StartCoroutine(execInfo.atkBall.ShadowScaleIn(0.3f,0,0,0));
        StartCoroutine(execInfo.rcvBall.ShadowScaleIn(0.3f,0,0,0));
        // Both balls drop together from 900 above with QuadIn over 0.3 s while their shadows fade
        // back in.
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t)=>{
            Vector2 pos = NikuEase.Lerp(startOffsetPos,Vector2.zero, _t, NikuEase.EASING.QuadIn);
            execInfo.atkBall.SetOffsetPos(pos);
            execInfo.rcvBall.SetOffsetPos(pos);
        },0.3f,false));
        execInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);

        SetBoundEffect( 150, 0.5f, false );

        execInfo.ShockwaveFX.localPosition = execInfo.rcvStatus.nowpos;
        // The shockwave radius is skillScale times 70. The area damage below uses 70 % of that
        // value.
        execInfo.ShockwaveFX.script.SetRadius(execInfo.skillScale*70);
        execInfo.ShockwaveFX.SetActive(true);
        GimicManager.Instance.SetGimicPrefab(execInfo.rcvStatus.nowpos.x, execInfo.rcvStatus.nowpos.y,  GimicManager.GIMIC_OBJ_ID.CRACK, 5f, 1f, 1f );

        _DinosaurBackBreaker_DealAreaDamage(execInfo);
        HitStop.Instance.SetHitStop( execInfo.atkId, NIKU_ENUMS.HITTYPE.SKILL, true);
        _SetSkillHitEffect(execInfo.atkId, execInfo.rcvId, execInfo.rcvStatus.nowpos2, 0.5f, false, false, G_Ring.ChrList[execInfo.atkId]);
        SoundManagerUI.Instance.PlaySE( SeId.SE_28 );
        _StartSkillOnomatopoeia( G_Ring.G_PhaseID, 30.0f, 50.0f );

        // The landing hit uses hit count 12 with the LAST type; its damage is not added to
        // totalDamage here.
        int fallDamage = (int)BKUP_SP_UpdateDmage(execInfo.rcvId, execInfo.atkId, execInfo.skillDamage, 12, NIKU_ENUMS.HIT_COUNT_TYPE.LAST );
        SetHitDmagePos(execInfo.rcvId, execInfo.atkId, fallDamage);

        yield return this.WaitForFixedSeconds(0.2f);
    }

    /// <summary>
    /// Damages every other target around the receiver's landing point and adds each result to
    /// execInfo.totalDamage.
    /// </summary>
    private void _DinosaurBackBreaker_DealAreaDamage( DinosaurBackBreakerInfo execInfo ){
        Vector2 associated = execInfo.rcvStatus.nowpos2;
        for(int chrId=0;chrId<20;chrId++){
            if(chrId == execInfo.atkId)continue;
            if(chrId == execInfo.rcvId)continue;
            ChrStatus chrSts = G_Ring.ChrList[chrId];
            if(chrSts.isTargetChr()==false) continue;
            double dist = Vector2.Distance(chrSts.nowpos, associated);
            // A character is hit when its distance minus its sizeH is within skillScale * 70 *
            // 0.7. For example, with skillScale 1 the limit is 49, so a character of sizeH 20 at
            // distance 65 (65 - 20 = 45) is hit.
            if(dist - chrSts.sizeH <= execInfo.skillScale*70 * 0.7f){
                SetCharaPat(chrId, NIKU_ENUMS.DISPPAT.DMAGE );
                chrSts.chrBall.SetKnockBack();
                SoundManagerUI.Instance.PlaySE( SeId.SE_29 ); // 攻撃ヒット音（とりあえず）
                _SetSkillHitEffect(execInfo.atkId, chrId, chrSts.nowpos2, 0.25f, false, false, execInfo.atkStatus);
                // ダメージ計算＆格納
                int skillDamage = (int)ACTUAL_SP_UpdateDamageWithAddStatus(chrId, G_SklUseID, (int)GetSkillDmage(chrId), 5, NIKU_ENUMS.HIT_COUNT_TYPE.LAST );
                execInfo.totalDamage += skillDamage;
                // Raises hit characters to priority 500 + id, the same band used when the
                // background changes.
                chrSts.chrBall.SetPriority( 500 + chrId );
                SetHitDmagePos(chrId, execInfo.atkId, skillDamage);
            }
        }
    }

    private IEnumerator _DinosaurBackBreaker_Resolve( DinosaurBackBreakerInfo execInfo ){
        Vector3 startPos = execInfo.atkStatus.nowpos;
        Vector3 endPos = NIKU.RING_CENTER_POS3 + Vector3.right * 200 ;
        bool hasReturnedForm = false;
        // Over 0.4 s the attacker moves linearly to 200 right of the ring centre. It hops up to
        // 300 through a wave curve and rotates from 0 to KUMO_ROT_DOWNPC.
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t)=>{
            Vector3 pos = NikuEase.Lerp(startPos, endPos, _t, NikuEase.EASING.Linear);
            execInfo.atkStatus.setNowPos(pos, false);

            float height = NikuEase.LerpWave(0f, 300f, _t, NikuEase.EASINGWAVE.QuadOutInWave,1.0f,0.0f);
            execInfo.atkBall.SetOffsetPos(Vector2.up*height);
            float rot = NikuEase.Lerp(0, KUMO_ROT_DOWNPC, _t, NikuEase.EASING.Linear);
            execInfo.atkBall.SetOffsetRotZ(rot, false);
            // At the halfway point the normal body is shown and the arm objects are hidden. The
            // flag makes this happen only once, even though the callback runs every frame.
            if(!hasReturnedForm && _t >= 0.5f){
                execInfo.atkBall.SetBodyDispON();
                execInfo.Body.obj.SetActive(false);
                execInfo.DinoArm.SetActive(false);
                hasReturnedForm = true;
            }
        },0.4f,false));

    }

    /// <summary>
    /// Returns the camera, sorting, effects and life gauges to normal after the move, then clears
    /// the move's effects.
    /// </summary>
    private void _DinosaurBackBreaker_Cleanup( DinosaurBackBreakerInfo execInfo ){
        RingCamera.ZoomOUT(0.25f);
        SortFlag = true;

        ChrStatus rcvSts = execInfo.rcvStatus;
        // Only a living receiver gets its spin reset and its effect and gauge shown again.
        if(rcvSts.isEnemyAlive){
            execInfo.rcvBall.SetOffsetRotZ(0f, false);
            _DispSpChrEffectJump(true, new int[]{execInfo.rcvId});
            execInfo.rcvStatus.ShowLifeGaugeIfMyClientEnemy();
        }
        for(int chrId=0;chrId<20;chrId++){
            if(chrId == execInfo.atkId)continue;
            if(chrId == execInfo.rcvId)continue;
            ChrStatus chrSts = G_Ring.ChrList[chrId];
            if(chrSts.isTargetChr()==false) continue;
            if(chrSts.isEnemyAlive){
                _DispSpChrEffectJump(true, new int[]{chrId});
                chrSts.ShowLifeGaugeIfMyClientEnemy();
            }
        }
        execInfo.atkBall.SetBodyDispON();
        execInfo.Body.obj.SetActive(false);
        _DispSpChrEffectDefault(true);
        _DispSpChrEffectJump(true, new int[]{execInfo.atkId});
        execInfo.atkStatus.ShowLifeGaugeIfMyClientEnemy();

        execInfo.ClearEffects();
    }

    public void PhaseLegLariat2Start(){
        StartCoroutine(PhaseLegLariat2StartCo());
    }

    private IEnumerator PhaseLegLariat2StartCo(){
        LegLariat2Info execInfo = new LegLariat2Info();
        // Fills the move data from the current skill user and hit ids, then checks for a
        // weak-point hit before any damage is calculated.
        execInfo.Initialize(G_SklUseID, G_SklHitID);
        execInfo.isHitWeakPoint = ChkHitWeak(execInfo.rcvId, execInfo.atkId);
        StartSP( NIKU_ENUMS.SP_STARTMODE.MODE1VSALL, false );
        // Waits one fixed update after starting the special, then waits KUMO_SPD_WAIT before the
        // jump.
        yield return YieldInstructionCache.WaitForFixedUpdate;

        yield return this.WaitForFixedSeconds(KUMO_SPD_WAIT);

        yield return StartCoroutine(LegLariat2JumpMotion(execInfo));
        yield return this.WaitForFixedSeconds(0.8f);
        yield return StartCoroutine(LegLariat2FallMotion(execInfo));

        yield return this.WaitForFixedSeconds(0.2f);

        yield return StartCoroutine(LegLariat2BackJumpMotion(execInfo));

        yield return StartCoroutine(StartToEndCutinCo());

        yield return StartCoroutine(LegLariat2AttackMotion(execInfo));

        // The jump turn runs alongside the blow-away motion; only the blow-away motion is waited
        // on.
        StartCoroutine(this.LegLariat2JumpTurn(execInfo));
        yield return StartCoroutine(LegLariat2FukitobashiMotion(execInfo));


        // Waits until the attacker's movement has finished before the final damage pass.
        yield return StartCoroutine( execInfo.atkBall.WaitForConfReady() );

        // Sends a zero-damage update with hit count 0 for each id gathered in hitIdSet.
        execInfo.hitIdSet.ForEach( (int aChrId)=>{
            ACTUAL_SP_UpdateDamageWithAddStatus(aChrId, execInfo.atkId, 0, 0, NIKU_ENUMS.HIT_COUNT_TYPE.LAST );
        });
        G_Ring.ChrList.ForEach(aChrStatus=>{
            aChrStatus.setMoveSpd(0.0d);        // 速度リセット
        });
        // Starts spMobAnaStart with the total damage added up over the move.
        yield return StartCoroutine(spMobAnaStart(execInfo.totalDamage));

        execInfo.atkBall.ChgChrIdleON();
        execInfo.atkBall.SetOffsetRotZ(0, false);
        RingCamera.ZoomOUT(0.25f);
        _DispSpChrEffectJump(true, new int[]{execInfo.atkId, execInfo.rcvId});
        if(execInfo.rcvStatus.isEnemyAlive){
            execInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
        }
        // Restores the attacker's idle state, rotation and camera, and the effects of both
        // characters, then ends the turn.
        SetPhaseSts( PHASE_STS.TURNEND );
        yield break;
    }


    private IEnumerator LegLariat2JumpMotion( LegLariat2Info execInfo ){
        execInfo.atkBall.ChgChrIdleOFF();
        execInfo.atkStatus.HideLifeGaugeIfMyClientEnemy();
        execInfo.rcvStatus.HideLifeGaugeIfMyClientEnemy();
        _DispSpChrEffectJump(false, new int[]{execInfo.atkId,execInfo.rcvId});
        // Moves the attacker's display offset from zero to 1000 up at speed 4, while its shadow
        // fades out.
        execInfo.atkBall.SetOffsetMove(Vector2.zero, Vector2.up*1000, 4);

        SoundManagerUI.Instance.PlaySE( SeId.SE_58 );

        StartCoroutine(execInfo.atkBall.ShadowScaleOut(0.15f,0,0,0));
        yield return StartCoroutine( execInfo.atkBall.WaitForConfReady() );
        // The camera zooms in on the pair only after the jump is complete.
        RingCamera.ZoomINCHR(execInfo.rcvId, execInfo.atkId, 0.25f);
        yield break;
    }

    private IEnumerator LegLariat2FallMotion( LegLariat2Info execInfo ){
        // Sets the attacker's logical position to the receiver's before the offset drops from 1000
        // back to zero, so it lands on the receiver.
        execInfo.atkStatus.nowpos = execInfo.rcvStatus.nowpos;
        execInfo.atkBall.SetOffsetMove(Vector2.up*1000, Vector2.zero, 4);
        StartCoroutine(execInfo.atkBall.ShadowScaleIn(0.1f,0,0,0));
        yield return StartCoroutine( execInfo.atkBall.WaitForConfReady() );

        execInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);

        G_BoundEffect.SetBoundEx( 40.0, 0.5f, false, 15 );

        GimicManager.Instance.SetGimicPrefab(execInfo.atkStatus.nowpos.x, execInfo.atkStatus.nowpos.y,  GimicManager.GIMIC_OBJ_ID.CRACK, 5f, 1f, 1f );
        HitStop.Instance.SetHitStop( execInfo.atkId, NIKU_ENUMS.HITTYPE.SKILL, true);
        execInfo.atkStatus.nowpos = execInfo.rcvStatus.nowpos;
        charaDispUpdate();

        SoundManagerUI.Instance.PlaySE( SeId.SE_28 );
        _StartSkillOnomatopoeia( execInfo.atkId, 30.0f, 50.0f ); 

        execInfo.atkStatus.ShowLifeGaugeIfMyClientEnemy();
        execInfo.rcvStatus.ShowLifeGaugeIfMyClientEnemy();

        // Damage is worked out with the weak-point flag. It is applied as hit count 10 only after
        // a 0.1 s wait, so the number appears after the hit effect.
        int skillDamage = GetSkillDamageWeakCheck( execInfo.rcvId, execInfo.isHitWeakPoint);
        _SetSkillHitEffect(execInfo.atkId, execInfo.rcvId, (Vector2)execInfo.atkStatus.nowpos, 0.25f, false, execInfo.isHitWeakPoint, execInfo.atkStatus);

        yield return this.WaitForFixedSeconds(0.1f);

        int damage = (int)BKUP_SP_UpdateDmage( execInfo.rcvId, execInfo.atkId, skillDamage, 10, NIKU_ENUMS.HIT_COUNT_TYPE.LAST );
        // The receiver is added to hitIdSet and its damage to totalDamage. These are the values
        // used by the final pass and by spMobAnaStart.
        execInfo.hitIdSet.Add(execInfo.rcvId);
        SetHitDmagePos(execInfo.rcvId, execInfo.atkId, damage);
        execInfo.totalDamage += damage;

//殴った地点を中心に衝撃波エフェクトを出して判定
        ShowCommonShockWaveEffect(execInfo, execInfo.atkStatus.nowpos, execInfo.shockWaveRadius);
        // Adds every id hit by the shockwave, centred on the landing point, to hitIdSet.
        List<int> hitIdList = ShockWaveHitCheckAndBkupDamageWithAddStatusVs1(execInfo, execInfo.atkStatus.nowpos, execInfo.shockWaveRadius, 3);
        hitIdList.ForEach( (int aId ) =>{
            execInfo.hitIdSet.Add( aId );
        });
    }
}
