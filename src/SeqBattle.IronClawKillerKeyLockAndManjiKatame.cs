/*
 * Two special-move sequences and the hit and fall steps of Iron Claw, all run as coroutines on
 * SeqBattle. Killer Key Lock and Manji Katame each start from a public phase entry that builds a
 * per-move info object, set the phase to SKLEXECWAIT and launch one main coroutine. That coroutine
 * yields on each step in turn, so every animation ends before the next begins, except where a step
 * is started and awaited later to let two run together. Both moves hide the fighters' extra
 * effects at setup and restore them on exit, the receiver only if still alive, and end by setting
 * the phase to TURNEND.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using NORVIRIX;
using static NIKU_ENUMS;

public partial class SeqBattle : UIBase
{
    #region 技：アイアンクロー
    /// <summary>
    /// Receiver's fall after the claw, lasting 0.3 s. Rotation runs linearly from 0 to 450 degrees,
    /// one full spin plus a quarter, so the ball finishes at 90 degrees. Its offset slides linearly
    /// from twice its size above to zero, plus a LerpWave toward three times its size. With rcvSize
    /// 10 it starts at 20 above, and the wave pulls toward 30.
    /// </summary>
    private IEnumerator IronClawDrop(IronClawInfo _sklInfo)
    {
        // Waits one fixed step before animating, as every coroutine here does, so nothing moves in
        // the frame that started it.
        yield return YieldInstructionCache.WaitForFixedUpdate;

        var RiftUpOffset = new Vector2(0.0f, _sklInfo.rcvSize * 2.0f);
        var BoundOffset = new Vector2(0.0f, _sklInfo.rcvSize * 3.0f);

        yield return this.StartCoroutine(Fade.FloatFade(t =>
        {
            _sklInfo.rcvBall.SetOffsetRotZ(NikuEase.Lerp(0.0f, 360.0f + 90.0f, t, NikuEase.EASING.Linear), false);
            _sklInfo.rcvBall.SetOffsetPos((Vector2)(NikuEase.Lerp((Vector3)RiftUpOffset, Vector3.zero, (float)t, NikuEase.EASING.Linear) + NikuEase.LerpWave((Vector3)Vector3.zero, (Vector3)BoundOffset, t, NikuEase.EASINGWAVE.QuadOutInWave, 1.0f, 0.0f)));
        }, 0.3f));
    }

    /// <summary>
    /// Impact of the claw: sound, hand hidden, hit effect, onomatopoeia and screen bounce, then the
    /// final damage settle and its popup.
    /// </summary>
    private void IronClawDamage(IronClawInfo _sklInfo)
    {
        SoundManagerUI.Instance.PlaySE(SeId.SE_29, 1.0f);

        _sklInfo.handObject.SetActive(false);

        // The hit effect is placed twice the receiver's size above its position, the height where
        // IronClawDrop starts the fall.
        this._SetSkillHitEffect(_sklInfo.atkId, _sklInfo.rcvId, _sklInfo.rcvPos + Vector3.up * (_sklInfo.rcvSize * 2.0f), 0.25f, false, _sklInfo.hitWeak, _sklInfo.atkStatus, 1.0f, 1.0f, false);

        this._StartSkillOnomatopoeia(_sklInfo.atkId, 30f, 50.0f, false, 1f, 1f);

        this.G_BoundEffect.SetBoundEx(40, 0.5f, false, 15, false);

        _sklInfo.rcvStatus.ShowLifeGaugeIfMyClientEnemy();
        _sklInfo.atkLife.ShowDamageAnime();
        _sklInfo.rcvLife.ShowDamageAnime();

        // The damage already counted is read before the final update so the popup shows only this
        // hit's share. For example, 120 before and a new total of 200 shows 80.
        var beforeDamage = _sklInfo.rcvStatus.getSklDmage();
        // Passes hitDamage with -1 and LAST. The returned total is kept in the info so a later
        // step can read it.
        _sklInfo.totalDamage = (int)this.ACTUAL_SP_UpdateDamageWithAddStatus(_sklInfo.rcvId, _sklInfo.atkId, _sklInfo.hitDamage, -1, HIT_COUNT_TYPE.LAST);
        // The down-dead flag is set straight after the damage update, while the receiver is still
        // in this move.
        if (this.isDownDead(_sklInfo.rcvId))
        {
            _sklInfo.rcvStatus.setStatusFlag(ChrStatus.CHR_USESTS_DOWNDEAD);
        }
        this.SetHitDmagePos(_sklInfo.rcvId, _sklInfo.atkId, _sklInfo.totalDamage - beforeDamage, false, false, true);
    }
    #endregion

    #region 技：キラーキーロック
    /// <summary>
    /// Public phase entry. The target arrow is handled by KillerKeyLockSkillArrow.
    /// </summary>
    public void PhaseKillerKeyLockStart()
    {
        this.KillerKeyLockStart();
    }

    public void KillerKeyLockSkillArrow(bool _firstFlag)
    {
        this._UpdateTagergetArrow(_firstFlag);
    }

    /// <summary>
    /// Falls back to the ring's phase ID when no user ID is set. The info object captures both IDs
    /// and is passed to every step.
    /// </summary>
    private void KillerKeyLockStart()
    {
        if (this.G_SklUseID == -1)
        {
            this.G_SklUseID = G_Ring.G_PhaseID;
        }

        var spInfo = new KillerKeyLockInfo(this.G_SklUseID, this.G_SklHitID);
        spInfo.atkStatus.SetCharaPat(DISPPAT.WAIT);
        spInfo.atkBall.SetOffsetRotZ(0.0f, false);

        // The coroutine stops at its first fixed-update wait, so SetPhaseSts below runs before any
        // setup or movement.
        this.StartCoroutine(KillerKeyLockMain(spInfo));
        this.SetPhaseSts(PHASE_STS.SKLEXECWAIT);
    }

    /// <summary>
    /// Runs the move as one chain. Ring landing runs alongside the receiver's fall damage, and the
    /// attacker's return jump alongside the final mob animation. Both are awaited after their
    /// partner, so Exit and TURNEND come only after every animation has finished.
    /// </summary>
    private IEnumerator KillerKeyLockMain(KillerKeyLockInfo _spInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        this.KillerKeyLockSetup(_spInfo);
        yield return this.StartCoroutine(this.KillerKeyLockMoveRingCenter(_spInfo));
        yield return this.StartCoroutine(this.KillerKeyLockEnemyRopeBlow(_spInfo));
        yield return this.StartCoroutine(this.KillerKeyLockCounterRopeBlow(_spInfo));
        yield return this.StartCoroutine(this.KillerKeyLockTrialStrength(_spInfo));
        yield return this.StartCoroutine(this.KillerKeyLockKnockDownTrampling(_spInfo));
        yield return this.StartCoroutine(this.StartToEndCutinCo(null, null, null));
        yield return this.StartCoroutine(this.KillerKeyLockJointLockDamage(_spInfo));
        // Started without waiting so the attacker settles while the receiver is thrown. It is
        // awaited after the fall damage.
        var ringLand = this.StartCoroutine(this.KillerKeyLockRingLand(_spInfo));
        yield return this.StartCoroutine(this.KillerKeyLockFallingDownDamage(_spInfo));
        yield return ringLand;
        var returnJump = this.StartCoroutine(this.KillerKeyLockReturnJump(_spInfo));
        // Uses totalDamage, which KillerKeyLockFallingDownDamage wrote just before.
        yield return this.StartCoroutine(this.spMobAnaStart(_spInfo.totalDamage));
        yield return returnJump;

        this.KillerKeyLockExit(_spInfo);
        this.SetPhaseSts(PHASE_STS.TURNEND);
    }

    /// <summary>
    /// Starts 1-vs-1 SP mode and hides default effects and idle extras on both fighters. It
    /// computes the weak-checked skill damage used by each joint-lock hit, and marks the receiver
    /// with CHR_USESTS_SPPRI until the trampling rise.
    /// </summary>
    private void KillerKeyLockSetup(KillerKeyLockInfo _spInfo)
    {
        StartSP(SP_STARTMODE.MODE1VS1, true);
        this._DispSpChrEffectDefaultChrId(false, _spInfo.atkId, _spInfo.rcvId);

        this.KillerKeyLockAllEffectsOnOff(false, _spInfo.atkId, _spInfo.rcvId);

        _spInfo.skillDamage = this.GetSkillDamageWeakCheck(_spInfo.rcvId, false);

        _spInfo.rcvStatus.setStatusFlag(ChrStatus.CHR_USESTS_SPPRI);
    }

    /// <summary>
    /// Applies one on/off value to both fighters' boss fire, weak status, back fire, idling and
    /// enemy life gauge. Any number of IDs is accepted; an empty list does nothing.
    /// </summary>
    private void KillerKeyLockAllEffectsOnOff(bool _b, params int[] _ids)
    {
        var length = _ids.Length;
        for (int i = 0; i < length; i++)
        {
            var id = _ids[i];

            var status = this.G_Ring.ChrList[id];
            var ball = this.G_ChrBall[id];

            ball._DispBossFire(_b);
            ball.SetWeakStatus(_b);
            ball.DispBackFire(_b);
            ball.ControlCharacterIdling(_b);
            status.ControlLifeGaugeIfMyClientEnemy(_b);
        }
    }

    /// <summary>
    /// Both fighters slide linearly in 0.25 s to stand spots beside ring centre, the attacker left
    /// by its stand width and the receiver right by its own.
    /// </summary>
    private IEnumerator KillerKeyLockMoveRingCenter(KillerKeyLockInfo _spInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // Start and end points are taken before the fade so each frame interpolates between fixed
        // values.
        var atkStartPos = _spInfo.atkPos;
        var atkEndPos = NIKU.RING_CENTER_POS3 + (Vector3.left * _spInfo.atkStandWidth);

        var rcvStartPos = _spInfo.rcvPos;
        var rcvEndPos = NIKU.RING_CENTER_POS3 + (Vector3.right * _spInfo.rcvStandWidth);

        yield return this.StartCoroutine(Fade.FloatFade(t =>
        {
            _spInfo.atkStatus.setNowPos(NikuEase.Lerp(atkStartPos, atkEndPos, t, NikuEase.EASING.Linear));
            _spInfo.rcvStatus.setNowPos(NikuEase.Lerp(rcvStartPos, rcvEndPos, t, NikuEase.EASING.Linear));
        }, 0.25f));
    }

    /// <summary>
    /// The attacker winds up and dashes to centre. The receiver is then whipped to the right rope
    /// while the attacker is pushed back to its left stand spot in parallel. Both finish before the
    /// next step.
    /// </summary>
    private IEnumerator KillerKeyLockEnemyRopeBlow(KillerKeyLockInfo _spInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        yield return this.StartCoroutine(this.KillerKeyLockPullBackMove(_spInfo.atkStatus, _spInfo.atkPos));

        //ロープで押し返される時の命令
        Vector3 knockBackStartPos = _spInfo.atkPos;
        Vector3 knockBackEndPos = NIKU.RING_CENTER_POS3 + (Vector3.left * _spInfo.atkStandWidth);
        // Started without waiting so the push-back overlaps the rope whip. It is awaited at the
        // end.
        var knockBack = this.StartCoroutine(Fade.FloatFade(t =>
        {
            //移動処理だけ動かす
            _spInfo.atkStatus.setNowPos(NikuEase.Lerp(knockBackStartPos, knockBackEndPos, (float)t, NikuEase.EASING.SinOut));
        }, 0.15f));

        yield return this.StartCoroutine(this.KillerKeyLockRopeWhipMove(_spInfo.rcvStatus, _spInfo.rcvPos, false));

        yield return knockBack;
    }

    /// <summary>
    /// Draws the target back by twice its height along -X in 0.15 s, SinIn, then snaps it to ring
    /// centre in 0.075 s, QuadOut. With sizeH 40 the draw-back is 80 units. It then holds for
    /// DEVIL_WAIT_TIME.
    /// </summary>
    private IEnumerator KillerKeyLockPullBackMove(ChrStatus _target, Vector3 _startPos)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        float backLength = _target.sizeH * 2.0f;
        var endPos = _startPos + (Vector3.left * backLength);
        yield return this.StartCoroutine(Fade.FloatFade(t =>
        {
            _target.setNowPos(NikuEase.Lerp(_startPos, endPos, (float)t, NikuEase.EASING.SinIn));
        }, 0.15f));

        yield return this.StartCoroutine(Fade.FloatFade(t =>
        {
            _target.setNowPos(NikuEase.Lerp(endPos, NIKU.RING_CENTER_POS3, (float)t, NikuEase.EASING.QuadOut));
        }, 0.075f));

        yield return this.WaitForFixedSeconds(DEVIL_WAIT_TIME);
    }

    /// <summary>
    /// Carries the target to a rope at (±300, 85) in 0.2 s and pushes half its height further out
    /// in 0.12 s while the rope stretches. The rope then fires and the target flies back to ring
    /// centre in 0.2 s. On the right with sizeH 40 the stretch point is x = 320; on the left it is
    /// -320.
    /// </summary>
    private IEnumerator KillerKeyLockRopeWhipMove(ChrStatus _target, Vector3 _startPos, bool _isLeft)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        SoundManagerUI.Instance.PlaySE(SeId.SE_25, 1.0f);

        var endX = _isLeft ? -300.0f : 300.0f;
        var RopethrowPos = new Vector3(endX, 85.0f, 0.0f);
        yield return this.StartCoroutine(Fade.FloatFade(t =>
        {
            _target.setNowPos(NikuEase.Lerp(_startPos, RopethrowPos, t, NikuEase.EASING.Linear));
        }, 0.2f));

        var dir = _isLeft ? NIKUDIR.LT : NIKUDIR.RT;

        var rate = (_isLeft ? -_target.sizeH : _target.sizeH) * 0.5f;
        var endRopethrowPos = new Vector3(endX + rate, 85.0f, 0.0f);
        // The stretch animation runs 0.18 s, about the length of the 0.12 s push, so the rope
        // bends while the body presses into it.
        RingRope.Instance.StretchRopeAnime(dir, 0.18f);
        yield return this.StartCoroutine(Fade.FloatFade(t =>
        {
            _target.setNowPos(NikuEase.Lerp(RopethrowPos, endRopethrowPos, t, NikuEase.EASING.Linear));
        }, 0.12f));

        // Rope release and return flight start together, so the target leaves as the rope snaps
        // back.
        RingRope.Instance.ShootStretchRopeAnime(dir);
        var returnEndPos = NIKU.RING_CENTER_POS3;
        yield return this.StartCoroutine(Fade.FloatFade(t =>
        {
            _target.setNowPos(NikuEase.Lerp(endRopethrowPos, returnEndPos, t, NikuEase.EASING.Linear));
        }, 0.2f));
    }

    /// <summary>
    /// Answering whip: the attacker goes to the left rope while the receiver slides to its right
    /// stand spot, both awaited as a group. Then the attacker eases to its own stand spot while the
    /// receiver gets a wave nudge of half its size to the right, as if hit.
    /// </summary>
    private IEnumerator KillerKeyLockCounterRopeBlow(KillerKeyLockInfo _spInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        List<Coroutine> coList = new List<Coroutine>();
        coList.Add(this.StartCoroutine(KillerKeyLockRopeWhipMove(_spInfo.atkStatus, _spInfo.atkPos, true)));

        var rcvStartPos = _spInfo.rcvPos;
        var rcvEndPos = NIKU.RING_CENTER_POS3 + (Vector3.right * _spInfo.rcvStandWidth);
        coList.Add(this.StartCoroutine(Fade.FloatFade(t =>
        {
            _spInfo.rcvStatus.setNowPos(NikuEase.Lerp(rcvStartPos, rcvEndPos, t, NikuEase.EASING.SinOut));
        }, 0.15f)));

        // Both coroutines in the list must finish before the second phase reads positions again.
        yield return this.WaitForCoroutineGroup(coList);

        var atkStartPos = _spInfo.atkPos;
        var atkEndPos = NIKU.RING_CENTER_POS3 + (Vector3.left * _spInfo.atkStandWidth);

        rcvStartPos = _spInfo.rcvPos;
        float rate = _spInfo.rcvSize * 0.5f;
        rcvEndPos = _spInfo.rcvPos + (Vector3.right * rate);
        yield return this.StartCoroutine(Fade.FloatFade(t =>
        {
            _spInfo.atkStatus.setNowPos(NikuEase.Lerp(atkStartPos, atkEndPos, t, NikuEase.EASING.SinOut));
            _spInfo.rcvStatus.setNowPos(NikuEase.LerpWave(rcvStartPos, rcvEndPos, t, NikuEase.EASINGWAVE.SinInOutWave, 1.0f, 0.0f));
        }, 0.15f));
    }

    /// <summary>
    /// Two pushes of equal strength. The first turns both balls from 0 to KUMO_ROT_MOVERT2Z with
    /// the attacker's head at -20 degrees. The second goes on to 30 degrees with only the
    /// receiver's head turned, to 20.
    /// </summary>
    private IEnumerator KillerKeyLockTrialStrength(KillerKeyLockInfo _spInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        var startAngle = 0.0f;
        var endAngle = KUMO_ROT_MOVERT2Z;
        float neckAngle = -20.0f;
        yield return this.StartCoroutine(this.KillerKeyLockTrialStrengthAction(_spInfo, startAngle, endAngle, neckAngle));
        yield return this.WaitForFixedSeconds(0.25f);

        startAngle = endAngle;
        endAngle = 30.0f;
        neckAngle = 20.0f;
        // The attacker's neck angle is 0 here, so its head returns from -20 to level while the
        // receiver's head turns.
        yield return this.StartCoroutine(this.KillerKeyLockTrialStrengthAction(_spInfo, startAngle, endAngle, 0.0f, neckAngle));
        yield return this.WaitForFixedSeconds(0.5f);
    }

    /// <summary>
    /// Over 0.75 s, QuadIn, both balls share the same Z rotation and each head moves from zero to
    /// its neck angle, with vibration and a sound on the way. Head angles always start from zero,
    /// so a head left turned by an earlier call jumps back at t = 0.
    /// </summary>
    private IEnumerator KillerKeyLockTrialStrengthAction(KillerKeyLockInfo _spInfo, float _startAngle, float _endAngle, float _atkNeckAngle = 0.0f, float _rcvNeckAngle = 0.0f)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        SoundManagerUI.Instance.PlaySE(SeId.SE_30, 1.0f);
        this.KillerKeyLockCharaVibe(true, _spInfo.atkBall, _spInfo.rcvBall);

        var startAtkHeadAngles = Vector3.zero;
        var endAtkHeadAngles = Vector3.forward * _atkNeckAngle;

        var startRcvHeadAngles = Vector3.zero;
        var endRcvHeadAngles = Vector3.forward * _rcvNeckAngle;

        yield return this.StartCoroutine(Fade.FloatFade(t =>
        {
            var angle = NikuEase.Lerp(_startAngle, _endAngle, (float)t, NikuEase.EASING.QuadIn);
            _spInfo.atkBall.SetOffsetRotZ(angle);
            _spInfo.rcvBall.SetOffsetRotZ(angle);

            _spInfo.atkBall.G_BallHeadTrn.localEulerAngles = NikuEase.Lerp(startAtkHeadAngles, endAtkHeadAngles, (float)t, NikuEase.EASING.QuadIn);
            _spInfo.rcvBall.G_BallHeadTrn.localEulerAngles = NikuEase.Lerp(startRcvHeadAngles, endRcvHeadAngles, (float)t, NikuEase.EASING.QuadIn);
        }, 0.75f));

        this.KillerKeyLockCharaVibe(false, _spInfo.atkBall, _spInfo.rcvBall);
    }

    /// <summary>
    /// True starts a 0.4 vibration on each ball. False clears it and also turns idling off, so the
    /// balls stay still afterwards.
    /// </summary>
    private void KillerKeyLockCharaVibe(bool _mode, params ChrBall[] _chrballs)
    {
        var length = _chrballs.Length;
        for (int i = 0; i < length; i++)
        {
            var chrball = _chrballs[i];
            if (_mode)
            {
                chrball.SetCharaVibe(0.4f);
            }
            else
            {
                chrball.ClrCharaVibe();
                chrball.ChgChrIdleOFF();
            }
        }
    }

    /// <summary>
    /// The receiver tips from its current angle, 30 after the second push, to 90 degrees in 0.2 s.
    /// Meanwhile the attacker rises by the sum of both sizes times MIXER_SCA_UP_MOVE in 0.16 s,
    /// then drops to rcvSize times KUMO_SPD_WAIT, on top of the receiver. The receiver then shows
    /// its damage pose.
    /// </summary>
    private IEnumerator KillerKeyLockKnockDownTrampling(KillerKeyLockInfo _spInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // The attacker's rotation and head from the push are cleared so it rises upright. Only the
        // receiver keeps its angle, which is the start of the tip.
        _spInfo.atkBall.ClearOffsetRotZ();
        _spInfo.atkBall.ClearHeadTrnRot();

        var startAngle = _spInfo.rcvBall.GetOffsetRotZ();
        _spInfo.rcvBall.ClearHeadTrnRot();
        var down = this.StartCoroutine(Fade.FloatFade(t =>
        {
            _spInfo.rcvBall.SetOffsetRotZ(NikuEase.Lerp(startAngle, 90.0f, (float)t, NikuEase.EASING.QuadOut));
        }, 0.2f));

        var endOffsetPos = Vector2.up * ((_spInfo.atkSize + _spInfo.rcvSize) * MIXER_SCA_UP_MOVE);
        yield return this.StartCoroutine(Fade.FloatFade(t =>
        {
            _spInfo.atkBall.SetOffsetPos((Vector2)NikuEase.Lerp((Vector3)Vector2.zero, (Vector3)endOffsetPos, (float)t, NikuEase.EASING.QuadOut));
        }, 0.16f));
        // The priority flag set in setup is dropped once the attacker is airborne, before it lands
        // on the receiver.
        _spInfo.rcvStatus.clrStatusFlag(ChrStatus.CHR_USESTS_SPPRI);

        yield return down;

        var landingOffsetPos = Vector2.up * (_spInfo.rcvSize * KUMO_SPD_WAIT);
        yield return this.StartCoroutine(Fade.FloatFade(t =>
        {
            _spInfo.atkBall.SetOffsetPos((Vector2)NikuEase.Lerp((Vector3)endOffsetPos, (Vector3)landingOffsetPos, (float)t, NikuEase.EASING.QuadIn));
        }, 0.16f));
        _spInfo.rcvStatus.SetCharaPat(DISPPAT.DMAGE);
    }

    /// <summary>
    /// Two timed hits pass 3 and then 6 as hitNumL, doubling each pass. A heavier finishing hit
    /// passes 11 with a bounce and onomatopoeia. Each hit uses the skill damage from setup and
    /// shows its own popup.
    /// </summary>
    private IEnumerator KillerKeyLockJointLockDamage(KillerKeyLockInfo _spInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        int hitNumL = 3;
        for (int mCnt = 0; mCnt < 2; mCnt++)
        {
            yield return this.StartCoroutine(this.KillerKeyLockAttackVibe(_spInfo, 0.3f, 0.15f));

            SoundManagerUI.Instance.PlaySE(SeId.SE_30, 1.0f);
            //ジョイント技のヒットエフェクト
            this._SetSkillHitEffect(_spInfo.atkId, _spInfo.rcvId, _spInfo.rcvPos, 0.1f, false, false, _spInfo.atkStatus, 1.0f, 1.0f, false);

            var damage = (int)this.BKUP_SP_UpdateDmage(_spInfo.rcvId, _spInfo.atkId, _spInfo.skillDamage, hitNumL, HIT_COUNT_TYPE.LAST);
            this.SetHitDmagePos(_spInfo.rcvId, _spInfo.atkId, damage, false, false, true);

            hitNumL = hitNumL + hitNumL;

            yield return this.WaitForFixedSeconds(0.5f);
        }

        yield return this.StartCoroutine(this.KillerKeyLockAttackVibe(_spInfo, 0.35f, 0.2f));

        this._StartSkillOnomatopoeia(_spInfo.rcvId, 30f, 50.0f, false, 1f, 1f);
        this.G_BoundEffect.SetBoundEx(35f, 0.4f, true, 15, false);

        SoundManagerUI.Instance.PlaySE(SeId.SE_28, 1.0f);
        //関節技のヒットエフェクト
        this._SetSkillHitEffect(_spInfo.atkId, _spInfo.rcvId, _spInfo.rcvPos, 0.1f, false, false, _spInfo.atkStatus, 1.0f, 1.0f, false);

        var aDamage = (int)this.BKUP_SP_UpdateDmage(_spInfo.rcvId, _spInfo.atkId, _spInfo.skillDamage, 11, HIT_COUNT_TYPE.LAST);
        this.SetHitDmagePos(_spInfo.rcvId, _spInfo.atkId, aDamage, false, false, true);
    }

    /// <summary>
    /// Shakes both balls at the given strength for the given time, then clears the shake and idling
    /// on both.
    /// </summary>
    private IEnumerator KillerKeyLockAttackVibe(KillerKeyLockInfo _spInfo, float _vibeValue, float _takeTime)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        _spInfo.atkBall.SetCharaVibe(_vibeValue);
        _spInfo.rcvBall.SetCharaVibe(_vibeValue);
        yield return this.WaitForFixedSeconds(_takeTime);

        _spInfo.atkBall.ClrCharaVibe();
        _spInfo.atkBall.ChgChrIdleOFF();
        _spInfo.rcvBall.ClrCharaVibe();
        _spInfo.rcvBall.ChgChrIdleOFF();
    }

    /// <summary>
    /// Brings the attacker's offset from wherever the trampling landing left it back to zero in
    /// 0.15 s.
    /// </summary>
    private IEnumerator KillerKeyLockRingLand(KillerKeyLockInfo _spInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        var startOffsetPos = _spInfo.atkBall.GetOffsetPos();
        yield return this.StartCoroutine(Fade.FloatFade(t =>
        {
            _spInfo.atkBall.SetOffsetPos((Vector2)NikuEase.Lerp((Vector3)startOffsetPos, Vector3.zero, (float)t, NikuEase.EASING.Linear));
        }, 0.15f));
    }

    /// <summary>
    /// Flips the receiver in place, rising 1.5 times its size, from its current angle to
    /// KMO_TURN_ROT, and waits for the jump to finish. After 0.1 s it makes the final damage update
    /// with 0 extra damage. That total feeds the mob animation, and the down-dead check follows.
    /// </summary>
    private IEnumerator KillerKeyLockFallingDownDamage(KillerKeyLockInfo _spInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        var height = _spInfo.rcvSize * 1.5f;
        var startAngle = _spInfo.rcvBall.GetOffsetRotZ();
        _spInfo.rcvBall.SetCommonJumpTurn(_spInfo.rcvPos, _spInfo.rcvPos, height, 3.0f, startAngle, KMO_TURN_ROT, 0);
        yield return this.StartCoroutine(_spInfo.rcvBall.WaitForConfReady());

        yield return this.WaitForFixedSeconds(0.1f);
        _spInfo.rcvStatus.ShowLifeGaugeIfMyClientEnemy();
        // Hit damage 0 with -1 and LAST settles the damage from the joint-lock hits into one
        // total.
        _spInfo.totalDamage = (int)this.ACTUAL_SP_UpdateDamageWithAddStatus(_spInfo.rcvId, _spInfo.atkId, 0, -1, HIT_COUNT_TYPE.LAST);
        this.SetHitDmagePos(_spInfo.rcvId, _spInfo.atkId, 0, false, false, true);
        if (this.isDownDead(_spInfo.rcvId))
        {
            _spInfo.rcvStatus.setStatusFlag(ChrStatus.CHR_USESTS_DOWNDEAD);
        }
    }

    /// <summary>
    /// Jumps the attacker from its current position back to the spot recorded in atkInitialPos, at
    /// height 60, and waits for the jump to complete.
    /// </summary>
    private IEnumerator KillerKeyLockReturnJump(KillerKeyLockInfo _spInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        var startPos = (Vector2)_spInfo.atkPos;
        var endPos = (Vector2)_spInfo.atkInitialPos;
        _spInfo.atkBall.SetCommonJump(startPos, endPos, 60.0f, 4.0f);
        yield return _spInfo.atkBall.WaitForConfReady();
    }

    /// <summary>
    /// Restores default effects for both. The attacker's extras are always switched back on; the
    /// receiver's pose, rotation and extras return only if it is still alive, so a downed receiver
    /// stays as it fell.
    /// </summary>
    private void KillerKeyLockExit(KillerKeyLockInfo _spInfo)
    {
        this._DispSpChrEffectDefaultChrId(true, _spInfo.atkId, _spInfo.rcvId);

        this.KillerKeyLockAllEffectsOnOff(true, _spInfo.atkId);

        _spInfo.atkBall.SetOffsetRotZ(0.0f, false);

        if (this.isChrAlive(_spInfo.rcvId))
        {
            _spInfo.rcvStatus.SetCharaPat(DISPPAT.WAIT);
            _spInfo.rcvBall.SetOffsetRotZ(0.0f, false);
            this.KillerKeyLockAllEffectsOnOff(true, _spInfo.rcvId);
        }
    }
    #endregion

    #region 技：卍固め
    /// <summary>
    /// 卍固め
    /// </summary>
    public void PhaseSP_ManjiKatame_Start()
    {
        this._PhaseSP_ManjiKatame_Start();
    }

    /// <summary>
    /// Same arrow update as KillerKeyLockSkillArrow.
    /// </summary>
    public void ManjiKatameSkillArrow(bool _firstFlag)
    {
        this._UpdateTagergetArrow(_firstFlag);
    }

    /// <summary>
    /// Sets SKLEXECWAIT before building the info and starting SP mode, so the phase is already
    /// waiting when the coroutine begins.
    /// </summary>
    private void _PhaseSP_ManjiKatame_Start()
    {
        this.SetPhaseSts(PHASE_STS.SKLEXECWAIT);

        var _sklInfo = new ManjiKatameInfo(this.G_SklUseID, this.G_SklHitID);
        StartSP(SP_STARTMODE.MODE1VS1, true);

        StartCoroutine(_PhaseSP_ManjiKatame(_sklInfo));
    }

    /// <summary>
    /// If setup fails, it still runs Exit and sets TURNEND so the turn ends rather than staying in
    /// SKLEXECWAIT. Otherwise each step is awaited in order and the final damage total drives the
    /// mob animation.
    /// </summary>
    private IEnumerator _PhaseSP_ManjiKatame(ManjiKatameInfo _sklInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        if (!this.ManjiKatameSetUp(_sklInfo))
        {
            // Both effects are created in setup before the point where it can fail, so Exit has
            // objects to destroy.
            this.ManjiKatameExit(_sklInfo);
            this.SetPhaseSts(PHASE_STS.TURNEND);
            yield break;
        }

        yield return this.StartCoroutine(this.ManjiKatameMoveGoldenMedal(_sklInfo));
        yield return this.StartCoroutine(this.ManjiKatameRcvMove(_sklInfo));
        yield return this.StartCoroutine(this.ManjiKatameThrowGoldenMedal(_sklInfo));
        yield return this.StartCoroutine(this.ManjiKatameRcvHoldAttack(_sklInfo));
        yield return this.StartCoroutine(StartToEndCutinCo(null, null, null));
        yield return this.StartCoroutine(this.ManjiKatameUpdateDamage(_sklInfo));
        yield return this.StartCoroutine(this.ManjiKatameAtkRollingKick(_sklInfo));

        yield return this.StartCoroutine(this.spMobAnaStart(_sklInfo.totalDamage));

        ManjiKatameExit(_sklInfo);

        SetPhaseSts(PHASE_STS.TURNEND);
    }

    /// <summary>
    /// 卍固めの初期設定
    /// </summary>
    private bool ManjiKatameSetUp(ManjiKatameInfo _sklInfo)
    {
        // SPスキルを実行する技術者を待ち状態にする.
        _sklInfo.atkStatus.SetCharaPat(DISPPAT.WAIT);
        // Rotation offset is reset before the move starts so its animations begin from an upright
        // ball.
        _sklInfo.atkBall.SetOffsetRotZ(0.0f);

        this._DispSpChrEffectJump(false, _sklInfo.atkId, _sklInfo.rcvId);
        ManjiKatameAllEffectsOnOff(false, _sklInfo.atkId, _sklInfo.rcvId);

        // 金色メダルの作成(燃えているエフェクト)
        _sklInfo.goldenMedalEffect = new SpSkillEffect<GameObject>(_sklInfo.atkBall.G_TransChrBase.gameObject, SpSkillEffectPrefabType.Main);

        // 金色メダルがスター(星)になるエフェクト(アニメは最初は止めておく)
        _sklInfo.starEffect = new SpSkillEffect<GameObject>(ParticleEffect.Instance.gameObject, SpSkillEffectPrefabType.Other, "Star");
        // The star effect is searched for its UISpriteAnimation. Without one, setup reports
        // failure and the move ends at once.
        _sklInfo.starEffectAnimation = _sklInfo.starEffect.transform.GetComponentInChildren<UISpriteAnimation>();
        if (_sklInfo.starEffectAnimation == null)
        {
            // アイテム星アニメがみつからない
            return false;
        }
        // Disabling and resetting keeps the star animation on its first frame until it is enabled
        // again.
        _sklInfo.starEffectAnimation.enabled = false;
        _sklInfo.starEffectAnimation.Reset();
        return true;
    }

    /// <summary>
    /// 卍固めの終了処理
    /// </summary>
    private void ManjiKatameExit(ManjiKatameInfo _sklInfo)
    {
        // 金色メダルエフェクトの破棄
        _sklInfo.goldenMedalEffect.SafeDestroy();

        // スターエフェクトの破棄
        _sklInfo.starEffect.SafeDestroy();

        // Shows the jump-style SP effects again for both fighters, undoing the hide call in setup.
        _DispSpChrEffectJump(true, _sklInfo.atkId, _sklInfo.rcvId);
        // The attacker's effects are always restored on exit, like Killer Key Lock.
        ManjiKatameAllEffectsOnOff(true, _sklInfo.atkId);

        //生きているならエフェクトを戻す
        if (isChrAlive(_sklInfo.rcvId) == true)
        {
            _sklInfo.rcvStatus.SetCharaPat(DISPPAT.WAIT);
            _sklInfo.rcvBall.SetOffsetRotZ(0.0f);
            ManjiKatameAllEffectsOnOff(true, _sklInfo.rcvId);
        }
    }

    /// <summary>
    /// Unlike the Killer Key Lock toggle, this one calls explicit show or hide methods for the life
    /// gauge, idling, damage display and weak mark, with only boss fire taking the bool. Each ID
    /// must index G_Ring.ChrList, G_ChrBall and G_ChrLife.
    /// </summary>
    private void ManjiKatameAllEffectsOnOff(bool _b, params int[] _ids)
    {
        foreach (var id in _ids)
        {
            var status = this.G_Ring.ChrList[id];
            var ball = this.G_ChrBall[id];
            var life = this.G_ChrLife[id];

            ball._DispBossFire(_b);
            if (_b == true)
            {
                status.ShowLifeGaugeIfMyClientEnemy();          // キャラの体力ゲージ
                ball.ChgChrIdleON();                           // キャラのちょっと揺らすやつ
                life.ShowDamageAnime();                         // ダメージ表示
                ball.SetWeakON();
            }
            else
            {
                status.HideLifeGaugeIfMyClientEnemy();          // キャラの体力ゲージ
                ball.ChgChrIdleOFF();                           // キャラのちょっと揺らすやつ
                life.HideDamageAnime();                         // ダメージ表示
                ball.SetWeakOFF();
            }
        }
    }
    #endregion
}
