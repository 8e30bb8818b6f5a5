/*
 * Stages two special-skill sequences for the battle sequencer: the ThunderBeat steps and the full
 * DeathWatchBranding skill. Motion is built from NORVIRIX.Fade.FloatFade callbacks that lerp
 * positions, body scale and rotation offsets with _t as the progress. Some fades are awaited and
 * others are only started, so they keep running alongside later steps. The ThunderBeat coroutines
 * each take a shared ThunderBeatInfo and add every hit's damage into its totalDamage.
 * DeathWatchBranding starts from a public entry that builds a DeathWatchBrandingInfo, holds the
 * phase at SKLEXECWAIT, runs backdrop, leg grab, post jump, cut-in and branding in order, then
 * sets TURNEND.
 */
using System.Collections;
using UnityEngine;
using NORVIRIX;
using Beltelio;
using static NIKU_ENUMS;

public partial class SeqBattle : UIBase
{
    #region Overridden/Private Methods

    /// <summary>
    /// Jumps the attacker to a fixed point on its side (x = 315 when isRight, -315 otherwise, y =
    /// 85). It then pulls back while squashing, plays the cut-in and launches along charaDir.
    /// </summary>
    private IEnumerator ThunderBeatJumpToRopeAndShotSky(ThunderBeatInfo execInfo)
    {
        Vector3 targetPos = execInfo.rcvStatus.nowpos;
        SoundManagerUI.Instance.PlaySE(SeId.SE_58, 1f);

        //  技発動体位置へジャンプ
        Vector2 startPos = execInfo.atkStatus.nowpos2;
        // The launch direction differs by side: Vector2.left rotated by JRS_ATKSTAND1_X when
        // isRight, otherwise Vector2.right rotated by 70. The pull-back uses -charaDir and the
        // launch uses +charaDir.
        Vector2 charaDir = execInfo.isRight
            ? Vector2.left.GetRotated(JRS_ATKSTAND1_X)
            : Vector2.right.GetRotated(70);
        Vector2 endPos = execInfo.isRight ? new Vector2(315, 85) : new Vector2(-315, 85);
        execInfo.atkBall.ChgChrIdleOFF();
        execInfo.atkStatus.SetCharaPat(DISPPAT.ATACK);
        var angleZ = charaDir.GetAngle() + 90;
        execInfo.atkBall.SetCommonJumpTurn(startPos, endPos, 60, 4, 0, angleZ);
        // Yielding on the ball's readiness holds the sequence until the jump finishes, so the next
        // sound and pull-back start from the landed point.
        yield return StartCoroutine(execInfo.atkBall.WaitForConfReady());

        //  宙返りそのうえに向かって放つ
        SoundManagerUI.Instance.PlaySE(SeId.SE_39, 1f);
        yield return this.WaitForFixedSeconds(0.2f);

        execInfo.atkBall.ChgChrIdleOFF();

        // JRSカットイン
        startPos = endPos;
        // startPos is reassigned before the fade is created, so the lambda reads the rope point,
        // not the original position.
        endPos = startPos + -charaDir * FA_SHOT_OFSY;
        execInfo.ropeEffect.SetActive(true);
        // Over 0.3s the attacker moves linearly back to the pull-back point while its body
        // squashes vertically from 1 to 0.75.
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            execInfo.atkStatus.setNowPos(NORVIRIX.Fade.Lerp(startPos, endPos, _t, Easing.Linear), false);
            var scaleY = NORVIRIX.Fade.Lerp(1f, 0.75f, _t, Easing.QuadOut);
            execInfo.atkBall.SetBodyScale(new Vector2(1f, scaleY));
        }, 0.3f, false));

        yield return this.WaitForFixedSeconds(0.8f);
        yield return StartCoroutine(StartToEndCutinCo());

        //  スピンちゃんと斬り向かってくる

        execInfo.ropeEffect.SetActive(false);
        execInfo.spinEffect.SetActive(true);

        SoundManagerUI.Instance.PlaySE(SeId.SE_58, 1f);

        // Neither fade is awaited, so they run together: the body un-squashes over DEVIL_WAIT_TIME
        // while the attacker flies 1000 units along charaDir over 0.4s. The method returns after
        // only 0.3s, so the flight overlaps whatever runs next.
        StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            var scaleY = NORVIRIX.Fade.Lerp(0.75f, 1f, _t, Easing.QuadOut);
            execInfo.atkBall.SetBodyScale(new Vector2(1f, scaleY));
        }, DEVIL_WAIT_TIME, false));
        StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            execInfo.atkStatus.setNowPos(
                NORVIRIX.Fade.Lerp(endPos, endPos + charaDir * 1000, _t, Easing.QuadOut),
                false);
        }, 0.4f, false));

        yield return this.WaitForFixedSeconds(0.3f);
    }

    /// <summary>
    /// Rebuilds the scene for the hit. The receiver is placed at up*800 and the attacker 800 back
    /// from ring center against charaDir, so the attacker approaches along charaDir.
    /// </summary>
    private IEnumerator ThunderBeatHitMotion(ThunderBeatInfo execInfo)
    {
        Vector3 charaDir = execInfo.isRight
            ? Vector3.left.GetZRotated(JRS_ATKSTAND1_X)
            : Vector3.right.GetZRotated(70);

        execInfo.rcvBall.SetOffsetRotZ(90);
        execInfo.rcvStatus.SetCharaPat(DISPPAT.DMAGE);
        execInfo.rcvStatus.nowpos = Vector3.up * 800;
        execInfo.atkStatus.nowpos = NIKU.RING_CENTER_POS3 - charaDir * 800;

        yield return YieldInstructionCache.WaitForFixedUpdate;
        // The offset is cleared one fixed update after the new position is assigned, and the fall
        // is read one update later from the position then in effect.
        execInfo.rcvBall.ClrOffsetPos();

        yield return YieldInstructionCache.WaitForFixedUpdate;

        Vector3 startPos = execInfo.rcvStatus.nowpos;
        Vector3 endPos = NIKU.RING_CENTER_POS3;
        // The receiver falls to ring center over 0.5s without being awaited. The attacker's 0.25s
        // dash starts at 0.4s, so the receiver lands at 0.5s and the attacker arrives at about
        // 0.65s.
        StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            execInfo.rcvStatus.setNowPos(NORVIRIX.Fade.Lerp(startPos, endPos, _t, Easing.Linear), false);
        }, 0.5f, false));

        // 攻撃側はエフェクト出てくるの待ちながら飛んでくる
        yield return this.WaitForFixedSeconds(0.4f);
        Vector3 atkStartPos = execInfo.atkStatus.nowpos;
        // The dash stops one attacker height short of center along -charaDir, so the two bodies
        // meet edge to edge.
        Vector3 atkEndPos = endPos - charaDir * execInfo.atkStatus.sizeH;
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            execInfo.atkStatus.setNowPos(NORVIRIX.Fade.Lerp(atkStartPos, atkEndPos, _t, Easing.QuadOut), false);
        }, 0.25f, false));

        G_BoundEffect.SetBoundEndless(40);

        int skillDamage;
        // The midpoint is computed once after the dash and reused for all ten hits, even if either
        // character moves.
        var hitPos = (execInfo.atkStatus.nowpos + execInfo.rcvStatus.nowpos) / 2;

        //    最速のスキル名炸裂

        skillDamage = GetSkillDamageWeakCheck(execInfo.rcvId, execInfo.isHitWeakPoint);
        _StartSkillOnomatopoeia(execInfo.rcvId, 100, 120);   // スキル名炸裂

        // Ten hits spaced by 0.1s fixed waits, about one second in all. Each hit shows the effect
        // and number, hides the life gauge animation and adds to totalDamage.
        for (int i = 0; i < 10; i++)
        {
            int damage = (int)BKUP_SP_UpdateDmage(execInfo.rcvId, execInfo.atkId, skillDamage, 2, HIT_COUNT_TYPE.LAST);
            ThunderBeatHitEffect(execInfo.atkStatus, execInfo.rcvStatus, hitPos, execInfo.isHitWeakPoint);
            SetHitDmagePos(execInfo.rcvId, execInfo.atkId, damage, false);
            execInfo.rcvLife.HideDamageAnime();
            execInfo.totalDamage += damage;
            SoundManagerUI.Instance.PlaySE(SeId.SE_20, 1f);
            yield return this.WaitForFixedSeconds(0.1f);
        }

        //    幻影スッ

        Time.timeScale = 0.5f;
        atkStartPos = execInfo.atkStatus.nowpos;
        // These three fades are started without waiting. The attacker drifts PHANTOM_JUMP_MOVE
        // along charaDir over 0.8s. The receiver rises 200 with a BackOut ease over 2s and spins 0
        // to 1890 degrees, which is 5.25 turns. The 2s fades outlive the 1s slowdown.
        atkEndPos = atkStartPos + charaDir * PHANTOM_JUMP_MOVE;
        StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            execInfo.atkStatus.setNowPos(
                NikuEase.Lerp(atkStartPos, atkEndPos, _t, NikuEase.EASING.Linear),
                false);
        }, 0.8f, false));

        Vector3 rcvStartPos = execInfo.rcvStatus.nowpos;
        Vector3 rcvEndPos = execInfo.rcvStatus.nowpos + Vector3.up * 200;
        StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            // Unlike the other fades, this one writes nowpos directly instead of calling
            // setNowPos.
            execInfo.rcvStatus.nowpos =
                NikuEase.Lerp(rcvStartPos, rcvEndPos, _t, NikuEase.EASING.BackOut);
        }, 2f, false));
        StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            var angle = NikuEase.Lerp(0, 1890, _t, NikuEase.EASING.Linear);
            execInfo.rcvBall.SetOffsetRotZ(angle);
        }, 2f, false));

        yield return this.WaitForFixedSeconds(0.1f);
        // Ends the endless bound effect started just before the hits.
        G_BoundEffect.SetBoundFinish();
        yield return this.WaitForFixedSeconds(0.9f);
        Time.timeScale = 1;

        //  スキル　相手の頭上で背後へワープして攻撃
        atkStartPos = execInfo.atkStatus.nowpos;
        // The attacker moves another 500 units along charaDir over 0.3s, then the sequence holds
        // for 0.9s.
        atkEndPos = atkStartPos + charaDir * 500;
        StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            execInfo.atkStatus.setNowPos(
                NORVIRIX.Fade.Lerp(atkStartPos, atkEndPos, _t, Easing.Linear),
                false);
        }, 0.3f, false));
        yield return this.WaitForFixedSeconds(0.9f);

        //  まだダメージ演出していないので、表示しない
        execInfo.atkStatus.nowpos = Vector3.up * 800;
        execInfo.atkBall.SetOffsetRotZ(0);

        atkStartPos = execInfo.atkStatus.nowpos;
        // The attacker drops from up*800 to one attacker height above the receiver over 0.1s,
        // after one fixed update lets the reposition take effect.
        atkEndPos = execInfo.rcvStatus.nowpos + Vector3.up * execInfo.atkStatus.sizeH;
        yield return YieldInstructionCache.WaitForFixedUpdate;
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            execInfo.atkStatus.setNowPos(
                NORVIRIX.Fade.Lerp(atkStartPos, atkEndPos, _t, Easing.QuadOut),
                false);
        },0.1f, false));

        // The final hit passes 5 instead of the 2 used by the rapid hits. Its effect appears at
        // the receiver's position rather than the midpoint.
        int lastDamage = (int)BKUP_SP_UpdateDmage(execInfo.rcvId, execInfo.atkId, skillDamage, 5, HIT_COUNT_TYPE.LAST);
        ThunderBeatHitEffect(execInfo.atkStatus, execInfo.rcvStatus, execInfo.rcvStatus.nowpos, execInfo.isHitWeakPoint);
        SetHitDmagePos(execInfo.rcvId, execInfo.atkId, lastDamage, false, false, false);
        execInfo.totalDamage += lastDamage;
        SoundManagerUI.Instance.PlaySE(SeId.SE_20, 1f);

        yield return this.WaitForFixedSeconds(0.1f);

        rcvStartPos = execInfo.rcvStatus.nowpos;
        // The receiver drops 800 units in 0.1s, then the attacker is parked at up*1000.
        // ThunderBeatFallMotion repositions both anyway.
        rcvEndPos = execInfo.rcvStatus.nowpos + Vector3.down * 800;
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            execInfo.rcvStatus.setNowPos(
                NORVIRIX.Fade.Lerp(rcvStartPos, rcvEndPos, _t, Easing.QuadOut),
                false);
        }, 0.1f, false));

        execInfo.atkStatus.nowpos = Vector3.up * 1000;
    }

    /// <summary>
    /// Chooses hit effects by case. The reduction effect is always requested. A killer hit adds the
    /// killer effect with a fixed 0.5 wait. A weak-point hit adds the weak effect angled at the
    /// attacker's move direction minus 90. The plain HITEFFECT_01 appears only when the hit is
    /// neither weak nor killer, so killer plus weak shows two effects.
    /// </summary>
    private void ThunderBeatHitEffect(ChrStatus atkStatus, ChrStatus rcvStatus, Vector2 hitPos, bool isHitWeak, float wait = DEVIL_WAIT_TIME)
    {
        bool isActKiller = RingCashManager.IsActiveAnyKiller(atkStatus.chrid, rcvStatus.chrid, atkStatus.isBreakOn, rcvStatus.isBreakOn);
        HitEffectHelper.ShowReductionHitEffectIfNeeded(atkStatus.chrid, rcvStatus.chrid);
        if (isActKiller)
        {
            HitEffectManager.Instance.SetHitEffectPos(HitEffectManager.HIT_TYPE_STS.HITEFFECT_KILLER, hitPos.x, hitPos.y, 0.5f);
        }

        if (isHitWeak)
        {
            float attackAngle = (float)(atkStatus.getMoveDir() - 90);
            CallWeakPointHitEffect(atkStatus.chrid, rcvStatus.chrid, hitPos.x, hitPos.y, wait, attackAngle);
        }
        else if (!isActKiller)
        {
            HitEffectManager.Instance.SetHitEffectPos(HitEffectManager.HIT_TYPE_STS.HITEFFECT_01, hitPos.x, hitPos.y, wait);
        }
    }

    /// <summary>
    /// Drops both characters from 1000 above their fall points. The receiver lands first, takes the
    /// crack, hit stop and damage, sinks for two seconds with two shakes, and rises if still alive.
    /// Then the attacker lands.
    /// </summary>
    private IEnumerator ThunderBeatFallMotion(ThunderBeatInfo execInfo)
    {
        var atkFallPos = NIKU.RING_CENTER_POS3 + new Vector3(100, 100);
        var rcvFallPos = NIKU.RING_CENTER_POS3 + new Vector3(JRS_RCVSTAND_X, JRS_RCVSTAND_X); // (-100, -100) offset
        execInfo.atkStatus.SetCharaPat(DISPPAT.WAIT);
        execInfo.atkBall.SetOffsetRotZ(0);
        execInfo.atkStatus.nowpos = atkFallPos + Vector3.up * 1000;
        execInfo.rcvBall.SetOffsetRotZ(180);
        execInfo.rcvStatus.nowpos = rcvFallPos + Vector3.up * 1000;

        execInfo.spinEffect.SetActive(false);
        yield return YieldInstructionCache.WaitForFixedUpdate;

        execInfo.rcvBall.SetCommonMoveTo(rcvFallPos, 6);
        yield return StartCoroutine(execInfo.rcvBall.WaitForConfReady());

        // The damage animation is shown again here; the rapid hits hid it after each number.
        execInfo.rcvLife.ShowDamageAnime();

        GimicManager.Instance.SetGimicPrefab(execInfo.rcvStatus.nowpos.x, execInfo.rcvStatus.nowpos.y,
            GimicManager.GIMIC_OBJ_ID.CRACK, 5);

        const int kHitStopFrames = 0;
        HitStop.Instance.SetHitStop(G_SklUseID, HITTYPE.SKILL, true, kHitStopFrames);
        SoundManagerUI.Instance.PlaySE(SeId.SE_28, 1f);
        int skillDamage = GetSkillDamageWeakCheck(execInfo.rcvId, execInfo.isHitWeakPoint);
        int damage = (int)BKUP_SP_UpdateDmage(execInfo.rcvId, execInfo.atkId, skillDamage, 5, HIT_COUNT_TYPE.LAST);
        SetHitDmagePos(execInfo.rcvId, execInfo.atkId, damage);
        execInfo.totalDamage += damage;

        // The head sink stays on for the 1.0s, 0.5s and 0.5s waits, with shakes started at 1.0s
        // and 1.5s, then it is turned off.
        execInfo.rcvBall.ThunderBeatHeadSinkOn();
        G_BoundEffect.SetBoundEx(40, 0.5f, false, 15);
        yield return this.WaitForFixedSeconds(1.0f);

        StartCoroutine(execInfo.rcvBall.MixerShake(2, 5.0));

        yield return this.WaitForFixedSeconds(0.5f);

        StartCoroutine(execInfo.rcvBall.MixerShake(2, 5.0));

        yield return this.WaitForFixedSeconds(0.5f);

        execInfo.rcvBall.ThunderBeatHeadSinkOff();
        // A zero-damage call with HIT_COUNT_TYPE.LAST follows the sink. Its return value is not
        // used here, unlike in DeathWatchBranding.
        ACTUAL_SP_UpdateDamageWithAddStatus(execInfo.rcvId, execInfo.atkId, 0, 0, HIT_COUNT_TYPE.LAST);
        SetHitDmagePos(execInfo.rcvId, execInfo.atkId, 0);

        //  下方から上昇
        if (execInfo.rcvStatus.isEnemyAlive)
        {
            execInfo.rcvBall.SetCommonJumpTurnTo(execInfo.rcvStatus.nowpos, 60, 4, 90);
            yield return StartCoroutine(execInfo.rcvBall.WaitForConfReady());
            StartCoroutine(execInfo.rcvBall.ShadowScaleIn());
        }

        yield return this.WaitForFixedSeconds(0.2f);

        execInfo.atkBall.SetCommonJumpTo(atkFallPos, 200, 2);
        yield return StartCoroutine(execInfo.atkBall.WaitForConfReady());
        SoundManagerUI.Instance.PlaySE(SeId.SE_57, 1f);

        yield return this.WaitForFixedSeconds(0.3f);
    }

    /// <summary>
    /// Stops every character in the ring, lets a living receiver rise back with its idle and life
    /// gauge restored, destroys the three skill effects, then awaits a 0.25s camera zoom-out.
    /// </summary>
    private IEnumerator ThunderBeatCleanup(ThunderBeatInfo execInfo)
    {
        _DispSpChrEffectJump(true, execInfo.atkId, execInfo.rcvId);
        execInfo.atkStatus.ShowLifeGaugeIfMyClientEnemy();
        // 動き止める
        G_Ring.ChrList.ForEach(aChrStatus =>
        {
            aChrStatus.setMoveSpd(0);
        });

        if (execInfo.rcvStatus.isEnemyAlive)
        {
            //  下方から上昇
            execInfo.rcvStatus.SetCharaPat(DISPPAT.WAIT);
            execInfo.rcvBall.ChgChrIdleON();
            execInfo.rcvBall.SetCommonJumpTurnTo(execInfo.rcvStatus.nowpos, 40, 4);
            execInfo.rcvStatus.ShowLifeGaugeIfMyClientEnemy();
            yield return StartCoroutine(execInfo.rcvBall.WaitForConfReady());
        }

        execInfo.bgChangeEffect.Destroy();
        execInfo.spinEffect.Destroy();
        execInfo.ropeEffect.Destroy();

        yield return StartCoroutine(RingCamera.Instance.zoomOutCoroutine(0.25f));
    }

    /// <summary>
    /// Returns at once; the skill runs as a coroutine on the info built from the current skill user
    /// and hit IDs.
    /// </summary>
    public void PhaseSP_DeathWatchBranding()
    {
        var info = new DeathWatchBrandingInfo();
        info.Initialize(G_SklUseID, G_SklHitID);
        StartCoroutine(_PhaseSP_DeathWatchBranding(info));
    }

    private IEnumerator _PhaseSP_DeathWatchBranding(DeathWatchBrandingInfo execInfo)
    {
        SetPhaseSts(PHASE_STS.SKLEXECWAIT);

        // Weak point is checked with the hit ID first and the user ID second. skillDmg is computed
        // once and shared by the backdrop hit (5) and the leg grab hit (3).
        execInfo.isWeakPoint = ChkHitWeak(G_SklHitID, G_SklUseID);
        execInfo.skillDmg = GetSkillDamageWeakCheck(G_SklHitID, execInfo.isWeakPoint);
        _DeathWatchBranding_Preparation(execInfo);
        StartSP(SP_STARTMODE.MODE1VS1, true);
        yield return YieldInstructionCache.WaitForFixedUpdate;

        _DeathWatchBranding_SetPosition(execInfo);
        yield return this.WaitForFixedSeconds(0.5f);

        yield return StartCoroutine(_DeathWatchBranding_Backdrop(execInfo));
        yield return this.WaitForFixedSeconds(0.2f);
        yield return StartCoroutine(_DeathWatchBranding_GrabLeg(execInfo));
        yield return this.WaitForFixedSeconds(0.3f);
        yield return StartCoroutine(_DeathWatchBranding_JumpToPost(execInfo));
        yield return this.WaitForFixedSeconds(0.4f);
        yield return StartCoroutine(StartToEndCutinCo());       // カットイン

        yield return this.WaitForFixedSeconds(0.1f);
        yield return StartCoroutine(_DeathWatchBranding_Branding(execInfo));

        // The final damage total comes from this zero-damage call's return value and is passed to
        // spMobAnaStart.
        execInfo.totalDamage = (int)ACTUAL_SP_UpdateDamageWithAddStatus(execInfo.rcvId, execInfo.atkId, 0, 0, HIT_COUNT_TYPE.LAST);
        SetHitDmagePos(execInfo.rcvId, execInfo.atkId, 0);

        RingCamera.ZoomOUT();
        // The attacker's jump home is not awaited, so it overlaps the camera zoom-out and the mob
        // animation.
        execInfo.atkBall.SetCommonJumpTurnTo(execInfo.atkInitialPos, 150, 2, 0, 2);

        yield return StartCoroutine(spMobAnaStart(execInfo.totalDamage));
        _DeathWatchBranding_Cleanup(execInfo);

        SetPhaseSts(PHASE_STS.TURNEND);
    }

    /// <summary>
    /// Hides gauges and idles for both characters and loads the blood prefab by name. The prefab
    /// may be null.
    /// </summary>
    private void _DeathWatchBranding_Preparation(DeathWatchBrandingInfo execInfo)
    {
        execInfo.atkBall.BackFireOFF();
        execInfo.atkBall.ChgChrIdleOFF();
        execInfo.atkStatus.HideLifeGaugeIfMyClientEnemy();
        execInfo.atkStatus.setStatusFlag(0x8000000UL);
        execInfo.rcvBall.ChgChrIdleOFF();
        execInfo.rcvStatus.HideLifeGaugeIfMyClientEnemy();
        
        _DispSpChrEffectJump(false, execInfo.atkId, execInfo.rcvId);

        if ((execInfo.bloodPrefab = _GetSpCommonEffectPrefab("Particle_Blood_L")) == null)
        {
            return;
        }
    }

    private void _DeathWatchBranding_SetPosition(DeathWatchBrandingInfo execInfo)
    {
        // Places the attacker atkRcvDistance from the receiver horizontally, on the side given by
        // HorizontalSideModifier. For a modifier of 1 and a distance d, the attacker is at
        // receiver + (d, 0).
        execInfo.atkStatus.setNowPos(execInfo.rcvStatus.nowpos + Vector3.right * execInfo.atkRcvDistance * execInfo.HorizontalSideModifier);
    }

    /// <summary>
    /// A 0.1s crouch squashes the body from 1 to 0.75. The downward offset of (1 - scale) * size is
    /// 0.25 * size at the end. A 0.5s arc then carries the attacker to the backdrop point while
    /// both characters rotate.
    /// </summary>
    private IEnumerator _DeathWatchBranding_Backdrop(DeathWatchBrandingInfo execInfo)
    {
        float atkSize = execInfo.atkStatus.sizeH;

        //  最初はジャンプ演出
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            var scale = NikuEase.Lerp(1, 0.75f, _t, NikuEase.EASING.QuadOut);
            execInfo.atkBall.SetBodyScale(new Vector2(1, scale));
            execInfo.atkBall.SetOffsetPos(Vector3.down * (1 - scale) * atkSize);
        }, 0.1f, false));

        Vector2 startPos = execInfo.atkStatus.nowpos2;
        Vector2 endPos = execInfo.TargetBackdropPosition + Vector2.left * execInfo.HorizontalSideModifier * execInfo.atkRcvDistance;

        RingCamera.ZoomInFree(execInfo.TargetCornerPosition.x, execInfo.TargetCornerPosition.y, 0.25f);
        yield return StartCoroutine(
            NORVIRIX.Fade.FloatFade((_t) =>
            {
                // _t * 5 reaches 1 at one fifth of the fade, so the body recovers from the crouch
                // early in the arc. The same crouch term is subtracted from the arc height.
                var scale = NikuEase.Lerp(0.75f, 1, _t * 5, NikuEase.EASING.QuadIn);
                execInfo.atkBall.SetBodyScale(new Vector2(1, scale));
                var offY = NikuEase.LerpWave(0, 300, _t, NikuEase.EASINGWAVE.QuadOutInWave)
                           - (1 - scale) * atkSize;
                execInfo.atkBall.SetOffsetPos(Vector3.up * offY);

                var pos = (Vector2) NikuEase.Lerp(startPos, endPos, _t, NikuEase.EASING.Linear);
                execInfo.atkStatus.setNowPos(pos);

                // The receiver turns at twice the attacker's angle.
                var angle = NikuEase.Lerp(0, KMO_TURN_ROT * execInfo.HorizontalSideModifier, _t, NikuEase.EASING.Linear);
                execInfo.atkBall.SetOffsetRotZ(angle);
                execInfo.rcvBall.SetOffsetRotZ(angle * 2);

                // 回り込み
                var vec = execInfo.atkRcvDistance * Vector2.left.GetRotated(angle * 2 * execInfo.HorizontalSideModifier);
                execInfo.rcvStatus.setNowPos(pos + Vector2.right * vec.x * execInfo.HorizontalSideModifier);
                execInfo.rcvBall.SetOffsetPos(Vector2.up * (offY + vec.y));

            }, 0.5f, false));
        //  背後、相手、ホールド
        execInfo.rcvStatus.SetCharaPat(DISPPAT.DMAGE);
        execInfo.rcvBall.ChgChrIdleOFF();
        G_BoundEffect.SetBoundEx(150, 0.05f, false, 4);
        _SetSkillHitEffect(execInfo.atkId, execInfo.rcvId, execInfo.rcvStatus.nowpos2, 0.25f, false, execInfo.isWeakPoint, execInfo.atkStatus);
        SoundManagerUI.Instance.PlaySE(SeId.SE_28, 1f);
        int suplexDmg = (int)BKUP_SP_UpdateDmage(execInfo.rcvId, execInfo.atkId, execInfo.skillDmg, 5, HIT_COUNT_TYPE.LAST);
        SetHitDmagePos(execInfo.rcvId, execInfo.atkId, suplexDmg);
    }

    /// <summary>
    /// In the first 0.3s the attacker spins from KMO_TURN_ROT to -450 (scaled by the side
    /// modifier), moves onto the receiver's position and rises by the receiver's height. After
    /// 0.2s, both slide so the receiver ends rcvSize to the side and the attacker atkRcvDistance
    /// beyond it.
    /// </summary>
    private IEnumerator _DeathWatchBranding_GrabLeg(DeathWatchBrandingInfo execInfo)
    {
        //  足を掴む
        float rcvSize = execInfo.rcvStatus.sizeH;
        Vector2 rcvPos = execInfo.rcvStatus.nowpos2;
        Vector2 rcvFeetPos = rcvPos + Vector2.up * rcvSize;
        Vector2 atkStartPos = rcvPos + Vector2.left * execInfo.atkRcvDistance * execInfo.HorizontalSideModifier;

        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            var angle = NikuEase.Lerp(KMO_TURN_ROT * execInfo.HorizontalSideModifier, -450 * execInfo.HorizontalSideModifier, _t, NikuEase.EASING.Linear);
            execInfo.atkBall.SetOffsetRotZ(angle);

            //ring上表示座標になる
            var pos = (Vector2) NikuEase.Lerp(atkStartPos, rcvPos, _t, NikuEase.EASING.Linear);
            execInfo.atkStatus.setNowPos(pos);

            var offY = NikuEase.Lerp(0, rcvSize, _t, NikuEase.EASING.QuadOut);
            execInfo.atkBall.SetOffsetPos(Vector2.up * offY);

        }, 0.3f, false));

        yield return this.WaitForFixedSeconds(0.2f);

        Vector2 rcvEndPos = rcvPos + Vector2.left * rcvSize * execInfo.HorizontalSideModifier;
        Vector2 atkEndPos = rcvEndPos + Vector2.left * execInfo.atkRcvDistance * execInfo.HorizontalSideModifier;
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            var angleAtk = NikuEase.Lerp(KMO_TURN_ROT * execInfo.HorizontalSideModifier, 0, _t, NikuEase.EASING.Linear);
            execInfo.atkBall.SetOffsetRotZ(angleAtk);

            var angleRcv = NikuEase.Lerp(-180 * execInfo.HorizontalSideModifier, KMO_TURN_ROT * execInfo.HorizontalSideModifier, _t, NikuEase.EASING.Linear);
            // The receiver's rotation and its head and body angles follow angleAtk. The head and
            // body get a third of (90 * modifier + angleAtk) in opposite directions.
            execInfo.rcvBall.SetOffsetRotZ(KMO_TURN_ROT * execInfo.HorizontalSideModifier + angleAtk);
            execInfo.rcvBall.SetHeadOnlyAngle((90 * execInfo.HorizontalSideModifier + angleAtk) / -3);
            execInfo.rcvBall.SetBodyOnlyAngle((90 * execInfo.HorizontalSideModifier + angleAtk) / 3);

            var pos = (Vector2) NikuEase.Lerp(rcvPos, atkEndPos, _t, NikuEase.EASING.Linear);
            execInfo.atkStatus.setNowPos(pos);

            var pos_Rcv = (Vector2) NikuEase.Lerp(rcvPos, rcvEndPos, _t, NikuEase.EASING.Linear);
            execInfo.rcvStatus.setNowPos(pos_Rcv);

           //  offset y
            var offY = NikuEase.Lerp(rcvSize, 0, _t, NikuEase.EASING.QuadIn);
            execInfo.atkBall.SetOffsetPos(Vector2.up * offY);
        }, 0.3f, false));


        _SetSkillHitEffect(execInfo.atkId, execInfo.rcvId, execInfo.rcvStatus.nowpos2, 0.25f, false, execInfo.isWeakPoint, execInfo.atkStatus);
        SoundManagerUI.Instance.PlaySE(SeId.SE_29, 1f);
        int grabDmg = (int)BKUP_SP_UpdateDmage(execInfo.rcvId, execInfo.atkId, execInfo.skillDmg, 3, HIT_COUNT_TYPE.LAST);
        SetHitDmagePos(execInfo.rcvId, execInfo.atkId, grabDmg);
    }

    /// <summary>
    /// Jumps the attacker to the target corner with a -180 turn scaled by the side modifier, then
    /// shows the blade. The blade starts at zero scale so it only appears as it grows.
    /// </summary>
    private IEnumerator _DeathWatchBranding_JumpToPost(DeathWatchBrandingInfo execInfo)
    {
        Vector2 atkStartPos = execInfo.atkStatus.nowpos2;
        execInfo.atkBall.SetCommonJumpTurnTo(execInfo.TargetCornerPosition, 100, 3, -180 * execInfo.HorizontalSideModifier);
        yield return StartCoroutine(execInfo.atkBall.WaitForConfReady());

        execInfo.Blade.localScale = Vector3.zero;
        execInfo.Blade.SetActive(true);

        yield return this.WaitForFixedSeconds(0.2f);
        SoundManagerUI.Instance.PlaySE(SeId.SE_159, 1f);    // ブレードの音

        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            var scale = NikuEase.Lerp(0, 1, _t, NikuEase.EASING.BackOut);
            // Squaring the eased value and multiplying by 25/14 gives about 1.79 at scale 1. Any
            // BackOut overshoot is amplified by the square.
            execInfo.Blade.localScale = new Vector3(scale * scale * 25 / 14, scale * scale * 25 / 14);
        }, 0.2f, false));
        execInfo.Blade.script.StartAnimation(1,2,24, true);
    }

    #endregion
}
