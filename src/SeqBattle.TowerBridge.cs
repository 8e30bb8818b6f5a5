/*
 * Holds the steps of a special move that share one TowerBridgeInfo: a horse charge, a jump back
 * beside the receiver, a lift, a bend, a throw with celebratory hops, and a cleanup. During the
 * charge, a hit check on every step starts a separate crash coroutine for each character touched
 * and records its id in TargetIDs. Cleanup walks that list to restore each living character, so it
 * only helps those hit during the charge. HorizontalModifier is multiplied into nearly every
 * horizontal distance and angle, which mirrors the whole move.
 */
using System.Collections;
using UnityEngine;
using NORVIRIX;

public partial class SeqBattle : UIBase
{
    IEnumerator _TowerBridge_HorseAttack(TowerBridgeInfo execInfo)
    {
        var rcvPos = execInfo.rcvStatus.nowpos2;
        // The camera centres horizontally at 0, at a height taken from the receiver's position.
        RingCamera.ZoomInFree(0f, rcvPos.y - 85f, 0.25f);
        // The attacker's body is hidden while the horse object stands in for it, and it is shown
        // again after the three passes.
        execInfo.atkBall.SetBodyDispOFF();
        execInfo.Horse.SetActive(true);
        execInfo.Horse.script.PlayAnimation();
        for (int i = 0; i < 3; i++)
        {
            // The direction flips each pass. With HorizontalModifier 1 the runs go -600→600,
            // 600→-600, then -600→600, and the horse's x scale is negated so it faces the way it
            // moves.
            var directionModifier = execInfo.HorizontalModifier * Mathf.Pow(-1f, i);
            var startPos = new Vector2(-600f * directionModifier, rcvPos.y);
            var endPos = new Vector2(600f * directionModifier, rcvPos.y);
            execInfo.Horse.localScale = new Vector3(-execInfo.HorseScale * directionModifier, execInfo.HorseScale);
            yield return StartCoroutine(Fade.FloatFade(_t =>
            {
                Vector2 atkStagePos = NikuEase.Lerp(startPos, endPos, _t);
                // The attacker's logical position rides with the horse, so the hit check measures
                // from the horse.
                execInfo.atkStatus.setNowPos(atkStagePos);
                _TowerBridge_HitCheck(execInfo);
            }, 1.3f));
            yield return this.WaitForFixedSeconds(0.2f);
        }
        execInfo.atkBall.SetBodyDispON();
        execInfo.Horse.script.StopAnimation();
        execInfo.Horse.SetActive(false);
        RingCamera.ZoomOUT(0.25f);
    }

    /// <summary>
    /// Per character: non-targets and pairs already registered with HitManager are skipped. A hit
    /// is when the distance minus the target's sizeH is under half the horse width, for example
    /// width 200, sizeH 50 and distance 140 give 90 &lt; 100. Ids are added to TargetIDs without
    /// duplicates.
    /// </summary>
    void _TowerBridge_HitCheck(TowerBridgeInfo execInfo)
    {
        var atkStatus = execInfo.atkStatus;
        var atkPos = execInfo.atkStatus.nowpos2;
        var hitSize = execInfo.Horse.script.Width;
        G_Ring.ChrList.ForEach(rcvStatus =>
        {
            if (!rcvStatus.isTargetChr())
            {
                return;
            }
            if (HitManager.chkHit(atkStatus.chrid, rcvStatus.chrid))
            {
                return;
            }
            var distance = Vector2.Distance(atkPos, rcvStatus.nowpos2);
            if (distance - rcvStatus.sizeH < hitSize / 2f)
            {
                if (!execInfo.TargetIDs.Contains(rcvStatus.chrid))
                {
                    execInfo.TargetIDs.Add(rcvStatus.chrid);
                }
                // Not awaited, so the horse keeps running while each struck character is thrown on
                // its own.
                StartCoroutine(_TowerBridge_ApplyCrashHit(execInfo, rcvStatus));
            }
        });
    }

