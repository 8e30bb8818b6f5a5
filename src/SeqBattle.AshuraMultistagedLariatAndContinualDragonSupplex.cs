/*
 * Scripted special-move animations for a ring battle, written as Unity coroutines on the partial
 * battle class. The Ashura multi-staged lariat coroutines each take a shared info object holding
 * both fighters' status, ball, effect and damage data. Execute joins, strikes and sends the pair
 * to opposite ropes a set number of times, then ends with a blow-off flight. A spin coroutine runs
 * alongside and is paused and resumed through the spinEnemy flag. The continual dragon suplex
 * entry point runs setup, cut-in, attacks, final damage and exit in sequence, and then ends the
 * turn.
 */
using System.Collections;
using NORVIRIX;
using UnityEngine;

public partial class SeqBattle : UIBase
{
    /// <summary>
    /// Swings the receiver around the attacker, then sends the two to opposite ropes. The attacker
    /// turns from atkStartAngle to atkEndAngle while the receiver stays distBetween away along a
    /// rotated down vector. Example: sizeH 100 and 100 gives distBetween 160, so the receiver
    /// orbits 160 units from AtkPos.
    /// </summary>
    private System.Collections.IEnumerator _AshuraMultistagedLariat_BothToRope(AshuraMultistagedLariatInfo execInfo)
    {
        execInfo.rcvBall.ChgChrIdleOFF();
        yield return YieldInstructionCache.WaitForFixedUpdate;
        execInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
        
        var distBetween = (execInfo.atkStatus.sizeH + execInfo.rcvStatus.sizeH) * 0.8f;
        var atkStartAngle = execInfo.InitialThrowDir.x > 0 ? 90f : KMO_TURN_ROT;
        var atkEndAngle = execInfo.InitialThrowDir.x > 0 ? -180f : 180f;
        // Subtracting the start angle makes the receiver start this swing at rotation 0 and keep a
        // fixed angular offset from the attacker; for a rightward throw it turns from 0 to -270
        // while the attacker turns from 90 to -180.
        float rcvAngleAdj = -atkStartAngle;
        
        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_122, 1.0f);
        yield return StartCoroutine(Fade.FloatFade(_t =>
        {
            var atkAngle = NikuEase.Lerp(atkStartAngle, atkEndAngle, _t);
            var rcvAngle = atkAngle + rcvAngleAdj;
            // AtkPos is read on every step, so the orbit follows wherever the attacker currently
            // stands.
            var rcvPos = execInfo.AtkPos + Vector3.down.GetZRotated(atkAngle) * distBetween;

            execInfo.atkBall.SetOffsetRotZ(atkAngle, false);
            execInfo.rcvBall.SetOffsetRotZ(rcvAngle, false);
            execInfo.rcvStatus.nowpos = rcvPos;
            execInfo.rcvBall.SetPos(rcvPos);
        }, 0.4f));
        
        var rcvStartPos = execInfo.RcvPos;
        // The receiver heads for the rope on the throw side (x +300 or -300) at the attacker's
        // height; the attacker later heads for the opposite rope.
        var rcvTargetRope = new Vector3(execInfo.InitialThrowDir.x > 0 ? 300 : -300, execInfo.AtkPos.y);
        
        var rcvStartAngle = atkEndAngle + rcvAngleAdj;
        
        RingCamera.ZoomOUT(0.25f);
        // Started without waiting so the attacker's own run (after 0.15 s) overlaps the receiver's
        // 0.4 s flight; the handle is awaited at the end.
        var rcvCo = StartCoroutine(Fade.FloatFade(_t =>
        {
            var rcvPos = NikuEase.Lerp(rcvStartPos, rcvTargetRope, _t, NikuEase.EASING.QuadOut);
            var rcvAngle = NikuEase.Lerp(rcvStartAngle,
                execInfo.InitialThrowDir.x > 0 ? KUMO_ROT_DOWNPC : SD_ROT_RETURNJUMP,
                _t, NikuEase.EASING.QuadOut);
            
            execInfo.rcvBall.SetOffsetRotZ(rcvAngle, false);
            execInfo.rcvStatus.nowpos = rcvPos;
            execInfo.rcvBall.SetPos(rcvPos);
        }, 0.4f)
        );
        
        yield return this.WaitForFixedSeconds(0.15f);
        
