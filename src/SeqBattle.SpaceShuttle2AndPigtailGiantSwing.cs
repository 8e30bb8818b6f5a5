/*
 * Plays two battle skills as chains of coroutines. The shuttle skill drops the receiver onto the
 * ring and sends the attacker through it in four diagonal kicks that alternate sides; each kick
 * fires a hit callback that stops the receiver's current motion and starts a new knockback. A
 * final dive then plays, and a cleanup method restores both characters. The pigtail skill filters
 * its hit list, plays a cut-in, and then has the caster leap at each target in list order and
 * fling it across the ring. Both skills add each hit's damage to execInfo.totalDamage. Helper
 * coroutines are sometimes yielded on and sometimes left running in parallel, so many movements
 * overlap.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using static NIKU_ENUMS;
using Beltelio;

using System;
using NORVIRIX;

using System.Linq;

using Ease = NikuEase;
using EASING = NikuEase.EASING;
using EASINGWAVE = NikuEase.EASINGWAVE;

public partial class SeqBattle : UIBase
{
    // 以下、新しくスキルを実装するメソッドをここに定義していく
    #region 実装

    // ===================================================

    IEnumerator SpaceShuttle2_ContinousKick(SpaceShuttle2HeadInfo execInfo)
    {
        // The 0.3 stored here is used as the length of each kick and as the delay before each
        // afterburner object is detached, so changing it retimes both.
        execInfo.continousKickSpeed = 0.3f;
        float enemyKnockBackTime = 0.3f;
        const float kickRange = 1700;
        const float enemyKnockBackVal = 300f;
        // Sign applied to every kick and knockback angle; it flips after each kick, so the passes
        // come from alternate sides.
        float dir = execInfo.bKickStartDirLeft ? 1 : -1;

        // The receiver falls from 1000 above the ring centre to 250 below it over 0.5 s, and the
        // first kick is aimed at that landing point.
        var enemyStartPos = NIKU.RingMiddleCenter + Vector2.up * 1000;
        var enemyEndPos = NIKU.RingMiddleCenter + Vector2.down * 250;

        execInfo.rcvBall.SetOffsetRotZ(180, false);
        // The handle is kept so each hit callback can stop this motion and replace it with a
        // knockback.
        var enemyMovement = StartCoroutine(SpaceShuttle2_MoveFunc(
            execInfo, execInfo.rcvStatus, enemyStartPos, enemyEndPos, 0.5f, EASING.Linear,
            false
        ));
        // The wait is 0.5 - 0.5*0.3 = 0.35 s. Each kick path is centred on the target, so it
        // crosses the target at the kick's halfway point, 0.15 s in. The first hit therefore lands
        // at 0.5 s, just as the fall ends.
        yield return this.WaitForFixedSeconds(0.5f - 0.5f * execInfo.continousKickSpeed);


        float atkRot = SD_ROT_ATACKJUMP4;
        float enemyDirRot = 65;
         
        execInfo.atkBall.SetOffsetRotZ((atkRot * dir) + 180, false);
        // The start is 850 (half of kickRange) behind enemyEndPos along the rotated up vector, and
        // the end is 1700 beyond the start. The path is therefore centred on the receiver's
        // landing point.
        var kickStartPos = enemyEndPos + ((Vector2)Vector2.up).GetRotated(atkRot * dir) * -1 * (kickRange * 0.5f);
        var kickEndPos = kickStartPos + ((Vector2)Vector2.up).GetRotated(atkRot * dir) * kickRange;
        execInfo.atkStatus.setNowPos(kickStartPos);
        execInfo.atkBall.SetPos(kickStartPos);
        execInfo.move_particle.SetActive(true);

        // Each kick uses the next afterburner slot, 0 to 3, and the final dive uses slot 4, so
        // backFire must hold at least five entries.
        StartCoroutine(SpaceShuttle2_BackFirePlayAnim(execInfo, 0, execInfo.continousKickSpeed));
        // The lambda captures enemyEndPos and enemyStartPos as variables, not values. Its update
        // of enemyEndPos is what the next kick's path is centred on.
        Action del = () =>
        {
            StopCoroutine(enemyMovement);
            enemyStartPos = enemyEndPos;
            // The first knockback is only half strength: 150 units at 65 degrees, mirrored by dir.
            enemyEndPos = enemyStartPos + ((Vector2)Vector2.up).GetRotated(enemyDirRot * dir) * enemyKnockBackVal * 0.5f;
            execInfo.rcvStatus.SetCharaPat(DISPPAT.DMAGE);

            SoundManagerUI.Instance.PlaySE(SeId.SE_29);
            // The damage is accumulated without being shown. FinalKick later displays the running
            // total in one number.
            execInfo.totalDamage += (int)BKUP_SP_UpdateDmage(execInfo.rcvId, execInfo.atkId, execInfo.skillDmg, 2);
            _SetSkillHitEffect(execInfo.atkId, execInfo.rcvId, execInfo.rcvStatus.nowpos2 + execInfo.rcvBall.GetOffsetPos(), 0.01f, false, false, execInfo.rcvStatus, 1, 1, true);
            enemyMovement = StartCoroutine(SpaceShuttle2_MoveFunc(
                execInfo, execInfo.rcvStatus, enemyStartPos, enemyEndPos, enemyKnockBackTime, EASING.Linear,
                true, 1, enemyKnockBackTime, execInfo.rcvBall.GetOffsetRotZ(), execInfo.rcvBall.GetOffsetRotZ() + SD_ROT_RETURNJUMP
            ));
        };
        // enemyEndPos.x is evaluated when the call is made, so the trigger stays at the old
        // landing x even after the callback moves enemyEndPos.
        yield return StartCoroutine(SpaceShuttle2_KickFunc(
            execInfo, kickStartPos, kickEndPos, enemyEndPos.x, execInfo.continousKickSpeed, EASING.Linear,
            callback: del
        ));

        // If the callback fired, enemyEndPos now holds the knockback destination, and the next
        // pass is centred there rather than on the receiver's current in-flight position.
        dir *= -1;
        kickStartPos = enemyEndPos + ((Vector2)Vector2.up).GetRotated(atkRot * dir) * -1 * (kickRange * 0.5f);
        kickEndPos = enemyEndPos + ((Vector2)Vector2.up).GetRotated(atkRot * dir) * (kickRange * 0.5f);
        execInfo.atkBall.SetOffsetRotZ((atkRot * dir) + 180, false);
        StartCoroutine(SpaceShuttle2_BackFirePlayAnim(execInfo, 1, execInfo.continousKickSpeed));
        del = () =>
        {
            StopCoroutine(enemyMovement);
            enemyStartPos = enemyEndPos;
            // The angle drops by 5 on each later hit (60, then 55), with the full 300-unit
            // knockback.
            enemyDirRot -= 5;
            enemyEndPos = enemyStartPos + ((Vector2)Vector2.up).GetRotated(enemyDirRot * dir) * enemyKnockBackVal;
            execInfo.rcvStatus.SetCharaPat(DISPPAT.DMAGE);

            SoundManagerUI.Instance.PlaySE(SeId.SE_29);
            execInfo.totalDamage += (int)BKUP_SP_UpdateDmage(execInfo.rcvId, execInfo.atkId, execInfo.skillDmg, 2);
            _SetSkillHitEffect(execInfo.atkId, execInfo.rcvId, execInfo.rcvStatus.nowpos2 + execInfo.rcvBall.GetOffsetPos(), 0.01f, false, false, execInfo.rcvStatus, 1, 1, true);
            enemyMovement = StartCoroutine(SpaceShuttle2_MoveFunc(
                execInfo, execInfo.rcvStatus, enemyStartPos, enemyEndPos, enemyKnockBackTime, EASING.Linear,
                true, 1, enemyKnockBackTime, execInfo.rcvBall.GetOffsetRotZ(), execInfo.rcvBall.GetOffsetRotZ() + SD_ROT_RETURNJUMP
            ));
        };
        yield return StartCoroutine(SpaceShuttle2_KickFunc(
            execInfo, kickStartPos, kickEndPos, enemyEndPos.x, execInfo.continousKickSpeed, EASING.Linear,
            callback: del
        ));
        dir *= -1;
        kickStartPos = enemyEndPos + ((Vector2)Vector2.up).GetRotated(atkRot * dir) * -1 * (kickRange * 0.5f);
        kickEndPos = enemyEndPos + ((Vector2)Vector2.up).GetRotated(atkRot * dir) * (kickRange * 0.5f);
        execInfo.atkBall.SetOffsetRotZ((atkRot * dir) + 180, false);
        StartCoroutine(SpaceShuttle2_BackFirePlayAnim(execInfo, 2, execInfo.continousKickSpeed));
        del = () =>
        {
            StopCoroutine(enemyMovement);
            enemyStartPos = enemyEndPos;
            enemyDirRot -= 5;
            enemyEndPos = enemyStartPos + ((Vector2)Vector2.up).GetRotated(enemyDirRot * dir) * enemyKnockBackVal;
            execInfo.rcvStatus.SetCharaPat(DISPPAT.DMAGE);

            SoundManagerUI.Instance.PlaySE(SeId.SE_29);
            execInfo.totalDamage += (int)BKUP_SP_UpdateDmage(execInfo.rcvId, execInfo.atkId, execInfo.skillDmg, 2);
            _SetSkillHitEffect(execInfo.atkId, execInfo.rcvId, execInfo.rcvStatus.nowpos2 + execInfo.rcvBall.GetOffsetPos(), 0.01f, false, false, execInfo.rcvStatus, 1, 1, true);
            enemyMovement = StartCoroutine(SpaceShuttle2_MoveFunc(
                execInfo, execInfo.rcvStatus, enemyStartPos, enemyEndPos, enemyKnockBackTime, EASING.Linear,
                true, 1, enemyKnockBackTime, execInfo.rcvBall.GetOffsetRotZ(), execInfo.rcvBall.GetOffsetRotZ() + SD_ROT_RETURNJUMP
            ));
        };
        yield return StartCoroutine(SpaceShuttle2_KickFunc(
            execInfo, kickStartPos, kickEndPos, enemyEndPos.x, execInfo.continousKickSpeed, EASING.Linear,
            callback: del
        ));
        dir *= -1;
        kickStartPos = enemyEndPos + ((Vector2)Vector2.up).GetRotated(atkRot * dir) * -1 * (kickRange * 0.5f);
        kickEndPos = enemyEndPos + ((Vector2)Vector2.up).GetRotated(atkRot * dir) * (kickRange * 0.5f);
        execInfo.atkBall.SetOffsetRotZ((atkRot * dir) + 180, false);
        StartCoroutine(SpaceShuttle2_BackFirePlayAnim(execInfo, 3, execInfo.continousKickSpeed));
        del = () =>
        {
            StopCoroutine(enemyMovement);
            enemyStartPos = enemyEndPos;
            enemyDirRot -= 40;
            // The last hit sends the receiver to 650 above the ring centre, the same point
            // FinalKick starts it from.
            enemyEndPos = NIKU.RingMiddleCenter + Vector2.up * 650;
            execInfo.rcvStatus.SetCharaPat(DISPPAT.DMAGE);

            SoundManagerUI.Instance.PlaySE(SeId.SE_29);
            execInfo.totalDamage += (int)BKUP_SP_UpdateDmage(execInfo.rcvId, execInfo.atkId, execInfo.skillDmg, 2);
            _SetSkillHitEffect(execInfo.atkId, execInfo.rcvId, execInfo.rcvStatus.nowpos2 + execInfo.rcvBall.GetOffsetPos(), 0.01f, false, false, execInfo.rcvStatus, 1, 1, true);
            enemyMovement = StartCoroutine(SpaceShuttle2_MoveFunc(
                execInfo, execInfo.rcvStatus, enemyStartPos, enemyEndPos, enemyKnockBackTime, EASING.Linear,
                true, 1, enemyKnockBackTime, execInfo.rcvBall.GetOffsetRotZ(), execInfo.rcvBall.GetOffsetRotZ() + SD_ROT_RETURNJUMP
            ));
        };
        yield return StartCoroutine(SpaceShuttle2_KickFunc(
            execInfo, kickStartPos, kickEndPos, enemyEndPos.x, execInfo.continousKickSpeed, EASING.Linear,
            callback: del
        ));

    }   // SpaceShuttle2_ContinousKick()

    /// <summary>
    /// Runs after the kicks. The receiver drops into the ring, and then the attacker dives from the
    /// same height to the centre to land the closing hit.
    /// </summary>
    IEnumerator SpaceShuttle2_FinalKick(SpaceShuttle2HeadInfo execInfo) {

        // The damage display is hidden here and shown again only after the final total is set.
        execInfo.rcvLife.HideDamageAnime();
        execInfo.move_particle.SetActive(false);
        var rcvStartPos = NIKU.RingMiddleCenter + Vector2.up * 650;
        var rcvEndPos = NIKU.RingMiddleCenter + Vector2.down * 50;
        execInfo.rcvBall.SetOffsetRotZ(180, false);
        yield return StartCoroutine(SpaceShuttle2_MoveFunc(
            execInfo, execInfo.rcvStatus, rcvStartPos, rcvEndPos, 0.2f, EASING.QuadOut,
            false
        ));
        // Landing impact for the receiver's drop, followed by a half-second pause before the
        // attacker's dive.
        G_BoundEffect.SetBoundEx(100, 0.1f, true, 4, false);
        SoundManagerUI.Instance.PlaySE(SeId.SE_25);
        yield return this.WaitForFixedSeconds(0.5f);


        var atkStartPos = NIKU.RingMiddleCenter + Vector2.up * 650;
        var atkEndPos = NIKU.RingMiddleCenter;
        execInfo.atkBall.SetOffsetRotZ(0, false);
        // Slot 4 plays the final animation and is detached after 0.3 s while the dive, which lasts
        // only 0.2 s, is already underway.
        StartCoroutine(SpaceShuttle2_BackFirePlayAnim(execInfo, 4, 0.3f, true));
        yield return StartCoroutine(SpaceShuttle2_MoveFunc(
            execInfo, execInfo.atkStatus, atkStartPos, atkEndPos, 0.2f, EASING.QuadOut,
            false
        ));
        execInfo.feather_particle.SetActive(true);

        // At this point totalDamage includes the four kick hits plus this hit, and that combined
        // figure is what gets displayed.
        SetKnockBack(execInfo.rcvId);
        execInfo.totalDamage += (int)BKUP_SP_UpdateDmage(execInfo.rcvId, execInfo.atkId, execInfo.skillDmg, 5);
        SetHitDmagePos(execInfo.rcvId, execInfo.atkId, execInfo.totalDamage);
        execInfo.rcvLife.ShowDamageAnime();
        _SetSkillHitEffect(execInfo.atkId, execInfo.rcvId, execInfo.rcvStatus.nowpos2 + execInfo.rcvBall.GetOffsetPos(), 0.5f, false, false, execInfo.atkStatus, 1, 1);
        _StartSkillOnomatopoeia(execInfo.atkId, 100, 120);
        G_BoundEffect.SetBoundEx(100, KUMO_SPD_WAIT, false, 4, false);
        SoundManagerUI.Instance.PlaySE(SeId.SE_28);
        yield return this.WaitForFixedSeconds(1.5f);
    }

    /// <summary>
    /// Shows one afterburner slot at its parent's origin and starts its animation without waiting
    /// for it. After detachDelay, it moves the object under the bullet manager's GameObject and
    /// gives it that layer. Because Transform.parent keeps the world position, the trail stays
    /// where it was left instead of following the attacker.
    /// </summary>
    IEnumerator SpaceShuttle2_BackFirePlayAnim(SpaceShuttle2HeadInfo execInfo, int index, float detachDelay, bool bFinal = false) {
        execInfo.backFire[index].SetActive(true);
        execInfo.backFire[index].localPosition = Vector3.zero;
        if(bFinal == false) {
            StartCoroutine(execInfo.backFire[index].script.flyAnim());
        } else {
            StartCoroutine(execInfo.backFire[index].script.finalAnim());
        }
        yield return this.WaitForFixedSeconds(detachDelay);

        var obj = execInfo.backFire[index].obj;
        var parent = BulletManager.Instance.gameObject;
        NGUITools.SetLayer(obj, parent.layer);
        obj.transform.parent = parent.transform;
    }

    IEnumerator SpaceShuttle2_MoveFunc(
        SpaceShuttle2HeadInfo execInfo,
        ChrStatus chrstatus, Vector2 startPos, Vector2 endPos,
        float moveTime, EASING easing = EASING.Linear,

        bool bRotating = false, int rotDir = 1, float rotSpeed = 0, float startAngle = 0, float endAngle = 0, float startDelay = 0
    ) {
        // startDelay defaults to 0, so most callers start the movement immediately.
        yield return this.WaitForFixedSeconds(startDelay);

        // The rotation is not yielded on and runs for rotSpeed seconds, independent of moveTime.
        // It uses the same easing as the movement, and its angle is multiplied by rotDir.
        if(bRotating == true) {
            StartCoroutine(Fade.FloatFade((_t) => {
                var SD_ROT = Ease.Lerp(startAngle, endAngle, _t, easing);
                chrstatus.chrBall.SetOffsetRotZ(SD_ROT * rotDir, false);
            }, rotSpeed));
        }
        // Only the position interpolation is awaited. The coroutine ends when the movement ends,
        // even if the rotation is still running.
        yield return StartCoroutine(Fade.FloatFade((_t) => {
            var pos = Ease.Lerp(startPos, endPos, _t, easing);
            chrstatus.setNowPos(pos, false);
        }, moveTime));
    }

    IEnumerator SpaceShuttle2_KickFunc(
        SpaceShuttle2HeadInfo execInfo,
        Vector2 startPos, Vector2 endPos, float xTrigger,
        float moveTime, EASING easing = EASING.Linear, float startDelay = 0,
        Action callback = null,
        bool bActivateParticle = false
    ) 
    {
        yield return this.WaitForFixedSeconds(startDelay);

        SoundManagerUI.Instance.PlaySE(SeId.SE_122);
        // Despite the name, this is a sign: 1 when the kick moves toward smaller x, otherwise -1.
        // For example, with a start x of 1000, an end x of 0 and a trigger of 500, the test
        // becomes true once pos.x drops below 500.
        var bKickDirLeft = (startPos.x > endPos.x) ? 1 : -1;
        var bExecuted = false;
        yield return StartCoroutine(Fade.FloatFade((_t) => {
            var pos = Ease.Lerp(startPos, endPos, _t, easing);
            execInfo.atkStatus.setNowPos(pos, false);
            // bExecuted makes the callback run at most once per kick. It is called without a null
            // check, so a caller whose path crosses xTrigger must pass one.
            if(bExecuted == false && (xTrigger - pos.x) * bKickDirLeft > 0) {
                callback();
                bExecuted = true;
            }
        }, moveTime));
    }

    /// <summary>
    /// Returns both characters to idle, clears their offsets, rotation and zoom, and restores life
    /// gauges and effects. The receiver is restored only if it is still alive. The first
    /// backFireNum afterburner slots and both particle objects are destroyed.
    /// </summary>
    void SpaceShuttle2_Cleanup(SpaceShuttle2HeadInfo execInfo) {
        execInfo.atkStatus.ToggleAllEffects(true);
        RingCamera.ZoomOUT();
        execInfo.atkBall.ChgChrIdleON();
        execInfo.atkBall.SetOffsetPos((Vector2)Vector3.zero);
        execInfo.atkBall.SetOffsetRotZ(0, false);
        execInfo.atkStatus.ShowLifeGaugeIfMyClientEnemy();

        if(execInfo.rcvStatus.isEnemyAlive) {
            execInfo.rcvBall.SetOffsetRotZ(0, false);
            execInfo.rcvStatus.ShowLifeGaugeIfMyClientEnemy();
            execInfo.rcvStatus.ToggleAllEffects(true);
            execInfo.rcvBall.ChgChrIdleON();
            execInfo.rcvBall.SetOffsetPos((Vector2)Vector3.zero);
        }
        for(int i = 0; i < execInfo.backFireNum; ++i) {
            execInfo.backFire[i].Destroy();
        }
        execInfo.feather_particle.Destroy();
        execInfo.move_particle.Destroy();
    }   // SpaceShuttle2_Cleanup()
    // ===================================================
    public void PhaseSP_PigtailGiantSwing() {
        // Public entry point that only starts the coroutine, so callers return immediately while
        // the skill plays over many frames.
        StartCoroutine(_PhaseSP_PigtailGiantSwing());
    }
    IEnumerator _PhaseSP_PigtailGiantSwing() {
        var execInfo = new PigtailGiantSwingInfo();
        execInfo.Initialize(G_SklUseID);
        execInfo.SetMainRcv(G_SklHitID);
        // The phase stays SKLEXECWAIT until the skill finishes and sets TURNEND at the end.
        SetPhaseSts(PHASE_STS.SKLEXECWAIT);
        _PigtailGiantSwing_Preparation(execInfo);
        // Waits one fixed update after preparation, before the cut-in starts.
        yield return YieldInstructionCache.WaitForFixedUpdate;

        #region スキル名カットイン演出
        yield return StartCoroutine(StartToEndCutinCo());
        #endregion

        // 攻撃モーション
        yield return StartCoroutine(_PigtailGiantSwing_ShowEffect(execInfo, true));

        // 攻撃モーション
        // Target markers are reset, and one marker is placed for each remaining target before
        // the per-target attacks.
        _PigtailGiantSwing_UpdateTargetAim(execInfo);
        // Targets are attacked strictly one after another in list order. Each leap starts from
        // wherever the previous one left the caster.
        for (int i = 0; i < execInfo.skillHitIdList.Count; i++) {
            yield return StartCoroutine(_PigtailGiantSwing_Attack(execInfo, execInfo.skillHitIdList[i]));
        }
        // The target markers are cleared once every target has been attacked.
        TargetAimManager.StopAll();

        // 当てたキャラのダメージを確定
        execInfo.skillHitIdList.ForEach((aId) => {
            // Each target is settled once with a LAST hit type, and the results are summed into
            // totalDamage for the closing display.
            execInfo.totalDamage += (int)ACTUAL_SP_UpdateDamageWithAddStatus(aId, execInfo.atkId, 0, 0, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
        });

        // Not yielded on: the sort flag and the effect toggle take effect at end of frame while
        // the following steps continue.
        StartCoroutine(_PigtailGiantSwing_ShowEffect(execInfo, false));
        _DispChrEffectJump(execInfo.atkId, true);
        if (execInfo.atkStatus.isMyClientEnemy)
        {
            execInfo.atkLife.SetGuageDispON();
        }

        yield return StartCoroutine(spMobAnaStart(execInfo.totalDamage));
        // Cleanup runs only after spMobAnaStart finishes, and before the turn ends.
        execInfo.CleanUp();

        SetPhaseSts(PHASE_STS.TURNEND);      // スキル発動処理を終わって次のフェーズへ
    }
    void _PigtailGiantSwing_Preparation(PigtailGiantSwingInfo execInfo) {
        _DispChrEffectJump(execInfo.atkId, false);
        if (execInfo.atkStatus.isMyClientEnemy)
        {
            execInfo.atkLife.SetGuageDispOFF();
        }
        // HitIdListのフィルタを掛け直す
        execInfo.skillHitIdList = G_SkillHitIdList.FindAll((aId) => { return GetChrStatus(aId).isTargetChr(); });
    }
    void _PigtailGiantSwing_UpdateTargetAim(PigtailGiantSwingInfo execInfo) {
        TargetAimManager.StopAll();
        execInfo.skillHitIdList.ForEach((aTargetId) => {
            // One idle marker is taken per target, and each follows that target's ball transform.
            var targetAim = TargetAimManager.GetIdleObj(execInfo.atkId);
            targetAim.Homing(GetChrBall(aTargetId).transform);
        });
    }
    IEnumerator _PigtailGiantSwing_ShowEffect(PigtailGiantSwingInfo execInfo, bool show) {
        if (show) {
             // SORT 更新確定用
             SortFlag = false;
             yield return YieldInstructionCache.WaitForEndOfFrame;
             
             // The main receiver draws on top (520), then the caster (510), then the other hit
             // targets (505).
             execInfo.atkBall.SetPriority(510);
             execInfo.rcvBall.SetPriority(520);

            execInfo.skillHitIdList.ForEach((checkId) => {
                if (checkId != execInfo.rcvId) {
                    G_Ring.ChrList[checkId].chrBall.SetPriority(505);
                }
            });

            // エフェクト表示
            execInfo.SkillEfc.SetActive(true);
            // The caster's body is hidden while the skill effect object is shown; the hide branch
            // reverses both.
            execInfo.atkBall.SetBodyDispOFF();

        }
        else {
            // SORT 更新確定用
            SortFlag = true;
            yield return YieldInstructionCache.WaitForEndOfFrame;
            execInfo.SkillEfc.SetActive(false);
            execInfo.atkBall.SetBodyDispON();
        }
    }

    IEnumerator _PigtailGiantSwing_Attack(PigtailGiantSwingInfo execInfo, int targetId) {
        // 参照
        var targetStatus = GetChrStatus(targetId);
        var targetBall = targetStatus.chrBall;
        var targetSize = targetStatus.sizeH;
        var atkSize = execInfo.atkStatus.sizeH;

        // 移動経路
        var startPos = execInfo.atkStatus.nowpos2;
        var targetPos = targetStatus.nowpos2;
        // A target closer to the ring centre than Radius gets an outward direction; otherwise the
        // direction points toward the centre. endPos stops short of the target by targetSize +
        // atkSize/2, on the side the target will be flung away from.
        var direction =
            Vector2.Distance(targetPos, NIKU.RING_CENTER_POS2) < execInfo.Radius
            ? (targetPos - NIKU.RING_CENTER_POS2).normalized
            : (NIKU.RING_CENTER_POS2 - targetPos).normalized;
        var endPos = targetStatus.nowpos2 - direction * (targetSize + (atkSize / 2));
        var travelDistance = Vector2.Distance(endPos, startPos);
        // The arc peaks at half the travel distance. For example, a 400-unit leap rises up to 200
        // units.
        var heightPeak = travelDistance / 2;
        // The leap always lasts 0.3 s, so longer distances are covered faster.
        var travelDuration = 0.3f;  // 実時間の秒数でアニメーション時間を決める
        yield return StartCoroutine(Fade.FloatFade((_t) => {
            var pos = Ease.Lerp(startPos, endPos, _t, EASING.Linear);
            var height = Ease.LerpWave(0, heightPeak, _t, EASINGWAVE.QuadOutInWave);
            execInfo.atkStatus.setNowPos(pos, false);
            execInfo.atkBall.SetOffsetPos(Vector2.up * height);
        }, travelDuration));
        yield return this.WaitForFixedSeconds(0.1f);

        yield return StartCoroutine(_PigtailGiantSwing_AttackMotion(execInfo, targetStatus, direction));
    }
    IEnumerator _PigtailGiantSwing_AttackMotion(PigtailGiantSwingInfo execInfo, ChrStatus targetStatus, Vector2 atkDir) {
        // 参照
        var targetId = targetStatus.chrid;
        var targetBall = targetStatus.chrBall;

        // The sign of atkDir.x mirrors both rotations; an x of exactly 0 counts as positive.
        var direction = atkDir.x >= 0 ? 1 : -1;
        // The somersault runs for 0.15 s in parallel, and the hit is timed by DEVIL_WAIT_TIME
        // rather than by the end of the somersault.
        var sommersaultCr = StartCoroutine(Fade.FloatFade((_t) =>
        {
            var height = Ease.LerpWave(0, 50, _t, EASINGWAVE.QuadOutInWave);
            execInfo.atkBall.SetOffsetPos(Vector2.up * height);

            var rot = Ease.Lerp(0, SD_ROT_RETURNJUMP, _t, EASING.QuadInOut) * direction;
            execInfo.atkBall.SetOffsetRotZ(rot, false);
        }, 0.15f));
        yield return this.WaitForFixedSeconds(DEVIL_WAIT_TIME);

        var targetStartPos = targetStatus.nowpos2;
        // The hit effect is placed one target height back along atkDir from the target's position.
        _SetSkillHitEffect(execInfo.atkId, targetId, targetStartPos - (atkDir * targetStatus.sizeH), 0.25f, false, false, execInfo.atkStatus, 1, 1, true);
        SoundManagerUI.Instance.PlaySE(SeId.SE_29);
        // This per-hit damage is displayed now; the amounts that go into the total are settled
        // later in the caller's loop.
        var damage = (int)BKUP_SP_UpdateDmage(targetId, execInfo.atkId, (int)GetSkillDmage(targetId), 1);
        targetStatus.SetCharaPat(DISPPAT.DMAGE);
        targetBall.ChgChrIdleOFF();
        SetHitDmagePos(targetId, execInfo.atkId, damage);

        var distanceToCenter = Vector2.Distance(targetStartPos, NIKU.RING_CENTER_POS2);
        var kickOut = distanceToCenter < execInfo.Radius;
        // Example: a target inside Radius gets a positive distance drawn from at least its current
        // distance (and at least Radius) up to MaxRadius, so it is pushed outward on its own side.
        // For a target outside Radius, atkDir points toward the centre and the distance is
        // negative, between -Radius and -MinRadius. It therefore lands back on its own side,
        // between MinRadius and Radius from the centre.
        var distance = (float)(
            kickOut ? 
                NikuMath.GetRandFLogic(
                    Mathf.Max(distanceToCenter, execInfo.Radius),
                    execInfo.MaxRadius
                ) : NikuMath.GetRandFLogic(
                    -execInfo.Radius,
                    -execInfo.MinRadius
                )
        );
        var targetEndPos = NIKU.RING_CENTER_POS2 + atkDir * distance;
        // The fling is not awaited and lasts 0.3 s, so it can still be running when the next
        // target's leap begins. The tilt rises to 45 degrees and back along a QuadIn time curve.
        StartCoroutine(Fade.FloatFade((_t) => {
            var pos = Ease.Lerp(targetStartPos, targetEndPos, _t, EASING.QuadOut);
            targetStatus.setNowPos(pos, false);

            var t = Ease.Lerp(0, 1, _t, EASING.QuadIn);
            var rot = Ease.LerpWave(0, 45, t, EASINGWAVE.LinearWave)
                * direction;
            targetBall.SetOffsetRotZ(rot, false);
        }, 0.3f));
        // Waits on the somersault so the caster's pose is finished before the next target is
        // attacked.
        yield return sommersaultCr;
    }   // _PigtailGiantSwing_AttackMotion()
    // ===================================================
    #endregion
}
