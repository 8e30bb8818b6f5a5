/*
 * Runs three tag-skill sequences as chains of Unity coroutines: an exploding hammer strike, a
 * bouncing dash that ricochets off walls, and a four-character slam. The hammer strike's methods
 * share one AtonementAwlExecutionData, which they read and write in place. JumpToPartner must run
 * before SinkToPartner and Launch because it sets the launchVector those two read. The dash and
 * slam each begin at a public Start method that puts the phase into SKLEXECWAIT and starts a
 * coroutine, which runs its steps in a fixed order and ends by setting TURNEND. The dash also
 * keeps its wall-pause timer and bounce count in the class fields G_AtkSpWait and G_AtkSpCnt.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using NORVIRIX;
using Beltelio;
using UnityEngine;
using UnityEngine.Video;
using Niku.Models.Data;


public partial class SeqBattle : UIBase
{
    #region 贖罪の槌
    /// <summary>
    /// 贖罪の槌スロースピン開始時の処理
    /// </summary>
    /// <param name="execData">贖罪の槌専用の実行パラメーター</param>
    private void _AtonementAwl_StartSpin(AtonementAwlExecutionData execData)
    {
        // Hides the main user's own character and stops its back fire while the skill object and
        // its animation stand in for it during the spin.
        execData.mainUseStatus.chrBall.SetCharaDispOFF();
        execData.mainUseStatus.chrBall.BackFireStop();
        execData.skillObject.SetActive(true);
        execData.skillAnimation.AnimateForward();
    }

    /// <summary>
    /// 贖罪の槌スロースピン終了時の処理
    /// </summary>
    /// <param name="execData">贖罪の槌専用の実行パラメーター</param>
    private void _AtonementAwl_StopSpin(AtonementAwlExecutionData execData)
    {
        // Undoes each step of _AtonementAwl_StartSpin, then sets the main user to the attack
        // pattern.
        execData.mainUseStatus.chrBall.SetCharaDispON();
        execData.mainUseStatus.chrBall.BackFireReStart();
        execData.skillObject.SetActive(false);
        SetCharaPat(execData.mainUseId, NIKU_ENUMS.DISPPAT.ATACK);
    }

    /// <summary>
    /// 贖罪の槌：プレイヤーが無気力パートナーにジャンプして取りつく処理
    /// </summary>
    /// <param name="execData">贖罪の槌専用の実行パラメーター</param>
    private IEnumerator _AtonementAwl_JumpToPartner(AtonementAwlExecutionData execData)
    {
        // launchVector starts as the full offset from the sub user to the receiver. Later steps
        // read it for the strike direction and travel distance.
        execData.launchVector = execData.receiverStatus.nowpos2 - execData.subUseStatus.nowpos2;
        float overlapDistance = execData.receiverStatus.sizeH;
        // Shortens the vector so it stops receiverStatus.sizeH short of the receiver's position.
        // Example: a distance of 100 and a sizeH of 20 scale it by 1 - 20/100 = 0.8, giving a
        // length of 80.
        execData.launchVector *= 1 - overlapDistance / execData.launchVector.magnitude;
        Vector2 headPositionOffset = Vector2.up * execData.subUseStatus.sizeH / 2;
        Vector2 facingTargetOffset = execData.launchVector.normalized * execData.subUseStatus.sizeH / 3;
        // The main user lands half of the sub user's sizeH above the sub user, on its head. The
        // jump height is 12 times the base jump height.
        execData.mainUseStatus.chrBall.SetCommonJumpTo(execData.subUseStatus.nowpos2 + headPositionOffset, PB_1ST_JUMP_HEIGHT * 12, 3);
        // The coroutine returns only after the ball reports its jump is finished, so the next step
        // starts from the landed position.
        yield return StartCoroutine(execData.mainUseStatus.chrBall.WaitForConfReady());
    }

    /// <summary>
    /// 贖罪の槌：勢いよく叩いたらパートナーに沈む処理
    /// </summary>
    /// <param name="execData">贖罪の槌専用の実行パラメーター</param>
    private IEnumerator _AtonementAwl_SinkToPartner(AtonementAwlExecutionData execData)
    {
        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_109);
        // Over 0.3 seconds, the buried amount goes linearly from 1 down to 0.4.
        yield return StartCoroutine(Fade.FloatFade(_t => {
            float scalar = Fade.Lerp(1f, 0.4f, _t, Easing.Linear);
            execData.mainUseStatus.chrBall.SetOffsetBuried(scalar, false);
        }, 0.3f, false));
        // Zero with the second argument true ends the sinking fade. After that, the pose is
        // carried by the position and rotation offsets below.
        execData.mainUseStatus.chrBall.SetOffsetBuried(0, true);
        SetCharaPat(execData.mainUseId, NIKU_ENUMS.DISPPAT.ATACK);
        Vector2 shiftOffset = Vector2.up * execData.mainUseStatus.sizeH * .7f;
        // Both offsets have a length of 0.7 times sizeH. Example: with sizeH 40 and launchVector
        // pointing along +x, offsetToCenterHead is (-28, 0) and shiftOffset is (0, 28), so the
        // total offset is (-28, -28).
        Vector2 offsetToCenterHead = -execData.launchVector.normalized * shiftOffset.magnitude;
        execData.mainUseStatus.chrBall.SetOffsetPos(offsetToCenterHead - shiftOffset);
        // Rotates the main user along the launch direction, using the angle plus 90. Launch
        // repeats this call after it resets the buried amount.
        execData.mainUseStatus.chrBall.SetOffsetRotZ(execData.launchVector.GetAngle() + 90, false);
    }

    /// <summary>
    /// 贖罪の槌：槌の柄ではなく頭をパートナーに当て直して発射前の体制に入る処理
    /// </summary>
    /// <param name="execData">贖罪の槌専用の実行パラメーター</param>
    private IEnumerator _AtonementAwl_Launch(AtonementAwlExecutionData execData)
    {
        // Resets the buried amount to 1 with the second argument true before the pull-back begins.
        execData.mainUseStatus.chrBall.SetOffsetBuried(1, true);
        execData.mainUseStatus.chrBall.SetOffsetRotZ(execData.launchVector.GetAngle() + 90, false);
        // The pull-back is a fixed 50 units, pointing opposite the launch direction.
        Vector2 pullMotionVector = -execData.launchVector.normalized * 50;
        Vector3 currentMainPosition = execData.mainUseStatus.nowpos2;
        yield return StartCoroutine(Fade.FloatFade(_t => {
            float scalar = Fade.Lerp(0, 1, _t, Easing.Linear);
            // Each frame sets the position as the pre-pull position plus a fraction of the pull,
            // so it does not build up from the previous frame.
            execData.mainUseStatus.setNowPos(currentMainPosition + (Vector3)(pullMotionVector * scalar));
        }, DEVIL_WAIT_TIME, false));
        // 引き終えた瞬間に射出
        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_61);
        // The launch starts from where the pull-back left the character, so the starting position
        // is read again here.
        currentMainPosition = execData.mainUseStatus.nowpos2;
        // Travel time grows with distance. A launchVector of length 200 takes 2 × DEVIL_WAIT_TIME.
        float movementTime = execData.launchVector.magnitude * DEVIL_WAIT_TIME / 100;
        // Subtracting the pull puts the net movement from before the pull-back at exactly
        // launchVector. Example: with launchVector (80, 0), the pull goes to -50, the launch then
        // moves 130, and the net result is +80.
        Vector2 afterPullLaunchVector = execData.launchVector - pullMotionVector;
        yield return StartCoroutine(Fade.FloatFade(_t => {
            float scalar = Fade.Lerp(0, 1, _t, Easing.Linear);
            execData.mainUseStatus.setNowPos(currentMainPosition + (Vector3)(afterPullLaunchVector * scalar));
        }, movementTime, false));
    }

    /// <summary>
    /// 贖罪の槌：無気力パートナーから爆発を出す処理
    /// </summary>
    /// <param name="execData">贖罪の槌専用の実行パラメーター</param>
    private void _AtonementAwl_StartExplosion(AtonementAwlExecutionData execData)
    {
        // Places the explosion at the receiver's position, measured relative to the main user's
        // position.
        execData.explosionObject.transform.localPosition = execData.receiverStatus.nowpos - execData.mainUseStatus.nowpos;
        execData.explosionObject.SetActive(true);
        // Starts the bound effect with fixed arguments, including KUMO_SPD_WAIT, and shows the
        // skill's onomatopoeia for the skill user.
        G_BoundEffect.SetBoundEx(40, KUMO_SPD_WAIT, false, 15);
        _StartSkillOnomatopoeia(G_SklUseID, 30, 50, false);
        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_28);
    }

    /// <summary>
    /// 贖罪の槌：範囲内の敵にダメージを与える処理
    /// </summary>
    /// <param name="execData">贖罪の槌専用の実行パラメーター</param>
    private void _AtonementAwl_ApplyDamage(AtonementAwlExecutionData execData)
    {
        int dmgType;
        // Looks up the explosion radius by the skill rank stored in execData.
        float explosionRadius = AtonementAwlExecutionData.RankToExplosionRadius[execData.skillRank];
        // Scans character slots 0 to 19 and skips any slot that is not a target.
        for (int aIndex = 0; aIndex < 20; aIndex++)
        {
            var aStatus = G_Ring.ChrList[aIndex] as ChrStatus;
            if (!aStatus.isTargetChr()) continue;
            Vector2 aPos = aStatus.nowpos2;
            // A character counts as hit when the receiver's position is within the explosion
            // radius plus the character's own sizeH. Example: radius 100 and sizeH 30 make a reach
            // of 130, so a distance of 125 hits and 131 does not.
            var effectiveRadius = explosionRadius + aStatus.sizeH;
            var distance = Vector2.Distance(execData.receiverStatus.nowpos2, aPos);
            if (distance > effectiveRadius) continue;
            dmgType = 0;
            // The damage is calculated per character before the hit effect and knockback are
            // applied.
            int dmgVal = (int)GetSkillDmage(aIndex);
            _SetSkillHitEffect(G_Ring.G_PhaseID, aIndex, aPos, .2f, false, false, execData.initiatorStatus);
            G_ChrBall[aIndex].SetKnockBack();
            // The receiver passes -1 as the fourth argument. Every other character caught in the
            // blast passes 3.
            if (aIndex == execData.receiverId)
            {
                dmgType = (int)ACTUAL_SP_UpdateDmage(aIndex, execData.initiatorId, dmgVal, -1, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
            }
            else
            {
                dmgType = (int)ACTUAL_SP_UpdateDmage(aIndex, execData.initiatorId, dmgVal, 3, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
            }

            // Shows the hit position with the value returned above, then puts the character into
            // the damage pattern and idle.
            SetHitDmagePos(aIndex, G_SklUseID, dmgType, false);
            SetCharaPat(aIndex, NIKU_ENUMS.DISPPAT.DMAGE);
            aStatus.chrBall.ChgChrIdleON();
            // Records every character that was hit and adds the value returned by
            // ACTUAL_SP_UpdateDmage to totalDamage in execData.
            execData.targetInRadius.Add(aIndex);
            execData.totalDamage += dmgType;
        }
    }

    /// <summary>
    /// 贖罪の槌：体制と初期位置を直す
    /// </summary>
    /// <param name="execData">贖罪の槌専用の実行パラメーター</param>
    private IEnumerator _AtonementAwl_ReturnToPosition(AtonementAwlExecutionData execData)
    {
        // The main user jumps and turns back to the position stored at the start of the skill, in
        // the waiting pattern. The jump height is 18 times the base jump height.
        SetCharaPat(execData.mainUseId, NIKU_ENUMS.DISPPAT.WAIT);
        execData.mainUseStatus.chrBall.SetCommonJumpTurnTo(execData.mainUseStartingPosition, PB_1ST_JUMP_HEIGHT * 18, 4);
        yield return StartCoroutine(execData.mainUseStatus.chrBall.WaitForConfReady());
    }

    /// <summary>
    /// 贖罪の槌：スキルのためのオブジェクトを破壊し他のもろもろの状態からを元に戻す
    /// </summary>
    /// <param name="execData">贖罪の槌専用の実行パラメーター</param>
    private void _AtonementAwl_CleanUp(AtonementAwlExecutionData execData)
    {
        // Destroys the skill and explosion objects first. Both helpers null their references, so a
        // repeated call skips destroying them again.
        _AtonementAwl_CleanUpSkill(execData);
        _AtonementAwl_CleanUpExplosion(execData);
        SetCharaPat(execData.mainUseId, NIKU_ENUMS.DISPPAT.WAIT);
        SetCharaPat(execData.subUseId, NIKU_ENUMS.DISPPAT.WAIT);
        // Clears the rotation offsets that SinkToPartner and Launch set.
        execData.mainUseStatus.chrBall.SetOffsetRotZ(0, false);
        execData.subUseStatus.chrBall.SetOffsetRotZ(0, false);
        _DispSpChrEffectJump(true, execData.mainUseId);
        _DispSpChrEffectDefaultChrId(true, execData.subUseId);
        // The life gauges of both users are shown again only when ChkMyClientEnemy holds for the
        // main user.
        if (ChkMyClientEnemy(execData.mainUseId))
        {
            execData.mainUseStatus.chrLife.SetGuageDispON();
            execData.subUseStatus.chrLife.SetGuageDispON();
        }
        // Stops any leftover movement in character slots 0 to 19.
        for (int aIndex = 0; aIndex < 20; aIndex++)
        {
            G_Ring.ChrList[aIndex].setMoveSpd(0);
        }
    }

    /// <summary>
    /// 贖罪の槌：スキルのオブジェクトを破壊する
    /// </summary>
    /// <param name="execData">贖罪の槌専用の実行パラメーター</param>
    private void _AtonementAwl_CleanUpSkill(AtonementAwlExecutionData execData)
    {
        if (execData.skillObject != null)
        {
            if (execData.skillAnimation != null)
            {
                // Only the reference is dropped here. The component goes away with skillObject
                // when it is destroyed.
                execData.skillAnimation = null;
            }
            // Setting the reference to null after Destroy makes any later call skip this block.
            Destroy(execData.skillObject);
            execData.skillObject = null;
        }
    }

    /// <summary>
    /// 贖罪の槌：爆発のオブジェクトを破壊する
    /// </summary>
    /// <param name="execData">贖罪の槌専用の実行パラメーター</param>
    private void _AtonementAwl_CleanUpExplosion(AtonementAwlExecutionData execData)
    {
        if (execData.explosionObject != null)
        {
            // Destroys the explosion object and nulls its reference, so a second call does
            // nothing.
            Destroy(execData.explosionObject);
            execData.explosionObject = null;
        }
    }
    #endregion
    #region 崖怨走破

    public void PhaseGaonTomboStart()
    {
        // A public entry point that hands off to the private start method.
        _PhaseGaonTomboStart();
    }

    public void GaonTomboArrowSkillArrow(bool _firstFlag)
    {
        // Aiming updates are handed to _UpdateArea1, together with the first-call flag.
        _UpdateArea1(_firstFlag);
    }

    //崖
    private void _PhaseGaonTomboStart()
    {
        // Resets the phase character's pattern and rotation, marks the phase as executing the
        // skill, and starts the sequence coroutine.
        SetCharaPat(G_Ring.G_PhaseID, NIKU_ENUMS.DISPPAT.WAIT);
        G_ChrBall[G_Ring.G_PhaseID].SetOffsetRotZ(0, false);
        SetPhaseSts(SeqBattle.PHASE_STS.SKLEXECWAIT);
        StartCoroutine(_PhaseSP_GaonTombo());
    }

    public IEnumerator _PhaseSP_GaonTombo()
    {
        // Waits one fixed update before building the shared data from the skill user, the partner
        // and whether the skill type is the main variant.
        yield return YieldInstructionCache.WaitForFixedUpdate;
        var execData = new GaonTomboData();
        execData.Initialize(G_SklUseID, G_TagRunID, G_SkillType2.IsMain());
        yield return StartCoroutine(GaonTomboInitMotion(execData));
        yield return StartCoroutine(GaonTomboBeforeShotMotion(execData));
        // Resets the wall-pause timer and bounce counter that GaonTomboMain reads, so values from
        // an earlier run cannot carry over.
        G_AtkSpWait = 0;
        G_AtkSpCnt = 0;
        // Steps the dash once per fixed update until GaonTomboMain reports that the speed has
        // nearly reached zero.
        while (GaonTomboMain(execData))
        {
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }
        yield return StartCoroutine(GaonTomboAfterShotMotion(execData));
        // 終了にする
        SetPhaseSts(SeqBattle.PHASE_STS.TURNEND);
    }

    private IEnumerator GaonTomboInitMotion(GaonTomboData execData)
    {
        // Turns idle off for both characters and sets a status flag on the main user.
        // GaonTomboAfterShotMotion clears the same flag.
        execData.atkMainBall.ChgChrIdleOFF();
        execData.atkSubBall.ChgChrIdleOFF();
        _DispSpChrEffectDefault(false);
        execData.atkMainStatus.setStatusFlag(134217728ul);
        StartSP(NIKU_ENUMS.SP_STARTMODE.MODE2VSALL);
        // ゲストのジャンプ
        if (G_SkillType2 == TagSpecialData.Type.GaonTomboMain)
        {
            // Both jumps are started before either wait, so they happen at the same time. The
            // partner lands on the main user's current spot. The main user moves sideways by both
            // sizeH values, in the direction given by shotRightOrLeft.
            Vector2 subJumpEndPos = execData.atkMainStatus.nowpos2;
            execData.atkSubBall.SetCommonJumpTo(subJumpEndPos, PB_1ST_JUMP_HEIGHT * 16, 4);
            Vector2 offsetMain = Vector3.right * execData.shotRightOrLeft * (execData.atkMainStatus.sizeH + execData.atkSubStatus.sizeH);
            Vector2 mainJumpEndPos = (Vector2)execData.atkMainStatus.nowpos2 + offsetMain;
            execData.atkMainBall.SetCommonJumpTo(mainJumpEndPos, PB_1ST_JUMP_HEIGHT * 16, 4);
            yield return StartCoroutine(execData.atkSubBall.WaitForConfReady());
            yield return StartCoroutine(execData.atkMainBall.WaitForConfReady());
            // After both jumps are done, pauses 0.2 seconds.
            yield return this.WaitForFixedSeconds( .2f );
        }
        // カットインここから
        if (execData.atkMainStatus.isMyClientEnemy)
        {
            // Hides the main user's life gauge while the cut-in plays.
            execData.atkMainLife.SetGuageDispOFF();
        }
    }

    private IEnumerator GaonTomboBeforeShotMotion(GaonTomboData execData)
    {
        // Reads the skill rank here. Later it selects the effect animation.
        int skillRank = StageDataManager.Instance.GetCharaSkillRank2(G_SklUseID);
        // 発射前のジャンプ
        float offsetX = (execData.isShotRight ? 1 : -1) * execData.atkSubStatus.sizeH * 0.7f;
        // The main user jumps onto the partner's upper side. Example: a partner sizeH of 40 and a
        // main user sizeH of 50 give an offset of (±28, 63).
        float offsetY = (execData.atkSubStatus.sizeH + execData.atkMainStatus.sizeH) * 0.7f;
        Vector2 jumpEndPos = (Vector2)execData.atkSubStatus.nowpos2 + new Vector2(offsetX, offsetY);
        execData.atkMainBall.SetCommonJumpTo(jumpEndPos, PB_1ST_JUMP_HEIGHT * 4, 4);

        // 方向設定
        double targetAngle = NikuMath.GetPoint2Ang(G_VectED, G_VectST);
        // The skill direction comes from the angle between G_VectED and G_VectST. It is also used
        // later for the landing point and the move direction.
        execData.atkMainStatus.setSklDir(targetAngle);
        // カットイン
        yield return this.WaitForFixedSeconds( .5f );
        yield return StartCoroutine(StartToEndCutinCo());

        // 発射するヤツは落ちてきて爆発
        Vector2 landingOffsetPos = NikuMath.GetAng2Vect(4 * 12, targetAngle);
        // Lands 48 units from the partner along the target angle. Because the jump height is 0,
        // this is a drop rather than an arc.
        Vector2 landingEndPos = (Vector2)execData.atkSubStatus.nowpos2 + landingOffsetPos;
        execData.atkMainBall.SetCommonJumpTo(landingEndPos, 0, PB_1ST_JUMP_HEIGHT);
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // Attaches the particle effect to the main user's ball. The GaonTomboEffect component on
        // it plays the animation for the current rank.
        execData.effectObj = ParticleEffect.Instance.SetEffect( 0, 0, execData.atkMainBall.BallWidget, ParticleEffect.EFCNO.CNT, false, 0, execData.atkMainBall.gameObject, 1 );
        execData.gaonTomboEffect = execData.effectObj.GetComponent<GaonTomboEffect>();
        execData.gaonTomboEffect.AnimationPlay(skillRank);

        // Shows the onomatopoeia and waits 0.3 seconds before setting the dash direction and
        // starting speed.
        _StartSkillOnomatopoeia(execData.atkMainStatus.getChrid(), 130, 150, false);
        yield return this.WaitForFixedSeconds( .3f );

        execData.atkMainStatus.setMoveDir(targetAngle);
        // The dash starts at a speed of 40 along the target angle. GaonTomboMain then reads and
        // lowers this speed each step.
        execData.atkMainStatus.setMoveSpd(4 * 10);
    }

    private bool GaonTomboMain(GaonTomboData execData)
    {
        var atkStatus = execData.atkMainStatus;
        bool hasNotFinished = true;
        // While a wall pause is running, the character does not move and no hits are checked. The
        // timer is only counted down and clamped at zero.
        if (G_AtkSpWait > 0)
        {
            G_AtkSpWait -= Time.deltaTime;
            if (G_AtkSpWait <= 0) G_AtkSpWait = 0;
        }
        else
        {
            double targetSpd = atkStatus.getMoveSpd();
            if (G_AtkSpCnt >= 3)
            {
                // 最後の跳ね回りで減速していく
                targetSpd -= (targetSpd - targetSpd * .9) * (Time.deltaTime / 0.01656659f);
                // From the third wall bounce onward, the speed drops by 10% multiplied by
                // deltaTime / 0.01656659. Example: when deltaTime equals that constant, a speed of
                // 40 becomes 36.
                atkStatus.setMoveSpd(targetSpd);
            }
            // ほとんど止まったら終了
            if (targetSpd <= 1)
            {
                // At a speed of 1 or below, the speed is set to 0 and the method returns false,
                // which ends the loop in _PhaseSP_GaonTombo.
                targetSpd = 0;
                hasNotFinished = false;
            }
            // Moves the character along its current direction by the speed value.
            Vector2 vect = NikuMath.GetAng2Vect(targetSpd, GetCharaDir(atkStatus.chrid));
            AddCharaPosi(atkStatus.chrid, vect);
            // 壁判定
            if (ChkWallBound(atkStatus.chrid) != 0)
            {
                // Each wall contact adds one to the bounce count and starts a pause of 0.08
                // seconds.
                G_AtkSpCnt++;
                G_AtkSpWait = .08f;
            }

            // スピードがある程度出ていたら当たり判定確認
            if (targetSpd >= 8)
            {
                // Hits are checked only at a speed of 8 or higher. The hit radius comes from the
                // skill rank of the user.
                float hitAreaRadius = GaonTomboData.GetHitAreaRadiusByRank(G_SklUseID);
                for (int aIndex = 0; aIndex < 20; aIndex++)
                {
                    var aStatus = G_Ring.ChrList[aIndex];
                    if (!aStatus.isTargetChr()) continue;
                    double distance = Vector2.Distance(aStatus.nowpos2, atkStatus.nowpos2);
                    // 範囲外はHITデータ消去
                    if (distance > hitAreaRadius + aStatus.sizeH)
                    {
                        // Once a target leaves the hit area, its hit record is cleared, so the
                        // same target can be hit again when the dash passes back through it.
                        HitManager.clrHit(atkStatus.chrid, aIndex);
                    }
                    // 敵は判定
                    else
                    {
                        // A target already in knockback, or already recorded as hit, is skipped.
                        // Without this, the target would take damage on every frame it overlaps.
                        if (aStatus.chrBall.IsConfKnockBack() ||
                            HitManager.chkHit(atkStatus.chrid, aIndex)) continue;
                        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_33);
                        // ヒットしてるよフラグ
                        bool hitWeek = ChkHitWeak(aIndex, atkStatus.chrid);
                        // The damage takes the weak-spot check into account. The hit effect is
                        // placed at the midpoint between the attacker and the target.
                        int dmgVal = GetSkillDamageWeakCheck(aIndex, hitWeek);

                        // ヒット位置セットエフェクト
                        Vector2 pos = NikuMath.GetMedPoint(atkStatus.nowpos2, aStatus.nowpos2);
                        _SetSkillHitEffect(atkStatus.chrid, aIndex, pos, .2f, true, hitWeek, atkStatus);
                        // ヒットデータ格納完了
                        HitManager.setHit(atkStatus.chrid, aIndex, atkStatus.nowpos2);
                        // The value returned here is shown as the hit amount and added to
                        // damageSum, which GaonTomboAfterShotMotion passes to spMobAnaStart.
                        var dmgType = (int)ACTUAL_SP_UpdateDmage(aIndex, G_Ring.G_PhaseID, dmgVal, -1,NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
                        SetHitDmagePos(aIndex, atkStatus.chrid, dmgType);

                        execData.damageSum += dmgType;
                        aStatus.chrBall.SetKnockBack();
                        // Each hit costs 2% of the current speed.
                        atkStatus.setMoveSpd(atkStatus.getMoveSpd() * 0.98);
                    }
                }
            }
        }
        return hasNotFinished;
    }

    private IEnumerator GaonTomboAfterShotMotion(GaonTomboData execData)
    {
        // When the effect has the animation component, this waits for its finishing animation.
        // Otherwise it destroys the effect object directly.
        if (execData.effectObj)
        {
            if (execData.gaonTomboEffect)
            {
                yield return StartCoroutine(execData.gaonTomboEffect.FinishAnimation());
            }
            else
            {
                Destroy(execData.effectObj);
            }
        }

        // The main user always jumps back to its starting position. The partner jumps back only
        // for the main skill type.
        execData.atkMainBall.SetCommonJumpTo(execData.atkMainInitialPos, PB_1ST_JUMP_HEIGHT * 16, 4);
        if (G_SkillType2.IsMain())
        {
            execData.atkSubBall.SetCommonJumpTo(execData.atkSubInitialPos, PB_1ST_JUMP_HEIGHT * 16, 4);
        }
        // Waits for both balls. If the partner did not jump, its wait only checks that it is
        // already ready.
        yield return StartCoroutine(execData.atkMainBall.WaitForConfReady());
        yield return StartCoroutine(execData.atkSubBall.WaitForConfReady());
        // Clears the status flag set in GaonTomboInitMotion, shows the gauge again, and stops
        // every character's movement before the crowd reaction.
        execData.atkMainStatus.clrStatusFlag(134217728ul);
        if (ChkMyClientEnemy(execData.atkMainId))
        {
            execData.atkMainLife.SetGuageDispON();
        }
        _DispSpChrEffectDefault(true);
		G_Ring.ChrList.ForEach(aStatus => aStatus.setMoveSpd(0));
        // The crowd reaction receives the total collected in damageSum. Idle is turned back on
        // only after it finishes.
        yield return StartCoroutine(spMobAnaStart(execData.damageSum));
        execData.atkMainBall.ChgChrIdleON();
        execData.atkSubBall.ChgChrIdleON();
    }

    #endregion
    #region テディクラッシャー

    public void PhaseTeddyCrusherStart()
    {
        // A public entry point that hands off to the private start method.
        _PhaseTeddyCrusherStart();
    }

    public void TeddyCrusherArrowSkillArrow(bool _firstFlag)
    {
        // Aiming updates are handed to _UpdateTagTargetAim, together with the first-call flag.
        _UpdateTagTargetAim(_firstFlag);
    }

    private void _PhaseTeddyCrusherStart()
    {
        // G_SklUseID is set before anything else, because StartSP and the angle reset that follow
        // both depend on it.
        G_SklUseID = G_Ring.G_PhaseID;
        StartSP(NIKU_ENUMS.SP_STARTMODE.MODE2VS2);
        TeddyCrusherResetCharacterAngle();
        SetPhaseSts(SeqBattle.PHASE_STS.SKLEXECWAIT);
        StartCoroutine(RunTimeTeddyCrusher());
    }

    private void TeddyCrusherResetCharacterAngle()
    {
        // Puts the skill user and the partner into the waiting pattern with no rotation.
        SetCharaPat(G_SklUseID, NIKU_ENUMS.DISPPAT.WAIT);
        SetCharaPat(G_TagRunID, NIKU_ENUMS.DISPPAT.WAIT);
        G_ChrBall[G_SklUseID].SetOffsetRotZ(0, false);
        G_ChrBall[G_TagRunID].SetOffsetRotZ(0, false);
    }

    private IEnumerator RunTimeTeddyCrusher()
    {
        // The parameter object groups the two attackers and the two receivers by their ids. Every
        // step below reads its statuses and balls from it.
        TeddyCrusherParames _pram = new TeddyCrusherParames(G_SklUseID, G_TagRunID, G_SklHitID, G_SklHitIDSub);
        TeddyCrusherDispLifeGuage(false);

        // Sets draw priorities, then plays the movement steps in a fixed order. Damage is
        // calculated only after the fall and the hit effects.
        TeddyCrusherPriority(_pram);
        yield return StartCoroutine(TeddyCrusherStartDushJump(_pram));
        yield return StartCoroutine(TeddyCrusherMainSkyHigh(_pram));
        yield return StartCoroutine(TeddyCrusherSubCenterJump(_pram));
        yield return StartCoroutine(TeddyCrusherFall(_pram));
        TeddyCrusherHitEffect(_pram);

        SetCharaPat(_pram.rcvMainId, NIKU_ENUMS.DISPPAT.DMAGE);
        SetCharaPat(_pram.rcvSubId, NIKU_ENUMS.DISPPAT.DMAGE);

        _pram.atkMainBall.ChgChrIdleON();
        _pram.atkSubBall.ChgChrIdleON();
        _pram.rcvMainBall.ChgChrIdleON();
        _pram.rcvSubBall.ChgChrIdleON();

        //ダメージ計算
        int main_dmg = (int)ACTUAL_SP_UpdateDmage(_pram.rcvMainId, G_Ring.G_PhaseID, (int)GetSkillDmage(_pram.rcvMainId));
        // Each receiver's damage is calculated and applied separately, then shown at its own hit
        // position.
        int sub_dmg = (int)ACTUAL_SP_UpdateDmage(_pram.rcvSubId, G_Ring.G_PhaseID, (int)GetSkillDmage(_pram.rcvSubId));

        //ヒット位置
        SetHitDmagePos(_pram.rcvMainId, G_SklUseID, main_dmg);
        SetHitDmagePos(_pram.rcvSubId, G_SklUseID, sub_dmg);

        //発動者とパートナーペロペロ
        _DispSpChrEffectDefaultChrId(false, G_TagRunID);
        // Turns the partner's default effect off and turns the skill user's jump effect on.
        _DispSpChrEffectJump(true, G_SklUseID);

        // The crowd reacts once to the damage of both receivers together.
        yield return StartCoroutine(spMobAnaStart(main_dmg + sub_dmg));
        // Restores the default effects once the crowd reaction has finished.
        _DispSpChrEffectDefault(true);

        //UP技進化
        if (StageDataManager.Instance.GetSkillIsEvolved2(G_Ring.G_PhaseID, NIKU_ENUMS.SKILLTYPE.TAG, 1))
        {
            // When the evolved skill is active, every living character not on the skill user's
            // team, other than the two receivers, receives extra damage and a hit effect.
            int dmg = 0;
            List<int> hitIdList = new List<int>();
            // 発動者側の敵でヒット済の敵は除外
            for (int aIndex = 0; aIndex < NIKU.MAXPLAYER; aIndex++)
            {
                // Skips same-team characters, both receivers and dead characters. The remaining
                // indices are collected into hitIdList.
                if (NIKU.ADL_CKIND(G_SklUseID, aIndex) == NIKU.ISKIND_TEAM_SAME ||
                    aIndex == _pram.rcvMainId || aIndex == _pram.rcvSubId || !isChrAlive(aIndex))
                {
                    continue;
                }
                else
                {
                    hitIdList.Add(aIndex);
                }
            }

            foreach (int aIndex in hitIdList)
            {
                var dmg2 = GetSkillAllEnmAddDmage(aIndex);
                // dmg is recalculated for each target, so each target is shown its own damage.
                dmg = GetSkillDamageWeakCheckVal(aIndex, dmg2);
                // Shows each extra target's damage and places the hit effect at that target's
                // position, using zero as the fourth argument.
                SetHitDmagePos(aIndex, G_SklUseID, dmg, true, true);
                var aPos = G_Ring.ChrList[aIndex].nowpos2;
                _SetSkillHitEffect(G_SklUseID, aIndex, aPos, 0, true, true, G_Ring.ChrList[G_SklUseID]);
            }
        }
        //技終了
        TeddyCrusherDispLifeGuage(true);
        // After the gauges are shown again, every character's movement is stopped before the turn
        // ends.
        G_Ring.ChrList.ForEach(delegate (ChrStatus chrStatus)
        {
            chrStatus.setMoveSpd(0);
        });
        SetPhaseSts(SeqBattle.PHASE_STS.TURNEND);
    }

    /// <summary>
    /// 進化したタッグ技で受け手以外の敵全員に追加で入るダメージ(技ダメージと同じ計算)
    /// </summary>
    private int GetSkillAllEnmAddDmage(int _hitid)
    {
        // Uses the same per-target calculation as the main skill damage.
        return (int)GetSkillDmage(_hitid);
    }

    /// <summary>
    /// _dmage に、弱点に当たった時だけ弱点倍率を掛ける(GetSkillDamageWeakCheck の値を渡す版)
    /// </summary>
    private int GetSkillDamageWeakCheckVal(int _hitid, int _dmage)
    {
        if (ChkHitWeak(_hitid, G_SklUseID))
        {
            // The damage is scaled by the weak-hit rate of the phase character. If the weak spot
            // was not hit, _dmage is returned unchanged.
            return NikuMath.MulIntFloat(_dmage, GetWeakHitDamageRate(G_Ring.G_PhaseID));
        }
        return _dmage;
    }

    private void TeddyCrusherDispLifeGuage(bool _flag)
    {
        // The attacker side shows or hides both gauges together. On the receiver side, only the
        // living receivers are changed.
        if (ChkMyClientEnemy(G_SklUseID))
        {
            G_ChrLife[G_SklUseID].SetGaugeDisp(_flag);
            G_ChrLife[G_TagRunID].SetGaugeDisp(_flag);
        }
        if (ChkMyClientEnemy(G_SklHitID))
        {
            if (isChrAlive(G_SklHitID))
            {
                G_ChrLife[G_SklHitID].SetGaugeDisp(_flag);
            }
            if (isChrAlive(G_SklHitIDSub))
            {
                G_ChrLife[G_SklHitIDSub].SetGaugeDisp(_flag);
            }
        }
    }

    private IEnumerator TeddyCrusherStartDushJump(TeddyCrusherParames _parames)
    {
        // Waits one fixed update, turns off the jump effect for both attackers, and sends each one
        // jumping toward its own receiver.
        yield return YieldInstructionCache.WaitForFixedUpdate;
        _DispSpChrEffectJump(false, G_SklUseID, G_TagRunID);
        // Each attacker stops 0.65 of its own sizeH short. Example: a sizeH of 40 gives a
        // correction of 26.
        float mainOffsetCorrection = _parames.atkMainStatus.sizeH * .65f;
        float subOffsetCorrection = _parames.atkSubStatus.sizeH * .65f;
        _parames.atkMainBall.SetReturnJump(_parames.rcvMainId, 2, mainOffsetCorrection);
        _parames.atkSubBall.SetReturnJump(_parames.rcvSubId, 2, subOffsetCorrection);
        // Waits until both attackers report CONF_READY, so the next step starts with both of them
        // in place.
        while (
            _parames.atkMainBall.GetConf() != ChrBall.CONF_STS.CONF_READY ||
            _parames.atkSubBall.GetConf() != ChrBall.CONF_STS.CONF_READY
        )
        {
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }
        _parames.atkMainBall.ChgChrIdleOFF();
        _parames.atkSubBall.ChgChrIdleOFF();
        yield return this.WaitForFixedSeconds( .2f );
    }

    private void TeddyCrusherPriority(TeddyCrusherParames _parames)
    {
        // The main receiver gets 852, the sub receiver 848, and both attackers share 844.
        _parames.rcvMainBall.SetPriority(852);
        _parames.rcvSubBall.SetPriority(848);
        _parames.atkMainBall.SetPriority(844);
        _parames.atkSubBall.SetPriority(844);
    }

    private IEnumerator TeddyCrusherMainSkyHigh(TeddyCrusherParames _parames)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        _parames.rcvMainBall.ChgChrIdleOFF();
        // Puts the main receiver into the damage pattern, then records both start positions for
        // the fades below.
        SetCharaPat(_parames.rcvMainId, NIKU_ENUMS.DISPPAT.DMAGE);
        Vector3 myPos = _parames.atkMainStatus.nowpos;
        Vector3 enPos = _parames.rcvMainStatus.nowpos;
        // Over 0.1 seconds, the main attacker and the main receiver are squashed to 0.75 height
        // and lowered by 17 units.
        yield return StartCoroutine(Fade.FloatFade(_t => {
            _parames.atkMainBall.SetBodyScale( new Vector2( 1, Fade.Lerp(1.0f, 0.75f, _t, Easing.QuadOut ) ) );
            _parames.atkMainStatus.setNowPos(new Vector3(myPos.x, myPos.y - Fade.Lerp(0, 17, _t, Easing.QuadOut), myPos.z));
            _parames.rcvMainBall.SetBodyScale( new Vector2( 1, Fade.Lerp(1.0f, 0.75f, _t, Easing.QuadOut ) ) );
            _parames.rcvMainStatus.setNowPos(new Vector3(enPos.x, enPos.y - Fade.Lerp(0, 17, _t, Easing.QuadOut), enPos.z));
        }, 0.1f, false));
        // This rebound is not awaited here, so it runs at the same time as the flip below. It is
        // awaited afterwards through cor.
        Coroutine cor = StartCoroutine(Fade.FloatFade(_t => {
            _parames.atkMainBall.SetBodyScale( new Vector2( 1, Fade.Lerp(0.75f, 1.0f, _t, Easing.QuadOut ) ) );
            _parames.atkMainStatus.setNowPos(new Vector3(myPos.x, myPos.y - Fade.Lerp(17, 0, _t, Easing.QuadOut), myPos.z));
            _parames.rcvMainBall.SetBodyScale( new Vector2( 1, Fade.Lerp(0.75f, 1.0f, _t, Easing.QuadIn ) ) );
            _parames.rcvMainStatus.setNowPos(new Vector3(enPos.x, enPos.y - Fade.Lerp(17, 0, _t, Easing.QuadIn), enPos.z));
        }, 0.1f, false));

        // Over 0.25 seconds, the main receiver flips 180 degrees and rises by half of the
        // attacker's sizeH. Both the ball and the character position are set.
        yield return StartCoroutine(Fade.FloatFade(_t => {
            _parames.rcvMainBall.SetOffsetRotZ(Fade.Lerp(0, 180, _t, Easing.Linear), false);
            Vector3 pos = Fade.Lerp(enPos, enPos + Vector3.up * _parames.atkMainStatus.sizeH * .5f, _t, Easing.Linear);
            _parames.rcvMainBall.SetPos(pos);
            SetCharaPosi(_parames.rcvMainId, pos);
        }, 0.25f, false));
        yield return cor;
        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_58);
        // Lifts both characters by jumpHeight while their shadows scale out. TeddyCrusherFall
        // later reverses this offset.
        _parames.atkMainBall.SetOffsetMove(Vector2.zero, TeddyCrusherConstant.jumpHeight, 4);
        StartCoroutine(_parames.atkMainBall.ShadowScaleOut(0.15f, 0, 0, 0, Easing.Linear));
        _parames.rcvMainBall.SetOffsetMove(Vector2.zero, TeddyCrusherConstant.jumpHeight, 4);
        StartCoroutine(_parames.rcvMainBall.ShadowScaleOut(0.15f, 0, 0, 0, Easing.Linear));
        // The positions are read again because the squash and the flip moved both characters.
        myPos = _parames.atkMainStatus.nowpos;
        enPos = _parames.rcvMainStatus.nowpos;
        // Slides both characters to the ring center over 0.25 seconds. This fade is not awaited.
        StartCoroutine(Fade.FloatFade(_t => {
            _parames.atkMainBall.SetPos(Fade.Lerp(myPos, NIKU.RING_CENTER_POS3, _t, NORVIRIX.Easing.Linear));
            SetCharaPosi(_parames.atkMainId, Fade.Lerp(myPos, NIKU.RING_CENTER_POS3, _t, NORVIRIX.Easing.Linear));
            _parames.rcvMainBall.SetPos(Fade.Lerp(enPos, NIKU.RING_CENTER_POS3, _t, NORVIRIX.Easing.Linear));
            SetCharaPosi(_parames.rcvMainId, Fade.Lerp(enPos, NIKU.RING_CENTER_POS3, _t, NORVIRIX.Easing.Linear));
        }, 0.25f, false));
        // This waits on the sub attacker and the sub receiver, not the main pair.
        while (_parames.atkSubBall.GetConf() != ChrBall.CONF_STS.CONF_READY ||
            _parames.rcvSubBall.GetConf() != ChrBall.CONF_STS.CONF_READY)
        {
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }
    }

    private IEnumerator TeddyCrusherSubCenterJump(TeddyCrusherParames _parames)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        SetCharaPat(_parames.rcvSubId, NIKU_ENUMS.DISPPAT.DMAGE);
        _parames.rcvSubBall.ChgChrIdleOFF();
        // Raises the sub receiver by half of the sub attacker's sizeH over 0.15 seconds, then
        // pauses another 0.15 seconds.
        Vector3 myPos = _parames.atkSubStatus.nowpos;
        Vector3 enPos = _parames.rcvSubStatus.nowpos;
        yield return StartCoroutine(Fade.FloatFade(_t => {
            Vector3 pos = Fade.Lerp(enPos, enPos + Vector3.up * _parames.atkSubStatus.sizeH * .5f, _t, Easing.Linear);
            _parames.rcvSubBall.SetPos(pos);
            SetCharaPosi(_parames.rcvSubId, pos);
        }, 0.15f, false));
        yield return this.WaitForFixedSeconds( .15f );
        // Both jump to the ring center. The attacker lands 0.4 of its sizeH below the receiver.
        _parames.atkSubBall.SetCommonJump(_parames.atkSubStatus.nowpos, NIKU.RING_CENTER_POS2 - Vector2.up * _parames.atkSubStatus.sizeH * .4f, PB_1ST_JUMP_HEIGHT * 9, 4);
        _parames.rcvSubBall.SetCommonJump(_parames.rcvSubStatus.nowpos, NIKU.RING_CENTER_POS2, PB_1ST_JUMP_HEIGHT * 9, 4);
        // Waits until both sub characters have finished their jumps.
        while (_parames.atkSubBall.GetConf() != ChrBall.CONF_STS.CONF_READY ||
            _parames.rcvSubBall.GetConf() != ChrBall.CONF_STS.CONF_READY)
        {
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }
    }

    private IEnumerator TeddyCrusherFall(TeddyCrusherParames _parames)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        // Both main characters are raised by 1.5 times the sub receiver's sizeH plus the sub
        // attacker's sizeH times KUMO_SPD_WAIT. Example: sizeH 40 for both with KUMO_SPD_WAIT k
        // gives 60 + 40k.
        Vector3 mainPos = _parames.atkMainStatus.nowpos + Vector3.up * (_parames.rcvSubStatus.sizeH * 1.5f + _parames.atkSubStatus.sizeH * KUMO_SPD_WAIT);
        _parames.atkMainBall.SetPos(mainPos);
        SetCharaPosi(_parames.atkMainId, mainPos);
        Vector3 enemyMainPos = _parames.rcvMainStatus.nowpos + Vector3.up * (_parames.rcvSubStatus.sizeH * 1.5f + _parames.atkSubStatus.sizeH * KUMO_SPD_WAIT);
        _parames.rcvMainBall.SetPos(enemyMainPos);
        SetCharaPosi(_parames.rcvMainId, enemyMainPos);
        // Brings the offset down from jumpHeight to zero, reversing the lift in
        // TeddyCrusherMainSkyHigh, and scales the shadows back in over 0.1 seconds.
        _parames.atkMainBall.SetOffsetMove(TeddyCrusherConstant.jumpHeight, Vector2.zero, 4);
        StartCoroutine(_parames.atkMainBall.ShadowScaleIn(0.1f, 0, 0, 0, Easing.Linear));
        _parames.rcvMainBall.SetOffsetMove(TeddyCrusherConstant.jumpHeight, Vector2.zero, 4);
        StartCoroutine(_parames.rcvMainBall.ShadowScaleIn(0.1f, 0, 0, 0, Easing.Linear));
        // The method ends only when both main characters have landed.
        while (_parames.atkMainBall.GetConf() != ChrBall.CONF_STS.CONF_READY ||
            _parames.rcvMainBall.GetConf() != ChrBall.CONF_STS.CONF_READY)
        {
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }
    }

    private void TeddyCrusherHitEffect(TeddyCrusherParames _parames)
    {
        // The main receiver's hit effect sits half its sizeH below its position. The sub
        // receiver's sits half its sizeH above. Example: with sizeH 40, they are 20 below and 20
        // above.
        Vector2 mainpos = _parames.rcvMainStatus.nowpos - Vector3.up * _parames.rcvMainStatus.sizeH * .5f;
        _SetSkillHitEffect(G_SklUseID, _parames.rcvMainId, mainpos, .25f, false, false, G_Ring.ChrList[G_SklUseID]);
        Vector2 subpos = _parames.rcvSubStatus.nowpos + Vector3.up * _parames.rcvSubStatus.sizeH * .5f;
        _SetSkillHitEffect(G_SklUseID, _parames.rcvSubId, subpos, .25f, false, false, G_Ring.ChrList[G_SklUseID]);
    }
    #endregion
}
