/*
 * Runs three special-move sequences for the battle scene: a face swap, a unicorn-head combo and a
 * hair-blade attack. Each entry point builds an info object from G_SklUseID and G_SklHitID and
 * then starts a coroutine on it. That coroutine chains step coroutines with yield return
 * StartCoroutine, so each step finishes before the next one starts. The one info object carries
 * positions, effects and damage from step to step. The face-swap and unicorn-head sequences end by
 * running spMobAnaStart with the damage total and then setting PHASE_STS.TURNEND.
 */
using System.Collections;
using System.Collections.Generic;
using Beltelio;
using UnityEngine;

public partial class SeqBattle : UIBase
{

    /// <summary>
    /// Places the hand effect at the attacker's initial position plus the start offset and stops
    /// the idle animation on both fighters. It enters 1-vs-1 special mode and sets SKLEXECWAIT
    /// before starting the coroutine, which later sets TURNEND.
    /// </summary>
    private void _PhaseNinjaArtFaceSwapStart()
    {
        SeqBattle.NinjaArtFaceSwapInfo NinjaArtFaceSwapInfo = new NinjaArtFaceSwapInfo();
        // Initialize receives the using and hit IDs before any of the info's positions, balls or
        // statuses are read below.
        NinjaArtFaceSwapInfo.Initialize(G_SklUseID, G_SklHitID);

        NinjaArtFaceSwapInfo.handEffect = new SpSkillEffect<KaoutsushiHandEffect>(
            ParticleEffect.Instance.gameObject,
            SpSkillEffectPrefabType.Main
        );
        NinjaArtFaceSwapInfo.handEffect.localPosition = NinjaArtFaceSwapInfo.atkInitialPos + NinjaArtFaceSwapInfo.startOffsetPos;
        NinjaArtFaceSwapInfo.handEffect.localScale = Vector3.one;
        NinjaArtFaceSwapInfo.handEffect.SetActive(true);
        // SetupHand is told which side the enemy stands on.
        NinjaArtFaceSwapInfo.handEffect.script.SetupHand(NinjaArtFaceSwapInfo.isEnemyRight);

        NinjaArtFaceSwapInfo.atkBall.ChgChrIdleOFF();
        NinjaArtFaceSwapInfo.rcvBall.ChgChrIdleOFF();

        StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VS1, false);
        NinjaArtFaceSwapInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
        NinjaArtFaceSwapInfo.atkBall.SetOffsetRotZ(0f, false);

