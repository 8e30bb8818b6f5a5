/*
 * Plays the animated stages of three special skills as Unity coroutines on the battle sequence.
 * The first skill swings the receiver round the attacker and throws it. The second skill pulls the
 * receiver to the ring centre, knocks it upward four times, then drops onto it with a shock wave.
 * For the third skill only the start, the aim area and the preparation are here. Each skill builds
 * one info object (ids, statuses, balls, flags) that every stage reads and writes. Stages are
 * chained with `yield return` so each finishes before the next, and concurrent coroutines are
 * stopped through shared flags such as `spinEnemy` and `loopStopF`.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class SeqBattle : UIBase {

    /// <summary>
    /// Carries the receiver to a point one `Radius` above the attacker, then slams it down four
    /// times, alternating sides. Every motion is a `FloatFade` callback that receives a normalized
    /// `_t` and lerps rotation and position. Status and ball positions are written together so the
    /// logical and drawn positions agree.
    /// </summary>
    private System.Collections.IEnumerator _HellBulletExpress_LiftEnemy(SeqBattle.HellBulletExpressInfo execInfo) {
        // Mirrors every angle below: +1 when the receiver started at or right of the attacker,
        // else -1. For example, receiver x=300 and attacker x=100 gives +1.
        int horizontalModifier = ((execInfo.rcvInitialPos.x >= execInfo.atkInitialPos.x) ? 1 : -1);
        // The wait matches the 0.25s zoom, so the zoom completes before the attacker starts
        // leaning.
        RingCamera.ZoomINCHR(execInfo.rcvId, execInfo.atkId, 0.25f);
        yield return this.WaitForFixedSeconds(0.25f);
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(delegate (float _t) {
            float z = NikuEase.Lerp(0f, KUMO_ROT_MOVERT2Z * horizontalModifier, _t, NikuEase.EASING.QuadOut);
            execInfo.atkBall.SetOffsetRotZ(z, false);
        }, 0.3f, false));
        // Both endpoints are captured before the fade, so the carry lerps between fixed points
        // even though the receiver's status position changes every frame.
        Vector2 rcvStartPos = execInfo.rcvStatus.nowpos2;
        Vector2 rcvEndPos = execInfo.atkStatus.nowpos2 + Vector2.up * execInfo.Radius;
        execInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
        execInfo.rcvBall.ChgChrIdleOFF();
        // The attacker straightens while the receiver flips 180 degrees and travels to the top
        // point, so the swings below start from an upside-down receiver.
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(delegate (float _t) {
            float z = NikuEase.Lerp(KUMO_ROT_MOVERT2Z * horizontalModifier, 0f, _t, NikuEase.EASING.QuadOut);
            execInfo.atkBall.SetOffsetRotZ(z, false);
            float rcvRot = NikuEase.Lerp(0f, 180f * horizontalModifier, _t, NikuEase.EASING.QuadOut);
            execInfo.rcvBall.SetOffsetRotZ(rcvRot, false);
            Vector2 v = (Vector2)NikuEase.Lerp(rcvStartPos, rcvEndPos, _t, NikuEase.EASING.QuadOut);
            execInfo.rcvStatus.setNowPos(v, false);
            execInfo.rcvBall.SetPos(v);
        }, 0.3f, false));
        // Four slams: `i`=0 and 2 give `mod`=+1, and `i`=1 and 3 give -1, so the receiver
        // alternates sides of the attacker.
        int i = 0;
        while (i < 4) {
            int mod = ((i % 2 == 0) ? 1 : -1);
            yield return StartCoroutine(NORVIRIX.Fade.FloatFade(delegate (float _t) {
                float z = NikuEase.Lerp(0f, 15f * horizontalModifier * mod, _t, NikuEase.EASING.QuadIn);
                execInfo.atkBall.SetOffsetRotZ(z, false);
                float rcvAngle = NikuEase.Lerp(0f, 135f * horizontalModifier * mod, _t, NikuEase.EASING.QuadIn);
                execInfo.rcvBall.SetOffsetRotZ(rcvAngle + 180f, false);
                // The receiver orbits the attacker's current centre at distance `Radius`, with
                // `Vector2.up` rotated by the swing angle. Adding 180 to the ball rotation keeps
                // the flip from the carry step.
                Vector2 v = execInfo.atkStatus.nowpos2 + Vector2Extensions.GetRotated(Vector2.up, rcvAngle) * execInfo.Radius;
                execInfo.rcvStatus.setNowPos(v, false);
                execInfo.rcvBall.SetPos(v);
            }, 0.2f, false));
            // Impact of one slam: screen bound, hit effect, sound, onomatopoeia and damage pose,
            // each fired once per loop pass.
            G_BoundEffect.SetBoundEx(20.0, 0.1f, false, 15, false);
            _SetSkillHitEffect(execInfo.atkId, execInfo.rcvId, execInfo.rcvStatus.nowpos2, 0.25f, false, execInfo.isWeakPoint, execInfo.atkStatus, 1f, 1f, false);
            Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_28, 1f);
            _StartSkillOnomatopoeia(execInfo.rcvId, 0f, 0f, false, 1f, 1f);
            execInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
            execInfo.rcvBall.ChgChrIdleOFF();
            // The popup value comes from `BKUP_SP_UpdateDmage`, truncated to int, and is shown
            // once per slam.
            int slamDmg = (int)BKUP_SP_UpdateDmage(execInfo.rcvId, execInfo.atkId, execInfo.skillDmg, 5, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
            SetHitDmagePos(execInfo.rcvId, execInfo.atkId, slamDmg);
            // Holds at the impact point before the receiver swings back to angle 0, above the
            // attacker.
            yield return this.WaitForFixedSeconds(0.2f);
            yield return StartCoroutine(NORVIRIX.Fade.FloatFade(delegate (float _t) {
                float z = NikuEase.Lerp(15f * horizontalModifier * mod, 0f, _t, NikuEase.EASING.QuadOut);
                execInfo.atkBall.SetOffsetRotZ(z, false);
                float rcvAngle = NikuEase.Lerp(135f * horizontalModifier * mod, 0f, _t, NikuEase.EASING.QuadOut);
                execInfo.rcvBall.SetOffsetRotZ(rcvAngle + 180f, false);
                Vector2 v = execInfo.atkStatus.nowpos2 + Vector2Extensions.GetRotated(Vector2.up, rcvAngle) * execInfo.Radius;
                execInfo.rcvStatus.setNowPos(v, false);
                execInfo.rcvBall.SetPos(v);
            }, 0.2f, false));
            i++;
        }
    }

    /// <summary>
    /// Whirls the receiver round the attacker for one second, then hands it to `_SPMovement` to fly
    /// along `RcvTrajectory` while a separate coroutine spins it.
    /// </summary>
    private System.Collections.IEnumerator _HellBulletExpress_ThrowEnemy(SeqBattle.HellBulletExpressInfo execInfo) {
        int horizontalModifier = ((execInfo.rcvInitialPos.x >= execInfo.atkInitialPos.x) ? 1 : -1);
        // 90 is the start angle measured from `Vector2.right`, the same base the orbit below
        // rotates.
        float startAngle = 90f;
        float endAngle = Vector2Extensions.GetAngle(execInfo.RcvTrajectory);
        // Only a negative trajectory angle with a +1 direction is shifted by 360, so the sweep
        // keeps moving forward. Then 1440 (four full turns) is added in the direction's sign. For
        // example, -30 with +1 gives 330, then 1770, a 1680-degree sweep from 90.
        if (endAngle < 0f && horizontalModifier > 0) {
            endAngle += 360f;
        }
        endAngle += 1440f * horizontalModifier;
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(delegate (float _t) {
            float angle = NikuEase.Lerp(startAngle, endAngle, _t, NikuEase.EASING.Linear);
            // The ball rotation runs 90 degrees ahead of the orbit angle.
            execInfo.rcvBall.SetOffsetRotZ(angle + 90f, false);
            Vector2 v = execInfo.atkStatus.nowpos2 + Vector2Extensions.GetRotated(Vector2.right, angle) * execInfo.Radius;
            execInfo.rcvStatus.setNowPos(v, false);
            execInfo.rcvBall.SetPos(v);
        }, 1f, false));
        // The throw is configured to ignore every ring interaction listed here except damage on
        // impact with characters.
        SeqBattle.SPMovementInfo moveInfo = new SeqBattle.SPMovementInfo();
        moveInfo.ExecInfo = execInfo;
        moveInfo.MovingChrStatus = execInfo.rcvStatus;
        moveInfo.IsAffectedByRingFriction = false;
        moveInfo.IsAffectedByStopAbility = false;
        moveInfo.CanGetItem = false;
        moveInfo.CanGetSpBall = false;
        moveInfo.IsDamagedByPunishmentX = false;
        moveInfo.IsComConsidered = false;
        moveInfo.IsAffectedBySlowdownExObject = false;
        moveInfo.IsAffectedByDamageExObject = false;
        moveInfo.isAffectedByBoundExObject = false;
        moveInfo.isAffectedByStopExObject = false;
        moveInfo.isAffectedByKizunaExObject = false;
        moveInfo.isAffectedByWarpExObject = false;
        moveInfo.isAffectedByPlayerDamageExObject = false;
        moveInfo.IsDamagedByRope = false;
        moveInfo.IsImageDirectionChanged = false;
        moveInfo.IsApplyStatusWithDamage = false;
        moveInfo.UsedAttackType = AttackType.Normal;
        moveInfo.IsReceiveDamageOnChrImpact = true;
        // Not awaited, so the attacker's offset motion along the trajectory overlaps the start of
        // the throw.
        StartCoroutine(NORVIRIX.Fade.FloatFade(delegate (float _t) {
            float d = NikuEase.LerpWave(0f, execInfo.Radius, _t, NikuEase.EASINGWAVE.QuadInOutWave, 1f, 0f);
            execInfo.atkBall.SetOffsetPos(execInfo.RcvTrajectory * d);
        }, 0.2f, false));
        // Keeps the coroutine handle so the spin can be stopped once the movement ends, and avoids
        // starting a second spin.
        if (execInfo.SpinCo == null) {
            execInfo.SpinCo = StartCoroutine(_HellBulletExpress_SpinEnemy(execInfo));
        }
        execInfo.rcvBall.NormalShotTrail();
        // Awaited: the spin is stopped only after the throw movement has completed.
        yield return StartCoroutine(_SPMovement(moveInfo));
        if (execInfo.SpinCo != null) {
            execInfo.spinEnemy = false;
            // Snaps the receiver to -90 or 90 depending on the sign of its current rotation.
            execInfo.rcvBall.SetOffsetRotZ((execInfo.rcvBall.GetOffsetRotZ() < 0f) ? -90f : 90f, false);
            StopCoroutine(execInfo.SpinCo);
        }
    }

    /// <summary>
    /// Rotates the receiver 45 degrees per fixed update while `spinEnemy` stays true. The direction
    /// follows the receiver's horizontal motion: moving left adds 45, and moving right or staying
    /// still subtracts 45.
    /// </summary>
    private System.Collections.IEnumerator _HellBulletExpress_SpinEnemy(SeqBattle.HellBulletExpressInfo execInfo) {
        execInfo.spinEnemy = true;
        float size = execInfo.rcvStatus.sizeH;
        float perimeter = 6.2831855f * size;
        // Starts from the present rotation so the spin does not jump from the whirl's final angle.
        float angle = execInfo.rcvBall.GetOffsetRotZ();
        // 初回基準が必要なため事前に取得
        Vector2 prevPos = execInfo.rcvStatus.nowpos2;
        while (execInfo.spinEnemy) {
            // 回転量の移動先を求める
            Vector2 nowpos = execInfo.rcvStatus.nowpos2;
            float distance = Vector2.Distance(prevPos, nowpos);
            int mod = ((prevPos.x <= nowpos.x) ? -1 : 1);
            float deltaAngle = 45f * mod;
            angle += deltaAngle;
            execInfo.rcvBall.SetOffsetRotZ(angle, false);
            prevPos = nowpos;
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }
    }

    /// <summary>
    /// Turns the attacker's effects back on, but only touches the receiver's effects and rotation
    /// while it is still alive.
    /// </summary>
    private void _HellBulletExpress_Finish(SeqBattle.HellBulletExpressInfo execInfo) {
        execInfo.atkStatus.ToggleAllEffects(true, execInfo.AtkEffectsParam);

        if (execInfo.rcvStatus.isEnemyAlive) {
            execInfo.rcvStatus.ToggleAllEffects(true, execInfo.RcvEffectsParam);
            execInfo.rcvBall.SetOffsetRotZ(0f, false);
        }
    }

    /// <summary>
    /// Public entry point; the whole skill runs in the coroutine below.
    /// </summary>
    public void PhaseSP_InvincibleLeg() {
        StartCoroutine(_PhaseSP_InvincibleLeg());
    }

    /// <summary>
    /// Runs the stages in order: setup, pull to the centre, cut-in, four shoot-ups, text animation,
    /// jump, and fall attack. The fall attack sets `totalDamage`, so it must finish before
    /// `spMobAnaStart` reads it.
    /// </summary>
    private IEnumerator _PhaseSP_InvincibleLeg() {
        yield return this.WaitForFixedSeconds(0.5f);
        SeqBattle.InvincibleLegInfo sklInfo = new SeqBattle.InvincibleLegInfo(G_SklUseID, G_SklHitID);

        InvincibleLegSetUp(sklInfo);
        yield return StartCoroutine(InvincibleLegTakeRcvRingCenter(sklInfo));
        yield return StartCoroutine(StartToEndCutinCo(null, null, null));
        yield return StartCoroutine(InvincibleLegShootUpRcv(sklInfo));

        sklInfo.InvincibleEffect.SetActive(true);
        yield return StartCoroutine(sklInfo.InvincibleEffect.script.InvincibleTextAnimation());
        yield return StartCoroutine(InvincibleLegAtcJump(sklInfo));

        yield return StartCoroutine(InvincibleLegFallAttack(sklInfo));
        // The landing runs alongside the mob animation. `yield return cr` then waits for the
        // landing, so exit and turn end come only after both are done.
        var cr = StartCoroutine(InvincibleLegAtkRingLanding(sklInfo));

        yield return StartCoroutine(spMobAnaStart(sklInfo.totalDamage));
        yield return cr;
        InvincibleLegExit(sklInfo);
        this.SetPhaseSts(SeqBattle.PHASE_STS.TURNEND);
    }

    /// <summary>
    /// `hitWeak` must be set first because the per-hit damage is computed from it. Effects for both
    /// fighters are hidden until `InvincibleLegExit` shows them again.
    /// </summary>
    private void InvincibleLegSetUp(SeqBattle.InvincibleLegInfo _sklInfo) {
        _sklInfo.hitWeak = ChkHitWeak(_sklInfo.rcvId, _sklInfo.atkId, -1, true);
        _sklInfo.hitDamage = GetSkillDamageWeakCheck(_sklInfo.rcvId, _sklInfo.hitWeak);

        InvincibleFilterBackOutsideOfCircle(_sklInfo);

        InvincibleAllEffectsOnOff(false, new int[]
        {
            _sklInfo.atkId,
            _sklInfo.rcvId,
        });

        _sklInfo.InvincibleEffect = new SeqBattle.SpSkillEffect<InvincibleText>(ParticleEffect.Instance.gameObject, SeqBattle.SpSkillEffectPrefabType.Main, null, null, default(ModelManager.BATTLEOBJID?));
    }

    /// <summary>
    /// Undoes `InvincibleLegSetUp`. A surviving receiver gets its wait pose and loses the
    /// 180-degree rotation left by `InvincibleLegLoop`.
    /// </summary>
    private void InvincibleLegExit(SeqBattle.InvincibleLegInfo _sklInfo) {
        // フィールドにだしたInvincibleテキストを破壊
        _sklInfo.InvincibleEffect.Destroy();

        // エフェクトのオフをもとに戻す。
        InvincibleAllEffectsOnOff(true, new int[]
        {
            _sklInfo.atkId,
            _sklInfo.rcvId,
        });

        // A defeated receiver keeps its pose and rotation.
        if (isChrAlive(_sklInfo.rcvId)) {
            _sklInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
            _sklInfo.rcvBall.SetOffsetRotZ(0f, false);
        }
    }

    /// <summary>
    /// Picks the actors for `CommonDropOtherToFilterBack`. These are the receiver itself, plus any
    /// target character whose distance from the ring centre is under `shockWaveRadius` plus its own
    /// `sizeH`. For example, a radius of 200 and a size of 40 admit a character up to 240 away.
    /// </summary>
    private void InvincibleFilterBackOutsideOfCircle(SeqBattle.InvincibleLegInfo _sklInfo) {
        List<ChrStatus> allOfTargetStatus = G_Ring.ChrList.FindAll((ChrStatus aChrStatus) => aChrStatus.isTargetChr());

        List<ChrStatus> actors = allOfTargetStatus.FindAll(delegate (ChrStatus aChrStatus) {
            float totalRadius = _sklInfo.shockWaveRadius + aChrStatus.sizeH;

            if (aChrStatus.getChrid() == _sklInfo.rcvId) {
                return true;
            }

            return NikuMath.GetPoint2Dist(NIKU.RING_CENTER_POS3, aChrStatus.nowpos) < totalRadius;
        });

        StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VSALL, true);
        CommonDropOtherToFilterBack(_sklInfo, actors);
    }

    /// <summary>
    /// Over 0.2s, moves the receiver onto the ring centre and the attacker to a point one receiver
    /// `sizeH` below it. It lerps from the positions stored in the info object, not from the live
    /// status.
    /// </summary>
    private IEnumerator InvincibleLegTakeRcvRingCenter(SeqBattle.InvincibleLegInfo _sklInfo) {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        Vector3 atkStPos = _sklInfo.atkPos;
        Vector3 atkEdPos = NIKU.RING_CENTER_POS3 + Vector3.down * _sklInfo.rcvStatus.sizeH;

        Vector3 rcvStPos = _sklInfo.rcvPos;
        Vector3 rcvEdPos = NIKU.RING_CENTER_POS3;

        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(delegate (float _t) {
            _sklInfo.atkStatus.setNowPos(NikuEase.Lerp(atkStPos, atkEdPos, _t));
            _sklInfo.rcvStatus.setNowPos(NikuEase.Lerp(rcvStPos, rcvEdPos, _t));
        }, 0.2f));
    }

    /// <summary>
    /// Turns the attacker face up, then runs four shoot-ups in sequence. The onomatopoeia side
    /// flips between them, so the popups alternate right and left.
    /// </summary>
    private IEnumerator InvincibleLegShootUpRcv(SeqBattle.InvincibleLegInfo _sklInfo) {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // 所定の座標に移動したら攻撃者を仰向けに回転させる
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(delegate (float _t) {
            _sklInfo.atkBall.SetOffsetRotZ(NikuEase.Lerp(0f, 180f, _t));
        }, 0.2f));

        _sklInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
        _sklInfo.rcvBall.ChgChrIdleOFF();

        int shootUpCount = 0;
        bool onomatopeSideFlg = true;

        while (shootUpCount < 4) {
            // Yielding the iterator runs it to completion before the flag flips and the count
            // advances.
            yield return InvincibleLegShootUp(_sklInfo, shootUpCount, onomatopeSideFlg);

            // オノマトペが右側なら左側に設定する
            onomatopeSideFlg = !onomatopeSideFlg;
            shootUpCount++;
        }
    }

    /// <summary>
    /// One knock-up of the receiver. Hit effects are placed at the receiver's ground position
    /// `rcvPos`, not at its raised offset.
    /// </summary>
    private IEnumerator InvincibleLegShootUp(SeqBattle.InvincibleLegInfo _sklInfo, int _shootUpCount, bool _onomatopeSideFlg) {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_29, 1f);

        // オノマトペ
        float onomatopeSideNum = (_onomatopeSideFlg ? 1f : -1f);
        _StartSkillOnomatopoeia(_sklInfo.atkId, 130f * onomatopeSideNum, 150f, true, 1f, 1f);
        _SetSkillHitEffect(_sklInfo.atkId, _sklInfo.rcvId, (Vector2)_sklInfo.rcvPos, 0.2f, false, _sklInfo.hitWeak, _sklInfo.atkStatus, 1f, 1f, false);

        G_BoundEffect.SetBoundEx(20.0, 0.2f, false, 5, false);

        // ダメージポップアップ
        int tmpDamage = (int)BKUP_SP_UpdateDmage(_sklInfo.rcvId, _sklInfo.atkId, _sklInfo.hitDamage, 2, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
        SetHitDmagePos(_sklInfo.rcvId, _sklInfo.atkId, tmpDamage, true);

        // 一回だけスピン
        List<Coroutine> crList = new List<Coroutine>();
        // Only the first knock flips the receiver. Later knocks instead pull the attacker back
        // from the height the previous knock raised it to.
        if (_shootUpCount == 0) {
            crList.Add(StartCoroutine(NORVIRIX.Fade.FloatFade(delegate (float _t) {
                _sklInfo.rcvBall.SetOffsetRotZ(NikuEase.Lerp(0f, 180f, _t));
            }, 0.1f)));
        }
        else {
            Vector2 atkStPos = _sklInfo.atkBall.GetOffsetPos();
            crList.Add(StartCoroutine(NORVIRIX.Fade.FloatFade(delegate (float _t) {
                _sklInfo.atkBall.SetOffsetPos((Vector2)NikuEase.Lerp(atkStPos, Vector2.zero, _t, NikuEase.EASING.QuadOut));
            }, 0.2f)));
        }

        // 上昇処理
        float stRcvPos = _sklInfo.atkStatus.sizeH / 2f;

        // The peak climbs with each knock: 116.67, 175, 233.33 and 291.67 for counts 0 to 3.
        float edRcvPos = 116.666664f + 58.333332f * _shootUpCount;

        crList.Add(StartCoroutine(NORVIRIX.Fade.FloatFade(delegate (float _t) {
            // Counts 0 to 2 use `LerpWave` for the rise. The last knock uses a plain lerp, so the
            // receiver's offset ends at the peak for the jump stage.
            if (_shootUpCount != 3) {
                _sklInfo.rcvBall.SetOffsetPos(Vector2.up * NikuEase.LerpWave(stRcvPos, edRcvPos, _t, NikuEase.EASINGWAVE.QuadOutInWave, 1f, 0f));
            }
            else {
                _sklInfo.rcvBall.SetOffsetPos(Vector2.up * NikuEase.Lerp(stRcvPos, edRcvPos, _t, NikuEase.EASING.QuadOut));
            }
        }, KUMO_SPD_WAIT)));

        yield return this.WaitForFixedSeconds(0.3f);
        // Except on the last knock, the attacker rises by its own `sizeH` 0.3s into the knock, and
        // the next knock returns it to zero.
        if (_shootUpCount != 3) {
            float edAtkPos = _sklInfo.atkStatus.sizeH;
            crList.Add(StartCoroutine(NORVIRIX.Fade.FloatFade(delegate (float _t) {
                _sklInfo.atkBall.SetOffsetPos(Vector2.up * NikuEase.Lerp(0f, edAtkPos, _t, NikuEase.EASING.QuadOut));
            }, 0.2f)));
        }

        // Waits for every fade started in this knock, including the ones added conditionally.
        yield return this.WaitForCoroutineGroup(crList);
    }

    /// <summary>
    /// The receiver's offset is read on each frame, so the attacker meets it even as it moves. The
    /// hit is placed at the receiver's world position plus its offset.
    /// </summary>
    private IEnumerator InvincibleLegAtcJump(SeqBattle.InvincibleLegInfo _sklInfo) {
        yield return this.WaitForFixedSeconds(0.2f);
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(delegate (float _t) {
            _sklInfo.atkBall.SetOffsetPos((Vector2)NikuEase.Lerp(Vector2.zero, _sklInfo.rcvBall.GetOffsetPos(), _t, NikuEase.EASING.Linear));
        }, 0.075f));

        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_29, 1f);

        // オノマトペ
        _StartSkillOnomatopoeia(_sklInfo.atkId, -130f, 150f, true, 1f, 1f);
        _SetSkillHitEffect(_sklInfo.atkId, _sklInfo.rcvId, (Vector2)(_sklInfo.rcvPos + (Vector3)_sklInfo.rcvBall.GetOffsetPos()), 0.2f, false, _sklInfo.hitWeak, _sklInfo.atkStatus, 1f, 1f, false);

        G_BoundEffect.SetBoundEx(20.0, 0.2f, false, 5, false);

        // ダメージポップアップ
        int tmpDamage = (int)BKUP_SP_UpdateDmage(_sklInfo.rcvId, _sklInfo.atkId, _sklInfo.hitDamage, 2, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
        SetHitDmagePos(_sklInfo.rcvId, _sklInfo.atkId, tmpDamage, true);

        // Not awaited: the spin keeps running until `InvincibleLegFallAttack` sets `loopStopF`.
        StartCoroutine(InvincibleLegLoop(_sklInfo));
        yield return this.WaitForFixedSeconds(0.15f);

        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(delegate (float _t) {
            _sklInfo.atkBall.SetOffsetPos((Vector2)NikuEase.Lerp(_sklInfo.rcvBall.GetOffsetPos(), Vector2.up * 1000f, _t, NikuEase.EASING.QuadOut));
        }, 0.3f));
    }

    /// <summary>
    /// Spins 32 degrees per fixed update. After the stop flag is set, it leaves the receiver at 180
    /// degrees.
    /// </summary>
    private IEnumerator InvincibleLegLoop(SeqBattle.InvincibleLegInfo _sklInfo) {
        float tmpAngle = 0f;
        float addAngle = 32f;
        while (!_sklInfo.loopStopF) {
            yield return YieldInstructionCache.WaitForFixedUpdate;
            _sklInfo.rcvBall.SetOffsetRotZ(tmpAngle);
            tmpAngle += addAngle;
        }
        _sklInfo.rcvBall.SetOffsetRotZ(180f);
    }

    /// <summary>
    /// Re-anchors the attacker one receiver `sizeH` above `rcvPos`, drops it from offset 1000 onto
    /// the receiver, then slams both down.
    /// </summary>
    private IEnumerator InvincibleLegFallAttack(SeqBattle.InvincibleLegInfo _sklInfo) {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        _sklInfo.atkStatus.setNowPos(_sklInfo.rcvPos + Vector3.up * _sklInfo.rcvStatus.sizeH);
        _sklInfo.atkBall.SetOffsetRotZ(0f);
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(delegate (float _t) {
            _sklInfo.atkBall.SetOffsetPos((Vector2)NikuEase.Lerp(Vector2.up * 1000f, _sklInfo.rcvBall.GetOffsetPos(), _t, NikuEase.EASING.QuadIn));
        }, 0.25f));

        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_29, 1f);

        // オノマトペ
        _StartSkillOnomatopoeia(_sklInfo.atkId, 130f, 150f, true, 1f, 1f);
        _SetSkillHitEffect(_sklInfo.atkId, _sklInfo.rcvId, (Vector2)(_sklInfo.rcvPos + (Vector3)_sklInfo.rcvBall.GetOffsetPos()), 0.2f, false, _sklInfo.hitWeak, _sklInfo.atkStatus, 1f, 1f, false);

        G_BoundEffect.SetBoundEx(20.0, 0.2f, false, 5, false);

        // ダメージポップアップ
        int tmpDamage = (int)BKUP_SP_UpdateDmage(_sklInfo.rcvId, _sklInfo.atkId, _sklInfo.hitDamage, 2, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
        SetHitDmagePos(_sklInfo.rcvId, _sklInfo.atkId, tmpDamage, true);

        // Ends `InvincibleLegLoop` on its next fixed update, which sets the receiver to 180
        // degrees before it falls.
        _sklInfo.loopStopF = true;
        Vector2 stPos = _sklInfo.rcvBall.GetOffsetPos();
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(delegate (float _t) {
            // 地面に直撃してワーン
            _sklInfo.rcvBall.SetOffsetPos((Vector2)NikuEase.Lerp(stPos, Vector2.zero, _t, NikuEase.EASING.QuadIn));
        }, 0.2f));


        ShowCommonShockWaveEffect(_sklInfo, _sklInfo.rcvPos, _sklInfo.shockWaveRadius);

        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_28, 1f);

        // The final impact uses a stronger bound (50) than the per-hit bounds (20).
        G_BoundEffect.SetBoundEx(50.0, 0.2f, false, 15, false);

        _SetSkillHitEffect(_sklInfo.atkId, _sklInfo.rcvId, (Vector2)_sklInfo.rcvPos, 0.25f, false, _sklInfo.hitWeak, _sklInfo.atkStatus, 1f, 1f, false);
        GimicManager.Instance.SetGimicPrefab(_sklInfo.rcvPos.x, _sklInfo.rcvPos.y, GimicManager.GIMIC_OBJ_ID.CRACK, 5f, 1f, 1f, null);

        _StartSkillOnomatopoeia(_sklInfo.rcvId, 30f, 50f, false, 1f, 1f);
        ShockWaveHitCheckAndDamageWithAddStatusVs1(_sklInfo, _sklInfo.rcvPos, _sklInfo.shockWaveRadius, 3);
        _sklInfo.rcvStatus.ShowLifeGaugeIfMyClientEnemy();

        // `tmpDamage` is reused to hold the skill damage read before the final total. The last
        // popup shows only the difference; for example, 600 before and 1000 total shows 400.
        tmpDamage = _sklInfo.rcvStatus.getSklDmage();
        _sklInfo.totalDamage = (int)ACTUAL_SP_UpdateDamageWithAddStatus(_sklInfo.rcvId, _sklInfo.atkId, _sklInfo.hitDamage, (int)_GetSkillHitNum(), NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
        SetHitDmagePos(_sklInfo.rcvId, _sklInfo.atkId, _sklInfo.totalDamage - tmpDamage, false);
    }

    /// <summary>
    /// Waits 0.3s, then brings the attacker's offset back to zero, starting from wherever the fall
    /// attack left it.
    /// </summary>
    private IEnumerator InvincibleLegAtkRingLanding(SeqBattle.InvincibleLegInfo _sklInfo) {
        yield return this.WaitForFixedSeconds(0.3f);

        Vector2 stPos = _sklInfo.atkBall.GetOffsetPos();
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(delegate (float _t) {
            _sklInfo.atkBall.SetOffsetPos((Vector2)NikuEase.Lerp(stPos, Vector2.zero, _t, NikuEase.EASING.Linear));
        }, 0.4f));
    }

    /// <summary>
    /// Each id is used directly as an index into both `G_Ring.ChrList` and `G_ChrBall`. On `_b`
    /// true it shows the life gauge and restarts idle and back fire; on false it hides and stops
    /// them.
    /// </summary>
    private void InvincibleAllEffectsOnOff(bool _b, params int[] _ids) {
        foreach (int id in _ids) {
            var chrStatus = G_Ring.ChrList[id];
            var chrBall = G_ChrBall[id];

            _DispSpChrEffectJump(_b, new int[] { id });
            chrBall._DispBossFire(_b);

            if (_b) {
                chrStatus.ShowLifeGaugeIfMyClientEnemy();
                chrBall.ChgChrIdleON();
                chrBall.BackFireReStart();
            }
            else {
                chrStatus.HideLifeGaugeIfMyClientEnemy();
                chrBall.ChgChrIdleOFF();
                chrBall.BackFireStop();
            }
        }
    }

    public void PhaseSunMuscleStart() {
        _PhaseSunMuscleStart();
    }

    /// <summary>
    /// Clamps the skill rank to 1–4 and scales the aim radius with it: rank 1 gives 70, rank 4
    /// gives 175, each divided by `PHANTOM_FALL_SCALE`.
    /// </summary>
    public void SunMuscleSkillArrow(bool _firstFlag) {
        int skillRank = Mathf.Clamp(StageDataManager.Instance.GetCharaSkillRank1(G_Ring.G_PhaseID), 1, 4);
        float areaRadius = 70f * (0.5f + 0.5f * skillRank) / PHANTOM_FALL_SCALE;
        _UpdateSingleTargetArrowWithArea(_firstFlag, areaRadius);
    }

    /// <summary>
    /// フェーズ開始処理
    /// </summary>
    private void _PhaseSunMuscleStart() {
        SeqBattle.SunMuscleInfo execInfo = new SeqBattle.SunMuscleInfo();
        execInfo.Initialize(G_SklUseID, G_SklHitID);
        StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VSALL, false);
        // The phase waits in `SKLEXECWAIT` until the coroutine sets `TURNEND` at its end.
        SetPhaseSts(PHASE_STS.SKLEXECWAIT);
        StartCoroutine(PhaseSunMuscleStartCo(execInfo));
    }

    /// <summary>
    /// Resets the attacker's pose and rotation, then runs each stage to completion in order.
    /// `totalDamage` has to be filled in by the stages before `spMobAnaStart` reads it. After that
    /// the attacker's body is shown, the attacker jumps back to its initial position, and the phase
    /// ends only once the ball reports ready.
    /// </summary>
    private IEnumerator PhaseSunMuscleStartCo(SeqBattle.SunMuscleInfo execInfo) {
        execInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
        execInfo.atkBall.SetOffsetRotZ(0f, false);

        yield return YieldInstructionCache.WaitForFixedUpdate;

        _SunMuscle_Preparation(execInfo);

        yield return _SunMuscle_SpinningMovement(execInfo);
        yield return _SunMuscle_Shining(execInfo);

        yield return StartCoroutine(StartToEndCutinCo(null, null, null));

        yield return this.WaitForFixedSeconds(0.2f);

        yield return _SunMuscle_Dims(execInfo);
        yield return _SunMuscle_DropAttack(execInfo);
        yield return spMobAnaStart(execInfo.totalDamage);

        RingCamera.ZoomOUT(0.25f);
        execInfo.atkBall.SetBodyDispON();
        execInfo.Body.SetActive(false);

        execInfo.atkBall.SetCommonJumpTurnTo(
            execInfo.atkInitialPos, 200f, 3f, 0f
        );

        // Cleanup and turn end wait until the return jump reports ready.
        yield return execInfo.atkBall.WaitForConfReady();

        _SunMuscle_CleanUp(execInfo);
        SetPhaseSts(PHASE_STS.TURNEND);

    }

    /// <summary>
    /// Turns off the attacker's effects and the effects of every target character. Only targets
    /// within reach of the skill join the attacker in the actor list.
    /// </summary>
    private void _SunMuscle_Preparation(SeqBattle.SunMuscleInfo execInfo) {
        List<ChrStatus> actors = new List<ChrStatus>();

        // 攻撃者のエフェクトをオフ
        execInfo.atkToggle.BackFire = false;
        execInfo.atkBall.BackFireOFF();
        execInfo.atkStatus.ToggleAllEffects(false, execInfo.atkToggle);
        actors.Add(execInfo.atkStatus);

        // 防御者のエフェクトオフ
        G_Ring.ChrList.ForEach(delegate (ChrStatus chrSts) {
            if (chrSts.isTargetChr()) {
                chrSts.ToggleAllEffects(false, execInfo.rcvToggle);

                // スキル攻撃距離内にいる防御者のみ変移対象とする
                float distance = Vector2.Distance(
                    chrSts.nowpos2, execInfo.rcvInitialPos
                );

                // The range is measured to the character's edge. For example, a distance of 150
                // and `sizeH` 40 give 110, which is inside a `SkillRadius` of 120.
                if (distance - chrSts.sizeH <= execInfo.SkillRadius) {
                    actors.Add(chrSts);
                }
            }
        });

        CommonDropOtherToFilterBack(execInfo, actors);
    }
}
