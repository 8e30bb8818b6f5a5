/*
 * Runs two skill sequences for the battle scene as coroutines on SeqBattle, each driven by one
 * info object that carries the attacker, the receiver, their balls and statuses, effects and
 * running damage between steps. The spear helpers pick the ring corner farthest from the attacker,
 * spin the receiver around the attacker, fly both above the ring centre, slam them down with
 * damage and effects, then reset poses and destroy the effects. The other skill is entered through
 * PhaseDesolationFightStart, which builds its info object, sets the phase to SKLEXECWAIT and
 * starts a coroutine. That coroutine runs the stages strictly in sequence (warp and headbutts,
 * jump-in and fall slam with a shockwave, dash), each adding to totalDamage. It then gives every
 * collected hit id a final zero-damage hit, passes the total to spMobAnaStart and ends the turn.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using Beltelio;
public partial class SeqBattle : UIBase
{
    #region 西法螽蟲滅陣掛・モモガリスピアー用サブルーチン
    /// <summary>
    /// Spins the receiver around the attacker's current position for 1.5 seconds with QuadIn
    /// easing. The end angle is several full turns plus an angle that depends on the chosen corner.
    /// </summary>
    private IEnumerator _CrowsBombsAway_swing(CrowsBombsAwayHeadInfo execInfo)
    {
        execInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
        execInfo.atkBall.SetOffsetRotZ(0.0f);

        // Attacker id is passed as both zoom arguments, so the camera stays on the attacker for
        // the whole spin.
        RingCamera.ZoomINCHR(execInfo.atkId, execInfo.atkId, 0.25f);
        execInfo.rcvLife.HideDamageAnime();
        // Reads Corner at LastChoosenCorner, so that index must already be set and within the
        // Corner array; _CrowsBombsAway_getCorner returns such an index.
        Vector2 rcvPos = execInfo.Corner[execInfo.LastChoosenCorner];
        // Corner 0 uses SPEAR_BOUND_ANGLE and every other corner uses 135, which shifts where the
        // spin stops.
        float rotModifier = (execInfo.LastChoosenCorner == 0) ? SPEAR_BOUND_ANGLE : 135;
        // 2520 is seven full turns. Example: if the centre-minus-corner vector has an angle of 45
        // and the corner is not 0, angleZ = 2520 + 45 - 135 = 2430.
        float angleZ = 2520.0f + ((NIKU.RING_CENTER_POS2 - rcvPos).GetAngleZ() - rotModifier);
        float rcvStartOffsetRot = execInfo.rcvBall.GetOffsetRotZ();
        Vector2 rcvPivotPos = execInfo.atkBall.GetPos();
        // The radius is measured from the attacker to the corner, not to the receiver's current
        // spot, so the receiver is placed on that circle from the first frame.
        float dist = Vector2.Distance(rcvPivotPos, rcvPos);
        // With dirMod at 1, the lerp target equals angleZ, which matches the span used for
        // totalCount.
        int dirMod = 1;
        float totalAngle = angleZ - rcvStartOffsetRot;
        int totalCount = 0;
        // Counts whole SD_ROT_RETURNJUMP steps in the total spin; one flag per step, so each full
        // step plays the swing sound once. A travelled angle at or below one step gives a
        // zero-length array and no sounds.
        while (totalAngle > SD_ROT_RETURNJUMP)
        {
            totalAngle -= SD_ROT_RETURNJUMP;
            totalCount++;
        }
        bool[] bIsActivated = new bool[totalCount];
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((float _t) =>
        {
            // The target is angleZ * dirMod, and the step count below measures from the start
            // rotation, the same span totalCount was counted over, so count - 1 stays within
            // bIsActivated.
            float currZ = NikuEase.Lerp(rcvStartOffsetRot, angleZ * dirMod, _t, NikuEase.EASING.QuadIn);
            float diff = currZ - rcvStartOffsetRot;
            int count = 0;
            while (diff > SD_ROT_RETURNJUMP)
            {
                diff -= SD_ROT_RETURNJUMP;
                count++;
            }
            // Each frame recounts the whole steps passed so far. The flag array stops the same
            // step from playing SE_122 again on later frames that are still inside that step.
            if (count > 0 && !bIsActivated[count - 1])
            {
                SoundManagerUI.Instance.PlaySE(SeId.SE_122);
                bIsActivated[count - 1] = true;
            }
            // Position on the circle: the receiver's up vector is rotated by currZ and scaled by
            // dist, then added to the attacker pivot.
            Vector2 targetPos = rcvPivotPos + (Vector2)((execInfo.rcvBall.transform.up.GetZRotated(currZ)) * dist);
            execInfo.rcvBall.SetOffsetRotZ(currZ);
            execInfo.rcvStatus.setNowPos(targetPos);
            execInfo.rcvBall.SetPos(targetPos);
        }, 1.5f));

        execInfo.rcvBall.SetShadowOFF();
        // The COMBO1 hit stop is set only after the spin has finished and the receiver's shadow is
        // off.
        HitStop.Instance.SetHitStop(G_SklUseID, NIKU_ENUMS.HITTYPE.COMBO1, true);
    }
    /// <summary>
    /// Flies the receiver to 260 above the ring centre over 1.2 seconds while the attacker jumps to
    /// half its body height above that point. The two motions overlap.
    /// </summary>
    private IEnumerator _CrowsBombsAway_Flying(CrowsBombsAwayHeadInfo execInfo)
    {
        execInfo.atkBall.SetShadowOFF();
        float rcvStartOffsetRot = execInfo.rcvBall.GetOffsetRotZ();
        // 2340 is six and a half turns, reached with QuadOut easing from the receiver's current
        // offset rotation.
        const float rcvTargetRot = 2340.0f;
        Vector2 atkStartPos = execInfo.atkBall.GetPos();
        Vector2 rcvStartPos = execInfo.rcvBall.GetPos();
        Vector2 rcvOffsetStartPos = execInfo.rcvBall.GetOffsetPos();
        Vector2 rcvTargetPos = NIKU.RING_CENTER_POS2 + (Vector2.up * 260.0f);
        Vector2 atkTargetPos = new Vector2(
            rcvTargetPos.x,
            rcvTargetPos.y + execInfo.atkBall.GetBodySize().y * 0.5f
        );
        // The coroutine is kept rather than awaited, so the attacker's jump starts 0.2 seconds
        // into the receiver's flight. X moves linearly, while y uses BackOut and overshoots before
        // settling. The offset eases to zero.
        Coroutine rcvMotion = StartCoroutine(NORVIRIX.Fade.FloatFade((float _t) =>
        {
            float rot = NikuEase.Lerp(rcvStartOffsetRot, rcvTargetRot, _t, NikuEase.EASING.QuadOut);
            Vector2 pos = new Vector2(
                NikuEase.Lerp(rcvStartPos.x, rcvTargetPos.x, _t, NikuEase.EASING.Linear),
                NikuEase.Lerp(rcvStartPos.y, rcvTargetPos.y, _t, NikuEase.EASING.BackOut)
            );
            Vector2 offset = NikuEase.Lerp(rcvOffsetStartPos, Vector2.zero, _t, NikuEase.EASING.QuartOut);

            execInfo.rcvBall.SetOffsetRotZ(rot);
            execInfo.rcvStatus.setNowPos(pos);
            execInfo.rcvBall.SetPos(pos);
            execInfo.rcvBall.SetOffsetPos(offset);
        }, 1.2f));
        RingCamera.ZoomIN(NIKU_ENUMS.ROPEINF.ROPE_UP, execInfo.atkId, 0.25f);
        yield return this.WaitForFixedSeconds(0.2f);
        execInfo.atkBall.SetCommonJumpTurnTo(
            atkTargetPos,
            500.0f,
            1.0f,
            0.0f,
            1
        );
        // Waits for the attacker's jump first, then for the receiver's flight. Both must finish
        // before the afterimage stops and the attack pose is set.
        yield return execInfo.atkBall.WaitForConfReady();
        yield return rcvMotion;
        execInfo.Zanzou.script.Stop(false);
        execInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.ATACK);
    }
    /// <summary>
    /// Drops both characters in 0.15 seconds with QuadIn to 30 below the ring centre, keeping the
    /// attacker half a body above the receiver. It then plays every impact effect, applies the
    /// final damage and waits one second.
    /// </summary>
    private IEnumerator _CrowsBombsAway_FinalBlow(CrowsBombsAwayHeadInfo execInfo)
    {
        Vector2 atkStartPos = execInfo.atkBall.GetPos();
        Vector2 rcvStartPos = execInfo.rcvBall.GetPos();
        Vector2 rcvTargetPos = NIKU.RING_CENTER_POS2 + (Vector2.down * 30.0f);
        Vector2 atkTargetPos = new Vector2(
            rcvTargetPos.x, 
            rcvTargetPos.y + execInfo.atkBall.GetBodySize().y * 0.5f
        );
        RingCamera.ZoomOUT(0.15f);
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((float _t) =>
        {
            Vector2 atkPos = NikuEase.Lerp(atkStartPos, atkTargetPos, _t, NikuEase.EASING.QuadIn);
            Vector2 rcvPos = NikuEase.Lerp(rcvStartPos, rcvTargetPos, _t, NikuEase.EASING.QuadIn);
            execInfo.atkStatus.setNowPos(atkPos);
            execInfo.atkBall.SetPos(atkPos);
            execInfo.rcvBall.SetPos(rcvPos);
            execInfo.rcvStatus.setNowPos(rcvPos);
        }, 0.15f));
        execInfo.rcvBall.SetShadowON();
        execInfo.atkBall.SetShadowON();
        // Fire-and-forget burst with zero delay. The count comes from Unity's integer
        // Random.Range, whose upper bound LINK_LINE_SIZEH is exclusive.
        StartCoroutine(_CrowsBombsAway_playFeatherParticle(
            execInfo,
            0.0f,
            11,
            LINK_LINE_SIZEH
        ));

        HitStop.Instance.SetHitStop(G_SklUseID, NIKU_ENUMS.HITTYPE.ATACK, true);
        SoundManagerUI.Instance.PlaySE(SeId.SE_28);
        _SetSkillHitEffect(
            execInfo.atkId,
            execInfo.rcvId,
            execInfo.rcvStatus.nowpos2 + execInfo.rcvBall.GetOffsetPos(),
            0.5f,
            false,
            execInfo.isWeakPoint,
            execInfo.atkStatus
        );
        _StartSkillOnomatopoeia(execInfo.atkId, 100.0f, 120.0f);
        GimicManager.Instance.SetGimicPrefab(
            rcvTargetPos.x,
            rcvTargetPos.y,
            GimicManager.GIMIC_OBJ_ID.CRACK,
            5.0f, 1.0f, 1.0f
        );
        execInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
        G_BoundEffect.SetBoundEx(100.0f, KUMO_SPD_WAIT, false);
        // The float damage is truncated to int before it is shown by SetHitDmagePos.
        int damage = (int)BKUP_SP_UpdateDmage(
            execInfo.rcvId,
            execInfo.atkId,
            execInfo.skillDmg,
            6,
            NIKU_ENUMS.HIT_COUNT_TYPE.LAST
        );
        SetHitDmagePos(
            execInfo.rcvId,
            execInfo.atkId,
            damage,
            false, false, true
        );

        yield return this.WaitForFixedSeconds(1.0f);
    }
    /// <summary>
    /// Returns the index of the corner farthest from the attacker. Because the comparison is
    /// strict, the first of equally far corners wins. An empty array, or every distance being zero,
    /// returns 0.
    /// </summary>
    private int _CrowsBombsAway_getCorner(CrowsBombsAwayHeadInfo execInfo)
    {
        int maxDist = 0;
        float distance = 0.0f;
        for (int i = 0; i < execInfo.Corner.Length; i++)
        {
            float tempDist = Vector2.Distance(execInfo.atkBall.GetPos(), execInfo.Corner[i]);
            if (distance < tempDist)
            {
                distance = tempDist;
                maxDist = i;
            }
        }

        return maxDist;
    }
    /// <summary>
    /// Restores idling, zeroes offsets and the attacker's rotation, and redraws the attacker's
    /// gauge and jump effect. The receiver's rotation, gauge and effect are restored only while
    /// isEnemyAlive holds. The afterimage and feather effects are destroyed last.
    /// </summary>
    private void _CrowsBombsAway_Cleanup(CrowsBombsAwayHeadInfo execInfo)
    {
        RingCamera.ZoomOUT(0.25f);
        execInfo.rcvBall.ChgChrIdleON();
        execInfo.atkBall.ChgChrIdleON();
        execInfo.atkBall.SetOffsetPos(Vector3.zero);
        execInfo.rcvBall.SetOffsetPos(Vector3.zero);
        execInfo.atkBall.SetOffsetRotZ(0.0f);

        execInfo.atkStatus.ShowLifeGaugeIfMyClientEnemy();
        _DispSpChrEffectJump(true, new int[] { execInfo.atkId });
        if (execInfo.rcvStatus.isEnemyAlive)
        {
            execInfo.rcvBall.SetOffsetRotZ(0.0f);
            execInfo.rcvStatus.ShowLifeGaugeIfMyClientEnemy();
            _DispSpChrEffectJump(true, new int[] { execInfo.rcvId });
        }
        execInfo.Zanzou.Destroy();
        execInfo.feather.Destroy();
    }
    /// <summary>
    /// Waits the delay in fixed time, then emits a random count from the first particle system in
    /// feather.
    /// </summary>
    private IEnumerator _CrowsBombsAway_playFeatherParticle(CrowsBombsAwayHeadInfo execInfo, float delay, int min, int max)
    {
        yield return this.WaitForFixedSeconds(delay);
        execInfo.feather.script[0].Emit(UnityEngine.Random.Range(min, max));
    }
    #endregion

    #region 惨なる戦い_スキル共通処理

    //-----------------------
    // 惨なる戦い_アクション実行 (外部からコールされる想定)
    //-----------------------
    public void PhaseDesolationFightStart()
    {
        // Public entry point that only forwards to _PhaseDesolationFightStart.
        _PhaseDesolationFightStart();
    }

    //-----------------------
    // 惨なる戦い_ターゲット矢印設定(第一打撃全体スキルがアップデートを呼ぶ)
    //-----------------------
    public void DesolationFightSkillArrow(bool _firstFlag)
    {
        // Forwards the first-hit flag to _UpdateTagergetArrow.
        _UpdateTagergetArrow(_firstFlag);
    }

    //-------------------------
    //惨なる戦い_ターンスタートから開始までの処理
    //-------------------------
    private void _PhaseDesolationFightStart()
    {
        var execInfo = new DesolationFightInfo();
        // Fills the info object from the current skill user and hit ids; atkBall, atkStatus and
        // the other fields read below come from this call.
        execInfo.Initialize(G_SklUseID, G_SklHitID);

        // The shadow effect is parented to the attacker's ball object.
        execInfo.sdCharacterShadow = new SpSkillEffect<SdCharacterShadow>(
                                    execInfo.atkBall.gameObject,
                                    SpSkillEffectPrefabType.Other,
                                    "Shadow"
                                    );

        // The background change effect is attached under the LayerTOP/R3500 object found by path.
        execInfo.bgChangeEffect = new SpSkillEffect<CommonBGChange>(
                                  G_Transform.FindChild("LayerMove/LayerTOP/R3500").gameObject,
                                  SpSkillEffectPrefabType.Common,
                                  "CommonBgChange"
                                  );

        execInfo.sdCharacterShadow.SetActive(true);
        // Offsets the shadow by the attacker's sizeH, and alpha 0 keeps it invisible until Show
        // runs.
        execInfo.sdCharacterShadow.localPosition = new Vector3(0.8f, 1.0f) * execInfo.atkStatus.sizeH;
        execInfo.sdCharacterShadow.script.panel.alpha = 0;
        StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VS1, false); //強制射出
        execInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
        execInfo.atkBall.SetOffsetRotZ(0.0f);
        // The phase is set before the coroutine starts, so the skill is already in its wait state
        // during the first frame of the sequence.
        SetPhaseSts(PHASE_STS.SKLEXECWAIT);

        StartCoroutine(PhaseDesolationFightStartCo(execInfo));
    }

    //-------------------------
    //惨なる戦い専用コルーチン
    //-------------------------
    private IEnumerator PhaseDesolationFightStartCo(DesolationFightInfo execInfo)
    {
        // One fixed update passes, then the shadow atlas loads, before any Show call uses it.
        yield return YieldInstructionCache.WaitForFixedUpdate;
        yield return StartCoroutine(execInfo.sdCharacterShadow.script.loadAtlas());
        yield return this.WaitForFixedSeconds(0.2f);

        //全エフェクト消す
        DesolationFightAllEffectsOnOff(false, new int[] { execInfo.atkId, execInfo.rcvId });
        _DispSpChrEffectJump(false, new int[] { execInfo.atkId, execInfo.rcvId });
        execInfo.atkBall.ChgChrIdleOFF();
        execInfo.rcvBall.ChgChrIdleOFF();

        // Each stage is preceded by a shadow Show with its own label. The order is label, warp and
        // headbutts, fall slam, label, dash, label, hammer.
        yield return StartCoroutine(execInfo.sdCharacterShadow.script.Show(execInfo.atkStatus, "ニンジャ"));
        yield return StartCoroutine(DesolationFightJungyakuJizaiMotion(execInfo));

        yield return StartCoroutine(DesolationFightIzunaOtoshiMotion(execInfo));

        yield return StartCoroutine(execInfo.sdCharacterShadow.script.Show(execInfo.atkStatus, "ブロッケン"));
        yield return StartCoroutine(DesolationFightBerlinMotion(execInfo));
        yield return StartCoroutine(execInfo.sdCharacterShadow.script.Show(execInfo.atkStatus, "バッファロー"));
        yield return StartCoroutine(DesolationFightBuffaloHammerMotion(execInfo));

        //全部オンする
        DesolationFightAllEffectsOnOff(true, new int[] { execInfo.atkId, execInfo.rcvId });
        // Every character on the ring has its move speed set to 0 before the final hits are
        // applied.
        G_Ring.ChrList.ForEach(aChrStatus => aChrStatus.setMoveSpd(0));
        // The receiver is added to the ids that the shockwave collected earlier.
        execInfo.hitIdLise.Add(execInfo.rcvId);

        execInfo.hitIdLise.ForEach(aHitId =>
        {
            // Passes zero damage. The stages already sent their damage through BKUP_SP_UpdateDmage
            // and added it to totalDamage.
            ACTUAL_SP_UpdateDamageWithAddStatus(aHitId, execInfo.atkId, 0, 0, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
            SetHitDmagePos(aHitId, execInfo.atkId, 0, false, false, true);
        });

        execInfo.atkBall.ControlCharacterIdling(true);
        execInfo.rcvBall.ControlCharacterIdling(true);
        {
            // Receives the damage summed over all stages. Restore and TURNEND run only after it
            // finishes.
            yield return StartCoroutine(spMobAnaStart(execInfo.totalDamage));

            execInfo.atkBall.ChgChrIdleON();
            execInfo.atkBall.SetOffsetRotZ(0.0f);
            RingCamera.ZoomOUT(0.25f);
            _DispSpChrEffectJump(true, new int[] { execInfo.atkId, execInfo.rcvId });
            // The receiver returns to its wait pose only if it is still alive.
            if (execInfo.rcvStatus.isEnemyAlive)
            {
                execInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
            }
            SetPhaseSts(PHASE_STS.TURNEND);
        }
    }

    //-------------------------
    // 惨なる戦い_第一アクション:順逆自在
    //-------------------------
    private IEnumerator DesolationFightJungyakuJizaiMotion(DesolationFightInfo execInfo)
    {
        var tmpAtkStatus = execInfo.atkStatus;
        var tmpRcvStatus = execInfo.rcvStatus;

        // Both characters warp to the receiver's position. Only the receiver's warp is awaited, so
        // the attacker's warp runs alongside it.
        StartCoroutine(DesolationFightJungyakuJizaiWarpMotion(execInfo.atkStatus, tmpRcvStatus.nowpos));
        yield return StartCoroutine(DesolationFightJungyakuJizaiWarpMotion(execInfo.rcvStatus, tmpRcvStatus.nowpos));

        // After the warp, mypos comes from the receiver and enpos from the attacker. connectPos
        // sits above the attacker by both sizeH values added together.
        Vector3 mypos = tmpRcvStatus.nowpos;
        Vector3 enpos = tmpAtkStatus.nowpos;
        float connectSize = tmpRcvStatus.sizeH + tmpAtkStatus.sizeH;
        Vector3 connectPos = enpos + new Vector3(0, connectSize, 0);
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            // Squash for 0.1 second to 75 percent height and 17 units down, then a second 0.1
            // second fade restores it.
            tmpAtkStatus.chrBall.SetBodyScale(new Vector2(1, NORVIRIX.Fade.Lerp(1.0f, 0.75f, _t, NORVIRIX.Easing.QuadOut)));
            tmpAtkStatus.setNowPos(mypos + Vector3.down * NORVIRIX.Fade.Lerp(0.0f, 17.0f, _t, NORVIRIX.Easing.QuadOut), false);
        }, 0.1f));
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            tmpAtkStatus.chrBall.SetBodyScale(new Vector2(1, NORVIRIX.Fade.Lerp(0.75f, 1.0f, _t, NORVIRIX.Easing.QuadOut)));
            tmpAtkStatus.setNowPos(mypos + Vector3.down * NORVIRIX.Fade.Lerp(17.0f, 0.0f, _t, NORVIRIX.Easing.QuadIn), false);
        }, 0.1f));

        tmpAtkStatus.chrBall.SetCommonJumpTo(mypos, 20, 4);
        // The receiver flips 180 onto connectPos, so it rests on top of the attacker.
        tmpRcvStatus.chrBall.SetCommonJumpTurnTo(connectPos, 140, 2.4f, 180);
        tmpRcvStatus.chrBall.SetShadowOFF();
        yield return StartCoroutine(tmpRcvStatus.chrBall.WaitForConfReady());

        // Three headbutts. The first two bounce the receiver 300 and return it to connectPos. The
        // last one (headButt 2) launches it 1000 up with double wait time.
        int headButt = 0;
        while (headButt < 3)
        {
            tmpAtkStatus.chrBall.SetCommonJump(mypos, mypos, 80, 3.4f);
            bool isLast = headButt == 2;
            if (!isLast)
            {
                tmpRcvStatus.chrBall.SetCommonJumpTurn(connectPos, connectPos, 300, GOUKARIN_BOMB_WAIT_TIME, 180, 180);
            }
            else
            {
                tmpRcvStatus.chrBall.SetCommonJumpTurn(connectPos, connectPos + new Vector3(0, 1000, 0), 0, GOUKARIN_BOMB_WAIT_TIME * 2, 180, 180);
            }

            // Each headbutt applies its own damage with parameter 2 and adds it to totalDamage, so
            // three hits are summed.
            int skillDamage = GetSkillDamageWeakCheck(execInfo.rcvId, false);
            int backupDamage = (int)BKUP_SP_UpdateDmage(execInfo.rcvId, execInfo.atkId, skillDamage, 2, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
            execInfo.totalDamage += backupDamage;
            _SetSkillHitEffect(
                                tmpAtkStatus.chrid,
                                tmpRcvStatus.chrid,
                                tmpRcvStatus.nowpos + Vector3.up * tmpRcvStatus.sizeH,
                                0.25f,
                                false,
                                false,
                                tmpAtkStatus
                            );
            execInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
            SoundManagerUI.Instance.PlaySE(SeId.SE_38);
            // Non-final hits wait for the receiver's bounce. The final hit waits for the
            // attacker's landing instead, so the loop does not wait out the receiver's long
            // launch.
            if (!isLast)
            {
                yield return StartCoroutine(tmpRcvStatus.chrBall.WaitForConfReady());
            }
            else
            {
                yield return StartCoroutine(tmpAtkStatus.chrBall.WaitForConfReady());
            }

            headButt++;
        }
        yield return this.WaitForFixedSeconds(0.1f);
        // Moves the attacker 1000 up by offset as its shadow scales out, then waits for that move.
        execInfo.atkBall.SetOffsetMove(Vector2.zero, Vector2.up * 1000, 4);
        SoundManagerUI.Instance.PlaySE(SeId.SE_58);
        StartCoroutine(execInfo.atkBall.ShadowScaleOut(0.15f, 0));
        yield return StartCoroutine(execInfo.atkBall.WaitForConfReady());
    }
    /// <summary>
    /// Plays the FacecopyVanish effect forward, moves nowpos to the target, then plays it in
    /// reverse. Each phase is polled once per fixed update until isAnimationRunning turns false.
    /// </summary>
    private IEnumerator DesolationFightJungyakuJizaiWarpMotion(ChrStatus chrStatus, Vector3 targetPos)
    {
        SpSkillEffect<CommonAcceleration> effect
             = new SpSkillEffect<CommonAcceleration>(
                   chrStatus.chrBall.G_TransChara.gameObject,
                   SpSkillEffectPrefabType.Common,
                   "FacecopyVanish"
             );
        effect.SetActive(true);
        effect.script.Setup(chrStatus);
        effect.script.AnimateForward();
        while (effect.script.isAnimationRunning)
        {
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }

        //位置移動
        chrStatus.nowpos = targetPos;
        effect.script.Setup(chrStatus);
        effect.script.AnimateReverse();
        while (effect.script.isAnimationRunning)
        {
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }

        // One extra fixed update passes before the effect is destroyed.
        yield return YieldInstructionCache.WaitForFixedUpdate;
        effect.Destroy();
    }
    //一名：墜とし無頼
    private IEnumerator DesolationFightIzunaOtoshiMotion(DesolationFightInfo execInfo)
    {
        yield return StartCoroutine(DesolationFightIzunaJumpIn(execInfo));
        yield return StartCoroutine(DesolationFightIzunaFallOut(execInfo));
    }
    /// <summary>
    /// Changes the background, places the receiver at the centre offset plus the camera scroll and
    /// the attacker standWidth above it. Both start 700 below, then rise one after the other over
    /// 0.4 seconds each.
    /// </summary>
    private IEnumerator DesolationFightIzunaJumpIn(DesolationFightInfo execInfo)
    {
        execInfo.bgChangeEffect.SetActive(true);
        execInfo.bgChangeEffect.script.ChangeBG(null);
        Vector3 outPos = JudgementPenaltyConst.CenterOffset + (Vector3)RingCamera.Instance.G_ScrValue;
        execInfo.rcvStatus.setNowPos(outPos);
        execInfo.rcvBall.SetPos(outPos);
        execInfo.rcvBall.SetOffsetPos(Vector2.up * -700.0f);

        outPos += Vector3.up * execInfo.standWidth;
        execInfo.atkStatus.setNowPos(outPos);
        execInfo.atkBall.SetPos(outPos);
        execInfo.atkBall.SetOffsetPos(Vector2.up * -700.0f);

        yield return YieldInstructionCache.WaitForFixedUpdate;

        //敵、味方ぴょこん
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) => {
            Vector3 pos = Vector3.up * NORVIRIX.Fade.Lerp(-700.0f, 0.0f, _t, NORVIRIX.Easing.QuadOut);
            execInfo.rcvBall.SetOffsetPos(pos);
        }, 0.4f));
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) => {
            Vector3 pos = Vector3.up * NORVIRIX.Fade.Lerp(-700.0f, 0.0f, _t, NORVIRIX.Easing.QuadOut);
            execInfo.atkBall.SetOffsetPos(pos);
        }, 0.4f));
        execInfo.atkBall.ControlCharacterIdling(false);
        execInfo.rcvBall.ControlCharacterIdling(false);
    }

    /// <summary>
    /// After a 0.3 second vibration and the shadow label, both sink 750 over 0.3 seconds. The
    /// background then reverts, with a callback that switches the start mode to MODE1VSALL.
    /// </summary>
    private IEnumerator DesolationFightIzunaFallOut(DesolationFightInfo execInfo)
    {
        yield return this.WaitForFixedSeconds(0.3f);
        execInfo.atkStatus.clrStatusFlag(NIKU_ENUMS.STSFLG.WIND);
        SoundManagerUI.Instance.PlaySE(SeId.SE_25);
        execInfo.atkBall.SetCharaVibe(1.0f);
        yield return this.WaitForFixedSeconds(0.3f);
        execInfo.atkBall.ClrCharaVibe();
        yield return this.WaitForFixedSeconds(0.3f);
        yield return StartCoroutine(execInfo.sdCharacterShadow.script.Show(execInfo.atkStatus, "アシュラ"));
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) => {
            Vector3 pos = Vector3.up * NORVIRIX.Fade.Lerp(0.0f, -750.0f, _t, NORVIRIX.Easing.QuadIn);
            execInfo.atkBall.SetOffsetPos(pos);
            execInfo.rcvBall.SetOffsetPos(pos);
        }, 0.3f));
        yield return execInfo.bgChangeEffect.script.RevertBG(() => {
            StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VSALL, false); //強制射出
        });
        execInfo.atkStatus.setNowPos(NIKU.RING_CENTER_POS3);
        execInfo.rcvStatus.setNowPos(NIKU.RING_CENTER_POS3);
        // Both are placed at RING_CENTER_POS3 with high offsets, keeping the attacker standWidth
        // above. The following fade takes them from 750 down to 0 in 0.3 seconds.
        execInfo.atkBall.SetOffsetPos(Vector2.up * (1000.0f + execInfo.standWidth));
        execInfo.rcvBall.SetOffsetPos(Vector2.up * 1000.0f);
        StartCoroutine(execInfo.atkBall.ShadowScaleIn(0.3f, 0));
        StartCoroutine(execInfo.rcvBall.ShadowScaleIn(0.3f, 0));
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) => {
            float up = NORVIRIX.Fade.Lerp(750.0f, 0.0f, _t, NORVIRIX.Easing.Linear);
            execInfo.atkBall.SetOffsetPos(Vector3.up * (up + execInfo.standWidth));
            execInfo.rcvBall.SetOffsetPos(Vector3.up * up);
        }, 0.3f));

        int skillDamage = GetSkillDamageWeakCheck(execInfo.rcvId, false);
        int backupDamage = (int)BKUP_SP_UpdateDmage(execInfo.rcvId, execInfo.atkId, skillDamage, 3, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
        execInfo.totalDamage += backupDamage;
        // The shown damage is read from getSklDmage rather than from backupDamage.
        SetHitDmagePos(execInfo.rcvId, execInfo.atkId, execInfo.rcvStatus.getSklDmage(), false, false, true);
        execInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
        ShowCommonShockWaveEffect(execInfo, execInfo.rcvPos, 200.0f);

        SoundManagerUI.Instance.PlaySE(SeId.SE_28);
        G_BoundEffect.SetBoundEx(50, 0.2f, false);
        _SetSkillHitEffect(execInfo.atkId, execInfo.rcvId, execInfo.rcvPos, 0.25f, false, false, execInfo.atkStatus);
        GimicManager.Instance.SetGimicPrefab(
                     execInfo.rcvPos.x,
                     execInfo.rcvPos.y,
                     GimicManager.GIMIC_OBJ_ID.CRACK,
                     5.0f, 1.0f, 1.0f
        );
        _StartSkillOnomatopoeia(execInfo.rcvId, 30.0f, 50.0f);

        // A shockwave of radius 200 at the receiver's position collects the other hit ids, which
        // later get the final zero-damage hit.
        var hitIdList = ShockWaveHitCheckAndBkupDamageWithAddStatusVs1(execInfo, execInfo.rcvPos, 200.0f, 3);
        execInfo.hitIdLise.AddRange(hitIdList);

        yield return this.WaitForFixedSeconds(0.7f);
        // Switches back to 1 vs 1. The attacker jumps 150 along backVector, and the receiver turns
        // 90 or -90 depending on isFrontRight.
        StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VS1, false); //ここで再度射出
        execInfo.atkBall.SetCommonJumpTo(NIKU.RING_CENTER_POS3 + (execInfo.backVector * 150.0f), 160, 4);
        execInfo.rcvBall.SetCommonJumpTurnTo(NIKU.RING_CENTER_POS3, 40, 6.0f, execInfo.isFrontRight ? 90 : -90);
        yield return StartCoroutine(execInfo.atkBall.WaitForConfReady());
        yield return StartCoroutine(execInfo.rcvBall.WaitForConfReady());
        // The receiver's rotation is reset after both landings and before it is shaken.
        execInfo.rcvBall.SetOffsetRotZ(0);
        yield return StartCoroutine(CommonVibrationTransform(
            10,
            2.0f,
            0.05f,
            1.0f,
            new Transform[] { execInfo.rcvBall.transform }
        ));
        yield return this.WaitForFixedSeconds(0.1f);
    }

    //二名：俊足ベルリン
    private IEnumerator DesolationFightBerlinMotion(DesolationFightInfo execInfo)
    {
        // Captures the attacker's position, then dashes it 70 along frontVector over 0.2 seconds
        // without waiting. The attack motion starts after 0.1 second, so the two overlap.
        var atkPosTmp = execInfo.atkPos;
        StartCoroutine(NORVIRIX.Fade.FloatFade((_t) => {
            Vector3 offsetPos = execInfo.frontVector * NORVIRIX.Fade.Lerp(0.0f, 70.0f, _t, NORVIRIX.Easing.QuadOut);
            execInfo.atkStatus.nowpos = atkPosTmp + offsetPos;
        }, 0.2f));

        yield return this.WaitForFixedSeconds(0.1f);
        yield return StartCoroutine(DesolationFightBerlinAttackMotion(execInfo));
    }
    #endregion
}
