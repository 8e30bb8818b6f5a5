/*
 * Plays special-move animations in a battle sequence as coroutines. Each motion moves character
 * status and ball objects with eased fades and fixed waits, plays sounds and effects, and applies
 * damage through BKUP_SP_UpdateDmage, adding each amount to execInfo.totalDamage. The
 * DesolationFight motions take an info object built by their caller. The MechaKinnikuDriver flow
 * builds its own MechaKinnikuDriverInfo, sets the phase to SKLEXECWAIT, runs its steps in a fixed
 * order, then applies final damage, tears down and sets TURNEND. Status positions and ball
 * positions are written together so logic and display stay aligned, and HitManager marks stop a
 * target being hit twice in the punch sweep.
 */
using Beltelio;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class SeqBattle : UIBase {
    #region DesolationFightBerlin
    /// <summary>
    /// Slashes the receiver at ring centre. Damage is applied inside the cut-animation callback, so
    /// the number appears at the moment of the cut. Afterwards the receiver is pushed 70 units
    /// along frontVector and settles back to 54, the effect is destroyed, and the attacker jumps
    /// back.
    /// </summary>
    private IEnumerator DesolationFightBerlinAttackMotion(DesolationFightInfo execInfo) {
        SpSkillEffect<KikisemaRedRainCut> cutEffect = new SpSkillEffect<KikisemaRedRainCut>(GameObject.Find("LayerBOT"),
                                                                                            SpSkillEffectPrefabType.Other,
                                                                                            "Slash");
        cutEffect.localPosition = NIKU.RING_CENTER_POS3;
        // The tilt sign follows the facing, so the slash is mirrored when the front is not to the
        // right.
        cutEffect.transform.localRotation = Quaternion.Euler(0f, 0f, execInfo.isFrontRight ? -45f : 45f);
        // Doubled and scaled by the receiver's chrScale, e.g. chrScale 0.5 gives a scale of
        // exactly 1.
        cutEffect.transform.localScale = Vector3.one * 2f * execInfo.rcvStatus.chrScale;
        // A higher render queue draws later, so the cut (4200) appears over the blood (4000).
        cutEffect.script.CutRenderQueue = 4200;
        cutEffect.script.BloodRenderQueue = 4000;
        cutEffect.script.Reset();
        cutEffect.SetActive(true);
        Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_33, 1f);
        G_BoundEffect.SetBoundEx(30d, 0.5f, false, 15, false);
        // The callback runs partway through the cut animation. The damage passes through the weak
        // check fed by ChkHitWeak, and its int result feeds both the running total and the shown
        // number.
        yield return cutEffect.script.StartCutAnimation(execInfo.frontVector, 0.1f, () => {
            int skillDamage = GetSkillDamageWeakCheck(execInfo.rcvId, ChkHitWeak(execInfo.rcvId, execInfo.atkId));
            int backupDamage = (int)BKUP_SP_UpdateDmage(execInfo.rcvId, execInfo.atkId, skillDamage, 5, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
            execInfo.totalDamage += backupDamage;
            SetHitDmagePos(execInfo.rcvId, execInfo.atkId, backupDamage, false);
            cutEffect.script.StartBloodAnimation(0.2f, 0.5f, 1.5f);
            execInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
            // Started without yield, so the knockback runs alongside the push fades below.
            StartCoroutine(_HeavyRedRainOfBerlin_ManualKnockback(execInfo.rcvBall, execInfo.frontVector, 0.1f, 10f));
            Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_29, 1f);
        });
        // Captured once after the cut, so both fades offset from the same base. The push goes 0→70
        // over 0.15 s (CubicOut), then 70→54 over 0.05 s (QuadIn), for a net push of 54 units
        // while the tilt returns to 0.
        Vector3 rcvPos = execInfo.rcvStatus.nowpos;
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t => {
            execInfo.rcvStatus.setNowPos(rcvPos + execInfo.frontVector * NikuEase.Lerp(0f, 70f, _t, NikuEase.EASING.CubicOut));
            execInfo.rcvBall.SetOffsetRotZ(NikuEase.Lerp(0f, execInfo.isFrontRight ? -40f : 40f, _t, NikuEase.EASING.CubicOut));
        }, 0.15f));
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t => {
            execInfo.rcvStatus.setNowPos(rcvPos + execInfo.frontVector * NikuEase.Lerp(70f, 54f, _t, NikuEase.EASING.QuadIn));
            execInfo.rcvBall.SetOffsetRotZ(NikuEase.Lerp(execInfo.isFrontRight ? -40f : 40f, 0f, _t, NikuEase.EASING.QuadIn));
        }, 0.05f));
        yield return this.WaitForFixedSeconds(0.3f);
        // A new effect is built on every call, so it is hidden and destroyed here after the 0.3 s
        // hold.
        cutEffect.SetActive(false);
        cutEffect.SafeDestroy();
        // Sends the attacker 200 units behind ring centre along backVector.
        execInfo.atkBall.SetCommonJumpTo(NIKU.RING_CENTER_POS3 + execInfo.backVector * 200f, 160f, 4f);
        yield return StartCoroutine(CommonVibrationTransform(10, 2f, 0.05f, 1f, execInfo.rcvBall.transform));
        yield return this.WaitForFixedSeconds(0.2f);
    }
    #endregion

    #region DesolationFightBuffaloHammer
    /// <summary>
    /// Drops the attacker onto the edge of the receiver, hits once, then waits for the blow-away to
    /// finish.
    /// </summary>
    private IEnumerator DesolationFightBuffaloHammerMotion(DesolationFightInfo execInfo) {
        Vector3 fallStartPos = execInfo.atkStatus.nowpos;
        Vector3 atkToRcv = execInfo.rcvStatus.nowpos - execInfo.atkStatus.nowpos;
        // Stops sizeH short along the attacker-to-receiver line. If both positions coincide,
        // Unity's normalized returns zero and the end point is the receiver's position.
        Vector3 fallEndPos = execInfo.rcvStatus.nowpos - atkToRcv.normalized * execInfo.rcvStatus.sizeH;
        // The implicit Vector3→Vector2 conversion drops z. The fall time grows with distance: 0.05
        // + 0.1·dist/700, so 0 gives 0.05 s, 350 gives 0.1 s and 700 gives 0.15 s.
        float dist = Vector2.Distance(fallStartPos, fallEndPos);
        float duration = 0.05f + 0.1f * dist / 700f;
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t => {
            // Ball and character position get the same eased point so the sprite and the logic
            // position move together.
            execInfo.atkBall.SetPos(NikuEase.Lerp(fallStartPos, fallEndPos, _t, NikuEase.EASING.QuadOut));
            SetCharaPosi(execInfo.atkId, NikuEase.Lerp(fallStartPos, fallEndPos, _t, NikuEase.EASING.QuadOut));
        }, duration));
        charaDispUpdate();
        Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_34, 1f);
        SetCharaPat(execInfo.atkId, NIKU_ENUMS.DISPPAT.WAIT);
        execInfo.atkBall.SetOffsetRotZ(0f);
        execInfo.atkBall.ChgChrIdleOFF();
        _SetSkillHitEffect(execInfo.atkId, execInfo.rcvId, execInfo.rcvStatus.nowpos, 0.25f, false, false, execInfo.atkStatus, 1f, 1f, false);
        execInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
        // Passes false instead of a ChkHitWeak result, unlike the Berlin slash.
        int skillDamage = GetSkillDamageWeakCheck(execInfo.rcvId, false);
        int backupDamage = (int)BKUP_SP_UpdateDmage(execInfo.rcvId, execInfo.atkId, skillDamage, 3, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
        execInfo.totalDamage += backupDamage;
        SetHitDmagePos(execInfo.rcvId, execInfo.atkId, backupDamage, false);
        // Awaited, so this motion ends only after the receiver reaches a wall and takes the second
        // hit.
        yield return StartCoroutine(DesolationFightBuffaloHammerFukitobashiMotion(execInfo));
    }

    /// <summary>
    /// Slides the receiver right (0°) or left (180°) at the speed from table entry 0, one step per
    /// fixed update, until its edge meets the rectangle x∈[-300,300], y∈[-260,440]. There it is
    /// clamped, hit again and stopped.
    /// </summary>
    private IEnumerator DesolationFightBuffaloHammerFukitobashiMotion(DesolationFightInfo execInfo) {
        // Waits one fixed update before switching the receiver to its damage pattern and setting
        // the move.
        yield return YieldInstructionCache.WaitForFixedUpdate;
        SetCharaPat(execInfo.rcvId, NIKU_ENUMS.DISPPAT.DMAGE);
        execInfo.rcvStatus.setMoveDir(execInfo.isFrontRight ? 0 : 180);
        execInfo.rcvStatus.setMoveSpd(NIKU_DATA.G_NomalSpeed2MovTbl[0].Range);
        yield return this.WaitForFixedSeconds(0.1f);

        bool moveFlag = true;
        while (moveFlag) {
            moveFlag = false;
            Vector3 _CharaNowPos;
            ChrStatus _stsptr = execInfo.rcvStatus;
            float px = _stsptr.nowpos.x;
            float py = _stsptr.nowpos.y;
            // The step vector is rebuilt every iteration from the current speed and direction.
            double tmpspd = _stsptr.getMoveSpd2Val(0, 0);
            double tmpdir = _stsptr.getMoveDir();
            Vector2 _tmpmov = NikuMath.GetAng2Vect(tmpspd, tmpdir);
            float mx = _tmpmov.x;
            float my = _tmpmov.y;

            bool hit_x = false, hit_y = false;
            float _nextposx = px + mx;
            // Left wall: puts the edge 2 units inside. With sizeH 40 and a next x of -270, -310 ≤
            // -300, so x becomes -258.
            if (_nextposx - _stsptr.sizeH <= -300f) {
                _nextposx = -300f + _stsptr.sizeH + 2f;
                hit_x = true;
            }

            // Right wall, mirrored: the edge is clamped 2 units inside +300.
            if (_nextposx + _stsptr.sizeH >= 300f) {
                _nextposx = 300f - _stsptr.sizeH - 2f;
                hit_x = true;
            }

            float _nextposy = py + my;
            // Bottom wall at -260, same 2-unit inset.
            if (_nextposy - _stsptr.sizeH <= -260f) {
                _nextposy = -260f + _stsptr.sizeH + 2f;
                hit_y = true;
            }

            // Top wall at 440, same 2-unit inset.
            if (_nextposy + _stsptr.sizeH >= 440) {
                _nextposy = 440 - _stsptr.sizeH - 2;
                hit_y = true;
            }

            // SetHitRope is told the next position and which axes touched, but only while the
            // receiver still has speed.
            if (hit_y == true || hit_x == true) {
                _CharaNowPos = new Vector3(_nextposx, _nextposy, _stsptr.nowpos.z);
                if (_stsptr.getMoveSpd() != 0) {
                    SetHitRope(_nextposx, _nextposy, hit_x, hit_y);
                }
            } else {
                _CharaNowPos = new Vector3(_nextposx, _nextposy, _stsptr.nowpos.z);
                if (_stsptr.getMoveSpd() != 0) {
                    SetHitRope(_nextposx, _nextposy, hit_x, hit_y);
                }
            }

            _stsptr.setNowPos(new Vector3(_CharaNowPos.x, _CharaNowPos.y, _stsptr.nowpos.z));

            // On wall contact, the second hit is applied and speed is zeroed. moveFlag stays
            // false, so the loop exits after this iteration's fixed-update wait.
            if (hit_y || hit_x) {
                _SetSkillHitEffect(execInfo.atkId, execInfo.rcvId, _stsptr.nowpos, 0.5f, false, false, execInfo.atkStatus, 1f, 1f, false);
                int skillDamage = GetSkillDamageWeakCheck(execInfo.rcvId, false);
                int backupDamage = (int)BKUP_SP_UpdateDmage(execInfo.rcvId, execInfo.atkId, skillDamage, 3, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
                execInfo.totalDamage += backupDamage;
                SetHitDmagePos(execInfo.rcvId, execInfo.atkId, backupDamage, false);
                _stsptr.setMoveSpd(0);
                Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_34, 1f);
                _stsptr.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
            } else {
                moveFlag = true;
            }
            // One step per fixed update, so the slide speed is per physics tick rather than per
            // rendered frame.
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }
    }
    #endregion

    #region DesolationFightAllEffects
    /// <summary>
    /// Each id indexes both G_Ring.ChrList and G_ChrBall. For every id it switches the boss fire,
    /// the life gauge (enemy side only), idle motion and back fire on or off together. No ids means
    /// nothing happens.
    /// </summary>
    private void DesolationFightAllEffectsOnOff(bool _b, params int[] _ids) {
        foreach (int id in _ids) {
            ChrStatus status = G_Ring.ChrList[id];
            ChrBall ball = G_ChrBall[id];

            ball._DispBossFire(_b);
            if (_b) {
                status.ShowLifeGaugeIfMyClientEnemy();
                ball.ChgChrIdleON();
                ball.BackFireReStart();
            } else {
                status.HideLifeGaugeIfMyClientEnemy();
                ball.ChgChrIdleOFF();
                ball.BackFireStop();
            }
        }
    }
    #endregion

    /// <summary>
    /// Public entry that forwards to the private start.
    /// </summary>
    public void PhaseMechaKinnikuDriverStart() {
        _PhaseMechaKinnikuDriverStart();
    }

    /// <summary>
    /// Passes a fixed area value of 100 and the first-call flag through to the shared single-target
    /// arrow update.
    /// </summary>
    public void MechaKinnikuDriverSkillArrow(bool _firstFlag) {
        const float MX = 100f;
        _UpdateSingleTargetArrowWithArea(_firstFlag, MX);
    }

    /// <summary>
    /// Builds the info from the current skill user and hit ids and starts the special in
    /// one-versus-all mode. The phase is set to SKLEXECWAIT before the sequence coroutine starts.
    /// </summary>
    private void _PhaseMechaKinnikuDriverStart() {
        MechaKinnikuDriverInfo execInfo = new MechaKinnikuDriverInfo();
        execInfo.Initialize(G_SklUseID, G_SklHitID);
        StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VSALL, false);
        execInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
        execInfo.atkBall.SetOffsetRotZ(0f);
        SetPhaseSts(PHASE_STS.SKLEXECWAIT);
        this.StartCoroutine(PhaseMechaKinnikuDriverStartCo(execInfo));
    }

    /// <summary>
    /// Runs the steps strictly in order with 0.3 s fixed gaps; each step is awaited before the next
    /// begins.
    /// </summary>
    private IEnumerator PhaseMechaKinnikuDriverStartCo(MechaKinnikuDriverInfo execInfo) {
        _MechaKinnikuDriver_Preparation(execInfo);
        yield return this.WaitForFixedSeconds(0.3f);
        yield return _MechaKinnikuDriver_StartUp(execInfo);
        yield return this.WaitForFixedSeconds(0.3f);
        yield return _MechaKinnikuDriver_FlyingRocketPunch2(execInfo);
        yield return this.WaitForFixedSeconds(0.3f);
        yield return _MechaKinnikuDriver_Jump(execInfo);
        yield return this.WaitForFixedSeconds(0.3f);
        // The cut-in runs with all-null arguments between the jump and the driver.
        yield return StartToEndCutinCo(null,null,null);
        yield return this.WaitForFixedSeconds(0.3f);
        yield return _MechaKinnikuDriver_KinnikuDriver(execInfo);
        yield return this.WaitForFixedSeconds(0.3f);
        yield return _MechaKinnikuDriver_LetGo(execInfo);
        yield return this.WaitForFixedSeconds(0.2f);
        // Each target's final damage call gets zero damage arguments. Its returned value is what
        // goes into totalDamage, while the shown hit number is 0.
        execInfo.targets.ForEach(rcv => {
            execInfo.totalDamage += (int)ACTUAL_SP_UpdateDamageWithAddStatus(rcv.chrid, execInfo.atkId, 0, 0, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
            SetHitDmagePos(rcv.chrid, execInfo.atkId, 0, false);
        });

        // Receives the total accumulated across every step of the move.
        yield return spMobAnaStart(execInfo.totalDamage);
        _MechaKinnikuDriver_ShowEffect(execInfo, false);
        // Restores the normal body, sends the attacker back to its starting position, and waits
        // until the ball reports ready before cleanup and turn end.
        execInfo.atkBall.SetCommonJumpTurnTo(execInfo.atkInitialPos, 200f, 2.5f, 0f, 1);
        yield return execInfo.atkBall.WaitForConfReady();
        _MechaKinnikuDriver_Cleanup(execInfo);
        SetPhaseSts(PHASE_STS.TURNEND);
    }

    /// <summary>
    /// Turns off all effects on the attacker, the main receiver and every target, then moves the
    /// other characters to the back via CommonDropOtherToFilterBack.
    /// </summary>
    private void _MechaKinnikuDriver_Preparation(MechaKinnikuDriverInfo execInfo) {
        execInfo.atkStatus.ToggleAllEffects(false);
        execInfo.rcvStatus.ToggleAllEffects(false);
        var filterSts = new List<ChrStatus>();
        filterSts.Add(execInfo.atkStatus);
        filterSts.Add(execInfo.rcvStatus);
        execInfo.targets.ForEach(sts => {
            sts.ToggleAllEffects(false);
            filterSts.Add(sts);
        });
        CommonDropOtherToFilterBack(execInfo, execInfo.targets);
    }

    /// <summary>
    /// Showing hides the ball's own body and re-initialises the mecha Body each time; hiding
    /// reverses both.
    /// </summary>
    private void _MechaKinnikuDriver_ShowEffect(MechaKinnikuDriverInfo execInfo, bool show) {
        if (show) {
            execInfo.atkBall.SetBodyDispOFF();
            execInfo.Body.script.Init();
            execInfo.Body.SetActive(true);
        } else {
            execInfo.atkBall.SetBodyDispON();
            execInfo.Body.SetActive(false);
        }
    }

    /// <summary>
    /// Zooms on the attacker at 2/chrScale (chrScale 0.8 gives 2.5) and swaps in the mecha body.
    /// Meatkun slides left by twice atkSize and bounces once, then the attacker shakes ±5 units
    /// horizontally before smoke starts.
    /// </summary>
    private IEnumerator _MechaKinnikuDriver_StartUp(MechaKinnikuDriverInfo execInfo) {
        RingCamera.ZoomINCHR(execInfo.atkId, execInfo.atkId, 0.25f, 2f / execInfo.atkStatus.chrScale);
        yield return this.WaitForFixedSeconds(0.3f);
        _MechaKinnikuDriver_ShowEffect(execInfo, true);
        Vector2 meatStartPos = execInfo.atkStatus.nowpos2;
        Vector2 meatEndPos = meatStartPos + Vector2.left * (execInfo.atkSize * 2);
        execInfo.Meatkun.SetActive(true);
        yield return NORVIRIX.Fade.FloatFade(_t => {
            Vector2 meatPos = NikuEase.Lerp(meatStartPos, meatEndPos, _t, NikuEase.EASING.SinOut);
            execInfo.Meatkun.localPosition = meatPos;
        }, 0.6f);
        yield return this.WaitForFixedSeconds(0.1f);
        yield return NORVIRIX.Fade.FloatFade(_t => {
            float meatJiggle = NikuEase.LerpWave(0, execInfo.atkSize, _t, NikuEase.EASINGWAVE.QuadOutInWave, waveNum: 1f, _startWave: 0f);
            execInfo.Meatkun.localPosition = meatEndPos + Vector2.up * meatJiggle;
        }, 0.2f);
        yield return this.WaitForFixedSeconds(0.2f);
        yield return NORVIRIX.Fade.FloatFade(_t=> {
            float atkJiggle = NikuEase.LerpWave(-5, 5, _t, NikuEase.EASINGWAVE.LinearWave, waveNum: 5, _startWave: 0.25f);
            execInfo.atkBall.SetOffsetPos(Vector2.right * atkJiggle);
        }, 0.5f);
        Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_161, 1f);
        execInfo.Body.script.SmokeOn();
        yield return this.WaitForFixedSeconds(0.5f);
    }

    /// <summary>
    /// Clears SortFlag and waits for end of frame before setting priorities. The attacker (550) is
    /// placed below the targets (600), and the Body's render queue is set around the enemy at 3700,
    /// with the side picked by the sign of directionModifier.
    /// </summary>
    private IEnumerator _MechaKinnikuDriver_SetReelRQ(MechaKinnikuDriverInfo execInfo) {
        SortFlag = false;
        yield return YieldInstructionCache.WaitForEndOfFrame;
        execInfo.atkBall.SetPriority(550);
        execInfo.targets.ForEach(sts => sts.chrBall.SetPriority(600));
        execInfo.Body.script.SetRenderQueueAroundEnemy(3700, execInfo.directionModifier < 0);
    }

    /// <summary>
    /// Leaps to atkJumpPos, fires both arms in a closing sweep that pushes side targets onto the
    /// arm lines, then reels every target under the attacker. Each target takes one hit at first
    /// contact and one more after the reel.
    /// </summary>
    private IEnumerator _MechaKinnikuDriver_FlyingRocketPunch2(MechaKinnikuDriverInfo execInfo) {
        yield return _MechaKinnikuDriver_SetReelRQ(execInfo);
        Vector2 atkStartPos = execInfo.atkStatus.nowpos2;
        Vector2 atkEndPos = execInfo.atkJumpPos;
        float travelDistance = Vector2.Distance(atkStartPos, atkEndPos);
        // Aims the camera at the midpoint of the raised jump end and the receiver, shifted down
        // 85. With an end of (0,0) and a receiver at (200,0): ((0,400)+(200,0))/2 = (100,200),
        // then (100,115).
        Vector2 cameraTargetPos = (atkEndPos + Vector2.up*400) + execInfo.rcvStatus.nowpos2;
        cameraTargetPos /= 2;
        cameraTargetPos += Vector2.down * 85;
        RingCamera.ZoomInFree(cameraTargetPos.x, cameraTargetPos.y, 0.4f, true, 1f);
        yield return this.WaitForFixedSeconds(0.2f);
        // Ground position moves linearly while the height offset rises 0→400 with BackOut, which
        // overshoots before settling.
        yield return NORVIRIX.Fade.FloatFade(_t => {
            Vector2 atkPos = NikuEase.Lerp(atkStartPos, atkEndPos, _t, NikuEase.EASING.Linear);
            execInfo.atkStatus.setNowPos(atkPos);
            execInfo.atkBall.SetPos(atkPos);
            float jumpZ = NikuEase.Lerp(0f, 400f, _t, NikuEase.EASING.BackOut);
            execInfo.atkBall.SetOffsetPos(Vector2.up * jumpZ);
        }, 0.5f);
        yield return this.WaitForFixedSeconds(0.3f);
        execInfo.Body.script.ShowArms(true);
        execInfo.Body.script.SwapBodySprite(MechaKinnikuman.BodyType.Gauntletless);
        // Counters the character scale, e.g. chrScale 1 gives about 2.55.
        float scale = 1f / (0.392f * execInfo.atkStatus.chrScale);
        // The origin includes the air offset, so the arms come from the raised body.
        Vector2 punchStartPos = execInfo.atkStatus.nowpos2 + execInfo.atkBall.GetOffsetPos();
        Vector2 punchRcvPos = execInfo.rcvStatus.nowpos2;
        // The reach is the farthest target's distance, so the arms extend past every target; with
        // no targets it stays 0.
        float punchDistance = 0;
        for (int i = 0; i < execInfo.targets.Count; i++)
            punchDistance = Mathf.Max(punchDistance, Vector2.Distance(punchStartPos, execInfo.targets[i].nowpos2));
        float mainAngle = (punchRcvPos - punchStartPos).GetAngleZ();
        // The arms start perpendicular (±90°) and close onto mainAngle with QuartIn, while their
        // length grows from 1 to punchDistance with SinOut.
        float LeftStartAngle = mainAngle + 90;
        float RightStartAngle = mainAngle - 90;
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t => {
            float currentPunchDistance = NikuEase.Lerp(1, punchDistance, _t, NikuEase.EASING.SinOut);

            float leftPunchAngle = NikuEase.Lerp(LeftStartAngle, mainAngle, _t, NikuEase.EASING.QuartIn);
            execInfo.Body.script.ExtendLeftArm(punchStartPos, punchStartPos + Vector2.right.GetRotated(leftPunchAngle) * currentPunchDistance, scale);
            execInfo.Body.script.SetLeftPunchAngle(leftPunchAngle - mainAngle - 90);
            float rightPunchAngle = NikuEase.Lerp(RightStartAngle, mainAngle, _t, NikuEase.EASING.QuartIn);
            execInfo.Body.script.ExtendRightArm(punchStartPos, punchStartPos + Vector2.right.GetRotated(rightPunchAngle) * currentPunchDistance, scale);
            execInfo.Body.script.SetRightPunchAngle(rightPunchAngle - mainAngle + 90);

            // Only targets other than the main receiver are checked, and only once they are
            // farther from it than their recorded offset. A target outside the wedge between the
            // two arms is moved back onto the nearer arm.
            for (int i = 0; i < execInfo.targets.Count; i++) {
                ChrStatus target = execInfo.targets[i];
                if (target.chrid == execInfo.rcvId) { continue; }
                float initialTargetDistance = Vector2.Distance(Vector2.zero, execInfo.relativePosToMainTarget[i]);
                float currentTargetMainDistance = Vector2.Distance(target.nowpos2, execInfo.rcvStatus.nowpos2);
                if (currentTargetMainDistance > initialTargetDistance) {
                    float angleFromMeToTarget = (target.nowpos2 - punchStartPos).GetAngleZ();
                    if (angleFromMeToTarget > leftPunchAngle || angleFromMeToTarget < rightPunchAngle) {
                        float angleFromMainTargetToTarget = (target.nowpos2 - execInfo.rcvStatus.nowpos2).GetAngleZ();
                        if (angleFromMeToTarget > leftPunchAngle) {
                            // Law of sines along the ray from the main receiver. With a distance
                            // of 100, an arm 30° off main and a target 60° off main: 100·0.5/0.866
                            // ≈ 57.7.
                            float overwrite = currentTargetMainDistance * Mathf.Sin((leftPunchAngle - mainAngle) * Mathf.Deg2Rad)
                                            / Mathf.Sin((angleFromMeToTarget - mainAngle) * Mathf.Deg2Rad);
                            Vector2 overwritePos = execInfo.rcvStatus.nowpos2 + (Vector2.right.GetRotated(angleFromMainTargetToTarget) * overwrite);
                            target.setNowPos(overwritePos);
                            target.chrBall.SetPos(overwritePos);
                        } else if (angleFromMeToTarget < rightPunchAngle) {
                            float overwrite = currentTargetMainDistance * Mathf.Sin((mainAngle - rightPunchAngle) * Mathf.Deg2Rad)
                                            / Mathf.Sin((mainAngle - angleFromMeToTarget) * Mathf.Deg2Rad);
                            Vector2 overwritePos = execInfo.rcvStatus.nowpos2 + (Vector2.right.GetRotated(angleFromMainTargetToTarget) * overwrite);
                            target.setNowPos(overwritePos);
                            target.chrBall.SetPos(overwritePos);
                        }
                        
                        // The HitManager mark means a target is damaged once in the sweep however
                        // many frames it stays outside the wedge.
                        if (!HitManager.chkHit(execInfo.atkId, target.chrid)) {
                            HitManager.setHit(execInfo.atkId, target.chrid, target.nowpos2);
                            
                            _SetSkillHitEffect(execInfo.atkId, target.chrid, target.nowpos2, 0.25f, false, false,
                                                    execInfo.atkStatus, 0.5f, 0.5f, false);
                            Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_29, 1f);
                            int backupDamage = (int)BKUP_SP_UpdateDmage(target.chrid, execInfo.atkId,
                                                                        (int)GetSkillDmage(target.chrid), 5, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
                            SetHitDmagePos(target.chrid, execInfo.atkId, backupDamage, true);
                            target.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
                        }
                    }
                }
            }
        }, 0.6f));

        // Catches every target the sweep did not hit, including the main receiver, which the sweep
        // skips. Every target's shadow is then turned off.
        execInfo.targets.ForEach(rcv => {
            if (!HitManager.chkHit(execInfo.atkId, rcv.chrid)) {
                HitManager.setHit(execInfo.atkId, rcv.chrid, rcv.nowpos2);
                _SetSkillHitEffect(execInfo.atkId, rcv.chrid, rcv.nowpos2, 0.25f, false, false,
                                        execInfo.atkStatus, 0.5f, 0.5f, false);
                Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_29, 1f);
                int backupDamage = (int)BKUP_SP_UpdateDmage(rcv.chrid, execInfo.atkId,
                                                            (int)GetSkillDmage(rcv.chrid), 5, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
                SetHitDmagePos(rcv.chrid, execInfo.atkId, backupDamage, true);
                rcv.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
            }
            rcv.chrBall.SetShadowOFF();
        });

        yield return this.WaitForFixedSeconds(0.3f);
        // Reels in: the arms shorten from punchDistance to 0 with SinIn, and the main receiver
        // moves to rcvSize below the punch origin.
        Vector2 mainRcvStartPos = execInfo.rcvStatus.nowpos2;
        Vector2 mainEndPos = punchStartPos + Vector2.down * execInfo.rcvSize;
        yield return NORVIRIX.Fade.FloatFade(_t => {
            float currentPunchDistance = NikuEase.Lerp(punchDistance, 0, _t, NikuEase.EASING.SinIn);
            execInfo.Body.script.ExtendLeftArm(punchStartPos, punchStartPos + Vector2.right.GetRotated(mainAngle) * currentPunchDistance, scale);
            execInfo.Body.script.ExtendRightArm(punchStartPos, punchStartPos + Vector2.right.GetRotated(mainAngle) * currentPunchDistance, scale);
            Vector2 currentMainTargetPos = NikuEase.Lerp(mainRcvStartPos, mainEndPos, _t, NikuEase.EASING.SinIn);

            for (int i = 0; i < execInfo.targets.Count; i++) {
                ChrStatus target = execInfo.targets[i];
                // relativePosToMainTarget is indexed in step with targets, so the group keeps its
                // formation while reeled.
                Vector2 overwritePos = currentMainTargetPos + execInfo.relativePosToMainTarget[i];
                target.setNowPos(overwritePos);
                target.chrBall.SetPos(overwritePos);
            }
        }, 0.4f);
        // The arms are put away and every target takes another hit, this time without the
        // HitManager check.
        execInfo.Body.script.ShowArms(false);
        execInfo.Body.script.SwapBodySprite(MechaKinnikuman.BodyType.Armored);
        execInfo.targets.ForEach(rcv => {
            _SetSkillHitEffect(execInfo.atkId, rcv.chrid, rcv.nowpos2, 0.25f, false, false,
                                    execInfo.atkStatus, 0.5f, 0.5f, false);
            Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_29, 1f);
            int backupDamage = (int)BKUP_SP_UpdateDmage(rcv.chrid, execInfo.atkId,
                                                        (int)GetSkillDmage(rcv.chrid), 5, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
            SetHitDmagePos(rcv.chrid, execInfo.atkId, backupDamage, true);
        });
    }

    /// <summary>
    /// Squashes the attacker, snaps the targets under it, then stretches back while everyone rises
    /// to a height offset of 1000.
    /// </summary>
    private IEnumerator _MechaKinnikuDriver_Jump(MechaKinnikuDriverInfo execInfo) {
        Vector2 airOffset = execInfo.atkBall.GetOffsetPos();
        yield return NORVIRIX.Fade.FloatFade(_t => {
            float scale = NikuEase.Lerp(1f, 0.7f, _t, NikuEase.EASING.QuadOut);
            execInfo.atkBall.SetBodyScale(new Vector2(1f, scale));
            // Lowers the offset by atkSize·(1−scale) so the base stays put; with atkSize 60 at
            // scale 0.7 that is 18 units.
            execInfo.atkBall.SetOffsetPos(airOffset + Vector2.down * execInfo.atkSize * (1f - scale));
        }, 0.1f);
        
        // The targets are placed rcvSize below the attacker, keeping their relative offsets, with
        // damage animations hidden.
        Vector2 mainRcvPos = execInfo.atkStatus.nowpos2 + Vector2.down * execInfo.rcvSize;
        Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_58, 1f);
        for(int i = 0; i < execInfo.targets.Count; i++){
            ChrStatus rcv = execInfo.targets[i];
            Vector2 curRcvPos = mainRcvPos + execInfo.relativePosToMainTarget[i];
            rcv.chrLife.HideDamageAnime();
            rcv.setNowPos(curRcvPos);
            rcv.chrBall.SetPos(curRcvPos);
        }
        
        StartCoroutine(execInfo.atkBall.ShadowScaleOut(0.4f, 0f, 0f, 0f, NORVIRIX.Easing.QuadOut));
        yield return NORVIRIX.Fade.FloatFade(_t => {
            // _t is multiplied by 4, so the stretch's input reaches 1 after the first 0.1 s of the
            // 0.4 s rise.
            float scale = NikuEase.Lerp(0.7f, 1f, _t * 4f, NikuEase.EASING.BackOut);
            execInfo.atkBall.SetBodyScale(new Vector2(1f, scale));
            float jumpZ = NikuEase.Lerp(airOffset.y, 1000, _t, NikuEase.EASING.QuadOut);
            execInfo.atkBall.SetOffsetPos(Vector2.up * jumpZ + Vector2.down * execInfo.atkSize * (1f - scale));
            for(int i = 0; i < execInfo.targets.Count; i++){
                ChrStatus rcv = execInfo.targets[i];
                // Targets get the same vertical offset, so they rise with the attacker.
                rcv.chrBall.SetOffsetPos(Vector2.up * jumpZ);
            }
        }, 0.4f);
        execInfo.Body.script.SmokeOff();
    }
}