        var atkStartPos = execInfo.AtkPos;
        var atkTargetRope = new Vector3(execInfo.InitialThrowDir.x > 0 ? -300 : 300, execInfo.AtkPos.y);
        execInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.ATACK);
        execInfo.atkBall.SetOffsetRotZ(execInfo.InitialThrowDir.x > 0 ? KMO_TURN_ROT : 90f, false);
        yield return StartCoroutine(Fade.FloatFade(_t =>
        {
            var atkPos = NikuEase.Lerp(atkStartPos, atkTargetRope, _t, NikuEase.EASING.QuadOut);
            execInfo.atkStatus.nowpos = atkPos;
            execInfo.atkBall.SetPos(atkPos);
        }, 0.3f));
        
        execInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
        execInfo.atkBall.ChgChrIdleOFF();
        execInfo.atkBall.SetOffsetRotZ(0f, false);
        
        // The receiver's idle is turned off only after its flight coroutine has finished, so its
        // last set position is kept.
        yield return rcvCo;
        execInfo.rcvBall.ChgChrIdleOFF();
        
        yield return this.WaitForFixedSeconds(0.3f);
    }

    /// <summary>
    /// Runs NumberOfLariat join-and-strike passes. Each pass but the last also bounces the receiver
    /// and sends the attacker to the rope, then reverses direction. Example: 3 passes starting
    /// rightward go right, left, right, and the blow-off uses the right direction. With 0 passes
    /// the loop is skipped and only the finish runs.
    /// </summary>
    private System.Collections.IEnumerator _AshuraMultistagedLariat_Execute(AshuraMultistagedLariatInfo execInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        yield return StartCoroutine(RingCamera.Instance.zoomInFreeCoroutine(0, execInfo.AtkPos.y, 0.25f));
        
        var coList = new System.Collections.Generic.List<Coroutine>();
        var currentMoveDir = execInfo.InitialThrowDir;
        
        for (int i = 0; i < execInfo.NumberOfLariat; ++i)
        {
            execInfo.rcvBall.ChgChrIdleOFF();
            // Joining must finish first, because the lariat hit points are computed from the
            // receiver position it leaves behind.
            yield return StartCoroutine(_AshuraMultistagedLariat_RightLeftJoin(execInfo, currentMoveDir));

            coList.Clear();
            // The lariat hits run alongside the attacker's slide; on non-last passes they are
            // awaited together with the bounce and rope run through coList.
            coList.Add(StartCoroutine(
                _AshuraMultistagedLariat_Lariat(execInfo, currentMoveDir, i == execInfo.NumberOfLariat - 1)));
            yield return StartCoroutine(
                _AshuraMultistagedLariat_LariatMove(execInfo, currentMoveDir, i == execInfo.NumberOfLariat - 1));

            // On the last pass nothing waits on the lariat coroutine, so its three-hit finish
            // keeps playing while MoveABit and BlowOff start.
            if (i != execInfo.NumberOfLariat - 1)
            {
                coList.Add(StartCoroutine(_AshuraMultistagedLariat_RingBound(execInfo, currentMoveDir)));
                coList.Add(StartCoroutine(_AshuraMultistagedLariat_ToRope(execInfo, currentMoveDir)));
                yield return this.WaitForCoroutineGroup(coList);

                yield return this.WaitForFixedSeconds(0.15f);
                // Negating the vector sends the next pass back the way the fighters came, since
                // each pass ends with them on opposite ropes.
                currentMoveDir = -currentMoveDir;
            }
        }
        
        // Not awaited: the attacker's short step and landing run while the receiver is blown away.
        StartCoroutine(_AshuraMultistagedLariat_MoveABit(execInfo, currentMoveDir));
        yield return StartCoroutine(_AshuraMultistagedLariat_BlowOff(execInfo, currentMoveDir));

        yield return this.WaitForFixedSeconds(0.3f);
    }

    /// <summary>
    /// Brings both fighters to the ring center at the attacker's height over 0.3 s. The attacker
    /// stops sizeH short along -_dir and gains an offset perpendicular to _dir that grows linearly
    /// to the sum of both sizes.
    /// </summary>
    private System.Collections.IEnumerator _AshuraMultistagedLariat_RightLeftJoin(AshuraMultistagedLariatInfo execInfo,
        Vector3 _dir)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        
        var atkStartPos = execInfo.AtkPos;
        var rcvStartPos = execInfo.RcvPos;
        // The center is copied and its y replaced so the meeting point keeps the attacker's
        // current height.
        var targetPos = NIKU.RING_CENTER_POS3;
        targetPos.y = atkStartPos.y;
        var atkTargetPos = targetPos - _dir * execInfo.atkStatus.sizeH;
        
        var atkRot = _dir.x > 0 ? 90f : KMO_TURN_ROT;
        
        execInfo.atkBall.SetOffsetRotZ(atkRot, false);
        execInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.ATACK);
        execInfo.rcvBall.SetOffsetRotZ(0, false); // Set back to normal state
        yield return StartCoroutine(Fade.FloatFade(_t =>
        {
            var atkPos1 = NikuEase.Lerp(atkStartPos, atkTargetPos, _t, NikuEase.EASING.QuadIn);
            var atkPos2 = NikuEase.Lerp(Vector3.zero, _dir.GetZRotated(90) * (execInfo.rcvStatus.sizeH + execInfo.atkStatus.sizeH), 
                _t, NikuEase.EASING.Linear);
            var rcvPos = NikuEase.Lerp(rcvStartPos, targetPos, _t, NikuEase.EASING.QuadIn);

            var atkPos = atkPos1 + atkPos2;

            execInfo.atkStatus.nowpos = atkPos;
            execInfo.atkBall.SetPos(atkPos);
            execInfo.rcvStatus.nowpos = rcvPos;
            execInfo.rcvBall.SetPos(rcvPos);
        }, 0.3f));
    }

    /// <summary>
    /// Plays the lariat hits at points built from the receiver position. The first hit always
    /// happens. The last pass adds a second and third hit, a blow effect, a bounce and a zoom out
    /// inside a hit stop. Each hit adds the value returned by BKUP_SP_UpdateDmage to totalDamage.
    /// </summary>
    private System.Collections.IEnumerator _AshuraMultistagedLariat_Lariat(AshuraMultistagedLariatInfo execInfo,
        Vector3 _dir, bool _isLast = false)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        
        // The count passed with each small hit is 2 on the last pass and 5 otherwise; the final
        // big hit always passes 6.
        var smallHitNum = _isLast ? 2 : 5;
        const int bigHitNum = 6;
        
        var rcvPos = execInfo.RcvPos;
        // lariatPos is _dir turned perpendicular. With sizeH 100: second is the receiver plus 50
        // along it, first is 100 along it and 100 back along _dir, and third works out to the
        // receiver plus 100 along _dir.
        var lariatPos = _dir.GetZRotated(90);
        var second = rcvPos + lariatPos * execInfo.atkStatus.sizeH * 0.5f;
        var first = second + lariatPos * execInfo.atkStatus.sizeH * 0.5f - _dir * execInfo.atkStatus.sizeH;
        var third = second - lariatPos * execInfo.atkStatus.sizeH * 0.5f + _dir * execInfo.atkStatus.sizeH;
        
        execInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
        
        if (_isLast)
        {
            // The hit stop set here is cleared by ResetHitStop at the end of the same last-pass
            // branch.
            HitStop.Instance.SetHitStop(execInfo.atkId, NIKU_ENUMS.HITTYPE.SKILL, true, 0f);
            yield return this.WaitForFixedSeconds(0.15f);
        }

        execInfo.skillEfcs[0].localRotation = Quaternion.AngleAxis(_dir.x > 0 ? JRS_ATKSTAND1_X : 110, Vector3.forward);
        // Each arm effect starts 40 units short of half the attacker's size ahead of it. It then
        // slides those 40 units along _dir over 0.3 s while its alpha fades over KUMO_SPD_WAIT;
        // neither fade is awaited.
        var handStartPos = execInfo.AtkPos + _dir * (execInfo.atkStatus.sizeH * 0.5f - 40f);
        execInfo.skillEfcs[0].localPosition = handStartPos;
        execInfo.skillEfcs[0].script.alpha = 1.0f;
        execInfo.skillEfcs[0].SetActive(true);

        StartCoroutine(Fade.FloatFade(_t =>
        {
            var alpha = NikuEase.Lerp(1, 0, _t, NikuEase.EASING.CubicIn);
            execInfo.skillEfcs[0].script.alpha = alpha;
        }, KUMO_SPD_WAIT));
        
        StartCoroutine(Fade.FloatFade(_t =>
        {
            var pos = NikuEase.Lerp(handStartPos, handStartPos + _dir * 40 , _t, NikuEase.EASING.CubicOut);
            execInfo.skillEfcs[0].localPosition = pos;
        }, 0.3f));

        _StartSkillOnomatopoeia(execInfo.atkId, 0, 50, true);
        _SetSkillHitEffect(execInfo.atkId, execInfo.rcvId, first, 0.25f, false, execInfo.isHitWeak, execInfo.atkStatus);
        var dmg = BKUP_SP_UpdateDmage(execInfo.rcvId, execInfo.atkId, execInfo.oneHitDamage, smallHitNum);
        execInfo.totalDamage += dmg;
        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_20, 1.0f);
        SetHitDmagePos(execInfo.rcvId, execInfo.atkId, dmg);
        
        yield return this.WaitForFixedSeconds(0.15f);
        
        if (_isLast)
        {
            execInfo.skillEfcs[1].localRotation = Quaternion.AngleAxis(_dir.x > 0 ? KMO_TURN_ROT : 90, Vector3.forward);
            handStartPos = execInfo.AtkPos - _dir * 40;
            execInfo.skillEfcs[1].localPosition = handStartPos;
            execInfo.skillEfcs[1].script.alpha = 1.0f;
            execInfo.skillEfcs[1].SetActive(true);

            StartCoroutine(Fade.FloatFade(_t =>
            {
                var alpha = NikuEase.Lerp(1, 0, _t, NikuEase.EASING.CubicIn);
                execInfo.skillEfcs[1].script.alpha = alpha;
            }, KUMO_SPD_WAIT));
        
            StartCoroutine(Fade.FloatFade(_t =>
            {
                var pos = NikuEase.Lerp(handStartPos, handStartPos + _dir * 40 , _t, NikuEase.EASING.CubicOut);
                execInfo.skillEfcs[1].localPosition = pos;
            }, 0.3f));
            
            _StartSkillOnomatopoeia(execInfo.atkId, _dir.x > 0 ? 80 : JRS_RCVSTAND_X, 50, true);
            _SetSkillHitEffect(execInfo.atkId, execInfo.rcvId, second, 0.25f, 
                false, execInfo.isHitWeak, execInfo.atkStatus);
            dmg = BKUP_SP_UpdateDmage(execInfo.rcvId, execInfo.atkId, execInfo.oneHitDamage, smallHitNum);
            execInfo.totalDamage += dmg;
            Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_20, 1.0f);
            SetHitDmagePos(execInfo.rcvId, execInfo.atkId, dmg);

            yield return this.WaitForFixedSeconds(0.15f);
            
            execInfo.skillEfcs[2].localRotation = Quaternion.AngleAxis(_dir.x > 0 ? -110 : 70, Vector3.forward);
            handStartPos = execInfo.AtkPos + _dir * (execInfo.atkStatus.sizeH * 0.5f - 40f);
            execInfo.skillEfcs[2].localPosition = handStartPos;
            execInfo.skillEfcs[2].script.alpha = 1.0f;
            execInfo.skillEfcs[2].SetActive(true);

            StartCoroutine(Fade.FloatFade(_t =>
            {
                var alpha = NikuEase.Lerp(1, 0, _t, NikuEase.EASING.CubicIn);
                execInfo.skillEfcs[2].script.alpha = alpha;
            }, KUMO_SPD_WAIT));
        
            StartCoroutine(Fade.FloatFade(_t =>
            {
                var pos = NikuEase.Lerp(handStartPos, handStartPos + _dir * 40 , _t, NikuEase.EASING.CubicOut);
                execInfo.skillEfcs[2].localPosition = pos;
            }, 0.3f));
            
            _StartSkillOnomatopoeia(execInfo.atkId, _dir.x > 0 ? 100 : -120, 50, true);
            _SetSkillHitEffect(execInfo.atkId, execInfo.rcvId, third, 0.25f, false, execInfo.isHitWeak, execInfo.atkStatus);
            dmg = BKUP_SP_UpdateDmage(execInfo.rcvId, execInfo.atkId, execInfo.oneHitDamage, bigHitNum);
            execInfo.totalDamage += dmg;
            Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_28, 1.0f);
            SetHitDmagePos(execInfo.rcvId, execInfo.atkId, dmg);
            
            yield return this.WaitForFixedSeconds(0.3f);
            
            // The blow effect sits halfway between the third arm effect's start and the receiver.
            execInfo.blowEff.localPosition = NikuMath.GetMedPoint(handStartPos, execInfo.RcvPos);
            execInfo.blowEff.localRotation = Quaternion.AngleAxis(_dir.x > 0 ? KUMO_ROT_MOVERT2Z : 150, Vector3.forward);
            execInfo.blowEff.SetActive(true);
            G_BoundEffect.SetBoundEx(50.0d, 0.4f, false);
            yield return StartCoroutine(RingCamera.Instance.zoomOutCoroutine(0.25f));
            HitStop.Instance.ResetHitStop();
        }
    }
    
    /// <summary>
    /// Slides the attacker one sizeH along _dir. On the last pass the slide lasts 0.75 s instead of
    /// 0.1 s, which leaves time for the extra hits.
    /// </summary>
    private System.Collections.IEnumerator _AshuraMultistagedLariat_LariatMove(AshuraMultistagedLariatInfo execInfo,
        Vector3 _dir, bool _isLast = false)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        
        var atkStartPos = execInfo.AtkPos;
        var atkEndPos = atkStartPos + _dir * execInfo.atkStatus.sizeH;
        var atkRot = _dir.x > 0 ? 90f : KMO_TURN_ROT;
        execInfo.atkBall.SetOffsetRotZ(atkRot, false);
        execInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.ATACK);
        yield return StartCoroutine(Fade.FloatFade(_t =>
        {
            var pos = NikuEase.Lerp(atkStartPos, atkEndPos, _t);
            execInfo.atkStatus.nowpos = pos;
            execInfo.atkBall.SetPos(pos);
        }, _isLast ? 0.75f : 0.1f));
    }

    /// <summary>
    /// Tilts and sinks the receiver into the mat, cracks the ring at its spot, then jumps it to the
    /// rope opposite _dir while the spin coroutine turns it. The spin coroutine is created on the
    /// first bounce and reused on later ones.
    /// </summary>
    private System.Collections.IEnumerator _AshuraMultistagedLariat_RingBound(AshuraMultistagedLariatInfo execInfo,
        Vector3 _dir)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        
        // On later bounces the spin from the previous jump is paused and rotation reset, so the
        // tilt below starts from 0.
        if (execInfo.enemySpinCo != null)
        {
            execInfo.spinEnemy = false;
            execInfo.rcvBall.SetOffsetRotZ(0, false);
        }
        
        var targetAngle = _dir.x > 0 ? KMO_TURN_ROT : 90f;
        // The receiver's drawn position sinks by half its own size over the 0.1 s tilt.
        var targetOffsetPos = Vector2.down * execInfo.rcvStatus.sizeH * 0.5f;
        yield return StartCoroutine(Fade.FloatFade(_t =>
        {
            var angle = NikuEase.Lerp(0, targetAngle, _t);
            var offset = NikuEase.Lerp((Vector3) Vector2.zero, targetOffsetPos, _t, NikuEase.EASING.CubicOut);
            
            execInfo.rcvBall.SetOffsetRotZ(angle, false);
            execInfo.rcvBall.SetOffsetPos(offset);
        }, 0.1f));
        
        G_BoundEffect.SetBoundEx(20, 0.2f, false);
        GimicManager.Instance.SetGimicPrefab(execInfo.RcvPos.x, execInfo.RcvPos.y,
            GimicManager.GIMIC_OBJ_ID.CRACK, 5, 0.5f, 0.5f);
        
        yield return this.WaitForFixedSeconds(0.1f);
        execInfo.rcvLife.HideDamageAnime();

        if (execInfo.enemySpinCo == null)
        {
            execInfo.enemySpinCo = StartCoroutine(_AshuraMultistagedLariat_SpinEnemy(execInfo));
        }

        // Set after the coroutine exists so spinning starts on its next fixed step; elapsed time
        // was kept at 0 while it was paused.
        execInfo.spinEnemy = true;
        var rcvEndPos = new Vector3(_dir.x > 0 ? -300 : 300, execInfo.RcvPos.y);
        // The receiver travels toward x -300 when _dir points right, the side the attacker left
        // from.
        execInfo.rcvBall.SetCommonJumpTo(rcvEndPos, 200f, 2f);
        // Waits until the ball's jump reports ready, so the spin is paused only after landing.
        yield return StartCoroutine(execInfo.rcvBall.WaitForConfReady());
        
        if (execInfo.enemySpinCo != null)
        {
            execInfo.spinEnemy = false;
            execInfo.rcvBall.SetOffsetRotZ(_dir.x > 0 ? PB_1ST_JUMP_HEIGHT : -10f, false);
        }
    }
    
    /// <summary>
    /// Runs with no end condition, turning the receiver from 0 to SD_ROT_RETURNJUMP once every
    /// cycleTime while spinEnemy is true. While paused, elapsed time is held at 0, so each resume
    /// starts a fresh turn.
    /// </summary>
    private IEnumerator _AshuraMultistagedLariat_SpinEnemy(AshuraMultistagedLariatInfo execInfo)
    {
        var cycleTime = 0.3f;
        var elapsedTime = 0f;
        
        while (true)
        {
            while (!execInfo.spinEnemy)
            {
                yield return YieldInstructionCache.WaitForFixedUpdate;
                elapsedTime = 0;
            }

            var angle = NikuEase.Lerp(0, SD_ROT_RETURNJUMP, elapsedTime / cycleTime);
            execInfo.rcvBall.SetOffsetRotZ(angle, false);
            
            yield return YieldInstructionCache.WaitForFixedUpdate;

            // Example: with a 0.02 s step, elapsed goes 0, 0.02, and so on up to 0.30; at 0.32 it
            // exceeds cycleTime and wraps to 0.02. The ratio therefore stays between 0 and just
            // above 1.
            elapsedTime += K_FIXED_DELTA_TIME;
            if (elapsedTime > cycleTime)
            {
                elapsedTime -= cycleTime;
            }
        }
    }

    /// <summary>
    /// Sends the attacker to the rope on the _dir side over 0.3 s, with an offset turned by
    /// KMO_TURN_ROT that grows to the sum of both sizes. It then stands the attacker upright and
    /// holds for 0.2 s.
    /// </summary>
    private System.Collections.IEnumerator _AshuraMultistagedLariat_ToRope(AshuraMultistagedLariatInfo execInfo,
        Vector3 _dir)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        
        var atkStartPos = execInfo.AtkPos;
        var targetRope = new Vector3(_dir.x > 0 ? 300 : -300, execInfo.AtkPos.y);
        
        var atkRot = _dir.x > 0 ? 90f : KMO_TURN_ROT;
        execInfo.atkBall.SetOffsetRotZ(atkRot, false);
        execInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.ATACK);
        yield return StartCoroutine(Fade.FloatFade(_t =>
        {
            var atkPos1 = NikuEase.Lerp(atkStartPos, targetRope, _t, NikuEase.EASING.QuadOut);
            
            var atkPos2 = NikuEase.Lerp(Vector3.zero, _dir.GetZRotated(KMO_TURN_ROT) * (execInfo.rcvStatus.sizeH + execInfo.atkStatus.sizeH), 
                _t, NikuEase.EASING.Linear);

            var atkPos = atkPos1 + atkPos2;

            execInfo.atkStatus.nowpos = atkPos;
            execInfo.atkBall.SetPos(atkPos);
        }, 0.3f));
        
        execInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
        execInfo.atkBall.ChgChrIdleOFF();
        execInfo.atkBall.SetOffsetRotZ(0f, false);
        
        yield return this.WaitForFixedSeconds(0.2f);
    }

    /// <summary>
    /// Steps the attacker 200 units along _dir in 0.2 s and holds for 0.4 s. It then resets its
    /// pose and starts a wait jump, finishing only when the ball reports ready.
    /// </summary>
    private System.Collections.IEnumerator _AshuraMultistagedLariat_MoveABit(AshuraMultistagedLariatInfo execInfo,
        Vector3 _dir)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        
        var atkStartPos = execInfo.AtkPos;
        var atkEndPos = atkStartPos + _dir * 200f;
        
        var atkRot = _dir.x > 0 ? 90f : KMO_TURN_ROT;
        execInfo.atkBall.SetOffsetRotZ(atkRot, false);
        execInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.ATACK);
        
        yield return StartCoroutine(Fade.FloatFade(_t =>
        {
            var atkPos = NikuEase.Lerp(atkStartPos, atkEndPos, _t, NikuEase.EASING.QuadOut);

            execInfo.atkStatus.nowpos = atkPos;
            execInfo.atkBall.SetPos(atkPos);
        }, 0.2f));
        
        yield return this.WaitForFixedSeconds(0.4f);
        
        execInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
        execInfo.atkBall.ChgChrIdleOFF();
        execInfo.atkBall.SetOffsetRotZ(0f, false);
        execInfo.atkBall.SetWaitJump();
        yield return StartCoroutine(execInfo.atkBall.WaitForConfReady());
    }

    /// <summary>
    /// Launches the receiver with a fixed direction and speed and runs the shared special-move
    /// movement. The movement info turns off ring friction, items, rope damage, field objects and
    /// the other interactions it lists. The spark effect is shown only for the flight.
    /// </summary>
    private System.Collections.IEnumerator _AshuraMultistagedLariat_BlowOff(AshuraMultistagedLariatInfo execInfo,
        Vector3 _dir)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        
        execInfo.rcvStatus.setMoveDir(_dir.x > 0 ? -30.0d : 150.0d);
        execInfo.rcvStatus.setMoveSpd(2200.0d);

        // Passing false here, unlike the dragon suplex setup, is the only difference in this call
        // between the two moves.
        StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VSALL, false);
        var moveInfo = new SPMovementInfo()
        {
            ExecInfo = execInfo,
            MovingChrStatus = execInfo.rcvStatus,
            IsAffectedByRingFriction = false,
            IsAffectedByStopAbility = false,
            CanGetItem = false,
            CanGetSpBall = false,
            IsDamagedByPunishmentX = false,
            IsComConsidered = false,
            IsAffectedBySlowdownExObject = false,
            IsAffectedByDamageExObject = false,
            isAffectedByBoundExObject = false,
            isAffectedByStopExObject = false,
            isAffectedByKizunaExObject = false,
            isAffectedByWarpExObject = false,
            isAffectedByPlayerDamageExObject = false,
            IsDamagedByRope = false,
            IsImageDirectionChanged = false,
            IsApplyStatusWithDamage = false,
            UsedAttackType = AttackType.Normal
        };
        
        // Spinning resumes for the flight only if a bounce has created the spin coroutine; with a
        // single lariat no bounce runs and the receiver flies unspun.
        if (execInfo.enemySpinCo != null)
        {
            execInfo.spinEnemy = true;
        }
        
        execInfo.sparkEff.SetActive(true);
        yield return StartCoroutine(_SPMovement(moveInfo));
        execInfo.sparkEff.SetActive(false);
        
        if (execInfo.enemySpinCo != null)
        {
            execInfo.spinEnemy = false;
            // After landing, the receiver rests at one of two tilts picked at random with equal
            // chance.
            execInfo.rcvBall.SetOffsetRotZ(Random.Range(0, 2) == 1 ? KMO_TURN_ROT : 90f, false);
        }
    }

    /// <summary>
    /// Sends a final hit of zero amounts marked HIT_COUNT_TYPE.LAST, so damage already added per
    /// hit closes without extra damage, and shows a zero damage marker.
    /// </summary>
    private void _AshuraMultistagedLariat_ApplyDamage(AshuraMultistagedLariatInfo execInfo)
    {
        execInfo.rcvStatus.ShowLifeGaugeIfMyClientEnemy();
        ACTUAL_SP_UpdateDamageWithAddStatus(execInfo.rcvId, execInfo.atkId, 0, 0, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
        SetHitDmagePos(execInfo.rcvId, execInfo.atkId, 0);
    }

    /// <summary>
    /// Restores both fighters after the move. CleanExecutionInfo runs first. The receiver is reset
    /// to its normal pose, idle and jump effect only if it is still alive; the attacker is always
    /// reset.
    /// </summary>
    private void _AshuraMultistagedLariat_CleanUp(AshuraMultistagedLariatInfo execInfo)
    {
        execInfo.CleanExecutionInfo();

        if (execInfo.rcvStatus.isEnemyAlive)
        {
            execInfo.rcvBall.SetOffsetRotZ(0f, false);
            execInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
            execInfo.rcvBall.ChgChrIdleON();
            execInfo.rcvStatus.ShowLifeGaugeIfMyClientEnemy();
            _DispSpChrEffectJump(true, execInfo.rcvId);
        }

        execInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
        execInfo.atkBall.ChgChrIdleON();
        execInfo.atkBall.SetOffsetRotZ(0f, false);
        _DispSpChrEffectDefaultChrId(true, execInfo.atkId);
        execInfo.atkStatus.ShowLifeGaugeIfMyClientEnemy();
    }

    /// <summary>
    /// Entry point for the continual dragon suplex special phase; all work runs in the coroutine it
    /// starts.
    /// </summary>
    public void PhaseSP_ContinualDragonSupplex()
    {
        StartCoroutine(ContinualDragonSupplexMain());
    }

    /// <summary>
    /// Waits 0.7 s and builds the info from the current skill user and hit IDs. It then runs setup,
    /// cut-in, chop and drop attacks, final damage and exit in that order, each awaited before the
    /// next. totalDamage accumulated by the attacks feeds spMobAnaStart, and the turn is ended only
    /// after exit completes.
    /// </summary>
    private System.Collections.IEnumerator ContinualDragonSupplexMain()
    {
        yield return this.WaitForFixedSeconds(0.7f);
        
        var spInfo = new ContinualDragonSupplexInfo(G_SklUseID, G_SklHitID);
        ContinualDragonSupplexSetup(spInfo);

        yield return StartCoroutine(StartToEndCutinCo());
        
        yield return StartCoroutine(ContinualDragonSupplexChopAttack(spInfo));
        
        yield return StartCoroutine(ContinualDragonSupplexDropAttack(spInfo));

        ContinualDragonSupplexFinalDamage(spInfo);
        
        yield return this.WaitForFixedSeconds(0.5f);
        
        yield return StartCoroutine(spMobAnaStart(spInfo.totalDamage));

        yield return StartCoroutine(ContinualDragonSupplexExit(spInfo));

        SetPhaseSts(PHASE_STS.TURNEND);
    }

    /// <summary>
    /// Zooms on both fighters, starts the special in one-versus-all mode, and builds the chop
    /// effect. It then turns off both fighters' effects.
    /// </summary>
    private void ContinualDragonSupplexSetup(ContinualDragonSupplexInfo _spInfo)
    {
        RingCamera.ZoomINCHR(_spInfo.rcvId, _spInfo.atkId, 0.25f);

        StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VSALL, true);
        // Turn off chr effects since their parents are not rotated
        ContinualDragonSupplexAllEffectsOnOff(false, _spInfo.atkId);
        
        ContinualDragonSupplexCreateChop(_spInfo);

        ContinualDragonSupplexAllEffectsOnOff(false, _spInfo.atkId, _spInfo.rcvId);
        
        // The weak-point flag must be stored first, since the hit damage is read according to it.
        _spInfo.isHitWeakPoint = ChkHitWeak(_spInfo.rcvId, _spInfo.atkId);
        _spInfo.hitDamage = GetSkillDamageWeakCheck(_spInfo.rcvId, _spInfo.isHitWeakPoint);
    }

    /// <summary>
    /// Wraps the parent object of the attacker's bottom smoke as the chop effect. The effect sits
    /// JRS_TRNS_INIT_TY along frontVector and is turned about Y by fistRotationY.
    /// </summary>
    private void ContinualDragonSupplexCreateChop(ContinualDragonSupplexInfo _spInfo)
    {
        _spInfo.ChopEffectObj =
            new SpSkillEffect<GameObject>(_spInfo.atkBall.G_BottomSmoke.transform.parent.gameObject);
        
        _spInfo.ChopEffectObj.localPosition = _spInfo.frontVector * JRS_TRNS_INIT_TY;
        _spInfo.ChopEffectObj.localRotation = Quaternion.Euler(0,
            _spInfo.fistRotationY, 0);
    }

    /// <summary>
    /// For each given fighter ID, switches boss fire, idle, back fire and life gauge together on or
    /// off. An empty ID list changes nothing.
    /// </summary>
    private void ContinualDragonSupplexAllEffectsOnOff(bool _b, params int[] _ids)
    {
        foreach (var id in _ids)
        {
            var status = G_Ring.ChrList[id];
            var ball = G_ChrBall[id];
            _DispSpChrEffectJump(_b, _ids);
                        
            ball._DispBossFire(_b);

            if (_b)
            {
                status.ShowLifeGaugeIfMyClientEnemy();
                ball.ChgChrIdleON();
                ball.BackFireReStart();
            }
            else
            {
                status.HideLifeGaugeIfMyClientEnemy();
                ball.ChgChrIdleOFF();
                ball.BackFireStop();
            }
        }
    }
}
