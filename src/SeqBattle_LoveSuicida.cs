/*
 * Plays the LoveSuicida special skill as a chain of coroutines. PhaseSP_LoveSuicida builds a
 * LoveSuicidaInfo for the phase's current character, puts the phase in SKLEXECWAIT and starts
 * _PhaseSP_LoveSuicida, which first runs a piercing dash through _SPMovement that buffs allies it
 * touches and records the characters it hits. That hit list, skillHitIdList, drives the rest: the
 * scene is filtered down to the attacker and the hit characters, Suguru slides in, and each hit
 * enemy in turn is tossed into Suguru, damaged and thrown off. Follow-up damage is then totalled
 * for spMobAnaStart. Both paths, with or without hits, end by zooming out, calling
 * LoveSuicida_CleanUp and setting TURNEND.
 */
using NORVIRIX;
using Beltelio;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class SeqBattle : UIBase {
    /// <summary>
    /// The phase's current character becomes the skill user. The phase stays in SKLEXECWAIT until
    /// the coroutine sets TURNEND as its last step.
    /// </summary>
    public void PhaseSP_LoveSuicida() {
        G_SklUseID = G_Ring.G_PhaseID;

        LoveSuicidaInfo execInfo = new LoveSuicidaInfo();
        execInfo.Initialize(G_SklUseID);
        SetPhaseSts(PHASE_STS.SKLEXECWAIT);
        StartCoroutine(_PhaseSP_LoveSuicida(execInfo));
    }

    private IEnumerator _PhaseSP_LoveSuicida(LoveSuicidaInfo execInfo) {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // The dash pierces up to 20 characters with target lock on. It ignores both kinds of
        // damage-ex object and does not apply statuses along with damage.
        SPMovementInfo moveInfo = new SPMovementInfo();
        moveInfo.ExecInfo = execInfo;
        moveInfo.MovingChrStatus = execInfo.atkStatus;
        moveInfo.UsedAttackType = AttackType.Pierce;
        moveInfo.IsAffectedByDamageExObject = false;
        moveInfo.isAffectedByPlayerDamageExObject = false;
        moveInfo.IsTargetLockON = true;
        moveInfo.IsApplyStatusWithDamage = false;
        moveInfo.MultiTargetMaxCount = 20;
        // Each ally is buffed and hit-stopped at most once per dash. boostedFriendList turns any
        // later contact with the same ally into a no-op, so the power-up never stacks.
        moveInfo.AllyHitCallback = (int allyId) => {
            if (!execInfo.boostedFriendList.Contains(allyId)) {
                SetPowerUpStatus(allyId, 3, 1.5f);
                execInfo.boostedFriendList.Add(allyId);
                // The attacker and the ally each get a hit stop scaled by their own
                // getMoveSpd2Val.
                HitStop.Instance.SetHitStop(execInfo.atkId, NIKU_ENUMS.HITTYPE.COMBO1, true,(float)execInfo.atkStatus.getMoveSpd2Val());
                HitStop.Instance.SetHitStop(allyId, NIKU_ENUMS.HITTYPE.COMBO1, true, (float)G_Ring.ChrList[allyId].getMoveSpd2Val());
            }
        };


        // The dash heading is the angle from NikuMath.GetPoint2Ang over G_VectED and G_VectST. Its
        // speed is the character's base speed, which depends on isBreakOn, and _SPMovement runs to
        // completion before anything else happens.
        float angle = (float)NikuMath.GetPoint2Ang(G_VectED, G_VectST);
        execInfo.atkStatus.setMoveDir(angle);
        double startSpeed = RingCashManager.GetCharaBaseSpd(execInfo.atkId, execInfo.atkStatus.isBreakOn);
        execInfo.atkStatus.setMoveSpd(startSpeed);
        yield return _SPMovement(moveInfo);

        execInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
        execInfo.atkBall.ClearOffsetRotZ();
        // Only hit entries whose character still passes isTargetChr are kept, in HitList order.
        // That order sets the order of the passes below, and an empty result skips the whole
        // attack stage.
        moveInfo.HitList.ForEach(chk => {
            if (chk.Value.isTargetChr())
                execInfo.skillHitIdList.Add(chk.Key);
        });

        // This runs after skillHitIdList is filled, because UpdateTargetAim builds its filter from
        // that list.
        LoveSuicida_Preparation(execInfo);
        LoveSuicida_UpdateTargetAim(execInfo);

        if (execInfo.skillHitIdList.Count > 0) {
            yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.3f);
            yield return LoveSuicida_SuguruEntrance(execInfo);
            yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.3f);
            TargetAimManager.StopAll();
            // Each pass is awaited, but a pass only waits for its own swing. The toss it starts
            // keeps running, so the next enemy's pass overlaps the previous enemy's flight.
            for (int i = 0; i < execInfo.skillHitIdList.Count; i++) {
                yield return LoveSuicida_Pass(execInfo, execInfo.skillHitIdList[i]);
            }
            yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.6F);
            yield return StartCoroutine(StartToEndCutinCo());
            yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.3f);
            yield return LoveSuicida_Suicida(execInfo);
            yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.2f);
            yield return LoveSuicida_FinishAnimation(execInfo);

            //clear status flag of enemies outside filter
            G_Ring.ChrList.FindAll(aStatus => !execInfo.skillHitIdList.Contains(aStatus.chrid)).ForEach(aStatus => {
                aStatus.clrStatusFlag(ChrStatus.STS_FLAG.FLAG_SHUTTERCHANCE_TARGET);
            });

            // Each hit id gets ACTUAL_SP_UpdateDamageWithAddStatus with zero skill damage and zero
            // hit count. The int-truncated results add up into totalDamage, which spMobAnaStart
            // then receives, while SetHitDmagePos is called with 0.
            execInfo.skillHitIdList.ForEach(hitId => {
                execInfo.totalDamage += (int)ACTUAL_SP_UpdateDamageWithAddStatus(
                        _rcvid: hitId,
                        _atkid: execInfo.atkId,
                        _skldmage: 0,
                        _hitcnt: 0,
                        _hitCntType: NIKU_ENUMS.HIT_COUNT_TYPE.LAST
                    );
                SetHitDmagePos(hitId, execInfo.atkId, 0);
            });

            yield return StartCoroutine(spMobAnaStart(execInfo.totalDamage));
        }

        // This is reached whether or not anything was hit, so a dash that missed still zooms out,
        // cleans up and ends the turn.
        yield return RingCamera.Instance.zoomOutCoroutine();
        LoveSuicida_CleanUp(execInfo);
        SetPhaseSts(PHASE_STS.TURNEND);
    }

    /// <summary>
    /// The attacker's tilt is reset to 0 so the pivot swings in LoveSuicida_Pass start upright.
    /// </summary>
    private void LoveSuicida_Preparation(LoveSuicidaInfo execInfo) {
        StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VSALL, true);
        execInfo.atkStatus.ToggleAllEffects(false);
        execInfo.atkBall.ChgChrIdleOFF();
        execInfo.atkBall.SetOffsetRotZ(0f);
    }

    /// <summary>
    /// The attacker always comes first in the filter list, followed by each hit character in hit
    /// order. Each hit character has its effects turned off before being added.
    /// </summary>
    private void LoveSuicida_UpdateTargetAim(LoveSuicidaInfo execInfo) {
        List<ChrStatus> filterStatus = new List<ChrStatus>();
        filterStatus.Add(execInfo.atkStatus);

        TargetAimManager.StopAll();
        execInfo.skillHitIdList.ForEach(aTargetId => {
            G_Ring.ChrList[aTargetId].ToggleAllEffects(false);
            filterStatus.Add(G_Ring.ChrList[aTargetId]);
        });

        CommonDropOtherToFilterBack(execInfo, filterStatus);
    }

    /// <summary>
    /// The side is chosen from the last hit enemy's x. At x = 120, directionMod is 1, so Suguru
    /// goes from (-600, -87.5) to (JRS_TRNS_INIT_TY, -87.5); at x = -120 both x values are
    /// mirrored. Reading the last element needs a non-empty list, which the caller's Count check
    /// ensures.
    /// </summary>
    private IEnumerator LoveSuicida_SuguruEntrance(LoveSuicidaInfo execInfo) {
        ChrStatus lastEnemyStatus = G_Ring.ChrList[execInfo.skillHitIdList[execInfo.skillHitIdList.Count - 1]];
        int directionMod = lastEnemyStatus.nowpos2.x >= 0 ? 1 : -1;
        const float SuguruXPos = JRS_TRNS_INIT_TY;
        const float SuguruYPos = -87.5f;
        Vector2 SuguruStartPos = new Vector2(-600f * directionMod, SuguruYPos);
        Vector2 SuguruEndPos = new Vector2(SuguruXPos * directionMod, SuguruYPos);
        execInfo.Suguru.localPosition = SuguruStartPos;
        execInfo.Suguru.script.Init();
        execInfo.Suguru.SetActive(true);
        // Over 0.4s the base position moves linearly. The 0–100 wave is applied through
        // SetOffsetPos, so the hop leaves localPosition on its straight path.
        yield return Fade.FloatFade((float _t) => {
            execInfo.Suguru.localPosition = NikuEase.Lerp(SuguruStartPos, SuguruEndPos, _t, NikuEase.EASING.Linear);
            float offsetY = NikuEase.LerpWave(0f, 100f, _t, NikuEase.EASINGWAVE.QuadOutInWave);
            execInfo.Suguru.script.SetOffsetPos(Vector2.up*offsetY);
        }, 0.4f);
    }

    private IEnumerator LoveSuicida_Pass(LoveSuicidaInfo execInfo, int targetId) {
        ChrStatus targetStatus = G_Ring.ChrList[targetId];
        ChrBall targetBall = targetStatus.chrBall;

        // The direction comes from Suguru's side, not the target's, so every pass in one run
        // approaches from the same side.
        int directionModifier = execInfo.Suguru.localPosition.x >= 0f ? 1 : -1;

        // Example: a target at (100, 0) with atkSize 30 and sizeH 40, and Suguru at x ≥ 0, gives
        // jumpPos (30, 0). The attacker lands touching the target on its negative-x side.
        Vector2 jumpPos = targetStatus.nowpos2 + Vector2.left * (execInfo.atkSize + targetStatus.sizeH) * directionModifier;
        execInfo.atkBall.SetCommonJumpTo(jumpPos, 250f, 2.5f);

        // The swing starts only once WaitForConfReady has finished the jump.
        yield return execInfo.atkBall.WaitForConfReady();

        // The offset is the pivot plus the centre rotated by rotZ. At rotZ 0 the two cancel to
        // zero, so the ball turns about a point atkSize below its centre and the swing starts
        // without a jump in position.
        Vector2 pivotPos = Vector2.down * execInfo.atkSize;
        Vector2 centerPos = Vector2.up * execInfo.atkSize;

        yield return Fade.FloatFade((float _t) => {
            float rotZ = NikuEase.Lerp(0f, -60f, _t, NikuEase.EASING.QuadOut) * directionModifier;
            execInfo.atkBall.SetOffsetRotZ(rotZ);
            execInfo.atkBall.SetOffsetPos(pivotPos + Vector2Extensions.GetRotated(centerPos, rotZ));
        }, 0.1f);

        SoundManagerUI.Instance.PlaySE(SeId.SE_35);
        // The toss is not awaited: it runs alongside the 0.2s swing-back, and Pass returns while
        // the target is still in the air.
        StartCoroutine(LoveSuicida_Toss(execInfo, targetStatus));

        yield return Fade.FloatFade((float _t) => {
            float rotZ = NikuEase.Lerp(-60f, 0f, _t, NikuEase.EASING.BackOut) * directionModifier;
            execInfo.atkBall.SetOffsetRotZ(rotZ);
            execInfo.atkBall.SetOffsetPos(pivotPos + Vector2Extensions.GetRotated(centerPos, rotZ));
        }, 0.2f);
    }

    /// <summary>
    /// The flight to impactPos, 200 above Suguru, takes 0.3s. Suguru's bounce starts at 0.15s, and
    /// the hit, damage and launch outward happen at 0.3s, just as the flight ends.
    /// </summary>
    private IEnumerator LoveSuicida_Toss(LoveSuicidaInfo execInfo, ChrStatus targetStatus) {
        ChrBall targetBall = targetStatus.chrBall;
        targetStatus.chrLife.HideDamageAnime();
        Vector2 targetStartPos = targetStatus.nowpos2;
        Vector2 impactPos = (Vector2)execInfo.Suguru.localPosition + Vector2.up*200f;
        int directionMod = execInfo.Suguru.localPosition.x >= 0 ? 1 : -1;
        // Example: Suguru at (-200, -87.5) gives directionMod -1. With random rolls of 100 and 30,
        // outsidePos is (-400, -57.5).
        Vector2 outsidePos = new Vector2(
            (300f + (float)NikuMath.GetRandFLogic(0f, 150f))*directionMod,
            execInfo.Suguru.localPosition.y + (float)NikuMath.GetRandFLogic(-75f, 75f));
        // The target spins -1 when Suguru's x is at or right of the target's starting x, and +1
        // otherwise.
        int initialRotationDirection = execInfo.Suguru.localPosition.x >= targetStartPos.x ? -1 : 1;

        StartCoroutine(targetBall.ShadowScaleOut(0.15f, 0.3f, 0.3f, 0.3f, Easing.QuadOut));
        StartCoroutine(Fade.FloatFade((float _t) => {
            Vector2 pos = (Vector2)NikuEase.Lerp(targetStartPos, impactPos, _t, NikuEase.EASING.Linear);
            targetStatus.setNowPos(pos);
            targetBall.SetPos(pos);

            float offsetY = NikuEase.LerpWave(0f, 250f, _t, NikuEase.EASINGWAVE.QuadOutInWave);
            targetBall.SetOffsetPos(Vector2.up*offsetY);

            float rotZ = NikuEase.Lerp(0f, 360f * 2.5f, _t, NikuEase.EASING.Linear) * initialRotationDirection;
            targetBall.SetOffsetRotZ(rotZ);

        }, 0.3f));

        yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.15f);

        StartCoroutine(targetBall.ShadowScaleIn(0.15f, 0.3f, 0.3f, 0.3f, Easing.QuadIn));
        StartCoroutine(Fade.FloatFade((float _t) => {
            float transformY = NikuEase.LerpWave(0f, 250f, _t, NikuEase.EASINGWAVE.QuadOutInWave);
            execInfo.Suguru.script.SetOffsetPos(Vector2.up*transformY);
        }, 0.3f));

        yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.15f);

        _SetSkillHitEffect(execInfo.atkId, targetStatus.chrid, targetStatus.nowpos2+Vector2.down* targetStatus.sizeH, 0.25f, false, false, execInfo.atkStatus, 1f, 1f, true);
        SoundManagerUI.Instance.PlaySE(SeId.SE_29);

        // Damage is the weak-checked skill damage with a hit count of 1. The int-truncated result
        // is what SetHitDmagePos shows.
        int damage = (int)BKUP_SP_UpdateDmage(
            targetStatus.chrid,
            execInfo.atkId,
            GetSkillDamageWeakCheck(targetStatus.chrid, false),
            1,
            NIKU_ENUMS.HIT_COUNT_TYPE.LAST
        );
        targetStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
        targetBall.ChgChrIdleOFF();
        SetHitDmagePos(targetStatus.chrid, execInfo.atkId, damage);
        targetStatus.chrLife.HideDamageAnime();

        StartCoroutine(Fade.FloatFade((float _t) => {
            Vector2 pos = (Vector2)NikuEase.Lerp(impactPos, outsidePos, _t, NikuEase.EASING.Linear);
            targetStatus.setNowPos(pos);
            targetBall.SetPos(pos);

            float offsetY = NikuEase.LerpWave(0f, 250f, _t, NikuEase.EASINGWAVE.QuadOutInWave);
            targetBall.SetOffsetPos(Vector2.up * offsetY);

            // The exit spin goes from -180 to -810, 1.75 turns, with its sign set by Suguru's side
            // rather than by initialRotationDirection.
            float rotZ = NikuEase.Lerp(-180f, -810f, _t, NikuEase.EASING.Linear) * directionMod;
            targetBall.SetOffsetRotZ(rotZ);

        }, 0.3f));
    }
}