        this.SetPhaseSts(PHASE_STS.SKLEXECWAIT);
        // The same info object is handed to every step, and the damage written during the grab is
        // read back at the end of the sequence.
        StartCoroutine(PhaseNinjaArtFaceSwapStartCo(NinjaArtFaceSwapInfo));
    }

    /// <summary>
    /// totalDamage is set only in NinjaArtFaceSwapCrawMotion, so the grab must run before
    /// spMobAnaStart reads it. Idle is turned back on only after the swap has finished.
    /// </summary>
    private IEnumerator PhaseNinjaArtFaceSwapStartCo(SeqBattle.NinjaArtFaceSwapInfo execInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        yield return this.WaitForFixedSeconds(0.2f);

        yield return StartCoroutine(this.NinjaArtFaceSwapHandMotion(execInfo));
        yield return StartCoroutine(this.NinjaArtFaceSwapCrawMotion(execInfo));
        // Every character in G_Ring.ChrList has its move speed set to zero before the face copy
        // runs.
        G_Ring.ChrList.ForEach(delegate (ChrStatus aChrStatus)
        {
            aChrStatus.setMoveSpd(0.0);
        });
        yield return StartCoroutine(this.NinjaArtFaceSwapSwapExecute(execInfo));
        execInfo.atkBall.ChgChrIdleON();
        execInfo.atkBall.SetOffsetRotZ(0f, false);

        yield return StartCoroutine(this.spMobAnaStart(execInfo.totalDamage));
        this.SetPhaseSts(SeqBattle.PHASE_STS.TURNEND);
    }

    /// <summary>
    /// Places the hand again at the same start point, then moves it to the receiver's initial
    /// position over 0.5 s with QuadOut easing. A 0.2 s pause follows.
    /// </summary>
    private IEnumerator NinjaArtFaceSwapHandMotion(SeqBattle.NinjaArtFaceSwapInfo execInfo)
    {
        execInfo.atkBall.ChgChrIdleOFF();
        // The attacker's gauge stays hidden while the hand travels and is shown again at the
        // moment of the hit in the grab step.
        execInfo.atkStatus.HideLifeGaugeIfMyClientEnemy();
        
        yield return YieldInstructionCache.WaitForFixedUpdate;

        execInfo.handEffect.localPosition = execInfo.atkInitialPos + execInfo.startOffsetPos;
        execInfo.handEffect.localScale = Vector3.one;
        execInfo.handEffect.SetActive(true);
        Vector3 startPos = execInfo.atkInitialPos + execInfo.startOffsetPos;

        // FloatFade feeds progress _t to the lambda for 0.5 s, and yielding on it holds the
        // sequence until the hand arrives.
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t =>
        {
            Vector3 pos = NORVIRIX.Fade.Lerp(startPos, execInfo.rcvInitialPos, _t, NORVIRIX.Easing.QuadOut);
            execInfo.handEffect.localPosition = pos;
        }, 0.5f));

        yield return this.WaitForFixedSeconds(0.2f);
    }

    /// <summary>
    /// Plays the grab on the receiver and applies the skill damage. It then waits 0.5 s, brings the
    /// hand back from the receiver to the attacker over 0.5 s and hides it.
    /// </summary>
    private IEnumerator NinjaArtFaceSwapCrawMotion(SeqBattle.NinjaArtFaceSwapInfo execInfo)
    {
        execInfo.handEffect.script.AttackAnimation();
        execInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
        SoundManagerUI.Instance.PlaySE(SeId.SE_31, 1f);

        _StartSkillOnomatopoeia(execInfo.rcvId, 30f, 50f, false, 1f, 1f);
        execInfo.atkStatus.ShowLifeGaugeIfMyClientEnemy();
        _SetSkillHitEffect(execInfo.atkId, execInfo.rcvId, execInfo.rcvStatus.nowpos, 0.25f, false, false, execInfo.atkStatus, 1f, 1f, false);
        // The weak-point flag is passed as false here, unlike the unicorn-head sequence, which
        // checks it.
        int skillDamage = GetSkillDamageWeakCheck(execInfo.rcvId, false);
        // The result is cast to int and stored on the info object, and
        // PhaseNinjaArtFaceSwapStartCo later passes it to spMobAnaStart.
        execInfo.totalDamage = (int)this.ACTUAL_SP_UpdateDamageWithAddStatus(execInfo.rcvId,
                                                                             execInfo.atkId,
                                                                             skillDamage,
                                                                             -1,
                                                                             NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
        SetHitDmagePos(execInfo.rcvId, -1, execInfo.totalDamage, false, false, true);
        yield return this.WaitForFixedSeconds(0.5f);

        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t =>
        {
            Vector3 pos = NORVIRIX.Fade.Lerp(execInfo.rcvInitialPos, execInfo.atkInitialPos, _t, NORVIRIX.Easing.QuadOut);
            execInfo.handEffect.localPosition = pos;
        }, 0.5f));

        yield return this.WaitForFixedSeconds(0.2f);
        // HideAnimation sits between two 0.2 s waits, so it has time to play before the face copy
        // starts.
        execInfo.handEffect.script.HideAnimation();
        yield return this.WaitForFixedSeconds(0.2f);
    }

    /// <summary>
    /// Copies the receiver's hero ID and SD character ID onto the attacker's face-copy settings. It
    /// waits for the face-copy effect to finish loading, then holds for 0.8 s.
    /// </summary>
    private IEnumerator NinjaArtFaceSwapSwapExecute(SeqBattle.NinjaArtFaceSwapInfo execInfo)
    {
        _SetFacecopyInfo(execInfo.atkId, execInfo.rcvStatus.battleCharacterData.heroId, execInfo.rcvStatus.sdCharacterId);
        yield return StartCoroutine(StartFacecopyEffectLoad());
        yield return this.WaitForFixedSeconds(0.8f);
    }

    /// <summary>
    /// Unlike the face-swap entry, this entry does not set SKLEXECWAIT before starting its
    /// coroutine.
    /// </summary>
    public void PhaseSP_UnicornHead()
    {
        SeqBattle.UnicornHeadInfo UnicornHeadInfo = new UnicornHeadInfo();
        UnicornHeadInfo.Initialize(G_SklUseID, G_SklHitID);
        StartCoroutine(_PhaseSP_UnicornHead(UnicornHeadInfo));
    }

    /// <summary>
    /// The weak-point check and the skill damage are computed once here and reused by all three
    /// damaging hits. Steps: throw, horn, jump off screen, background change, fall, four air
    /// passes, cut-in, finishing blow, background revert, landing, then damage settlement.
    /// </summary>
    private IEnumerator _PhaseSP_UnicornHead(UnicornHeadInfo execInfo)
    {
        execInfo.isWeakPoint = ChkHitWeak(G_SklHitID, G_SklUseID, -1, true, false, false);
        execInfo.skillDmg = GetSkillDamageWeakCheck(G_SklHitID, execInfo.isWeakPoint);

        yield return YieldInstructionCache.WaitForFixedUpdate;

        _UnicornHead_Preparation(execInfo);
        yield return StartCoroutine(_UnicornHead_ThrowEnemy(execInfo));
        // The camera zooms on the attacker only after the receiver has been thrown off the top.
        RingCamera.ZoomINCHR(execInfo.atkId, execInfo.atkId);
        yield return StartCoroutine(_UnicornHead_ShowHorn(execInfo));

        yield return this.WaitForFixedSeconds(0.3f);
        yield return CommonOffsetJumpOutOfScreen(execInfo.atkStatus);
        yield return StartCoroutine(_UnicornHead_ChangeBG(execInfo));
        yield return StartCoroutine(_UnicornHead_EnemyFallInBG(execInfo));
        yield return StartCoroutine(_UnicornHead_AirAttack(execInfo));

        yield return StartCoroutine(StartToEndCutinCo(null, null, null));

        //===== トドメ攻撃 =====//
        yield return this.WaitForFixedSeconds(0.1f);
        // The damage animation stays hidden through the finishing blow and is shown again only
        // after the landing.
        execInfo.rcvLife.HideDamageAnime();
        yield return StartCoroutine(_UnicornHead_StartFinishingBlow(execInfo));
        yield return StartCoroutine(_UnicornHead_RevertBG(execInfo));

        //===== 地面に戻す =====//
        yield return StartCoroutine(_UnicornHead_FallToRing(execInfo));

        execInfo.Horn.script.SetEffect(false);
        execInfo.rcvLife.ShowDamageAnime();
        // This last update passes zero skill damage and zero count. Its returned total drives
        // spMobAnaStart, while the on-screen number shown for it is 0.
        int totalDamage = (int)this.ACTUAL_SP_UpdateDamageWithAddStatus(
            execInfo.rcvId,
            execInfo.atkId,
            0,
            0,
            NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
        SetHitDmagePos(execInfo.rcvId, execInfo.atkId, 0, false, false, true);
        // Sends the attacker back to its initial position with a turning jump.
        execInfo.atkBall.SetCommonJumpTurnTo(execInfo.atkInitialPos, 150, 3.0f);

        execInfo.Horn.SetActive(false);

        yield return StartCoroutine(this.spMobAnaStart(totalDamage));

        // Cleanup runs after the mob reaction, so the horn, background and afterimage objects
        // exist until then.
        _UnicornHead_Cleanup(execInfo);
        
        this.SetPhaseSts(SeqBattle.PHASE_STS.TURNEND);
    }

    /// <summary>
    /// Freezes both fighters by stopping back fire, idle and damage animations and hiding gauges
    /// and damage display. It then starts 1-vs-1 mode and sends every other character to the back
    /// filter.
    /// </summary>
    private void _UnicornHead_Preparation(UnicornHeadInfo execInfo)
    {
        execInfo.atkBall.BackFireOFF();
        execInfo.atkBall.ChgChrIdleOFF();
        execInfo.atkStatus.HideLifeGaugeIfMyClientEnemy();

        execInfo.rcvStatus.HideLifeGaugeIfMyClientEnemy();
        execInfo.rcvBall.StopDamagedAnim();
        execInfo.rcvBall.ChgChrIdleOFF();
        execInfo.rcvLife.HideDamageAnime();

        _DispSpChrEffectJump(false, execInfo.rcvId, execInfo.atkId);

        StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VS1, true);

        this.CommonDropOtherToFilterBack(execInfo, new List<ChrStatus>() { execInfo.atkStatus, execInfo.rcvStatus });
    }

    /// <summary>
    /// The receiver's shadow shrink is started without waiting and runs for the same 0.6 s as the
    /// throw. The offset rises 0→1000 with QuadOut while the rotation runs linearly to
    /// 450°×DirectionModifier. At _t = 0.5 the rotation is 225°×DirectionModifier.
    /// </summary>
    private IEnumerator _UnicornHead_ThrowEnemy(UnicornHeadInfo execInfo)
    {
        float kumoSpdWait = 0.6f;

        StartCoroutine(execInfo.rcvBall.ShadowScaleOut(kumoSpdWait));

        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t =>
        {
            float moveOffsetY = NikuEase.Lerp(0, 1000, _t, NikuEase.EASING.QuadOut);
            float rotation = NikuEase.Lerp(0, 450f * execInfo.DirectionModifier, _t, NikuEase.EASING.Linear);

            execInfo.rcvBall.SetOffsetPos(Vector2.up * moveOffsetY);
            execInfo.rcvBall.SetOffsetRotZ(rotation, false);
        }, kumoSpdWait));
    }

    private IEnumerator _UnicornHead_ShowHorn(UnicornHeadInfo execInfo)
    {
        // Zero scale and effect off are set before activation, so the horn does not appear at full
        // size on its first frame.
        execInfo.Horn.localScale = Vector3.zero;
        execInfo.Horn.script.SetEffect(false);
        execInfo.Horn.SetActive(true);

        // BASE_SCALE is 100/56 ≈ 1.786. The width is held at that value while only the height
        // grows, from 0 up to BASE_SCALE times the eased factor.
        const float BASE_SCALE = 100f / 56f;

        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t =>
        {
            float scale = NikuEase.Lerp(0, 1, _t, NikuEase.EASING.BackOut);
            execInfo.Horn.localScale = new Vector2(BASE_SCALE, BASE_SCALE * scale);
        }, 0.3f));
    }

    private IEnumerator _UnicornHead_ChangeBG(UnicornHeadInfo execInfo)
    {
        RingCamera.ZoomOUT(0.01f);

        execInfo.Background.obj.SetActive(true);
        // The BG coroutine is yielded directly, so Unity runs it nested and this step waits for it
        // to end.
        yield return execInfo.Background.script.ChangeBG();
    }

    /// <summary>
    /// Puts the receiver 900 units above the ring center and clears the throw offset. It eases the
    /// receiver down to the center over 0.5 s while the roll goes from 0 to 90°×DirectionModifier,
    /// replacing the 450° roll left by the throw.
    /// </summary>
    private IEnumerator _UnicornHead_EnemyFallInBG(UnicornHeadInfo execInfo)
    {
        var rcvStatus = execInfo.rcvStatus;
        var rcvBall = rcvStatus.chrBall;

        Vector3 centerPos = NIKU.RING_CENTER_POS3;
        Vector3 rcvStartPos = centerPos + Vector3.up * 900;
        
        rcvStatus.setNowPos(rcvStartPos);
        rcvBall.SetPos(rcvStartPos);
        rcvBall.SetOffsetPos(Vector2.zero);
        rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);

        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t =>
        {
            Vector3 rcvPos = NikuEase.Lerp(rcvStartPos, centerPos, _t, NikuEase.EASING.QuadOut);
            rcvStatus.setNowPos(rcvPos);
            rcvBall.SetPos(rcvPos);

            float angle = NikuEase.Lerp(0, 90f * execInfo.DirectionModifier, _t, NikuEase.EASING.Linear);
            execInfo.rcvBall.SetOffsetRotZ(angle, false);
        }, 0.5f));
    }

    private IEnumerator _UnicornHead_AirAttack(UnicornHeadInfo execInfo)
    {
        // Each pass starts at one of these four points and ends at its mirror through the ring
        // center, endPos = 2c − start. With a center c of (0,0), the first pass runs from (0,−410)
        // to (0,410).
        var startPos = new List<Vector2>();
        startPos.Add(new Vector2(0, -410));
        startPos.Add(new Vector2(-450, 590));
        startPos.Add(new Vector2( 450,  85));
        startPos.Add(new Vector2(-450,-410));
        
        // The attacker is placed at the first start point before the afterimage starts playing.
        execInfo.atkStatus.setNowPos(startPos[0]);
        execInfo.atkBall.SetPos(startPos[0]);

        execInfo.Zanzou.SetActive(true);
        execInfo.Zanzou.script.Play();

        int count = startPos.Count;
        for (int i = 0; i < count; i++)
        {
            Vector2 direction = NIKU.RING_CENTER_POS2 - startPos[i];
            var endPos = NIKU.RING_CENTER_POS2 + direction;
            // The attacker sprite is rotated to the direction's angle less 90° so it faces along
            // its path.
            float angle = direction.GetAngleZ() - 90;

            execInfo.atkBall.SetOffsetRotZ(angle, false);
            execInfo.atkBall.SetOffsetPos(Vector2.zero);

            // A hit fires once the attacker's position comes within twice its own size plus the
            // receiver's size of the center. For example, sizes 40 and 50 give a range of 130.
            float hitRange = execInfo.atkStatus.sizeH * 2 + execInfo.rcvStatus.sizeH;

            // isHit is reset on every pass, so each of the four passes lands at most one hit. The
            // lambda reads the loop variable i, and the yield makes each fade finish before i
            // changes.
            bool isHit = false;

            yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t =>
            {
                Vector3 pos = NikuEase.Lerp(startPos[i], endPos, _t, NikuEase.EASING.QuadOut);
                execInfo.atkStatus.setNowPos(pos);

                Vector2 _pos = pos;
                if (!isHit && Vector2.Distance(_pos, NIKU.RING_CENTER_POS2) < hitRange)
                {
                    // The hit coroutine is not awaited, so the dash keeps moving while the
                    // receiver spins.
                    StartCoroutine(this._UnicornHead_AirAttackHit(execInfo));
                    isHit = true;
                }

            }, 0.5f));
        }
    }

    /// <summary>
    /// Spins the receiver by 810° (360 + 450) from its current roll over 0.4 s with ExpoOut easing
    /// while the horn effect is on. Starting at 90°, it ends at 900°. Each hit applies the skill
    /// damage with a count of 3.
    /// </summary>
    private IEnumerator _UnicornHead_AirAttackHit(UnicornHeadInfo execInfo)
    {
        float startAngle = execInfo.rcvBall.GetOffsetRotZ();
        float endAngle = startAngle + 360 + 450; // 左から右に座標移動して（名前的に）時計回りに回転

        execInfo.Horn.script.SetEffect(true);

        _SetSkillHitEffect(execInfo.atkId, execInfo.rcvId, NIKU.RING_CENTER_POS2, 0.1f, false, execInfo.isWeakPoint, execInfo.rcvStatus, 1f, 1f, false);
        SoundManagerUI.Instance.PlaySE(SeId.SE_29, 1);
        int damage = (int)BKUP_SP_UpdateDmage(execInfo.rcvId,
                                              execInfo.atkId,
                                              execInfo.skillDmg,
                                              3,
                                              NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
        SetHitDmagePos(execInfo.rcvId, execInfo.atkId, damage, false, false, true);

        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t =>
        {
            float angle = NikuEase.Lerp(startAngle, endAngle, _t, NikuEase.EASING.ExpoOut);
            execInfo.rcvBall.SetOffsetRotZ(angle, false);
        }, 0.4f));

        execInfo.Horn.script.SetEffect(false);
        // Forces the exact end angle after the eased spin.
        execInfo.rcvBall.SetOffsetRotZ(endAngle, false); // 端数調整
    }

    /// <summary>
    /// Drops the attacker, turned 180°, from offset y 555 to 0 above the ring center. The hit fires
    /// once, the first frame y − 2.5×sizeH drops below 0; with sizeH 40 that is below y 100. From
    /// the next frame the receiver is held 2.5×sizeH under the attacker. Both are then driven to y
    /// −545 with QuadIn.
    /// </summary>
    private IEnumerator _UnicornHead_StartFinishingBlow(UnicornHeadInfo execInfo)
    {
        float atkSize = execInfo.atkStatus.sizeH;
        Vector2 atkStartPos = new Vector2(0, 555);
        Vector2 atkEndPos = new Vector2(0, 0);

        execInfo.atkBall.SetOffsetPos(atkStartPos);
        execInfo.atkBall.SetOffsetRotZ(180f, false);

        execInfo.atkStatus.setNowPos(NIKU.RING_CENTER_POS3);
        execInfo.atkBall.SetPos(NIKU.RING_CENTER_POS3);

        bool hasHitEnemy = false;

        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t =>
        {
            Vector2 atkPos = NikuEase.Lerp(atkStartPos, atkEndPos, _t, NikuEase.EASING.QuadOut);
            execInfo.atkBall.SetOffsetPos(atkPos);
            
            if (!hasHitEnemy)
            {
                if (atkPos.y - atkSize * 2.5f < 0)
                {
                    execInfo.Horn.script.SetEffect(true);
                    hasHitEnemy = true;
                    _UnicornHead_FinalAttackHit(execInfo);
                }
            }
            else
            {
                execInfo.rcvBall.SetOffsetPos(atkPos + Vector2.down * atkSize * 2.5f);
            }

        }, 0.5f));

        yield return this.WaitForFixedSeconds(0.1f);


        Vector2 outPos = new Vector2(0, -545);
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t =>
        {
            Vector2 atkPos = NikuEase.Lerp(atkEndPos, outPos, _t, NikuEase.EASING.QuadIn);
            execInfo.atkBall.SetOffsetPos(atkPos);
            execInfo.rcvBall.SetOffsetPos(atkPos + Vector2.down * atkSize * 2.5f);
        }, 0.3f));
    }

    /// <summary>
    /// Applies hit stop, a hit effect at the receiver's drawn position (nowpos2 plus its offset)
    /// and one count-3 damage update. It hides the damage animation again, because the damage
    /// display is deferred until the landing.
    /// </summary>
    private void _UnicornHead_FinalAttackHit(UnicornHeadInfo execInfo)
    {
        HitStop.Instance.SetHitStop(G_SklUseID, NIKU_ENUMS.HITTYPE.SKILL);
        _SetSkillHitEffect(execInfo.atkId, execInfo.rcvId, execInfo.rcvStatus.nowpos2 + execInfo.rcvBall.GetOffsetPos(), 0.01f, false, execInfo.isWeakPoint, execInfo.rcvStatus, 1f, 1f, false);
        SoundManagerUI.Instance.PlaySE(SeId.SE_29, 1);
        int damage = (int)BKUP_SP_UpdateDmage(execInfo.rcvId,
                                              execInfo.atkId,
                                              execInfo.skillDmg,
                                              3,
                                              NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
        SetHitDmagePos(execInfo.rcvId, execInfo.atkId, damage, false, false, true);
        execInfo.rcvLife.HideDamageAnime(); 
    }

    /// <summary>
    /// The background object is deactivated only after RevertBG has finished.
    /// </summary>
    private IEnumerator _UnicornHead_RevertBG(UnicornHeadInfo execInfo)
    {
        yield return execInfo.Background.script.RevertBG();
        execInfo.Background.obj.SetActive(false);
    }

    /// <summary>
    /// Sets the statuses at the ring center with the receiver 2.5×sizeH lower. Both offsets ease
    /// together from 555 to 0 while the shadows grow. The impact then adds a crack, a bound effect
    /// and a count-5 damage update, and stops the afterimage.
    /// </summary>
    private IEnumerator _UnicornHead_FallToRing(UnicornHeadInfo execInfo)
    {
        float atkSize = execInfo.atkStatus.sizeH;
        Vector2 atkStartPos = new Vector2(0, 555);
        Vector2 atkEndPos = new Vector2(0, 0);

        execInfo.atkStatus.setNowPos(NIKU.RING_CENTER_POS3);
        execInfo.rcvStatus.setNowPos(NIKU.RING_CENTER_POS3 + Vector3.down * 2.5f * atkSize);

        StartCoroutine(execInfo.atkBall.ShadowScaleIn(0.3f));
        StartCoroutine(execInfo.rcvBall.ShadowScaleIn(0.3f));

        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t =>
        {
            Vector2 atkPos = NikuEase.Lerp(atkStartPos, atkEndPos, _t, NikuEase.EASING.QuadIn);
            execInfo.atkBall.SetOffsetPos(atkPos);
            execInfo.rcvBall.SetOffsetPos(atkPos);
        }, 0.3f));

        _StartSkillOnomatopoeia(G_SklHitID);
        HitStop.Instance.SetHitStop(G_SklUseID, NIKU_ENUMS.HITTYPE.SKILL);
        GimicManager.Instance.SetGimicPrefab(0f, 85f, GimicManager.GIMIC_OBJ_ID.CRACK, 5f, 1f, 1f, null);
        _SetSkillHitEffect(execInfo.atkId, execInfo.rcvId, execInfo.rcvStatus.nowpos2 + execInfo.rcvBall.GetOffsetPos(), 0.5f, false, execInfo.isWeakPoint, execInfo.atkStatus, 1f, 1f, false);
        SoundManagerUI.Instance.PlaySE(SeId.SE_28, 1);

        int dmg = (int)BKUP_SP_UpdateDmage(execInfo.rcvId,
                                           execInfo.atkId,
                                           execInfo.skillDmg,
                                           5,
                                           NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
        SetHitDmagePos(execInfo.rcvId, execInfo.atkId, dmg, false, false, true);
        G_BoundEffect.SetBoundEx(100.0, 0.5f);
        execInfo.Zanzou.script.Stop(false);
    }

    /// <summary>
    /// The attacker is always restored. The receiver's rotation, gauge and effect are restored only
    /// when isEnemyAlive is true.
    /// </summary>
    private void _UnicornHead_Cleanup(UnicornHeadInfo execInfo)
    {
        execInfo.atkBall.SetOffsetRotZ(0f, false);
        execInfo.atkStatus.ShowLifeGaugeIfMyClientEnemy();
        _DispSpChrEffectJump(true, execInfo.atkId);

        if (execInfo.rcvStatus.isEnemyAlive)
        {
            execInfo.rcvBall.SetOffsetRotZ(0f, false);
            execInfo.rcvStatus.ShowLifeGaugeIfMyClientEnemy();
            _DispSpChrEffectJump(true, execInfo.rcvId);
        }

        execInfo.Horn.Destroy();
        execInfo.Background.Destroy();
        execInfo.Zanzou.Destroy();
    }

    public void PhaseBladeSensationStart()
    {
        _PhaseSP_BladeSensation_Start();
    }

    /// <summary>
    /// Preparation runs before SKLEXECWAIT is set and before the coroutine starts, so the effects
    /// exist when the first step reads them.
    /// </summary>
    private void _PhaseSP_BladeSensation_Start()
    {
        BladeSensationInfo execInfo = new BladeSensationInfo();
        _BladeSensation_Preparation(execInfo);
        this.SetPhaseSts(PHASE_STS.SKLEXECWAIT);
        StartCoroutine(_PhaseSP_BladeSensation(execInfo));
    }

    /// <summary>
    /// PoundToRing runs twice, first with false and then with true, with a 0.1 s gap. The
    /// receiver's gauge is shown only after the second call. _BladeSensation_ApplyDamage must set
    /// totalDamage before spMobAnaStart reads it.
    /// </summary>
    private IEnumerator _PhaseSP_BladeSensation(BladeSensationInfo execInfo)
    {
        yield return new WaitForFixedUpdate();

        yield return StartCoroutine(this._BladeSensation_GetInPosition(execInfo));
        yield return StartCoroutine(this._BladeSensation_Kick(execInfo));
        
        yield return StartCoroutine(StartToEndCutinCo(null, null, null));

        yield return StartCoroutine(this._BladeSensation_Capture(execInfo));

        yield return this.WaitForFixedSeconds(0.2f);

        yield return StartCoroutine(this._BladeSensation_PoundToRing(execInfo, false));

        yield return this.WaitForFixedSeconds(0.1f);

        yield return StartCoroutine(this._BladeSensation_PoundToRing(execInfo, true));

        execInfo.rcvStatus.ShowLifeGaugeIfMyClientEnemy();

        yield return this.WaitForFixedSeconds(0.3f);

        yield return StartCoroutine(this._BladeSensation_PullBackHair(execInfo));

        this._BladeSensation_ApplyDamage(execInfo);

        yield return StartCoroutine(this.spMobAnaStart(execInfo.totalDamage));

        _BladeSensation_CleanUp(execInfo);

        this.SetPhaseSts(PHASE_STS.TURNEND);
    }

    /// <summary>
    /// Initialize has to come first because atkBall and rcvBall are read right after it. The bind
    /// effect is turned 180° about Y when the receiver stands at x &gt; 0. Back fire stops on both
    /// fighters, and boss fire is turned off for whichever of them is an LBoss.
    /// </summary>
    private void _BladeSensation_Preparation(BladeSensationInfo execInfo)
    {
        execInfo.Initialize(G_SklUseID, G_SklHitID);
        execInfo.skillEfc = new SpSkillEffect<HairControl>(execInfo.atkBall.G_TransChrBase.gameObject, SpSkillEffectPrefabType.Main);
        execInfo.bindEfc = new SpSkillEffect<GameObject>(execInfo.rcvBall.G_TransChrBase.gameObject,
                                                         SpSkillEffectPrefabType.Other,
                                                         "HairBind");
        execInfo.bindEfc.localRotation = Quaternion.AngleAxis(execInfo.rcvInitialPos.x > 0 ? 180 : 0, 
                                                              Vector3.up);

        StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VSALL, false);
        execInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
        execInfo.atkBall.BackFireStop();
        if (execInfo.atkStatus.isLBoss)
        {
            execInfo.atkBall._DispBossFire(false);
        }
        execInfo.rcvBall.BackFireStop();
        if (execInfo.rcvStatus.isLBoss)
        {
            execInfo.rcvBall._DispBossFire(false);
        }

        execInfo.atkBall.SetOffsetRotZ(0f, false);
        execInfo.atkStatus.HideLifeGaugeIfMyClientEnemy();
        _DispSpChrEffectDefaultChrId(false, execInfo.atkId);
        execInfo.rcvStatus.setStatusFlag(134217728ul);
    }

    /// <summary>
    /// Puts the attacker beside the receiver, on the side facing x = 0, at a distance equal to the
    /// sum of both sizes. A receiver at x 200 with sizes 40 and 50 gives x 110. The move writes
    /// nowpos directly over 0.2 s on a linear ease, then pauses 0.3 s.
    /// </summary>
    private IEnumerator _BladeSensation_GetInPosition(BladeSensationInfo execInfo)
    {
        Vector3 curAtkPos = execInfo.AtkPos;
        Vector3 atkPos = execInfo.RcvPos + (execInfo.RcvPos.x > 0 ? Vector3.left : Vector3.right) * (execInfo.atkStatus.sizeH + execInfo.rcvStatus.sizeH);

        RingCamera.ZoomINCHR(execInfo.rcvId, execInfo.atkId); // カメラプレイヤーズーム

        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t =>
        {
            Vector3 pos = NikuEase.Lerp(curAtkPos, atkPos, _t, NikuEase.EASING.Linear);
            execInfo.atkStatus.nowpos = pos;
        }, 0.2f));

        yield return this.WaitForFixedSeconds(0.3f);
    }
}
