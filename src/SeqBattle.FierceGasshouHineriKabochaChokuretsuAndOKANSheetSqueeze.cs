/*
 * Runs three special-attack sequences in the battle scene as coroutines and helper steps on this
 * partial class. Each sequence works through an info object that holds the attacker and receiver
 * IDs, their status and ball objects, positions and running damage totals, and every step reads
 * and writes that object in turn. The pumpkin and sheet-squeeze sequences start from public entry
 * methods, await their steps one after another, and end by setting the phase to TURNEND. The first
 * region supplies separate impact, damage and cleanup steps that share one info object. The
 * animation runs through FloatFade callbacks that receive a progress value _t and set positions,
 * offsets and rotations on each step.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public partial class SeqBattle : UIBase
{
    #region 緊急精鋭猫スカッシュ!!

    /// <summary>
    /// 緊急精鋭猫スカッシュ!!
    /// 処理の起動部分
    /// </summary>
    private IEnumerator _FierceGasshouHineri_PoundToRing(FierceGasshouHineriInfo execInfo)
    {
        // Waits one fixed update before the impact animation starts.
        yield return new WaitForFixedUpdate();

        // The shadow scale-in is started without being awaited, so it runs alongside the orbit
        // fade below.
        StartCoroutine(execInfo.rcvBall.ShadowScaleIn(0.5f, 0f, 0f, 0f, NORVIRIX.Easing.Linear));

        // The starting values are captured before the fade, so each callback interpolates from the
        // same origin and not from the values it wrote on the previous step.
        Vector2 startingOffset = execInfo.atkBall.GetOffsetPos();
        Vector3 startingRcvPos = execInfo.RcvPos;
        // The orbit radius scales with the attacker's size: for example, sizeH 50 gives a radius
        // of 120.
        float atkRcvDist = execInfo.atkStatus.sizeH * 2.4f;
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            // Sweeps three quarters of a turn over the fade, clockwise or counter-clockwise
            // depending on IsEnemyRight.
            float curDeg = NikuEase.Lerp(0.0f, execInfo.IsEnemyRight ? 270f : -270f, _t);
            // The attacker's offset eases from its starting offset to zero with ExpoIn, so most of
            // the pull-in happens near the end.
            Vector3 curOffsetPos = NikuEase.Lerp((Vector3)startingOffset, (Vector3)Vector2.zero, _t, NikuEase.EASING.ExpoIn);
            // Vector3.down is turned by the current angle and scaled by the radius. The x and y of
            // the result are then split between the receiver's position and its offset.
            Vector3 orbitVect = Vector3Extensions.GetZRotated(Vector3.down, curDeg) * atkRcvDist;
            // The x part of the orbit moves the receiver's actual ring position, measured from the
            // position captured at the start.
            Vector3 rcvNewPos = startingRcvPos + Vector3.right * orbitVect.x;
            // The y part is added on top of the attacker's current offset, so the receiver rises
            // and falls around the attacker as the attacker settles.
            Vector3 rcvCurOffsetPos = curOffsetPos + Vector3.up * orbitVect.y;

            execInfo.atkBall.SetOffsetPos(curOffsetPos);
            execInfo.atkBall.SetOffsetRotZ(curDeg);

            // Writes nowpos directly, without going through setNowPos.
            execInfo.rcvStatus.nowpos = rcvNewPos;
            execInfo.rcvBall.SetOffsetPos(rcvCurOffsetPos);
            execInfo.rcvBall.SetOffsetRotZ(curDeg);
        }, 0.5f));

        // Screen shake starts only after the orbit fade has finished, at the moment of impact.
        G_BoundEffect.SetBoundEx(100, 0.5f, false, 15, false);

        //ひび表示演出
        GimicManager.Instance.SetGimicPrefab(execInfo.RcvPos.x, execInfo.RcvPos.y, GimicManager.GIMIC_OBJ_ID.CRACK, 5f);

        // The hit effect is placed at the receiver's position and passes isHitWeak through for the
        // weak-hit presentation.
        _SetSkillHitEffect(execInfo.atkId, execInfo.rcvId, (Vector2)execInfo.RcvPos, 0.25f, false, execInfo.isHitWeak, execInfo.atkStatus);
        HitStop.Instance.SetHitStop(execInfo.atkId, NIKU_ENUMS.HITTYPE.SKILL, true, 0f);

        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_28);
        // Shows the onomatopoeia over the receiver.
        _StartSkillOnomatopoeia(execInfo.rcvId, 30f, 50f, false);
    }

    /// <summary>
    /// 緊急精鋭猫スカッシュ!!
    /// ダメージ更新(ループ処理)
    /// </summary>
    private void _FierceGasshouHineri_UpdateDamage(FierceGasshouHineriInfo execInfo)
    {
        // Each ID in enemyHitDict gets an update with zero damage and a count of 0, and this
        // happens before the receiver's own update.
        foreach (int key in execInfo.enemyHitDict.Keys)
        {
            ACTUAL_SP_UpdateDamageWithAddStatus(key, execInfo.atkId, 0, 0, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
        }

        // The receiver takes oneHitDamage with a count of 6, and the returned value is treated as
        // an integer total.
        int allDamage = (int)ACTUAL_SP_UpdateDamageWithAddStatus(execInfo.rcvId, execInfo.atkId, execInfo.oneHitDamage, 6, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
        int preDmg = execInfo.rcvStatus.getSklDmage();
        int hitDmg = allDamage - preDmg;
        // TotalDamage accumulates allDamage minus whatever getSklDmage returns at this point.
        execInfo.TotalDamage += hitDmg;

        // The number displayed is allDamage minus initialAttackDamage, and it uses the global
        // skill IDs instead of the IDs stored in execInfo.
        SetHitDmagePos(G_SklHitID, G_SklUseID, (allDamage - execInfo.initialAttackDamage), false, false, true);
    }

    /// <summary>
    /// 緊急精鋭猫スカッシュ!!
    /// 後処理
    /// </summary>
    private void _FierceGasshouHineri_CleanUp(FierceGasshouHineriInfo execInfo)
    {
        // Clears the execution info before either character's display is restored.
        execInfo.CleanExecutionInfo();

        // Only a living receiver is put back into its idle pose; the attacker below is restored in
        // every case.
        if (execInfo.rcvStatus.isEnemyAlive)
        {
            execInfo.rcvBall.SetOffsetRotZ(0.0f);
            execInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
            execInfo.rcvBall.ChgChrIdleON();

            execInfo.rcvStatus.ShowLifeGaugeIfMyClientEnemy();


            // Plays the jump effect for the receiver once its pose and life gauge are back.
            _DispSpChrEffectJump(true, execInfo.rcvId);
        }

        // Attacker restoration: wait pose, rotation reset, jump effect, life gauge, then idle.
        execInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
        execInfo.atkBall.SetOffsetRotZ(0.0f);
        _DispSpChrEffectJump(true, execInfo.atkId);

        execInfo.atkStatus.ShowLifeGaugeIfMyClientEnemy();
        execInfo.atkBall.ChgChrIdleON();
    }
    #endregion 緊急精鋭猫スカッシュ!!

    #region 捨て身突撃かぼちゃ爆弾

    /// <summary>
    /// 捨て身突撃かぼちゃ爆弾
    /// 必殺起動フェイズを起動
    /// </summary>
    public void PhaseKabochaChokuretsuStart()
    {
        // Public entry that starts the pumpkin sequence.
        _PhaseSP_KabochaChokuretsu_Start();
    }

    /// <summary>
    /// 捨て身突撃かぼちゃ爆弾
    /// 矢印の更新
    /// </summary>
    public void KabochaChokuretsuSkillArrow(bool _firstFlag)
    {
        // Forwards the first-call flag to the shared arrow update.
        _UpdateArrow(_firstFlag);
    }

    /// <summary>
    /// Builds the info object from G_SklUseID, sets the status flag, and moves the phase to
    /// SKLEXECWAIT before the coroutine runs. The coroutine itself sets TURNEND when it finishes.
    /// </summary>
    private void _PhaseSP_KabochaChokuretsu_Start()
    {
        KabochaChokuretsuInfo execInfo = new KabochaChokuretsuInfo(G_SklUseID);
        _KabochaChokuretsu_Preparation(execInfo);
        SetPhaseSts(PHASE_STS.SKLEXECWAIT);
        StartCoroutine(_PhaseSP_KabochaChokuretsu(execInfo));
    }

    /// <summary>
    /// 捨て身突撃かぼちゃ爆弾
    /// 準備段階
    /// </summary>
    private void _KabochaChokuretsu_Preparation(KabochaChokuretsuInfo execInfo)
    {
        // Sets a status flag bit on the attacker for the whole sequence.
        // _KabochaChokuretsu_Cleanup clears the same constant, so the two values must stay equal.
        execInfo.atkStatus.setStatusFlag(134217728ul);
    }

    /// <summary>
    /// 捨て身突撃かぼちゃ爆弾
    /// 処理　コルーチン
    /// </summary>
    private IEnumerator _PhaseSP_KabochaChokuretsu(KabochaChokuretsuInfo execInfo)
    {
        yield return new WaitForFixedUpdate();

        // The pumpkin form appears and is held for one second before any movement.
        yield return StartCoroutine(_KabochaChokuretsu_ShowEffect(execInfo));

        // Sets up the shared movement routine: a piercing move that ignores damage-ex objects and
        // reports the first character it hits.
        SPMovementInfo KabochaMovement = new SPMovementInfo();
        KabochaMovement.ExecInfo = execInfo;
        KabochaMovement.MovingChrStatus = execInfo.atkStatus;
        KabochaMovement.UsedAttackType = AttackType.Pierce;
        KabochaMovement.IsAffectedByDamageExObject = false;
        KabochaMovement.isAffectedByPlayerDamageExObject = false;
        KabochaMovement.IsReturnFirstHitTarget = true;
        // The first-hit callback passes the hit ID to execInfo.SetTarget. The branches below then
        // test execInfo.rcvId.
        KabochaMovement.FirstHitCallback = (id) =>
        {
            execInfo.SetTarget(id);
        };

        // Takes the launch direction from the angle between the two global vectors G_VectED and
        // G_VectST.
        float angle = (float)NikuMath.GetPoint2Ang(G_VectED, G_VectST);
        execInfo.atkStatus.setMoveDir(angle);
        double startSpeed = RingCashManager.GetCharaBaseSpd(execInfo.atkId, execInfo.atkStatus.isBreakOn);
        // The dash runs at 1.2 times the character's base speed: for example, a base speed of 10
        // becomes 12.
        execInfo.atkStatus.setMoveSpd(startSpeed * 1.2f);

        // Waits until the movement routine has finished before checking whether a target was hit.
        yield return StartCoroutine(_SPMovement(KabochaMovement));

        // A negative rcvId means nothing was hit during the dash.
        if (execInfo.rcvId >= 0)
        {
            if (execInfo.rcvStatus.isEnemyAlive)
            {
                // Hit on a living target: cut-in, zoom on the attacker, rise, drop, zoom out, then
                // the return jump.
                yield return StartCoroutine(StartToEndCutinCo());
                RingCamera.ZoomINCHR(
                    execInfo.atkId,
                    execInfo.atkId,
                    0.25f);

                yield return this.WaitForFixedSeconds(0.25f);

                yield return StartCoroutine(_KabochaChokuretsu_Launch(execInfo));
                yield return StartCoroutine(_KabochaChokuretsu_Drop(execInfo));

                RingCamera.ZoomOUT(0.25f);

                yield return this.WaitForFixedSeconds(0.25f);

                yield return StartCoroutine(_KabochaChokuretsu_Resolve(execInfo));
            }
            else // 移動中に死亡で対象が消えていた場合
            {
                // The target died during the dash: the pumpkin form is removed, rotation is reset
                // and the target is stopped, but there is no launch or drop.
                _KabochaChokuretsu_HideEffect(execInfo);
                execInfo.atkBall.SetOffsetRotZ(0f);
                execInfo.target.Stop();
            }
        }
        else // 対象が見つからなかった場合
        {
            // No target was hit: the same restore as above, but there is no target to stop.
            _KabochaChokuretsu_HideEffect(execInfo);
            execInfo.atkBall.SetOffsetRotZ(0f);
        }

        // Runs in all three branches with whatever totalDamage has built up, which is only added
        // to in the drop step.
        yield return StartCoroutine(spMobAnaStart(execInfo.totalDamage));

        // The cleanup clears the status flag before the phase ends the turn.
        _KabochaChokuretsu_Cleanup(execInfo);
        SetPhaseSts(PHASE_STS.TURNEND);
    }

    /// <summary>
    /// 捨て身突撃かぼちゃ爆弾
    /// 特殊エフェクト出現処理
    /// </summary>
    private IEnumerator _KabochaChokuretsu_ShowEffect(KabochaChokuretsuInfo execInfo)
    {
        // Hides the character's body and shows the pumpkin object in its place;
        // _KabochaChokuretsu_HideEffect reverses this.
        execInfo.atkBall.SetBodyDispOFF();
        execInfo.Kabocha.SetActive(true);

        yield return this.WaitForFixedSeconds(1.0f);
    }

    /// <summary>
    /// 捨て身突撃かぼちゃ爆弾
    /// 特殊エフェクト除去処理
    /// </summary>
    private void _KabochaChokuretsu_HideEffect(KabochaChokuretsuInfo execInfo)
    {
        execInfo.atkBall.SetBodyDispON();
        execInfo.Kabocha.SetActive(false);
        // Also puts the attacker back into the wait pose, so every exit path leaves it idle.
        execInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
    }

    /// <summary>
    /// 捨て身突撃かぼちゃ爆弾
    /// 上昇コルーチン
    /// </summary>
    private IEnumerator _KabochaChokuretsu_Launch(KabochaChokuretsuInfo execInfo)
    {
        // Turns the attacker upside down for the ascent, and its shadow shrinks alongside.
        execInfo.atkBall.SetOffsetRotZ(180f);
        StartCoroutine(execInfo.atkBall.ShadowScaleOut(KUMO_SPD_WAIT, 0f, 0f, 0f, NORVIRIX.Easing.QuadOut));
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            // Height rises from 0 to 1000 with QuadOut over KUMO_SPD_WAIT, taking the attacker
            // well above the ring.
            float height = NikuEase.Lerp(0f, 1000f, _t, NikuEase.EASING.QuadOut);
            execInfo.atkBall.SetOffsetPos(Vector2.up * height);
        }, KUMO_SPD_WAIT));
    }

    /// <summary>
    /// 捨て身突撃かぼちゃ爆弾
    /// 落下コルーチン
    /// </summary>
    private IEnumerator _KabochaChokuretsu_Drop(KabochaChokuretsuInfo execInfo)
    {
        // Switches the pumpkin's sprite to the cross sprite for the fall.
        execInfo.Kabocha.script.MainSprite.spriteName = execInfo.Kabocha.script.GrandCrossSpriteName;

        ChrStatus rcvStatus = execInfo.rcvStatus;
        // The camera zooms to the offset from the attacker to the receiver, which is where the
        // attacker will land.
        Vector2 diff = rcvStatus.nowpos2 - execInfo.atkStatus.nowpos2;
        RingCamera.ZoomInFree(diff.x, diff.y, 0.25f, false);

        // Holds for 0.8 seconds while the attacker is still raised, before it is moved.
        yield return this.WaitForFixedSeconds(0.8f);

        execInfo.atkBall.SetOffsetRotZ(90f);
        // Moves the attacker's ring position onto the receiver while it is still 1000 above, so
        // the fall lands exactly on the target.
        execInfo.atkStatus.setNowPos(rcvStatus.nowpos);
        StartCoroutine(execInfo.atkBall.ShadowScaleIn(KUMO_SPD_WAIT, 0f, 0f, 0f, NORVIRIX.Easing.QuadIn));
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            // Mirrors the launch: the height falls from 1000 to 0 with QuadIn, speeding up toward
            // impact.
            float height = NikuEase.Lerp(1000f, 0f, _t, NikuEase.EASING.QuadIn);
            execInfo.atkBall.SetOffsetPos(Vector2.up * height);
        }, KUMO_SPD_WAIT));

        // Stops the target only after landing, so it stays in place during the fall.
        execInfo.target.Stop();
        _StartSkillOnomatopoeia(execInfo.rcvId, execInfo.rcvStatus.sizeH + 20f, 0, true);

        //画面揺れ
        SetBoundEffect(150, 0.5f, false);

        //ひび表示演出
        GimicManager.Instance.SetGimicPrefab(rcvStatus.nowpos.x, rcvStatus.nowpos.y, GimicManager.GIMIC_OBJ_ID.CRACK, 5f);

        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_28);
        HitStop.Instance.SetHitStop(
            execInfo.atkId,
            NIKU_ENUMS.HITTYPE.SKILL,
            true,
            0f
        );

        // Checks character slots 0 to 19 for splash damage, skipping the user and any character
        // that isTargetChr rejects.
        for (int checkId = 0; checkId < 20; ++checkId)
        {
            if (checkId == G_SklUseID)
            {
                continue;
            }

            ChrStatus checkStatus = G_Ring.ChrList[checkId];
            if (!checkStatus.isTargetChr())
            {
                continue;
            }

            // Measures the distance from the landing point to each character's centre, minus that
            // character's size. For example, a distance of 180 with sizeH 50 gives 130, which is
            // within 140 and hits; a distance of 200 gives 150, which misses. The receiver itself
            // is at distance 0.
            double distance = Vector2.Distance(checkStatus.nowpos2, rcvStatus.nowpos2);
            if (distance - checkStatus.sizeH <= 140)
            {
                SetCharaPat(checkId, NIKU_ENUMS.DISPPAT.DMAGE);
                
                checkStatus.chrBall.SetKnockBack();

                _SetSkillHitEffect(execInfo.atkId, checkId, checkStatus.nowpos2, 0.25f, false, false, execInfo.atkStatus);

                // Each caught character takes its own GetSkillDmage with a count of 5. The
                // returned value is added to totalDamage and shown as the hit number.
                var dmg = (int)ACTUAL_SP_UpdateDamageWithAddStatus(checkId, G_SklUseID, (int)GetSkillDmage(checkId), 5, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
                execInfo.totalDamage += dmg;
                SetHitDmagePos(checkId, execInfo.atkId, dmg, false, false, true);
            }
        }
    }

    /// <summary>
    /// 捨て身突撃かぼちゃ爆弾
    /// 元の場所に戻るコルーチン
    /// </summary>
    private IEnumerator _KabochaChokuretsu_Resolve(KabochaChokuretsuInfo execInfo)
    {
        // Jumps from the landing spot back to the attacker's position from before the dash.
        Vector2 startPos = execInfo.atkStatus.nowpos2;
        Vector2 endPos = execInfo.atkInitialPos;

        // directionMod is -1 when returning to the right and +1 otherwise, and it sets the sign of
        // the final rotation.
        int directionMod = endPos.x > startPos.x ? -1 : +1;
        
        // Makes sure the pumpkin form is removed exactly once, on the first step past the halfway
        // point.
        bool hasTransformed = false;

        float startAngle = execInfo.atkBall.GetOffsetRotZ();
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            Vector2 currentPos = NikuEase.Lerp((Vector3)startPos, (Vector3)endPos, _t, NikuEase.EASING.Linear);
            execInfo.atkStatus.setNowPos((Vector3)currentPos);

            // Height follows a wave up to 200, giving an arc that leaves and lands at ground
            // level.
            float height = NikuEase.LerpWave(0f, 200f, _t, NikuEase.EASINGWAVE.QuadOutInWave);
            execInfo.atkBall.SetOffsetPos(Vector2.up * height);

            if (_t > 0.5f && !hasTransformed)
            {
                _KabochaChokuretsu_HideEffect(execInfo);
                hasTransformed = true;
            }

            // Rotation runs from the angle left by the drop to SD_ROT_RETURNJUMP, signed by the
            // direction of travel.
            float curRot = NikuEase.Lerp(startAngle, SD_ROT_RETURNJUMP * directionMod, _t);
            execInfo.atkBall.SetOffsetRotZ(curRot);
        }, 0.5f));
    }

    /// <summary>
    /// 捨て身突撃かぼちゃ爆弾
    /// 後処理
    /// </summary>
    private void _KabochaChokuretsu_Cleanup(KabochaChokuretsuInfo execInfo)
    {
        // Clears the same flag bit that _KabochaChokuretsu_Preparation set, then removes the
        // effect objects.
        execInfo.atkStatus.clrStatusFlag(134217728ul);
        execInfo.ClearEffect();
    }

    #endregion 捨て身突撃かぼちゃ爆弾

    #region 押し上げラスカルシートしぼり

    /// <summary>
    /// 押し上げラスカルシートしぼり
    /// 開始処理
    /// </summary>
    public void PhaseSP_OKANSheetSqueeze()
    {
        // Public entry that starts the sheet-squeeze sequence.
        StartCoroutine(_PhaseSP_OKANSheetSqueeze());
    }

    /// <summary>
    /// 押し上げラスカルシートしぼり
    /// フェーズ起動コルーチン
    /// </summary>
    private IEnumerator _PhaseSP_OKANSheetSqueeze()
    {
        // Waits half a second before the info object is built from the global user and hit IDs.
        yield return this.WaitForFixedSeconds(0.5f);
        OKANSheetSqueezeInfo sklInfo = new OKANSheetSqueezeInfo(G_SklUseID, G_SklHitID);
        OKANSheetSqueezeSetUp(sklInfo);
        yield return StartCoroutine(OKANSheetSqueezeAtkUpSideDown(sklInfo));
        yield return StartCoroutine(StartToEndCutinCo());
        yield return StartCoroutine(OKANSheetSqueezeFirstRolling(sklInfo));
        yield return this.WaitForFixedSeconds(0.2f);
        yield return StartCoroutine(OKANSheetSqueezeSecondRolling(sklInfo));
        yield return this.WaitForFixedSeconds(0.2f);
        yield return StartCoroutine(OKANSheetSqueezeReturnRolling(sklInfo));
        yield return this.WaitForFixedSeconds(0.2f);
        yield return StartCoroutine(OKANSheetSqueezeCharBend(sklInfo));
        // Damage is applied after the bend and before the return jump. That sets allDamage, which
        // spMobAnaStart then reads.
        OKANSheetSqueezeUpdateDamage(sklInfo);
        yield return StartCoroutine(OKANSheetSqueezeAtkReturnJump(sklInfo));
        yield return StartCoroutine(spMobAnaStart(sklInfo.allDamage));
        yield return StartCoroutine(OKANSheetSqueezeExit(sklInfo));
        SetPhaseSts(PHASE_STS.TURNEND);
    }

    /// <summary>
    /// 押し上げラスカルシートしぼり
    /// セットアップ処理
    /// </summary>
    private void OKANSheetSqueezeSetUp(OKANSheetSqueezeInfo _sklInfo)
    {
        // The weak-hit result decides the damage stored for this hit.
        _sklInfo.hitWeak = ChkHitWeak(_sklInfo.rcvId, _sklInfo.atkId);
        _sklInfo.hitDamage = GetSkillDamageWeakCheck(_sklInfo.rcvId, _sklInfo.hitWeak);
        // Starts the one-on-one special mode and turns off the effects of both characters for the
        // sequence.
        StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VS1);
        OKANSheetSqueezeAllEffectsOnOff(false, _sklInfo.atkId, _sklInfo.rcvId);
    }

    /// <summary>
    /// 押し上げラスカルシートしぼり
    /// 後処理
    /// </summary>
    private IEnumerator OKANSheetSqueezeExit(OKANSheetSqueezeInfo _sklInfo)
    {
        yield return new WaitForFixedUpdate();

        // The attacker's effects come back right away; the receiver's come back only after its
        // recovery jump, and only if it is alive.
        OKANSheetSqueezeAllEffectsOnOff(true, _sklInfo.atkId);

        if (isChrAlive(_sklInfo.rcvId))
        {
            _sklInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
            float stAngle = _sklInfo.rcvBall.GetOffsetRotZ();
            // The receiver jumps in place, turning from its current angle back to 0.
            _sklInfo.rcvBall.SetCommonJumpTurn(_sklInfo.rcvPos, _sklInfo.rcvPos, 80f, 5f, stAngle, 0f, 0);
            // Waits for the receiver's ball to report ready before turning its effects back on.
            yield return StartCoroutine(_sklInfo.rcvBall.WaitForConfReady());
            OKANSheetSqueezeAllEffectsOnOff(true, _sklInfo.rcvId);
        }

        // Shadows come back on both characters, alive or not; the first roll turned them off.
        _sklInfo.atkBall.SetShadowON();
        _sklInfo.rcvBall.SetShadowON();
    }

    /// <summary>
    /// 押し上げラスカルシートしぼり
    /// 攻撃側の左右反転処理
    /// </summary>
    private IEnumerator OKANSheetSqueezeAtkUpSideDown(OKANSheetSqueezeInfo _sklInfo)
    {
        yield return this.WaitForFixedSeconds(KUMO_SPD_WAIT);

        //キャラクターを敵の方を向かせる
        Vector3 stPos = _sklInfo.atkPos;
        // The attacker moves next to the receiver, charaSetDistance away on the side chosen by
        // firstHitLeftFlg, and turns half a circle in the matching direction.
        Vector3 edPos = _sklInfo.rcvPos + Vector3.right * (_sklInfo.firstHitLeftFlg ? -_sklInfo.charaSetDistance : _sklInfo.charaSetDistance);
        float edRot = _sklInfo.firstHitLeftFlg ? -180f : 180f;
        // The attacker's 0.15-second move and the receiver's shaking run together, and the step
        // ends when both coroutines finish.
        List<Coroutine> crList = new List<Coroutine>();

        crList.Add(StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            _sklInfo.atkStatus.setNowPos(NikuEase.Lerp(stPos, edPos, _t));
            _sklInfo.atkBall.SetOffsetRotZ(NikuEase.Lerp(0.0f, edRot, _t));
        }, 0.15f)));
        _sklInfo.rcvBall.ChgChrIdleOFF();
        // The receiver leaves its idle animation and takes the damage pose as it is grabbed.
        _sklInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
        crList.Add(StartCoroutine(CommonVibrationTransform(7, 1.5f, DEVIL_WAIT_TIME, 1.0f, _sklInfo.rcvBall.transform)));

        yield return this.WaitForCoroutineGroup(crList);
    }

    /// <summary>
    /// 押し上げラスカルシートしぼり
    /// 第一回転の処理
    /// </summary>
    private IEnumerator OKANSheetSqueezeFirstRolling(OKANSheetSqueezeInfo _sklInfo)
    {
        yield return new WaitForFixedUpdate();

        // Both characters are placed on their shared midpoint. Opposite offsets of half the
        // distance keep them apart on screen: for example, charaSetDistance 100 with the flag
        // false gives the attacker +50 and the receiver -50.
        Vector3 medPos = NikuMath.GetMedPoint((Vector2)_sklInfo.atkPos, (Vector2)_sklInfo.rcvPos);
        float moveMedVal = _sklInfo.firstHitLeftFlg ? -_sklInfo.charaSetDistance / 2 : _sklInfo.charaSetDistance / 2;
        _sklInfo.atkStatus.setNowPos(medPos);
        _sklInfo.rcvStatus.setNowPos(medPos);
        _sklInfo.atkBall.GetTrans().localPosition = medPos;
        _sklInfo.rcvBall.GetTrans().localPosition = medPos;
        _sklInfo.atkBall.SetOffsetPos(Vector2.right * moveMedVal);
        _sklInfo.rcvBall.SetOffsetPos(Vector2.left * moveMedVal);
        _sklInfo.atkBall.SetShadowOFF();
        _sklInfo.rcvBall.SetShadowOFF();

        // The roll covers 300 toward the flag's side, reduced if it would pass the ±300 bound. For
        // example, with the flag false, atkPos.x 100 and sizeH 20: overDist is 100, rollEdPosX
        // becomes 300 - 140 = 160, and the attacker ends at x 260.
        float rollEdPosX = _sklInfo.firstHitLeftFlg ? -300f : 300f;
        if (_sklInfo.firstHitLeftFlg)
        {
            // The left-side case mirrors this: atkPos.x -100 gives overDist -100 and rollEdPosX
            // -160, ending at x -260.
            if (_sklInfo.atkPos.x + rollEdPosX < -300)
            {
                float overDist = (_sklInfo.atkPos.x + rollEdPosX) - -300;
                rollEdPosX -= overDist - (_sklInfo.atkStatus.sizeH * 2.0f);
            }
        }
        else
        {
            if (_sklInfo.atkPos.x + rollEdPosX > 300)
            {
                float overDist = (_sklInfo.atkPos.x + rollEdPosX) - 300;
                rollEdPosX -= overDist + (_sklInfo.atkStatus.sizeH * 2.0f);
            }
        }

        // The first roll rises 50 and turns three quarters of a circle.
        yield return StartCoroutine(OKANSheetSqueezeRolling(_sklInfo, rollEdPosX, 50f, _sklInfo.firstHitLeftFlg ? 270f : -270f));

        // Every roll ends with the same sound and a light screen shake.
        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_30);
        G_BoundEffect.SetBoundEx(30, 0.5f, false, 10);
    }

    /// <summary>
    /// 押し上げラスカルシートしぼり
    /// 第二回転の処理
    /// </summary>
    private IEnumerator OKANSheetSqueezeSecondRolling(OKANSheetSqueezeInfo _sklInfo)
    {
        yield return new WaitForFixedUpdate();

        // The second roll goes the other way from the first, by PHANTOM_JUMP_MOVE, with the bound
        // check sides swapped to match.
        float rollEdPosX = _sklInfo.firstHitLeftFlg ? PHANTOM_JUMP_MOVE : -PHANTOM_JUMP_MOVE;

        if (!_sklInfo.firstHitLeftFlg)
        {
            if (_sklInfo.atkPos.x + rollEdPosX < -300)
            {
                float overDist = (_sklInfo.atkPos.x + rollEdPosX) - -300;
                rollEdPosX -= overDist - (_sklInfo.atkStatus.sizeH * 2.0f);
            }
        }
        else
        {
            if (_sklInfo.atkPos.x + rollEdPosX > 300)
            {
                float overDist = (_sklInfo.atkPos.x + rollEdPosX) - 300;
                rollEdPosX -= overDist + (_sklInfo.atkStatus.sizeH * 2.0f);
            }
        }

        // Flat roll with a half turn.
        yield return StartCoroutine(OKANSheetSqueezeRolling(_sklInfo, rollEdPosX, 0.0f, _sklInfo.firstHitLeftFlg ? -180f : 180f));
        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_30);
        G_BoundEffect.SetBoundEx(30, 0.5f, false, 10);
    }

    /// <summary>
    /// 押し上げラスカルシートしぼり
    /// 戻り回転処理
    /// </summary>
    private IEnumerator OKANSheetSqueezeReturnRolling(OKANSheetSqueezeInfo _sklInfo)
    {
        yield return new WaitForFixedUpdate();

        // The distance is the gap from the current x back to the attacker's initial x, so this
        // roll brings the pair back to the start column.
        float rollEdPosX = _sklInfo.atkInitialPos.x - _sklInfo.atkPos.x;
        yield return StartCoroutine(OKANSheetSqueezeRolling(_sklInfo, rollEdPosX, 0.0f, _sklInfo.firstHitLeftFlg ? 180f : -180f));
        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_30);
        G_BoundEffect.SetBoundEx(30, 0.5f, false, 10);
    }

    /// <summary>
    /// 押し上げラスカルシートしぼり
    /// 回転処理の記述
    /// </summary>
    private IEnumerator OKANSheetSqueezeRolling(OKANSheetSqueezeInfo _sklInfo, float _rollEdPosX, float _rollEdPosY, float _rotVal)
    {
        yield return new WaitForFixedUpdate();

        // Start positions and the attacker's angle are read once. Both balls rotate from that same
        // angle, so they turn as one.
        Vector3 atkStPos = _sklInfo.atkPos;
        Vector3 rcvStPos = _sklInfo.rcvPos;
        float rotStAngle = _sklInfo.atkBall.GetTrans().localEulerAngles.z;

        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            _sklInfo.atkBall.GetTrans().localEulerAngles = Vector3.forward * NikuEase.Lerp(rotStAngle, rotStAngle + _rotVal, _t);
            _sklInfo.rcvBall.GetTrans().localEulerAngles = Vector3.forward * NikuEase.Lerp(rotStAngle, rotStAngle + _rotVal, _t);

            // x moves linearly, and y follows a wave that peaks at _rollEdPosY and returns to 0.
            // With _rollEdPosY 0, the roll stays level.
            float posValX = NikuEase.Lerp(0f, _rollEdPosX, _t);
            float posValY = NikuEase.LerpWave(0f, _rollEdPosY, _t, NikuEase.EASINGWAVE.LinearWave);
            // The same displacement is added to both characters, so their spacing never changes
            // during a roll.
            _sklInfo.atkStatus.setNowPos(atkStPos + new Vector3(posValX, posValY));
            _sklInfo.rcvStatus.setNowPos(rcvStPos + new Vector3(posValX, posValY));

            // Copies the updated positions to the transforms on each step.
            _sklInfo.atkBall.GetTrans().localPosition = _sklInfo.atkPos;
            _sklInfo.rcvBall.GetTrans().localPosition = _sklInfo.rcvPos;
        }, 0.25f));
    }

    /// <summary>
    /// 押し上げラスカルシートしぼり
    /// しわを寄せ始める処理
    /// </summary>
    private IEnumerator OKANSheetSqueezeCharBend(OKANSheetSqueezeInfo _sklInfo)
    {
        yield return new WaitForFixedUpdate();

        // The attacker and receiver take opposite offset rotations by this amount: 90 or
        // KMO_TURN_ROT, depending on the side.
        float rotVal = _sklInfo.firstHitLeftFlg ? 90f : KMO_TURN_ROT;
        // Both characters are repositioned relative to the attacker's position, and the attacker's
        // ball is offset upward by charaSetDistance.
        _sklInfo.atkStatus.setNowPos(_sklInfo.atkPos + Vector3.down * (_sklInfo.charaSetDistance / 2));
        _sklInfo.rcvStatus.setNowPos(_sklInfo.atkPos);
        _sklInfo.atkBall.GetTrans().localPosition = _sklInfo.atkPos;
        _sklInfo.rcvBall.GetTrans().localPosition = _sklInfo.rcvPos;
        _sklInfo.atkBall.SetOffsetPos(Vector2.up * _sklInfo.charaSetDistance);
        _sklInfo.rcvBall.SetOffsetPos(Vector2.zero);

        // The transform rotations left by the rolls are zeroed before the offset rotations are
        // applied.
        _sklInfo.atkBall.GetTrans().localEulerAngles = Vector3.zero;
        _sklInfo.rcvBall.GetTrans().localEulerAngles = Vector3.zero;
        _sklInfo.atkBall.SetOffsetRotZ(rotVal);
        _sklInfo.rcvBall.SetOffsetRotZ(-rotVal);

        // The receiver's shaking starts now and is awaited only after the bend fade, so the two
        // overlap.
        Coroutine cr = StartCoroutine(CommonVibrationTransform(15, 2f, DEVIL_WAIT_TIME, 1f, _sklInfo.rcvBall.transform));
        float archRot = _sklInfo.firstHitLeftFlg ? 30f : KUMO_ROT_MOVERT2Z;

        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            // Head and body are bent in opposite directions by archRot, curving both characters by
            // the same amount.
            _sklInfo.atkBall.SetHeadOnlyAngle(NikuEase.Lerp(0f, archRot, _t));
            _sklInfo.atkBall.SetBodyOnlyAngle(NikuEase.Lerp(0f, -archRot, _t));
            _sklInfo.rcvBall.SetHeadOnlyAngle(NikuEase.Lerp(0f, archRot, _t));
            _sklInfo.rcvBall.SetBodyOnlyAngle(NikuEase.Lerp(0f, -archRot, _t));
        }, 0.3f));
        // Waits for the shaking to finish if it runs longer than the 0.3-second bend.
        yield return cr;
        yield return this.WaitForFixedSeconds(0.3f);
    }

    /// <summary>
    /// 押し上げラスカルシートしぼり
    /// ダメージ計算処理
    /// </summary>
    private void OKANSheetSqueezeUpdateDamage(OKANSheetSqueezeInfo _sklInfo)
    {
        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_29);
        _StartSkillOnomatopoeia(_sklInfo.atkId, 130, 150, true);
        _SetSkillHitEffect(_sklInfo.atkId, _sklInfo.rcvId, _sklInfo.rcvPos, 0.2f, false, _sklInfo.hitWeak, _sklInfo.atkStatus);
        G_BoundEffect.SetBoundEx(40, 0.5f, false, 15);

        _sklInfo.rcvStatus.ShowLifeGaugeIfMyClientEnemy();

        // The damage before the hit is read before the update, so the number shown is only this
        // hit: for example, 300 before and 1200 after shows 900.
        int preDmg = _sklInfo.rcvStatus.getSklDmage();
        _sklInfo.allDamage = (int)ACTUAL_SP_UpdateDamageWithAddStatus(_sklInfo.rcvId, _sklInfo.atkId, _sklInfo.hitDamage, -1, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
        SetHitDmagePos(_sklInfo.rcvId, _sklInfo.atkId, _sklInfo.allDamage - preDmg, false, false, true);

        // Straightens the head and body bends once the hit lands.
        _sklInfo.atkBall.SetHeadOnlyAngle(0);
        _sklInfo.atkBall.SetBodyOnlyAngle(0);
        _sklInfo.rcvBall.SetHeadOnlyAngle(0);
        _sklInfo.rcvBall.SetBodyOnlyAngle(0);

        // A receiver that isDownDead reports as down gets an extra status flag bit.
        if (isDownDead(_sklInfo.rcvId))
        {
            _sklInfo.rcvStatus.setStatusFlag(1024ul);
        }
    }

    #endregion 押し上げラスカルシートしぼり
}
