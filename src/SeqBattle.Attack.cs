/*
 * Runs two coroutine-driven special-attack animations inside SeqBattle. The first is a clash
 * between an attacker and a receiver, split into steps that share one GreenwichTimeCrashInfo:
 * jump-ready, rolling jump, rolling fall, fall-down damage, landing and exit. The rolling jump
 * reports a side flag through its callback, and the rolling fall takes that flag. The second is a
 * single-target kick that the phase entry point starts and runs through to turn end. Each step
 * hands Fade.FloatFade a per-frame lambda that writes both the status position and the ball
 * transform or offsets. Parallel tweens are gathered in a List<Coroutine> and awaited together
 * with WaitForCoroutineGroup.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using NORVIRIX;
using Niku;
using Beltelio;
using UnityEngine;

public partial class SeqBattle : UIBase
{
    #region SE[xbvWbprpr

    /// <summary>
    /// Prepares both characters for the clash. After a short pause it hides their shadows and
    /// aura-type effects, then plays a 0.15 s squash: the body is scaled down to 0.75 in Y and the
    /// status is pushed up to 17 units down.
    /// </summary>
    private IEnumerator GreenwichTimeClashJumpReady(GreenwichTimeCrashInfo _parames)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        yield return this.WaitForFixedSeconds(0.4f);

        // Passes both ids through the params array, so attacker and receiver are switched off in
        // one call.
        GreenwichTimeCrashAllEffectsOnOff(false, _parames.atkId, _parames.rcvId);

        // Captures the start positions once, so every frame of the fade offsets from the same base
        // instead of compounding.
        Vector3 atkStPos = _parames.atkPos;
        Vector3 rcvStPos = _parames.rcvPos;
        yield return StartCoroutine(Fade.FloatFade((_t) =>
         {
            _parames.atkBall.SetBodyScale(new Vector2(1, NikuMath.LerpWave(1f, 0.75f, _t)));
            _parames.rcvBall.SetBodyScale(new Vector2(1, NikuMath.LerpWave(1f, 0.75f, _t)));
            _parames.atkStatus.setNowPos(atkStPos - Vector3.up * NikuMath.LerpWave(0f, 17f, _t), false);
            _parames.rcvStatus.setNowPos(rcvStPos - Vector3.up * NikuMath.LerpWave(0f, 17f, _t), false);
        }, 0.15f));

        _parames.rcvBall.ChgChrIdleOFF();
    }

    private IEnumerator GreenwichTimeClashRollingJump(GreenwichTimeCrashInfo _parames, Action<bool> _callback)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // Both characters are moved to the midpoint. Equal and opposite non-scale offsets keep
        // them drawn charaSetDistance apart. For example, an attacker at x=100, a receiver at
        // x=-100 and a distance of 60 give a midpoint of 0, with offsets of +30 for the attacker
        // and -30 for the receiver.
        Vector3 medPos = NikuMath.GetMedPoint(_parames.atkPos, _parames.rcvPos);
        // True when the attacker is on the right (or level). It picks the sign of the offsets and
        // the spin direction, and it is returned through the callback for the fall.
        var sideflg = _parames.atkPos.x >= _parames.rcvPos.x ? true : false;
        var moveMedVal = sideflg ? _parames.charaSetDistance / 2f : -_parames.charaSetDistance / 2f;

        _parames.atkStatus.setNowPos(medPos, false);
        _parames.rcvStatus.setNowPos(medPos, false);
        _parames.atkBall.GetTrans().localPosition = medPos;
        _parames.rcvBall.GetTrans().localPosition = medPos;
        _parames.atkBall.SetNonScaleOffset(Vector2.right * moveMedVal);
        _parames.rcvBall.SetNonScaleOffset(Vector2.right * -moveMedVal);

        SoundManagerUI.Instance.PlaySE(SeId.SE_58);

        // Three full turns (1080 degrees), negated when the attacker is on the left.
        float rotVal = sideflg ? 360 * 3f :-360 * 3f;
        Vector3 atkStjumpPos = _parames.atkPos;
        Vector3 atkEdjumpPos = atkStjumpPos + (Vector3)GreenWichTimeCrashContant.JumpHeight;
        Vector3 rcvStjumpPos = _parames.rcvPos;
        Vector3 rcvEdjumpPos = rcvStjumpPos + (Vector3)GreenWichTimeCrashContant.JumpHeight;
        yield return StartCoroutine(Fade.FloatFade((_t) =>
        {
            _parames.atkBall.GetTrans().localEulerAngles = Vector3.forward * Fade.Lerp(0, rotVal, _t, Easing.Linear);
            _parames.rcvBall.GetTrans().localEulerAngles = Vector3.forward * Fade.Lerp(0, rotVal, _t, Easing.Linear);

            _parames.atkStatus.setNowPos(Fade.Lerp(atkStjumpPos, atkEdjumpPos, _t, Easing.Linear), false);
            _parames.rcvStatus.setNowPos(Fade.Lerp(rcvStjumpPos, rcvEdjumpPos, _t, Easing.Linear), false);
            _parames.atkBall.GetTrans().localPosition = Fade.Lerp(atkStjumpPos, atkEdjumpPos, _t, Easing.Linear);
            _parames.rcvBall.GetTrans().localPosition = Fade.Lerp(rcvStjumpPos, rcvEdjumpPos, _t, Easing.Linear);
        }, KUMO_SPD_WAIT));

        _parames.rcvBall.ChgChrIdleOFF();
        // Hands the side flag to the caller so GreenwichTimeClashRollingFall can keep spinning in
        // the same direction.
        _callback(sideflg);
    }

    /// <summary>
    /// Brings both characters down from the jump height to the attack offset while spinning 1.25
    /// turns. It then adds SD_ROT_RETURNJUMP over 0.2 s, and finally 90 more degrees over 0.1 s
    /// while the offsets return to zero. Each stage starts from the angle the previous one ended
    /// on, so the rotation never snaps.
    /// </summary>
    private IEnumerator GreenwichTimeClashRollingFall(GreenwichTimeCrashInfo _parames, bool _sideflg)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        float rotVal = _sideflg ? 360 * 1.25f : -360 * 1.25f;
        Vector3 atkStjumpPos = _parames.atkPos;
        // The descent ends JumpHeight below atkPos plus GetAttackOffset, which differs when the
        // receiver started high on screen.
        Vector3 atkEdjumpPos = atkStjumpPos - (Vector3)GreenWichTimeCrashContant.JumpHeight + (Vector3)GetAttackOffset(_parames);
        Vector3 rcvStjumpPos = _parames.rcvPos;
        Vector3 rcvEdjumpPos = rcvStjumpPos - (Vector3)GreenWichTimeCrashContant.JumpHeight + (Vector3)GetAttackOffset(_parames);
        yield return StartCoroutine(Fade.FloatFade((_t) =>
        {
            _parames.atkBall.GetTrans().localEulerAngles = Vector3.forward * Fade.Lerp(0, rotVal, _t, Easing.Linear);
            _parames.rcvBall.GetTrans().localEulerAngles = Vector3.forward * Fade.Lerp(0, rotVal, _t, Easing.Linear);

            _parames.atkStatus.setNowPos(Fade.Lerp(atkStjumpPos, atkEdjumpPos, _t, Easing.Linear), false);
            _parames.rcvStatus.setNowPos(Fade.Lerp(rcvStjumpPos, rcvEdjumpPos, _t, Easing.Linear), false);

            _parames.atkBall.GetTrans().localPosition = Fade.Lerp(atkStjumpPos, atkEdjumpPos, _t, Easing.Linear);
            _parames.rcvBall.GetTrans().localPosition = Fade.Lerp(rcvStjumpPos, rcvEdjumpPos, _t, Easing.Linear);
        }, KUMO_SPD_WAIT));

        float rotVal2 = _sideflg ? rotVal + SD_ROT_RETURNJUMP  : rotVal - SD_ROT_RETURNJUMP;
        yield return StartCoroutine(Fade.FloatFade((_t) =>
        {
            _parames.rcvBall.GetTrans().localEulerAngles = Vector3.forward * Fade.Lerp(rotVal, rotVal2, _t, Easing.Linear);
            _parames.atkBall.GetTrans().localEulerAngles = Vector3.forward * Fade.Lerp(rotVal, rotVal2, _t, Easing.Linear);
        }, 0.2f));

        // The current offsets are read back here, not assumed, so the last stage eases from
        // wherever the rolling jump left them.
        Vector2 atkOffsetPos = _parames.atkBall.GetNonScaleOffset();
        Vector2 rcvOffsetPos = _parames.rcvBall.GetNonScaleOffset();
        float rotVal3 = _sideflg ? rotVal2 + 90 : rotVal2 - 90;
        yield return StartCoroutine(Fade.FloatFade((_t) =>
        {
            _parames.rcvBall.GetTrans().localEulerAngles = Vector3.forward * Fade.Lerp(rotVal2, rotVal3, _t, Easing.Linear);
            _parames.atkBall.GetTrans().localEulerAngles = Vector3.forward * Fade.Lerp(rotVal2, rotVal3, _t, Easing.Linear);
            _parames.rcvBall.SetNonScaleOffset(Fade.Lerp(rcvOffsetPos, Vector2.zero, _t, Easing.Linear));
            _parames.atkBall.SetNonScaleOffset(Fade.Lerp(atkOffsetPos, Vector2.zero, _t, Easing.Linear));
            // Only the attacker rises by charaSetDistance in this stage, which separates it
            // vertically from the receiver before the damage step.
            _parames.atkStatus.setNowPos(Fade.Lerp(atkEdjumpPos, atkEdjumpPos + Vector3.up *_parames.charaSetDistance, _t, Easing.Linear), false);
            _parames.atkBall.GetTrans().localPosition = Fade.Lerp(atkEdjumpPos, atkEdjumpPos + Vector3.up *_parames.charaSetDistance, _t, Easing.Linear);

        }, 0.1f));

    }

    /// <summary>
    /// Finishes the clash descent and applies the hit. The hit feedback is a bound effect, an
    /// onomatopoeia, a sound, a hit effect and the damage pose. The damage total is passed to
    /// _callback.
    /// </summary>
    private IEnumerator GreenwichTimeClashFallDownDamage(GreenwichTimeCrashInfo _parames, bool _tmpweak, int _skilldamage, Action<int> _callback)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        Vector3 atkStjumpPos = _parames.atkPos;
        Vector3 atkEdjumpPos = atkStjumpPos - (Vector3)GetAttackOffset(_parames);
        Vector3 rcvStjumpPos = _parames.rcvPos;
        Vector3 rcvEdjumpPos = rcvStjumpPos - (Vector3)GetAttackOffset(_parames);
        yield return StartCoroutine(Fade.FloatFade((_t) =>
        {
            _parames.atkStatus.setNowPos(Fade.Lerp(atkStjumpPos, atkEdjumpPos, _t, Easing.Linear), false);
            _parames.rcvStatus.setNowPos(Fade.Lerp(rcvStjumpPos, rcvEdjumpPos, _t, Easing.Linear), false);
            _parames.atkBall.GetTrans().localPosition = Fade.Lerp(atkStjumpPos, atkEdjumpPos, _t, Easing.Linear);
            _parames.rcvBall.GetTrans().localPosition = Fade.Lerp(rcvStjumpPos, rcvEdjumpPos, _t, Easing.Linear);
        }, 0.15f));

        // From here the attacker is stacked on the receiver's position with an upward offset. The
        // transform angles are zeroed and 180 degrees is moved into the offset rotation, so later
        // steps animate through the offset APIs.
        _parames.atkStatus.setNowPos(_parames.rcvPos, false);
        _parames.atkBall.GetTrans().localPosition = _parames.rcvBall.GetTrans().localPosition;
        _parames.atkBall.SetOffsetPos(Vector2.up * _parames.charaSetDistance);
        _parames.atkBall.GetTrans().localEulerAngles = Vector3.zero;
        _parames.rcvBall.GetTrans().localEulerAngles = Vector3.zero;
        _parames.atkBall.SetOffsetRotZ(180.0f, false);
        _parames.rcvBall.SetOffsetRotZ(180.0f, false);

        if(ChkMyClientEnemy(_parames.rcvId)) {
            _parames.rcvLife.SetGuageDispON();
        }

        G_BoundEffect.SetBoundEx(40.0, 0.5f, true, 15, false);

        _StartSkillOnomatopoeia(_parames.rcvId, 100.0f, 120.0f, false);

        SoundManagerUI.Instance.PlaySE(SeId.SE_28);
        _SetSkillHitEffect(_parames.atkId, _parames.rcvId, _parames.rcvPos, 0.25f, false, _tmpweak, _parames.rcvStatus);

        SetCharaPat(_parames.rcvId, NIKU_ENUMS.DISPPAT.DMAGE);
        // ACTUAL_SP_UpdateDmage returns the total. The popup shows that total minus the receiver's
        // stored skill damage, read right after the update.
        var alldamage = (int)ACTUAL_SP_UpdateDmage(_parames.rcvId, _parames.atkId, _skilldamage, -1, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
        int _bkupDamage = _parames.rcvStatus.getSklDmage();
        SetHitDmagePos(_parames.rcvId, _parames.atkId, alldamage - _bkupDamage);

        // A receiver that is down and dead gets the 1024ul status bit (a single bit, 1<<10).
        // Otherwise it gets the speed-down status.
        if (isDownDead(_parames.rcvId))
        {
            _parames.rcvStatus.setStatusFlag(1024ul);
        }
        else
        {
            Instance._SetSpeedDownStatus(_parames.rcvId, 3, 0.1f);
        }

        _callback(alldamage);
    }

    /// <summary>
    /// Slides the attacker from its position to beside the receiver over 0.5 s while it spins. In
    /// parallel, the ball offset rises to 100 in 0.15 s and falls back to zero in 0.35 s, so the
    /// hop ends as the slide does.
    /// </summary>
    private IEnumerator GreenwichTimeCrashLanding(GreenwichTimeCrashInfo _parames)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        List<Coroutine> crList = new List<Coroutine>();

        Vector3 startPos = _parames.atkPos;
        var offsetLen = _parames.atkStatus.sizeH + _parames.rcvStatus.sizeH;
        // The attacker stops sizeH+sizeH away from the receiver, on the side facing screen centre:
        // to its left when the attacker started at positive x.
        Vector3 endPos = _parames.rcvStatus.nowpos + Vector3.right * (startPos.x > 0f ? -offsetLen : offsetLen);

        var landingRotStAngle = _parames.atkBall.GetOffsetRotZ();
        // The spin continues from the current offset rotation (180 after the damage step) by
        // SD_ROT_RETURNJUMP plus a half turn, mirrored by the attacker's side.
        var landingRotEdAngle = _parames.atkPos.x < 0 ? landingRotStAngle - SD_ROT_RETURNJUMP - 180 : landingRotStAngle + SD_ROT_RETURNJUMP + 180;
        crList.Add(StartCoroutine(Fade.FloatFade((_t) =>
        {
            _parames.atkStatus.setNowPos(Fade.Lerp(startPos, endPos, _t, Easing.Linear), false);
            _parames.atkBall.SetOffsetRotZ(Fade.Lerp(landingRotStAngle, landingRotEdAngle, _t, Easing.Linear), false);
        }, 0.5f)));

        var landingStpos = _parames.atkBall.GetOffsetPos();
        // This rise is awaited directly, so the descent tween starts only after it. The slide in
        // crList keeps running meanwhile.
        yield return StartCoroutine(Fade.FloatFade((_t) =>
        {
            _parames.atkBall.SetOffsetPos(Fade.Lerp(landingStpos, Vector2.up * 100f, _t, Easing.Linear));
        }, 0.15f));

        crList.Add(StartCoroutine(Fade.FloatFade((_t) =>
        {
            _parames.atkBall.SetOffsetPos(Fade.Lerp(Vector2.up * 100f, Vector2.zero, _t, Easing.Linear));
        }, 0.35f)));

        yield return this.WaitForCoroutineGroup(crList);

        // Clears the offset rotation once all tweens have finished, leaving the attacker upright.
        _parames.atkBall.SetOffsetRotZ(0f, false);
    }

    /// <summary>
    /// Restores the attacker's jump effect, effects and gauge. The receiver is restored only if it
    /// is still alive, after a jump-turn that is awaited through WaitForConfReady. Idle animation
    /// is turned back on for both in either case.
    /// </summary>
    private IEnumerator GreenwichTimeCrashExit(GreenwichTimeCrashInfo _parames)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        _DispSpChrEffectJump(true, _parames.atkId);
        GreenwichTimeCrashAllEffectsOnOff(true, _parames.atkId);

        if(ChkMyClientEnemy(_parames.atkId)) {
            _parames.atkLife.SetGuageDispON();
        }

        if (isChrAlive(_parames.rcvId))
        {
            SetCharaPat(_parames.rcvId, NIKU_ENUMS.DISPPAT.WAIT);
            _parames.rcvBall.SetCommonJumpTurn(_parames.rcvPos, _parames.rcvPos, 80f, 5f, 180f, 0f);
            yield return StartCoroutine(_parames.rcvBall.WaitForConfReady());

            _DispSpChrEffectJump(true, _parames.rcvId);
            GreenwichTimeCrashAllEffectsOnOff(true, _parames.rcvId);
        }
        _parames.atkBall.ChgChrIdleON();
        _parames.rcvBall.ChgChrIdleON();
    }

    /// <summary>
    /// Switches shadow, weak status, back fire and boss fire on or off for each id given. The kkd
    /// aura is also switched, but only in PVP mode. An empty id list does nothing.
    /// </summary>
    private void GreenwichTimeCrashAllEffectsOnOff(bool _b, params int[] _ids)
    {
        foreach (int idIndex in _ids)
        {
            if(_b) {
                G_ChrBall[idIndex].SetShadowON();
            } else {
                G_ChrBall[idIndex].SetShadowOFF();
            }
            G_ChrBall[idIndex].SetWeakStatus(_b);
            if(_b) {
                G_ChrBall[idIndex].BackFireReStart();
            } else {
                G_ChrBall[idIndex].BackFireStop();
            }
            G_ChrBall[idIndex]._DispBossFire(_b);
            if(GetBattleMode() == SessionMode.PVP)
            {
                G_ChrBall[idIndex].SetSpKkdAuraEffect(_b);
            }
        }
    }

    /// <summary>
    /// Returns the fixed attack offset. When the receiver's initial Y is above 240, it returns that
    /// offset minus LowOffsetParam.
    /// </summary>
    private Vector2 GetAttackOffset(GreenwichTimeCrashInfo _parames)
    {
        Vector2 _at = GreenWichTimeCrashContant.AttackOffsetPos;
        if(_parames.rcvInitialPos.y > 240f)
        {
            _at -= GreenWichTimeCrashContant.LowOffsetParam;
        }
        return _at;
    }

    #endregion

    /// <summary>
    /// 徳島キック攻撃開始フェイズ
    /// </summary>
    public void PhaseTexasCondorKickStart()
    {
        _TexasCondorKickStart();
    }

    /// <summary>
    /// アロー更新
    /// </summary>
    public void TexasCondorKickSkillArrow(bool _firstFlag)
    {
        // The skill rank is clamped to 1..4. For example, a rank of 7 becomes level 4, and that
        // level's area is used if _circlea_hit_area has it. Otherwise 70 is used. The area is
        // divided by PHANTOM_FALL_SCALE before the arrow update.
        int level = Mathf.Clamp(StageDataManager.Instance.GetCharaSkillRank1(G_Ring.G_PhaseID), 1, 4);
        float setArea = 70f;
        if(_circlea_hit_area.ContainsKey(level))
        {
            setArea = _circlea_hit_area[level];
        }                                        
        setArea /= PHANTOM_FALL_SCALE;
        _UpdateSingleTargetArrowWithArea(_firstFlag, setArea);
    }

    private void _TexasCondorKickStart()
    {
        // With no skill user recorded (-1), the character whose phase it is becomes the user.
        if (G_SklUseID == -1)
        {
            G_SklUseID = G_Ring.G_PhaseID;
        }

        StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VSALL);
        SetCharaPat(G_SklUseID, NIKU_ENUMS.DISPPAT.WAIT);
        G_ChrBall[G_SklUseID].SetOffsetRotZ(0, false);
        // The phase waits in SKLEXECWAIT until TexasCondorKickExit sets TURNEND.
        SetPhaseSts(PHASE_STS.SKLEXECWAIT);
        StartCoroutine(_TexasCondorKickMain());
    }

    /// <summary>
    /// Sequences the kick: setup, hops, cut-in, drop onto the target, damage, landing and exit.
    /// </summary>
    private IEnumerator _TexasCondorKickMain()
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        var sklInfo = new TexasCondorKickInfo(G_SklUseID, G_SklHitID);

        TexasCondorKickSetup(sklInfo);
        yield return StartCoroutine(TexasCondorKickJump(sklInfo));

        // カットイン
        yield return StartCoroutine(StartToEndCutinCo());

        yield return StartCoroutine(TexasCondorKickFall(sklInfo));
        var allDamage = TexasCondorKickDamage(sklInfo);
        // The landing is started without waiting. Its animation overlaps the 1 s pause and the
        // damage presentation, and it is joined afterwards so the exit runs only when both have
        // finished.
        Coroutine tmpCr = StartCoroutine(TexasCondorKickLanding(sklInfo));
        yield return this.WaitForFixedSeconds(1.0f);
        yield return StartCoroutine(spMobAnaStart(allDamage));
        yield return tmpCr;

        yield return StartCoroutine(TexasCondorKickExit(sklInfo));
    }

    /// <summary>
    /// Hides the jump effects of both characters and the attacker's gauge (when ChkMyClientEnemy
    /// says to), and stops both idle animations for the duration of the kick.
    /// </summary>
    private void TexasCondorKickSetup(TexasCondorKickInfo _sklInfo)
    {
        _DispSpChrEffectJump(false, _sklInfo.atkId, _sklInfo.rcvId);

        if (ChkMyClientEnemy(_sklInfo.atkId)) {
            G_ChrLife[_sklInfo.atkId].SetGuageDispOFF();
        }
        _sklInfo.atkBall.ChgChrIdleOFF();
        _sklInfo.rcvBall.ChgChrIdleOFF();
    }

    /// <summary>
    /// Reverses the setup: the receiver's effect comes back only if it survived. The camera then
    /// zooms out, and after 0.5 s the turn ends.
    /// </summary>
    private IEnumerator TexasCondorKickExit(TexasCondorKickInfo _sklInfo)
    {
        _DispSpChrEffectJump(true, _sklInfo.atkId);

        if (ChkMyClientEnemy(_sklInfo.atkId)) {
            G_ChrLife[_sklInfo.atkId].SetGuageDispON();
        }

        if (isChrAlive(_sklInfo.rcvId))
        {
            _DispSpChrEffectJump(true, _sklInfo.rcvId);
        }
        _sklInfo.atkBall.ChgChrIdleON();
        _sklInfo.rcvBall.ChgChrIdleON();

        RingCamera.ZoomOUT(0.250f);
        yield return this.WaitForFixedSeconds(0.5f);
        SetPhaseSts(PHASE_STS.TURNEND);
    }

    /// <summary>
    /// Performs two squash-and-hop moves across the ring, then a launch off the top of the screen.
    /// Before each squash and each hop, startPos is read again from atkPos, so every step starts
    /// from what atkPos reports at that moment.
    /// </summary>
    private IEnumerator TexasCondorKickJump(TexasCondorKickInfo _sklInfo)
    {
        yield return this.WaitForFixedSeconds(0.2f);
        Vector3 startPos = _sklInfo.atkPos;

        yield return StartCoroutine(Fade.FloatFade((_t) =>
        {
             _sklInfo.atkStatus.setNowPos(startPos - Vector3.up * NikuMath.LerpWave(0f, 16f, _t), false);
             _sklInfo.atkBall.SetBodyScale(new Vector2(1f, NikuMath.LerpWave(1f, 0.9f, _t)));
        }, 0.13f));

        startPos = _sklInfo.atkPos;
        // The hop target is mirrored on X: a start at positive x heads to -315, and any other
        // start heads to +315, at height 85. The spin is two turns, negative when heading right.
        Vector3 endPos = new Vector3(startPos.x > 0f ? -315f : 315f, 85f, startPos.z);
        var endRotZ = endPos.x > 0 ? -720f : 720f;
        RingCamera.ZoomInFree(endPos.x, endPos.y, 0.375f);
        SoundManagerUI.Instance.PlaySE(SeId.SE_58);
        yield return StartCoroutine(Fade.FloatFade((_t) =>
        {
             _sklInfo.atkStatus.setNowPos(Fade.Lerp(startPos, endPos, _t, Easing.Linear), false);
             _sklInfo.atkBall.SetOffsetPos(Vector3.up * NikuMath.LerpWave(0f, 300f, _t));
             _sklInfo.atkBall.SetOffsetRotZ(Fade.Lerp(0f, endRotZ, _t, Easing.Linear), false);
        }, 0.375f));

        startPos = _sklInfo.atkPos;
        yield return StartCoroutine(Fade.FloatFade((_t) =>
        {
             _sklInfo.atkStatus.setNowPos(startPos - Vector3.up * NikuMath.LerpWave(0f, 16f, _t), false);
             _sklInfo.atkBall.SetBodyScale(new Vector2(1f, NikuMath.LerpWave(1f, 0.9f, _t)));
        }, 0.13f));

        yield return this.WaitForFixedSeconds(0.2f);
        endPos = new Vector3(startPos.x > 0f ? -315f : 315f, 85f, startPos.z);
        endRotZ = endPos.x > 0 ? -720f : 720f;
        RingCamera.ZoomInFree(endPos.x, endPos.y, 0.375f);
        SoundManagerUI.Instance.PlaySE(SeId.SE_58);
        yield return StartCoroutine(Fade.FloatFade((_t) =>
        {
             _sklInfo.atkStatus.setNowPos(Fade.Lerp(startPos, endPos, _t, Easing.Linear), false);
             // The second hop's arc peaks at 250, lower than the first at 300.
             _sklInfo.atkBall.SetOffsetPos(Vector3.up * NikuMath.LerpWave(0f, 250f, _t));
             _sklInfo.atkBall.SetOffsetRotZ(Fade.Lerp(0f, endRotZ, _t, Easing.Linear), false);
        }, 0.375f));

        startPos = _sklInfo.atkPos;
        yield return StartCoroutine(Fade.FloatFade((_t) =>
        {
             _sklInfo.atkStatus.setNowPos(startPos - Vector3.up * NikuMath.LerpWave(0f, 16f, _t), false);
             _sklInfo.atkBall.SetBodyScale(new Vector2(1f, NikuMath.LerpWave(1f, 0.9f, _t)));
        }, 0.13f));

        yield return this.WaitForFixedSeconds(0.2f);
        SoundManagerUI.Instance.PlaySE(SeId.SE_58);
        // The ball rises to an offset of 1000 while its shadow scales out. Both take 0.375 s, and
        // the method returns only when both have finished.
        List<Coroutine> crList = new List<Coroutine>();
        crList.Add(StartCoroutine(Fade.FloatFade((_t) =>
        {
             _sklInfo.atkBall.SetOffsetPos(Vector3.up * Fade.Lerp(0f, 1000f, _t, Easing.Linear));
        }, 0.375f)));
        crList.Add(StartCoroutine(_sklInfo.atkBall.ShadowScaleOut(0.375f, 0f, 0f, 0f, Easing.Linear)));
        yield return this.WaitForCoroutineGroup(crList);
    }

    /// <summary>
    /// Places the attacker's status at the receiver while the ball is still 1000 up. It points the
    /// camera just above the target, then drops the ball to atk sizeH plus half of rcv sizeH as the
    /// shadow scales back in.
    /// </summary>
    private IEnumerator TexasCondorKickFall(TexasCondorKickInfo _sklInfo)
    {
        _sklInfo.atkStatus.setNowPos(_sklInfo.rcvPos, false);

        float offsetLen = _sklInfo.atkStatus.sizeH + _sklInfo.rcvStatus.sizeH * 0.5f;
        Vector2 tmpPos = _sklInfo.atkPos;
        RingCamera.ZoomInFree(tmpPos.x, tmpPos.y + offsetLen, 0.2f);

        yield return this.WaitForFixedSeconds(0.2f);

        List<Coroutine> crList = new List<Coroutine>();
        crList.Add(StartCoroutine(Fade.FloatFade((_t) =>
        {
             _sklInfo.atkBall.SetOffsetPos(Vector3.up * Fade.Lerp(1000f, offsetLen, _t, Easing.Linear));
        }, 0.3f)));
        crList.Add(StartCoroutine(_sklInfo.atkBall.ShadowScaleIn(0.3f, 0f, 0f, 0f, Easing.Linear)));
        yield return this.WaitForCoroutineGroup(crList);
    }

    /// <summary>
    /// After 0.5 s, runs the attacker's landing and, if the receiver is alive, a 0.15 s tilt of the
    /// receiver toward KMO_TURN_ROT or 90 depending on its side. Both are awaited together.
    /// </summary>
    private IEnumerator TexasCondorKickLanding(TexasCondorKickInfo _sklInfo)
    {
        yield return this.WaitForFixedSeconds(0.5f);

        List<Coroutine> crList = new List<Coroutine>();
        crList.Add(StartCoroutine(TexasCondorKickLandingAttack(_sklInfo)));

        float rcvEndRotZ = 0f;
        if (isChrAlive(_sklInfo.rcvId))
        {
            rcvEndRotZ = _sklInfo.rcvPos.x < 0 ? KMO_TURN_ROT : 90f;

            crList.Add(StartCoroutine(Fade.FloatFade((_t) =>
            {
                 _sklInfo.rcvBall.SetOffsetRotZ(Fade.Lerp(0f, rcvEndRotZ, _t, Easing.Linear), false);
            }, 0.15f)));
        }
        yield return this.WaitForCoroutineGroup(crList);

        // Aliveness is checked again after the wait. A surviving receiver gets the jump-turn,
        // which is passed rcvEndRotZ, the tilt just applied.
        if (isChrAlive(_sklInfo.rcvId))
        {
            yield return this.WaitForFixedSeconds(0.7f);

            SetCharaPat(_sklInfo.rcvId, NIKU_ENUMS.DISPPAT.WAIT);
            _sklInfo.rcvBall.SetCommonJumpTurn(_sklInfo.rcvPos, _sklInfo.rcvPos, 120f, 5f, rcvEndRotZ, 0f);
            yield return StartCoroutine(_sklInfo.rcvBall.WaitForConfReady());
        }
    }

    /// <summary>
    /// Slides the attacker standLen sideways toward screen centre over 0.4 s. During the slide, two
    /// 0.2 s halves play one after the other: a QuadOut rise to 200, then a QuadIn fall to zero.
    /// Each half spins the offset rotation from 0 to jumpRotZ.
    /// </summary>
    private IEnumerator TexasCondorKickLandingAttack(TexasCondorKickInfo _sklInfo)
    {
        Vector3 startPos = _sklInfo.atkPos;
        float standLen = _sklInfo.atkStatus.sizeH + _sklInfo.rcvStatus.sizeH;

        // The spin angle depends on the start side: SD_ROT_RETURNJUMP on the right,
        // KUMO_ROT_DOWNPC otherwise.
        float jumpRotZ = startPos.x > 0 ? SD_ROT_RETURNJUMP : KUMO_ROT_DOWNPC;
        Vector3 endPos = startPos + Vector3.right * (startPos.x > 0 ? -standLen : standLen);

        Vector2 startOffsetPos = _sklInfo.atkBall.GetOffsetPos();
        Vector2 endOffsetPos = new Vector2(0f, 200f);

        List<Coroutine> crList = new List<Coroutine>();
        crList.Add(StartCoroutine(Fade.FloatFade((_t) =>
        {
             _sklInfo.atkStatus.setNowPos(Fade.Lerp(startPos, endPos, _t, Easing.Linear), false);
        }, 0.4f)));

        yield return StartCoroutine(Fade.FloatFade((_t) =>
        {
             _sklInfo.atkBall.SetOffsetRotZ(Fade.Lerp(0f, jumpRotZ, _t, Easing.Linear), false);
             _sklInfo.atkBall.SetOffsetPos(Fade.Lerp(startOffsetPos, endOffsetPos, _t, Easing.QuadOut));
        }, 0.2f));

        crList.Add(StartCoroutine(Fade.FloatFade((_t) =>
        {
             _sklInfo.atkBall.SetOffsetRotZ(Fade.Lerp(0f, jumpRotZ, _t, Easing.Linear), false);
             _sklInfo.atkBall.SetOffsetPos(Fade.Lerp(endOffsetPos, Vector2.zero, _t, Easing.QuadIn));
        }, 0.2f)));
        // Waits for both the slide and the fall, since they were started at different times.
        yield return this.WaitForCoroutineGroup(crList);
    }
}