    IEnumerator _TowerBridge_ApplyCrashHit(TowerBridgeInfo execInfo, ChrStatus rcvStatus)
    {
        // Because this runs before the first yield, the pair is registered before the next
        // hit-check step. Later frames skip it until clrHit at the end.
        HitManager.setHit(execInfo.atkId, rcvStatus.chrid, rcvStatus.nowpos2);
        var rcvBall = rcvStatus.chrBall;
        SetCharaPat(rcvStatus.chrid, NIKU_ENUMS.DISPPAT.DMAGE);
        rcvBall.ChgChrIdleOFF();
        SoundManagerUI.Instance.PlaySE(SeId.SE_29);
        _SetSkillHitEffect(execInfo.atkId, rcvStatus.chrid, rcvStatus.nowpos2, 0.25f, true, false, execInfo.atkStatus, 1f, 1f, false);
        // The first of two damage hits, on contact; the second comes after landing.
        var dmg = (int)BKUP_SP_UpdateDmage(rcvStatus.chrid, execInfo.atkId, (int)GetSkillDmage(rcvStatus.chrid), 1, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
        SetHitDmagePos(rcvStatus.chrid, execInfo.atkId, dmg, false, false, true);
        var startPos = rcvStatus.nowpos2;
        // The landing point mirrors x around 0, for example x 150 lands at -150.
        var endPos = new Vector2(-startPos.x, startPos.y);
        var startAngle = rcvBall.GetOffsetRotZ();
        var movementDir = endPos.x > startPos.x ? 1 : -1;
        // The spin runs against the travel direction, 810° (two and a quarter turns) from the
        // current rotation.
        var endAngle = -810f * movementDir;
        yield return StartCoroutine(Fade.FloatFade(_t =>
        {
            Vector2 rcvStagePos = NikuEase.Lerp(startPos, endPos, _t);
            rcvStatus.setNowPos(rcvStagePos);
            var height = NikuEase.LerpWave(0f, 400f, _t, NikuEase.EASINGWAVE.QuadOutInWave, 1f, 0f);
            rcvBall.SetOffsetPos(Vector2.up * height);
            var angle = NikuEase.Lerp(startAngle, endAngle, _t);
            rcvBall.SetOffsetRotZ(angle);
        }, 0.7f));
        SoundManagerUI.Instance.PlaySE(SeId.SE_25);
        _SetSkillHitEffect(execInfo.atkId, rcvStatus.chrid, rcvStatus.nowpos2, 0.25f, false, false, execInfo.atkStatus, 1f, 1f, false);
        var fallDmg = (int)BKUP_SP_UpdateDmage(rcvStatus.chrid, execInfo.atkId, (int)GetSkillDmage(rcvStatus.chrid), 1, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
        SetHitDmagePos(rcvStatus.chrid, execInfo.atkId, fallDmg, false, false, true);
        // Clearing the pair lets the same character be hit again on a later pass.
        HitManager.clrHit(execInfo.atkId, rcvStatus.chrid);
    }

    IEnumerator _TowerBridge_JumpBackToRing(TowerBridgeInfo execInfo)
    {
        var startPos = execInfo.atkStatus.nowpos2;
        // This lands the attacker half the sum of both sizeH values to the HorizontalModifier side
        // of the receiver, for example (80+100)/2 = 90. The arc's peak parameter is twice the
        // attacker's sizeH.
        var endPos = execInfo.rcvStatus.nowpos2 + Vector2.right * (execInfo.atkStatus.sizeH + execInfo.rcvStatus.sizeH) / 2f * execInfo.HorizontalModifier;
        var peakHeight = 2f * execInfo.atkStatus.sizeH;
        RingCamera.ZoomINCHR(execInfo.rcvId, execInfo.atkId, 0.3f);
        yield return StartCoroutine(Fade.FloatFade(_t =>
        {
            Vector2 atkStagePos = NikuEase.Lerp(startPos, endPos, _t);
            execInfo.atkStatus.setNowPos(atkStagePos);
            var height = NikuEase.LerpWave(0f, peakHeight, _t, NikuEase.EASINGWAVE.QuadOutInWave, 1f, 0f);
            execInfo.atkBall.SetOffsetPos(Vector2.up * height);
        }, 0.5f));
    }

    IEnumerator _TowerBridge_LiftEnemy(TowerBridgeInfo execInfo)
    {
        yield return StartCoroutine(Fade.FloatFade(_t =>
        {
            // A brief tilt toward the HorizontalModifier side, followed by two sweating shakes,
            // sets up the lift.
            var angle = NikuEase.LerpWave(0f, 60f * execInfo.HorizontalModifier, _t, NikuEase.EASINGWAVE.QuadInOutWave, 0.75f, 0f);
            execInfo.atkBall.SetOffsetRotZ(angle);
        }, 0.2f));
        execInfo.Sweat.SetActive(true);
        execInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
        yield return StartCoroutine(Fade.FloatFade(_t =>
        {
            var shakeX = NikuEase.LerpWave(0f, 5f * execInfo.HorizontalModifier, _t, NikuEase.EASINGWAVE.QuadOutInWave, 15f, 0f);
            var shakeY = NikuEase.LerpWave(0f, 5f, _t, NikuEase.EASINGWAVE.QuadOutInWave, 15f, 0f);
            execInfo.atkBall.SetOffsetPos(new Vector2(shakeX, shakeY));
        }, 0.2f));
        yield return this.WaitForFixedSeconds(0.1f);
        yield return StartCoroutine(Fade.FloatFade(_t =>
        {
            var shakeX = NikuEase.LerpWave(0f, 5f * execInfo.HorizontalModifier, _t, NikuEase.EASINGWAVE.QuadOutInWave, 15f, 0f);
            var shakeY = NikuEase.LerpWave(0f, 5f, _t, NikuEase.EASINGWAVE.QuadOutInWave, 15f, 0f);
            execInfo.atkBall.SetOffsetPos(new Vector2(shakeX, shakeY));
        }, 0.2f));
        var rcvStartPos = execInfo.rcvStatus.nowpos2;
        // The receiver ends above the attacker, raised by the attacker's full sizeH plus half its
        // own. With 80 and 100 that is 130 above the attacker's position.
        var rcvEndPos = execInfo.atkStatus.nowpos2 + Vector2.up * (execInfo.atkStatus.sizeH + execInfo.rcvStatus.sizeH / 2f);
        // This swing lasts only 0.1s with BackOut easing, turning the receiver from 90° to -90°
        // while the attacker straightens.
        yield return StartCoroutine(Fade.FloatFade(_t =>
        {
            var atkAngle = NikuEase.Lerp(45f * execInfo.HorizontalModifier, 0f, _t, NikuEase.EASING.BackOut);
            execInfo.atkBall.SetOffsetRotZ(atkAngle);
            Vector3 rcvStagePos = NikuEase.Lerp(rcvStartPos, rcvEndPos, _t, NikuEase.EASING.BackOut);
            execInfo.rcvStatus.setNowPos(rcvStagePos);
            execInfo.rcvBall.SetPos(rcvStagePos);
            var rcvAngle = NikuEase.Lerp(90f * execInfo.HorizontalModifier, -90f * execInfo.HorizontalModifier, _t, NikuEase.EASING.BackOut);
            execInfo.rcvBall.SetOffsetRotZ(rcvAngle);
        }, 0.1f));
        execInfo.Sweat.SetActive(false);
        execInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
    }

    IEnumerator _TowerBridge_TowerBridge(TowerBridgeInfo execInfo)
    {
        execInfo.Sweat.SetActive(true);
        execInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
        yield return StartCoroutine(Fade.FloatFade(_t =>
        {
            var bendAngle = NikuEase.Lerp(0f, 10f * execInfo.HorizontalModifier, _t, NikuEase.EASING.QuadOut);
            // Head and body get opposite angles, which shows as a bend in the middle.
            execInfo.rcvBall.SetHeadOnlyAngle(-bendAngle);
            execInfo.rcvBall.SetBodyOnlyAngle(bendAngle);
            var shakeX = NikuEase.LerpWave(-5f * execInfo.HorizontalModifier, 5f * execInfo.HorizontalModifier, _t, NikuEase.EASINGWAVE.QuadOutInWave, 40.5f, 0f);
            execInfo.atkBall.SetOffsetPos(new Vector2(shakeX, 0f));
        }, 1f));
        // Clears whatever shake offset the wave left before impact.
        execInfo.atkBall.SetOffsetPos(Vector2.zero);
        SoundManagerUI.Instance.PlaySE(SeId.SE_29);
        _StartSkillOnomatopoeia(G_SklHitID, 0f, execInfo.rcvStatus.sizeH + 70f, true, 1f, 1f);
        G_BoundEffect.SetBoundEx(150d, 0.005f, false, 1, false);
        _SetSkillHitEffect(execInfo.atkId, execInfo.rcvId, execInfo.rcvStatus.nowpos2, 0.25f, false, false, execInfo.atkStatus, 1f, 1f, false);
        // The same damage call as the crash hits, but with 10 in the count argument where they
        // pass 1.
        var towerBridgeDmg = (int)BKUP_SP_UpdateDmage(execInfo.rcvId, execInfo.atkId, (int)GetSkillDmage(execInfo.rcvId), 10, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
        SetHitDmagePos(execInfo.rcvId, execInfo.atkId, towerBridgeDmg, false, false, true);
        yield return StartCoroutine(Fade.FloatFade(_t =>
        {
            // The impact deepens the bend from 10° to 30°, and _TowerBridge_Resolve unwinds it
            // from 30° back to 0°.
            var bendAngle = NikuEase.Lerp(10f * execInfo.HorizontalModifier, 30f * execInfo.HorizontalModifier, _t, NikuEase.EASING.BackOut);
            execInfo.rcvBall.SetHeadOnlyAngle(-bendAngle);
            execInfo.rcvBall.SetBodyOnlyAngle(bendAngle);
        }, 0.1f));
        execInfo.Sweat.SetActive(false);
        execInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
    }

    IEnumerator _TowerBridge_Resolve(TowerBridgeInfo execInfo)
    {
        var startPos = execInfo.rcvStatus.nowpos2;
        // The receiver is thrown 1.7 attacker sizeH to the side. The spin goes from -90° to -630°,
        // one and a half turns, ending from where the lift left it.
        var endPos = execInfo.atkStatus.nowpos2 + Vector2.right * execInfo.atkStatus.sizeH * 1.7f * execInfo.HorizontalModifier;
        yield return StartCoroutine(Fade.FloatFade(_t =>
        {
            var bendAngle = NikuEase.Lerp(30f * execInfo.HorizontalModifier, 0f, _t, NikuEase.EASING.BackOut);
            execInfo.rcvBall.SetHeadOnlyAngle(-bendAngle);
            execInfo.rcvBall.SetBodyOnlyAngle(bendAngle);
            var rotZ = NikuEase.Lerp(-90f * execInfo.HorizontalModifier, -630f * execInfo.HorizontalModifier, _t, NikuEase.EASING.BackOut);
            execInfo.rcvBall.SetOffsetRotZ(rotZ);
            Vector2 rcvStagePos = NikuEase.Lerp(startPos, endPos, _t);
            execInfo.rcvStatus.setNowPos(rcvStagePos);
            var height = NikuEase.LerpWave(0f, 300f, _t, NikuEase.EASINGWAVE.QuadOutInWave, 1f, 0f);
            execInfo.rcvBall.SetOffsetPos(Vector2.up * height);
        }, 0.4f));
        yield return this.WaitForFixedSeconds(0.2f);
        // Three hops, each as high as the attacker's sizeH, with a sound at the start of each.
        for (int i = 0; i < 3; i++)
        {
            SoundManagerUI.Instance.PlaySE(SeId.SE_141);
            yield return StartCoroutine(Fade.FloatFade(_t =>
            {
                var jumpOffset = NikuEase.LerpWave(0f, execInfo.atkStatus.sizeH, _t, NikuEase.EASINGWAVE.QuadOutInWave, 1f, 0f) * Vector2.up;
                execInfo.atkBall.SetOffsetPos(jumpOffset);
            }, 0.5f));
        }
    }

    void _TowerBridge_Cleanup(TowerBridgeInfo execInfo)
    {
        RingCamera.ZoomOUT(0.25f);
        execInfo.ClearEffect();
        execInfo.atkStatus.ShowLifeGaugeIfMyClientEnemy();
        _DispSpChrEffectJump(true, new int[] { execInfo.atkId });
        // Each id is used directly as an index into G_Ring.ChrList. Only characters that pass
        // isEnemyAlive get rotation, idle, gauge, shadow, weak and fire state restored, plus boss
        // fire for isLBoss.
        execInfo.TargetIDs.ForEach(checkId =>
        {
            var checkStatus = G_Ring.ChrList[checkId];
            var checkBall = checkStatus.chrBall;
            if (checkStatus.isEnemyAlive)
            {
                checkBall.SetOffsetRotZ(0f);
                checkBall.ChgChrIdleON();
                checkStatus.ShowLifeGaugeIfMyClientEnemy();
                _DispSpChrEffectJump(true, new int[] { checkId });
                checkBall.SetShadowON();
                if (checkStatus.isLBoss)
                {
                    checkBall._DispBossFire(true);
                }
                checkBall.SetWeakON();
                checkBall.BackFireReStart();
            }
        });
    }
}
