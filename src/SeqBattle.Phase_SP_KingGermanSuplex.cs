/*
 * Plays the KingGermanSuplex special attack. The public entry builds a KingGermanSuplexInfo,
 * starts 1-vs-1 SP mode, sets the phase to SKLEXECWAIT and starts the sequence coroutine. The
 * sequence computes the weak hit and damage and hides effects, then swaps the attacker's body for
 * a power-up effect. The attacker then approaches, knocks the receiver away, launches it and
 * catches it in the air, and after a cut-in slams it down with lightning and a shock wave, dealing
 * hits of count 5, 5 and 10. Finally the attacker jumps back and cleanup sets the phase to
 * TURNEND. DirectionModifier signs every horizontal offset and rotation, so one set of numbers
 * serves both facing directions.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class SeqBattle : UIBase
{
    public void PhaseSP_KingGermanSuplex()
    {
        var execInfo = new KingGermanSuplexInfo();
        execInfo.Initialize(this.G_SklUseID, this.G_SklHitID);
        StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VS1, false);
        // SKLEXECWAIT is set before the coroutine starts, and the phase only moves to TURNEND at
        // the end of the coroutine.
        SetPhaseSts(SeqBattle.PHASE_STS.SKLEXECWAIT);
        StartCoroutine(_PhaseSP_KingGermanSuplex(execInfo));
    }
    private IEnumerator _PhaseSP_KingGermanSuplex(KingGermanSuplexInfo execInfo)
    {
        _KingGermanSuplex_Preparation(execInfo);
        _KingGermanSuplex_ShowEffect(execInfo);
        yield return _KingGermanSuplex_Approach(execInfo);
        yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.4f);

        // The onomatopoeia is shown on the attacker before the power-up animation is awaited.
        _StartSkillOnomatopoeia(execInfo.atkId, 100f, 50f, true);
        yield return execInfo.PowerUpEffect.script.StartPowerUpAnimation();

        yield return _KingGermanSuplex_PushbackEnemy(execInfo);
        
        yield return _KingGermanSuplex_Capture(execInfo);
        yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.2f);
        // カットイン表示
        yield return StartToEndCutinCo();
        yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.2f);

        yield return _KingGermanSuplex_Suplex(execInfo);

        //--------追加ステータスによるダメージ増幅計算を行う
        execInfo.totalDamage += (int)ACTUAL_SP_UpdateDamageWithAddStatus(execInfo.rcvId, execInfo.atkId, 0, 0, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
        SetHitDmagePos(execInfo.rcvId, execInfo.atkId, 0);
        yield return spMobAnaStart(execInfo.totalDamage);

        // The jump back to atkInitialPos, showing the body again and the zoom-out all start
        // together; cleanup waits until the attacker ball reports ready through WaitForConfReady.
        execInfo.atkBall.SetCommonJumpTurnTo(execInfo.atkInitialPos, 160f, 4f);
        _KingGermanSuplex_ShowEffect(execInfo, false);
        RingCamera.ZoomOUT(0.25f);
        yield return execInfo.atkBall.WaitForConfReady();
        _KingGermanSuplex_Cleanup(execInfo);


        SetPhaseSts(PHASE_STS.TURNEND);
    }
    private void _KingGermanSuplex_Preparation(KingGermanSuplexInfo execInfo)
    {
        // The weak check here uses the battle's hit and use IDs directly, not the IDs held in the
        // info.
        execInfo.isWeakPoint = ChkHitWeak(G_SklHitID, G_SklUseID);
        execInfo.skillDmg = GetSkillDamageWeakCheck(execInfo.rcvId, execInfo.isWeakPoint);

        // The attacker's effects are turned off using AtkEffectsParam; cleanup turns them back on
        // with the same parameter.
        execInfo.atkStatus.ToggleAllEffects(false, execInfo.AtkEffectsParam);
        execInfo.atkBall.BackFireOFF();

        execInfo.rcvStatus.ToggleAllEffects(false);
    }
    /// <summary>
    /// When shown, the attacker's body is hidden and the power-up effect is initialised before it
    /// is activated; when hidden, the body returns and the effect is deactivated.
    /// </summary>
    private void _KingGermanSuplex_ShowEffect(KingGermanSuplexInfo execInfo, bool isShown = true)
    {
        if (isShown == true)
        {
            execInfo.atkBall.SetBodyDispOFF();

            execInfo.PowerUpEffect.script.Init();

            execInfo.PowerUpEffect.SetActive(true);
        }
        else
        {
            execInfo.atkBall.SetBodyDispON();

            execInfo.PowerUpEffect.SetActive(false);
        }
    }
    private IEnumerator _KingGermanSuplex_Approach(KingGermanSuplexInfo execInfo)
    {
        RingCamera.ZoomINCHR(execInfo.atkId, execInfo.atkId, 0.3f);

        // The attacker stops one combined size away on the far side of the receiver; with the
        // receiver at x=0, sizes 40+50 and modifier 1, it eases (QuadOut) to x=-90 over 0.2 s.
        var distance = execInfo.atkSize + execInfo.rcvSize;
        var atkStartPos = execInfo.atkStatus.nowpos2;
        var atkEndPos = execInfo.rcvStatus.nowpos2 + Vector2.left * distance * execInfo.DirectionModifier;

        yield return NORVIRIX.Fade.FloatFade((_t) =>
        {
            var pos = NikuEase.Lerp(atkStartPos, atkEndPos, _t, NikuEase.EASING.QuadOut);
            execInfo.atkStatus.setNowPos(pos);
        }, 0.2f);
    }
    private IEnumerator _KingGermanSuplex_PushbackEnemy(KingGermanSuplexInfo execInfo)
    {
        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_29);
        G_BoundEffect.SetBoundEx(120.0d, 0.1f, true, 3);

        _SetSkillHitEffect(execInfo.atkId, execInfo.rcvId, execInfo.rcvStatus.nowpos2, 0.5f, false, execInfo.isWeakPoint, G_Ring.ChrList[execInfo.atkId]);
        execInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
        execInfo.rcvBall.ChgChrIdleOFF();

        // First hit uses hit count 5; the amount is only shown as a damage number here.
        var dmg = (int)BKUP_SP_UpdateDmage(execInfo.rcvId, execInfo.atkId, execInfo.skillDmg, 5, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
        SetHitDmagePos(execInfo.rcvId, execInfo.atkId, dmg, false, false);

        var rcvStartPos = execInfo.rcvStatus.nowpos2;
        // The receiver is pushed to x=300 or x=-300, picked by the sign of DirectionModifier, and
        // keeps its y. The duration is distance/750: from x=0 that is 0.4 s, and from x=150 it is
        // 0.2 s. During the push it spins one full turn.
        var ropeImpactX = execInfo.DirectionModifier >= 0 ? 300f : -300f;
        var ropeImpactPos = new Vector2(ropeImpactX, rcvStartPos.y);
        var impactDuration = Vector2.Distance(ropeImpactPos, rcvStartPos) / 750f;

        yield return NORVIRIX.Fade.FloatFade((_t) =>
        {
            var pos = NikuEase.Lerp(rcvStartPos, ropeImpactPos, _t, NikuEase.EASING.Linear);
            execInfo.rcvStatus.setNowPos(pos);

            var rot = NikuEase.Lerp(0.0f, -360.0f, _t, NikuEase.EASING.Linear) * execInfo.DirectionModifier;
            execInfo.rcvBall.SetOffsetRotZ(rot);
        }, impactDuration);
    }
    private IEnumerator _KingGermanSuplex_Capture(KingGermanSuplexInfo execInfo)
    {
        execInfo.rcvLife.HideDamageAnime();

        var rcvStartPos = execInfo.rcvStatus.nowpos2;
        // The receiver comes back to half of that x (150 times the modifier).
        var rcvImpactPos = new Vector2(execInfo.DirectionModifier * 300.0f / 2.0f, rcvStartPos.y);

        var distance = execInfo.atkSize + execInfo.rcvSize;
        var atkStartPos = execInfo.atkStatus.nowpos2;
        // The attacker's landing point lies one combined size from the receiver, along straight
        // down turned by 45 degrees times the modifier, so it is diagonally below the receiver.
        var atkImpactPos = rcvImpactPos + Vector2.down.GetRotated(45f * execInfo.DirectionModifier) * distance;

        // The offset from the camera's current local position to a point 250 above the receiver's
        // landing point, passed to ZoomInFree.
        var cameraMoveVector = rcvImpactPos + Vector2.up * 250f - (Vector2)MainSystem.G_RingCamera.transform.localPosition;

        // This spin is not awaited. It turns 5 full turns plus 90 degrees (1890 times the
        // modifier) over 1.4 s, which matches the launch (0.4), wait (0.4), crouch (0.2) and jump
        // (0.4), so it ends as the attacker arrives.
        StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            var rot = NikuEase.Lerp(0f, 360f * 5f + 90f, _t, NikuEase.EASING.Linear) * execInfo.DirectionModifier;
            execInfo.rcvBall.SetOffsetRotZ(rot);
        }, 1.4f));

        RingCamera.ZoomInFree(cameraMoveVector.x, cameraMoveVector.y, 0.4f);
        yield return NORVIRIX.Fade.FloatFade((_t) =>
        {
            var pos = NikuEase.Lerp(rcvStartPos, rcvImpactPos, _t, NikuEase.EASING.Linear);
            execInfo.rcvStatus.setNowPos(pos);
            // The receiver is drawn rising from 0 to 500 (QuadOut) while its logical position
            // moves along the ground.
            var posOffset = NikuEase.Lerp(0f, 500f, _t, NikuEase.EASING.QuadOut);
            execInfo.rcvBall.SetOffsetPos(Vector2.up * posOffset);
        }, 0.4f);

        yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.4f);
        execInfo.PowerUpEffect.script.StopAuraAnimation();

        // Crouch: the y scale eases from 1 to 0.7 and the body moves down by atkSize*(1-y); with
        // atkSize 40 it ends 12 lower.
        yield return NORVIRIX.Fade.FloatFade((_t) =>
        {
            var yRatio = NikuEase.Lerp(1f, 0.7f, _t, NikuEase.EASING.QuadOut);
            execInfo.atkBall.SetBodyScale(new Vector2(1f, yRatio));
            execInfo.atkBall.SetOffsetPos(Vector2.down * execInfo.atkSize * (1f - yRatio));
        }, 0.2f);

        yield return NORVIRIX.Fade.FloatFade((_t) =>
        {
            // The scale eases back with t doubled, so it recovers faster than the move runs. The
            // shrinking crouch offset is added to the 0-500 rise, which matches the receiver's
            // height, while the attacker tilts from 0 to 45 degrees times the modifier.
            var yRatio = NikuEase.Lerp(0.7f, 1f, _t * 2f, NikuEase.EASING.QuadIn);
            execInfo.atkBall.SetBodyScale(new Vector2(1f, yRatio));

            var offsetX = Vector2.down * execInfo.atkSize * (1f - yRatio);

            var pos = NikuEase.Lerp(atkStartPos, atkImpactPos, _t, NikuEase.EASING.Linear);
            execInfo.atkStatus.setNowPos(pos);
            var posOffsetY = NikuEase.Lerp(0f, 500f, _t, NikuEase.EASING.QuadOut);
            execInfo.atkBall.SetOffsetPos(Vector2.up * posOffsetY + offsetX);


            var posOffset = NikuEase.Lerp(0f, 45f, _t, NikuEase.EASING.SinIn) * execInfo.DirectionModifier;
            execInfo.atkBall.SetOffsetRotZ(posOffset);
        }, 0.4f);

        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_29);

        // The hit effect is placed 500 above the receiver's logical position because the receiver
        // is drawn at that offset.
        _SetSkillHitEffect(execInfo.atkId, execInfo.rcvId, execInfo.rcvStatus.nowpos2 + Vector2.up * 500f, 0.5f, false, execInfo.isWeakPoint, G_Ring.ChrList[execInfo.atkId]);
        execInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
        execInfo.rcvBall.ChgChrIdleOFF();

        var dmg = (int)BKUP_SP_UpdateDmage(execInfo.rcvId, execInfo.atkId, execInfo.skillDmg, 5, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
        SetHitDmagePos(execInfo.rcvId, execInfo.atkId, dmg, false, false);
    }
    private IEnumerator _KingGermanSuplex_Suplex(KingGermanSuplexInfo execInfo)
    {
        // The attacker falls from the catch point to x=0 at the same y. Lightning starts 500 up
        // plus one attacker size toward the tilt, and ends one size to the side of that end point.
        var atkImpactPos = execInfo.atkStatus.nowpos2;
        var lightningStartPos = atkImpactPos + Vector2.up * 500 + Vector2.up.GetRotated(45f * execInfo.DirectionModifier) * execInfo.atkSize;
        var atkEndPos = new Vector2(0f, atkImpactPos.y);
        var lightningEndPos = atkEndPos + Vector2.up.GetRotated(90f * execInfo.DirectionModifier) * execInfo.atkSize;
        var cameraMoveVector = atkEndPos - (Vector2)MainSystem.G_RingCamera.transform.localPosition;

        var distance = execInfo.atkSize + execInfo.rcvSize;

        RingCamera.ZoomInFree(cameraMoveVector.x, cameraMoveVector.y, 0.3f);
        execInfo.Lightning.script.Init();
        execInfo.Lightning.SetActive(true);

        // Not awaited, 0.3 s. With modifier 1, rot runs from 90 to 135: the attacker tilts rot/2
        // (45 to 67.5) and the receiver rot*2-90 (90 to 180). The receiver stays one combined size
        // from the attacker along up turned by rot-45 (45 to 90), and both offsets fall from 500
        // to 0 (QuadIn).
        StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            var rot = NikuEase.Lerp(90f, 90f + 45.0f, _t, NikuEase.EASING.SinOut) * execInfo.DirectionModifier;
            execInfo.atkBall.SetOffsetRotZ(rot / 2.0f);
            execInfo.rcvBall.SetOffsetRotZ(rot * 2 - 90f * execInfo.DirectionModifier);

            var pos = NikuEase.Lerp(atkImpactPos, atkEndPos, _t, NikuEase.EASING.Linear);
            execInfo.atkStatus.setNowPos(pos);
            execInfo.rcvStatus.setNowPos((Vector2)pos + Vector2.up.GetRotated(rot - 45f * execInfo.DirectionModifier) * distance);

            var offsetY = Vector2.up * NikuEase.Lerp(500, 0, _t, NikuEase.EASING.QuadIn);
            execInfo.atkBall.SetOffsetPos(offsetY);
            execInfo.rcvBall.SetOffsetPos(offsetY);
        }, 0.3f));

        // The 0.25 s wait plus 0.05 s after the lightning starts adds up to the 0.3 s fall, so the
        // impact effects below line up with the landing.
        yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.25f);

        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_158);

        StartCoroutine(execInfo.Lightning.script.StartAnim(0.3f, lightningStartPos, lightningEndPos));
        yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.05f);

        // 画面シェイクとダメージを同時に行う
        CommonDropToFilterBackOutsideOfCircle(execInfo, execInfo.rcvStatus.nowpos2, execInfo.shockWaveRadius);
        // Waits one end of frame after the drop filter before sound, shake and shock wave start.
        yield return new WaitForEndOfFrame();
        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_28);

        G_BoundEffect.SetBoundEx(120.0d, 0.5f, false, 15);
        ShowCommonShockWaveEffect(execInfo, execInfo.rcvPos, execInfo.shockWaveRadius);
        // The shock wave is centred on rcvPos with shockWaveRadius and hit count 5; the final
        // direct hit below uses count 10.
        ShockWaveHitCheckAndDamageWithAddStatusVs1(execInfo, execInfo.rcvPos, execInfo.shockWaveRadius, 5);

        GimicManager.Instance.SetGimicPrefab(execInfo.rcvStatus.nowpos.x, execInfo.rcvStatus.nowpos.y, GimicManager.GIMIC_OBJ_ID.CRACK, 5f);
        HitStop.Instance.SetHitStop(execInfo.atkId, NIKU_ENUMS.HITTYPE.SKILL);
        _SetSkillHitEffect(execInfo.atkId, execInfo.rcvId, execInfo.rcvStatus.nowpos2, 0.5f, false, execInfo.isWeakPoint, G_Ring.ChrList[execInfo.atkId]);
        execInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
        execInfo.rcvBall.ChgChrIdleOFF();

        var dmg = (int)BKUP_SP_UpdateDmage(execInfo.rcvId, execInfo.atkId, execInfo.skillDmg, 10, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
        SetHitDmagePos(execInfo.rcvId, execInfo.atkId, dmg, false, false);
    }
    /// <summary>
    /// The attacker's effects always come back; the receiver's effects and rotation are reset only
    /// while isEnemyAlive.
    /// </summary>
    private void _KingGermanSuplex_Cleanup(KingGermanSuplexInfo execInfo)
    {
        execInfo.atkStatus.ToggleAllEffects(true, execInfo.AtkEffectsParam);

        if (execInfo.rcvStatus.isEnemyAlive)
        {
            execInfo.rcvStatus.ToggleAllEffects(true);
            execInfo.rcvBall.SetOffsetRotZ(0f);
        }
    }
}
