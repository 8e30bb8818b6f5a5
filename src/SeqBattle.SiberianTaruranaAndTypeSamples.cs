/*
 * Runs special-skill battle sequences as coroutines on SeqBattle. These are a three-drop knee
 * attack, the Siberian Tarurana skill (the user leaps off-screen, a rotor effect hovers toward the
 * target, strikes everything in range and flies off, then the user drops back), a single-target
 * dive sample and an all-target shock-wave sample. Each start method fixes the skill user, starts
 * SP in a mode, sets the phase to SKLEXECWAIT and launches a coroutine chain. That chain yields on
 * nested coroutines and fixed waits in a set order, feeds the damage total to spMobAnaStart,
 * restores visuals and sets TURNEND. Shared state between steps lives in G_SklUseID, G_SklHitID,
 * _siberianMainSkillEffect and _siberianTotalDamage.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using NORVIRIX;
using Beltelio;
using static NIKU_ENUMS;
using UnityEngine;

public partial class SeqBattle : UIBase
{
    /// <summary>
    /// Plays three knee drops on the hit character, in this order: drop, hop to the top-right
    /// corner post, drop, hop to the top-left post, then a last drop. Each landing waits for the
    /// jump to report ready before the sound, bound shake, hit effect, damage animation and sound
    /// word fire, so the impact effects line up with touchdown. Only visuals and sound happen here;
    /// no damage is applied.
    /// </summary>
    private System.Collections.IEnumerator _RagingOx_KneeDropMotion(
        ChrStatus skillUserStatus,
        ChrStatus skillHitStatus,
        bool isHitWeakPoint)
    {
        // Captured once from the target's position at the start, so all three impacts use the same
        // point even if the target moves later. For example, a target at (100, 50) with sizeH 30
        // gives (100, 80).
        var tmpEffectPos = skillHitStatus.nowpos2 + Vector2.up * skillHitStatus.sizeH;

        // Offsets the landing point upward by the user's own height, so the user ends above the
        // target's position rather than on it.
        var kneeDropOffset = Vector2.up * skillUserStatus.sizeH;

        // 1 - 落下
        skillUserStatus.chrBall.SetCommonJumpTurnTo(
            skillHitStatus.nowpos2 + kneeDropOffset, 200f, 5f, -20f, 0); //; 標的に対する最終位置を修正して.

        // Without this wait, the sound and hit effect would fire while the user is still in the
        // air.
        yield return StartCoroutine(skillUserStatus.chrBall.WaitForConfReady()); //! 終了を待つ.
        // The damage pose is set through G_SklHitID, so this relies on skillHitStatus being that
        // same character's status.
        SetCharaPat(G_SklHitID, DISPPAT.DMAGE);

        // 着地時エフェクト
        Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_20);
        G_BoundEffect.SetBoundEx(100, 0.4f, false, 15, false);
        // The weak-point flag comes from the caller and is the same for all three impacts.
        _SetSkillHitEffect(G_SklUseID, G_SklHitID, tmpEffectPos, 0.25f, false, isHitWeakPoint, skillUserStatus);

        // 対象のモーションを行って.
        skillHitStatus.chrBall.StartDamagedAnim();
        // The sound word is placed around the skill user (G_SklUseID), not around the target.
        _RagingOxShowOnomatopeia(G_SklUseID);

        // 間を溜める
        yield return this.WaitForFixedSeconds(0.2f);

        // 移動 - 先に右上へジャンプしてから
        skillUserStatus.chrBall.SetCommonJumpTurnTo(RagingOxCornerPostTopRightPos, 100f, 5f, 0f, 0); //; ちょっと上げながら移動させる.

        yield return StartCoroutine(skillUserStatus.chrBall.WaitForConfReady()); //! 終了を待つ.

        // A short hold at the corner post before the second drop.
        yield return this.WaitForFixedSeconds(0.2f);

        // 2 - 再度落下
        skillUserStatus.chrBall.SetCommonJumpTurnTo(
            skillHitStatus.nowpos2 + kneeDropOffset, 200f, 5f, 20f, 0); //; 標的に対する最終位置を修正して.

        yield return StartCoroutine(skillUserStatus.chrBall.WaitForConfReady()); //! 終了を待つ.

        // 着地時エフェクト
        Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_20);
        G_BoundEffect.SetBoundEx(100, 0.4f, false, 15, false);
        _SetSkillHitEffect(G_SklUseID, G_SklHitID, tmpEffectPos, 0.25f, false, isHitWeakPoint, skillUserStatus);

        // 対象のモーションを行って.
        skillHitStatus.chrBall.StartDamagedAnim();
        _RagingOxShowOnomatopeia(G_SklUseID);
        yield return this.WaitForFixedSeconds(0.2f);

        // 移動 - 左上へジャンプしてから
        skillUserStatus.chrBall.SetCommonJumpTurnTo(RagingOxCornerPostTopLeftPos, 100f, 5f, 0f, 0); //; ちょっと上げながら移動させる.

        yield return StartCoroutine(skillUserStatus.chrBall.WaitForConfReady()); //! 終了を待つ.

        // The pause before the final drop is 0.3 seconds, longer than the 0.2 seconds used before
        // the second drop.
        yield return this.WaitForFixedSeconds(0.3f);

        // 3 - 最後に落下して貰って
        skillUserStatus.chrBall.SetCommonJumpTurnTo(
            skillHitStatus.nowpos2 + kneeDropOffset, 300f, 3.5f, -20f, 0); //; 標的に対する最終位置を修正して.

        yield return StartCoroutine(skillUserStatus.chrBall.WaitForConfReady()); //! 終了を待つ.

        // 着地時エフェクト
        Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_20);
        // Only the final landing uses the stronger bound values, 150 and 0.5, instead of 100 and
        // 0.4.
        G_BoundEffect.SetBoundEx(150, 0.5f, false, 15, false);
        _SetSkillHitEffect(G_SklUseID, G_SklHitID, tmpEffectPos, 0.25f, false, isHitWeakPoint, skillUserStatus);

        // 対象のモーションを行って.
        skillHitStatus.chrBall.StartDamagedAnim();
        _RagingOxShowOnomatopeia(G_SklUseID);

        // Holds for 1.5 seconds after the last impact before control returns to the caller.
        yield return this.WaitForFixedSeconds(1.5f);
    }

    /// <summary>
    /// The X base is 40 or KUMO_POS_MOVERT2X and the Y base is -50. Each axis then adds a random
    /// float between -10 and PB_1ST_JUMP_HEIGHT, and the result is passed as the sound word's
    /// offset from the character.
    /// </summary>
    private void _RagingOxShowOnomatopeia(int targetChrId)
    {
        var baseRandomOffset
            = new Vector2(UnityEngine.Random.Range(-10.0f, PB_1ST_JUMP_HEIGHT), UnityEngine.Random.Range(-10.0f, PB_1ST_JUMP_HEIGHT));
        // The integer overload of Random.Range excludes its upper bound, so the result is 0 or 1,
        // an even choice between the two X bases.
        var xOffsetBehindOrInFront = UnityEngine.Random.Range(0, 2) == 0 ? 40.0f : KUMO_POS_MOVERT2X;
        var baseOnomatopoeiaOffset = new Vector2(xOffsetBehindOrInFront, -50.0f);
        var finalOnomatopeiaOffset = baseOnomatopoeiaOffset + baseRandomOffset;
        _StartSkillOnomatopoeia(targetChrId, finalOnomatopeiaOffset.x, finalOnomatopeiaOffset.y, false, 1f, 1f);
    }

    /// <summary>
    /// Shows or hides the special-character effects, using the jump variant for the user and the
    /// default-id variant for the target.
    /// </summary>
    private void _dispRagingOxSpChrEffect(bool isShow)
    {
        this._DispSpChrEffectJump(isShow, G_SklUseID);
        this._DispSpChrEffectDefaultChrId(isShow, G_SklHitID);
    }

    /// <summary>
    /// Public entry point; the work is done in the private _PhaseSP_SiberianTarurana_Start.
    /// </summary>
    public void PhaseSP_SiberianTarurana_Start()
    {
        this._PhaseSP_SiberianTarurana_Start();
    }

    public void SiberianTaruranaSkillArrow(bool _firstFlag)
    {
        // Forwards the first-call flag unchanged to the shared target-arrow update.
        _UpdateTagergetArrow(_firstFlag);
    }

    /// <summary>
    /// The skill user is taken from the ring's current phase character. After the setup calls, the
    /// coroutine runs the whole skill and ends by setting TURNEND.
    /// </summary>
    private void _PhaseSP_SiberianTarurana_Start()
    {
        G_SklUseID = G_Ring.G_PhaseID;
        // Must be reset here because _Siberian_ApacheAreaDamage only adds to this total. Without
        // the reset, damage from an earlier use would reach spMobAnaStart.
        this._siberianTotalDamage = 0;

        StartSP(SP_STARTMODE.MODE1VSALL, false);

        SetCharaPat(G_SklUseID, DISPPAT.WAIT);
        G_ChrBall[G_SklUseID].SetOffsetRotZ(0);
        SetPhaseSts(PHASE_STS.SKLEXECWAIT);
        StartCoroutine(this._PhaseSP_SiberianTarurana());
    }

    private System.Collections.IEnumerator _PhaseSP_SiberianTarurana()
    {
        // Waits one fixed update after StartSP before any character positions are read.
        yield return YieldInstructionCache.WaitForFixedUpdate;

        var MySts = G_Ring.ChrList[G_SklUseID];
        var EnSts = G_Ring.ChrList[G_SklHitID];

        // A unit direction from the user to the target. It places the rotor 1000 units back along
        // that line on entry and sends it 2000 units along it on exit.
        var angleToTargetInVector = Vector3.Normalize(EnSts.nowpos - MySts.nowpos);
        // The angle is applied as the rotor's Z rotation in _Siberian_ApacheHoverIn.
        var angleToTarget = NikuMath.GetPoint2Ang(MySts.nowpos2, EnSts.nowpos2);
        // The rank selects the rotor scale and the hit-area radius. The base damage is computed
        // once against the main target and reused for every character the rotor hits.
        var _rank = StageDataManager.Instance.GetCharaSkillRank1(G_SklUseID);
        var skldmage = (int)GetSkillDmage(G_SklHitID);

        // The result can be null. The hover and damage steps then skip the rotor visuals but still
        // run.
        this._siberianMainSkillEffect = this._Siberian_InitVariation(MySts);

        // Hidden for the attack and shown again in _Siberian_Cleanup.
        this._DispSpChrEffectJump(false, G_SklUseID); //!< 攻撃では表示しない.

        // Order is squat, shake for 0.3 seconds, stand and leap off-screen, then the cut-in. The
        // camera zoom follows only after the user is gone.
        yield return StartCoroutine(this._Siberian_Character_Squat(MySts));
        yield return StartCoroutine(this._Siberian_Character_Shake(MySts, 0.3f));
        yield return StartCoroutine(this._Siberian_Character_JumpOut(MySts));
        yield return StartCoroutine(StartToEndCutinCo());

        RingCamera.ZoomINCHR(G_SklHitID, G_SklUseID, 0.2f);

        yield return this.WaitForFixedSeconds(0.25f);

        yield return StartCoroutine(this._Siberian_ApacheHoverIn(MySts, EnSts, angleToTargetInVector, angleToTarget, _rank));

        yield return this.WaitForFixedSeconds(0.2f);

        // Damage is applied only here, and it is added to _siberianTotalDamage.
        yield return StartCoroutine(this._Siberian_ApacheAreaDamage(MySts, EnSts, skldmage, _rank));

        yield return this.WaitForFixedSeconds(0.2f);

        yield return StartCoroutine(this._Siberian_ApacheHoverOut(angleToTargetInVector, angleToTarget));

        RingCamera.ZoomOUT(0.2f);

        yield return this.WaitForFixedSeconds(0.25f);

        yield return StartCoroutine(this._Siberian_Character_JumpIn(MySts));
        // Passes the total over every character the rotor hit, not only the main target.
        yield return StartCoroutine(spMobAnaStart(this._siberianTotalDamage));

        this._Siberian_Cleanup(MySts);
        // Runs last, after cleanup, and destroys the rotor object.
        this._Siberian_ExitVariation();

        SetPhaseSts(PHASE_STS.TURNEND);
    }

    /// <summary>
    /// Instantiates the skill effect at the origin and disables it. It is put on the user's layer
    /// and parented to the user's chrBall, so every later localPosition is an offset from the user.
    /// The `as` cast yields null if the result is not a GameObject, and the setup is then skipped.
    /// </summary>
    private GameObject _Siberian_InitVariation(ChrStatus MySts)
    {
        GameObject siberianSkillEffect = null;

        siberianSkillEffect =
            GameObject.Instantiate(GetSkillEffect(), Vector3.zero, Quaternion.LookRotation(Vector3.forward)) as GameObject; //!< Skill FX.

        if (siberianSkillEffect != null)
        {
            siberianSkillEffect.SetActive(false);
            NGUITools.SetLayer(siberianSkillEffect, MySts.chrBall.gameObject.layer);
            siberianSkillEffect.transform.parent = MySts.chrBall.transform;
            siberianSkillEffect.transform.Identify(); //!< 位置調整.
        }

        return siberianSkillEffect;
    }

    /// <summary>
    /// Two 0.1-second QuadOut tweens start together: the body's Y scale goes from 1 to 0.75 and the
    /// position drops by 17 from where it was at the start.
    /// </summary>
    private IEnumerator _Siberian_Character_Squat(ChrStatus charSts)
    {
        var coroutineList = new List<Coroutine>();
        var mypos = charSts.nowpos;

        // しゃがみ動作
        coroutineList.Add(StartCoroutine(Fade.FloatFade((t) =>
        {
            charSts.chrBall.SetBodyScale(new Vector2(1f, Fade.Lerp(1f, 0.75f, t, Easing.QuadOut)));
        }, 0.1f)));

        coroutineList.Add(StartCoroutine(Fade.FloatFade((t) =>
        {
            charSts.setNowPos(new Vector3(
                    mypos.x,
                    mypos.y - Fade.Lerp(0, 17, t, Easing.QuadOut),
                    mypos.z));
        }, 0.1f)));

        // Both coroutines were started at the same time, so yielding on each in turn finishes once
        // the longer one has ended.
        foreach (var co in coroutineList)
        {
            yield return co;
        }
    }

    /// <summary>
    /// Mirrors the squat: the Y scale goes from 0.75 back to 1 and the position rises 17, undoing
    /// the squat if nothing moved the character in between.
    /// </summary>
    private IEnumerator _Siberian_Character_Stand(ChrStatus charSts)
    {
        var coroutineList = new List<Coroutine>();
        var mypos = charSts.nowpos;

        // 立ち上がる動作
        coroutineList.Add(StartCoroutine(Fade.FloatFade((t) =>
        {
            charSts.chrBall.SetBodyScale(new Vector2(1f, Fade.Lerp(0.75f, 1f, t, Easing.QuadOut)));
        }, 0.1f)));

        coroutineList.Add(StartCoroutine(Fade.FloatFade((t) =>
        {
            charSts.setNowPos(new Vector3(
                mypos.x,
                mypos.y + Fade.Lerp(0, 17, t, Easing.QuadOut),
                mypos.z));
        }, 0.1f)));

        foreach (var co in coroutineList)
        {
            yield return co;
        }
    }

    /// <summary>
    /// Starts an endless shake, waits shakeTime in fixed seconds, then stops the shake and puts
    /// back the position captured before it began. The caller passes 0.3 instead of the 0.5
    /// default.
    /// </summary>
    private IEnumerator _Siberian_Character_Shake(ChrStatus charSts, float shakeTime = 0.5f)
    {
        var originalPosition = charSts.nowpos;
        var shakeCoroutine = StartCoroutine(_Siberian_Character_StartShake(charSts));

        // キャラ振動
        yield return this.WaitForFixedSeconds(shakeTime);
        _Siberian_Character_StopShake(shakeCoroutine, originalPosition, charSts);
    }

    /// <summary>
    /// Alternates around the position captured at entry. With the defaults, the first step goes to
    /// x - 8 and the next to x + 8, a 16-unit swing every 0.01 scaled seconds. The loop never ends
    /// by itself, so it must be stopped with StopCoroutine.
    /// </summary>
    private IEnumerator _Siberian_Character_StartShake(ChrStatus charSts, float shakePositionShift = 8.0f, float timeBetweenShift = 0.01f)
    {
        var isShakeToLeft = false;
        var _nowpos = charSts.nowpos;
        while (true)
        {
            if (isShakeToLeft)
            {
                charSts.setNowPos(new Vector3(
                        _nowpos.x + shakePositionShift,
                        _nowpos.y,
                        _nowpos.z));
            }
            else
            {
                charSts.setNowPos(new Vector3(
                        _nowpos.x - shakePositionShift,
                        _nowpos.y,
                        _nowpos.z));
            }

            isShakeToLeft = !isShakeToLeft;
            yield return new WaitForSeconds(timeBetweenShift);
        }
    }

    private void _Siberian_Character_StopShake(Coroutine shakeCoroutine, Vector3 originalPosition, ChrStatus charSts)
    {
        // Stopping the shake first keeps a pending shake step from overwriting the restored
        // position.
        StopCoroutine(shakeCoroutine);
        charSts.setNowPos(originalPosition);
        charSts.chrBall.ChgChrIdleOFF();
    }

    /// <summary>
    /// Stands the user up, then moves the body offset from 0 to 1000 upward at 5.0 and hides the
    /// life gauge when ChkMyClientEnemy holds. The shadow shrink runs unawaited, and the method
    /// waits only for the move to report ready.
    /// </summary>
    private IEnumerator _Siberian_Character_JumpOut(ChrStatus charStatus)
    {
        ChrBall charBall = charStatus.chrBall;
        charBall.G_BottomSmoke.SetActive(false);

        // キャラ立つ
        yield return StartCoroutine(this._Siberian_Character_Stand(charStatus));

        // ジャンプして蒸発
        Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_58);
        var _stpos1 = new Vector2(0, 0);
        var _edpos1 = new Vector2(0, 1000);

        charBall.ChgChrIdleOFF();
        charBall.SetOffsetMove(_stpos1, _edpos1, 5.0f);

        // 味方時は自分だけ
        if (ChkMyClientEnemy(charBall.G_ObjIndex))
        {
            G_ChrLife[charBall.G_ObjIndex].SetGuageDispOFF();
        }

        charBall.G_BottomSmoke.SetActive(true);
        StartCoroutine(charBall.ShadowScaleOut(0.15f, 0, 0, 0f, Easing.Linear));
        yield return StartCoroutine(charBall.WaitForConfReady()); //! 終了を待つ.
    }

    /// <summary>
    /// Places the rotor at the target's offset minus 1000 along the user-to-target direction, at
    /// scale 2 and turned by the angle. Over 0.5 seconds QuadOut it shrinks to scale 1 and moves to
    /// stop short of the target. The rotor scale is chosen by rank.
    /// </summary>
    private IEnumerator _Siberian_ApacheHoverIn(ChrStatus initiatorSts, ChrStatus targetSts, Vector3 angleInVector, double angle, int skillRank)
    {
        if (this._siberianMainSkillEffect == null)
        {
            yield break;
        }

        var offsetToTarget = targetSts.nowpos - initiatorSts.nowpos; //; オフセット取得.

        this._siberianMainSkillEffect.transform.localScale = new Vector3(2f, 2f, 1f);
        this._siberianMainSkillEffect.transform.localRotation
            = Quaternion.Euler(0.0f, 0.0f, (float)angle);
        this._siberianMainSkillEffect.transform.localPosition = offsetToTarget - angleInVector * 1000f;
        this._siberianMainSkillEffect.SetActive(true);
        var apache = this._siberianMainSkillEffect.GetComponent<SiberianTaruranaApache>();
        apache.SetRotorScale(this._siberianMainRotorScale[skillRank]);
        apache.StartMovementRotor();

        // モーション開始
        var apacheStartingPosition = this._siberianMainSkillEffect.transform.localPosition; //!< 初期位置を収容しておこう.
        var apacheStartingScale = this._siberianMainSkillEffect.transform.localScale; //!< 初期スケールを収容しておこう.

        // ターゲットから引く位置
        float apacheNoseLengthAdjustment = 80f; //!< 「先端」を止めるまで最後追加修正値.
        // Pulls the stop point back by the target's sizeH plus 80 along the approach direction, so
        // the rotor's front ends short of the target's centre.
        var targetPositionAdjustment = angleInVector * (targetSts.sizeH + apacheNoseLengthAdjustment); //!< 引き戻す移動ベクトルを求める.

        // Worked example: user at (0,0), target at (300,0). The direction is (1,0) and the start
        // is (-700,0). With sizeH 40 the adjustment is (120,0), the path is 300 + 700 - 120 = 880,
        // and the rotor ends at (180,0).
        var pathToTarget =
            offsetToTarget -
            apacheStartingPosition -
            targetPositionAdjustment; //!< 「終点 - 始め位置 - 補正値」で取る.

        // 移動
        float moveTime = 0.5f;

        var coroutineList = new List<Coroutine>();
        coroutineList.Add(StartCoroutine(Fade.FloatFade((t) =>
        {
            // Only X and Y are tweened; Z stays at its starting value.
            this._siberianMainSkillEffect.transform.localPosition = new Vector3(
                    apacheStartingPosition.x + pathToTarget.x * Fade.Lerp(0, 1, t, Easing.QuadOut),
                    apacheStartingPosition.y + pathToTarget.y * Fade.Lerp(0, 1, t, Easing.QuadOut),
                    apacheStartingPosition.z);
            }, moveTime)));

        coroutineList.Add(StartCoroutine(Fade.FloatFade((t) =>
        {
            this._siberianMainSkillEffect.transform.localScale = new Vector3(
                Fade.Lerp(apacheStartingScale.x, 1.0f, t, Easing.QuadOut),
                Fade.Lerp(apacheStartingScale.y, 1.0f, t, Easing.QuadOut),
                1f);
        }, moveTime)));

        // モーション中効果音
        Singleton<SoundManagerUI>.Instance.PlayLoopSE(SeId.SE_134);

        foreach (var co in coroutineList)
        {
            yield return co;
        }
    }

    /// <summary>
    /// The rotor flashes six rounds of hits on every target within its area, then each target takes
    /// its damage once; the main target counts the skill's own hits, the others three.
    /// </summary>
    private IEnumerator _Siberian_ApacheAreaDamage(ChrStatus MySts, ChrStatus EnSts, int skillDamage, int skillRank)
    {
        // The sound-word coroutine loops forever, so its handle is kept and stopped once damage
        // has been applied.
        Coroutine onomatopeCoroutine = null;
        // The rotor visual and its sound words are optional; hits and damage run without them.
        if (this._siberianMainSkillEffect != null)
        {
            var rotorEffect = this._siberianMainSkillEffect.GetComponent<SiberianTaruranaApache>();
            rotorEffect.StartAttackRotor();
            onomatopeCoroutine = StartCoroutine(this._Siberian_PlayOnomatope(MySts));
        }
        // Falls back to a radius of 70 when the rank has no entry.
        float hitArea = 70;
        if (this._siberianMainRotorHitArea.ContainsKey(skillRank))
        {
            hitArea = this._siberianMainRotorHitArea[skillRank];
        }
        // Adds the rotor's local offset from the user to the user's position to get the centre of
        // the area.
        Vector3 rotorPos = MySts.nowpos;
        if (this._siberianMainSkillEffect != null)
        {
            // The hit test is centred on the rotor, not on the user's piece.
            rotorPos += this._siberianMainSkillEffect.transform.localPosition;
        }
        List<int> hitIdList = new List<int>();
        // Scans ring slots 0 to 19, skipping any character that fails isTargetChr. The reach is
        // the area plus the character's sizeH, so an area of 70 and a sizeH of 30 give 100.
        for (int chrIndex = 0; chrIndex < 20; chrIndex++)
        {
            ChrStatus chrStatus = G_Ring.ChrList[chrIndex];
            if (!chrStatus.isTargetChr())
            {
                continue;
            }
            float hitRange = hitArea + chrStatus.sizeH;
            if (!NikuMath.ChkHitPosition(rotorPos.x, rotorPos.y, chrStatus.nowpos.x, chrStatus.nowpos.y, hitRange))
            {
                continue;
            }
            hitIdList.Add(chrIndex);
        }
        // The endless bound runs through all the hit flashes and ends at SetBoundFinish.
        G_BoundEffect.SetBoundEndless(10);
        // Six rounds of 0.1 seconds in the damage face and 0.1 seconds back in the wait face,
        // about 1.2 seconds in total. The rounds still wait even when no character is in range.
        for (int hitCount = 0; hitCount < 6; hitCount++)
        {
            foreach (int hitId in hitIdList)
            {
                ChrStatus hitStatus = G_Ring.ChrList[hitId];
                // Each flash is jittered within 30 units of the target's centre.
                _SetSkillHitEffect(G_SklUseID, hitId, (Vector2)(hitStatus.nowpos + (Vector3)UnityEngine.Random.insideUnitCircle * 30f), 0.25f, false, false, MySts, 1f, 1f, false);
                SoundManagerUI.Instance.PlaySE(SeId.SE_20, 1f);
                G_ChrBall[hitId].ChgChrFace(NIKU_ENUMS.DISPPAT.DMAGE);
            }
            yield return this.WaitForFixedSeconds(0.1f);
            hitIdList.ForEach(id => G_ChrBall[id].ChgChrFace(NIKU_ENUMS.DISPPAT.WAIT));
            yield return this.WaitForFixedSeconds(0.1f);
        }
        G_BoundEffect.SetBoundFinish();
        // The main target takes damage only if it was inside the area. With an empty list nothing
        // is added to the total.
        foreach (int damageId in hitIdList)
        {
            int hitNum = (damageId == G_SklHitID) ? -1 : 3;
            int damage = (int)ACTUAL_SP_UpdateDmage(damageId, G_SklUseID, skillDamage, hitNum, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
            SetHitDmagePos(damageId, G_SklUseID, damage, false, false, true);
            this._siberianTotalDamage += damage;
        }
        if (onomatopeCoroutine != null)
        {
            StopCoroutine(onomatopeCoroutine);
        }
    }

    /// <summary>
    /// Alternates small sound words between two points 200 units either side of the rotor, which
    /// are fixed once when the coroutine starts. Each appears for 0.5 seconds, nudged by ±4 on both
    /// axes, and the nudge flips every cycle. The loop ends only when the caller stops it; with no
    /// rotor the coroutine returns at once.
    /// </summary>
    private IEnumerator _Siberian_PlayOnomatope(ChrStatus MyStatus)
    {
        // およそ半径200くらい中心位置を振動させる
        if (this._siberianMainSkillEffect != null)
        {
            var randomDirection = UnityEngine.Random.insideUnitCircle;
            float radius = 200f;
            var onomatopeCenter = MyStatus.nowpos2 + (Vector2)this._siberianMainSkillEffect.transform.localPosition;
            var onomatopeLocation1 = onomatopeCenter + (randomDirection * radius);
            var onomatopeLocation2 = onomatopeCenter - (randomDirection * radius);

            bool moveRight = true;
            Vector2 movementShift = new Vector2(4, 4);
            while (true)
            {
                HitEffectManager.Instance.SetHitEffectPos(
                    HitEffectManager.HIT_TYPE_STS.ONOMATOPEIA_S,
                    onomatopeLocation1.x + (moveRight ? movementShift.x : -movementShift.x),
                    onomatopeLocation1.y + (moveRight ? movementShift.y : -movementShift.y),
                    1f, 0f, 0f, 0.5f, 0.5f,
                    HitEffect.HIT_REGIST_MODE.COMMON
                );
                yield return this.WaitForFixedSeconds(0.5f);
                HitEffectManager.Instance.SetHitEffectPos(
                    HitEffectManager.HIT_TYPE_STS.ONOMATOPEIA_S,
                    onomatopeLocation2.x + (!moveRight ? movementShift.x : -movementShift.x),
                    onomatopeLocation2.y + (!moveRight ? movementShift.y : -movementShift.y),
                    1f, 0f, 0f, 0.5f, 0.5f,
                    HitEffect.HIT_REGIST_MODE.COMMON
                );
                yield return this.WaitForFixedSeconds(0.5f);
                moveRight = !moveRight;
            }
        }
    }

    /// <summary>
    /// Sends the rotor 2000 units further along the approach direction while it grows back to scale
    /// 2. This takes 0.4 seconds with QuadIn, so it speeds up as it leaves. The looping sound is
    /// stopped only after both tweens finish.
    /// </summary>
    private IEnumerator _Siberian_ApacheHoverOut(Vector3 angleInVector, double angle)
    {
        if (this._siberianMainSkillEffect == null)
        {
            yield break;
        }

        // モーション開始
        var apache = this._siberianMainSkillEffect.GetComponent<SiberianTaruranaApache>();
        apache.StartMovementRotor();
        var apacheStartingPosition = this._siberianMainSkillEffect.transform.localPosition; //!< 初期位置を収容しておこう.
        var apacheStartingScale = this._siberianMainSkillEffect.transform.localScale; //!< 初期スケールを収容しておこう.

        // 移動
        float moveTime = 0.4f;

        var targetPosition = apacheStartingPosition + angleInVector * 2000f;
        // Equals angleInVector times 2000, written as end minus start.
        var pathToTarget = targetPosition - apacheStartingPosition;

        var coroutineList = new List<Coroutine>();
        coroutineList.Add(StartCoroutine(Fade.FloatFade((t) =>
        {
            this._siberianMainSkillEffect.transform.localPosition = new Vector3(
                    apacheStartingPosition.x + pathToTarget.x * Fade.Lerp(0, 1, t, Easing.QuadIn),
                    apacheStartingPosition.y + pathToTarget.y * Fade.Lerp(0, 1, t, Easing.QuadIn),
                    apacheStartingPosition.z);
            }, moveTime)));

        coroutineList.Add(StartCoroutine(Fade.FloatFade((t) =>
        {
            this._siberianMainSkillEffect.transform.localScale = new Vector3(
                Fade.Lerp(apacheStartingScale.x, 2f, t, Easing.QuadIn),
                Fade.Lerp(apacheStartingScale.y, 2f, t, Easing.QuadIn),
                1f);
        }, moveTime)));

        foreach (var co in coroutineList)
        {
            yield return co;
        }

        // ループ音終了
        Singleton<SoundManagerUI>.Instance.StopLoopSE();
    }

    /// <summary>
    /// Mirrors the jump-out: the offset goes from 1000 back to 0 at 3, the gauge is shown again
    /// under the same check, and the shadow grows back unawaited. The landing sound and the smoke
    /// come only after the move is ready.
    /// </summary>
    private IEnumerator _Siberian_Character_JumpIn(ChrStatus charStatus)
    {
        ChrBall charBall = charStatus.chrBall;
        charBall.G_BottomSmoke.SetActive(false);

        var _stpos1 = new Vector2(0, 1000);
        var _edpos1 = new Vector2(0, 0);
        charBall.ChgChrIdleOFF();
        charBall.SetOffsetMove(_stpos1, _edpos1, 3f);

        // 味方のみ
        if (ChkMyClientEnemy(charBall.G_ObjIndex))
        {
            G_ChrLife[charBall.G_ObjIndex].SetGuageDispON();
        }

        StartCoroutine(charBall.ShadowScaleIn(0.15f, 0, 0, 0f, Easing.Linear));
        yield return StartCoroutine(charBall.WaitForConfReady()); //! 終了を待つ.

        Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_24);
        charBall.G_BottomSmoke.SetActive(true);
    }

    /// <summary>
    /// Restores the jump effect hidden at the start of the skill, turns the SpKkd icons on for the
    /// phase character and the hit target, and re-enables idle motion.
    /// </summary>
    private void _Siberian_Cleanup(ChrStatus MySts)
    {
        this._DispSpChrEffectJump(true, G_SklUseID);

        Instance.SetSpKkdIconON(G_Ring.G_PhaseID);
        Instance.SetSpKkdIconON(G_SklHitID);
        MySts.chrBall.ChgChrIdleON();
    }

    private void _Siberian_ExitVariation()
    {
        if (this._siberianMainSkillEffect != null)
        {
            // The field is cleared after Destroy, so the null checks of later steps see the rotor
            // as gone.
            GameObject.Destroy(this._siberianMainSkillEffect);
            this._siberianMainSkillEffect = null;
        }
    }

    public void PhaseTypeADivingSampleStart()
    {
        this._PhaseTypeADivingSampleStart();
    }

    public void TypeADivingSampleSkillArrow(bool _firstFlag)
    {
        this._UpdateTagergetArrow(_firstFlag);
    }

    /// <summary>
    /// Builds an info object for the user and target, then starts SP in one-versus-one mode. It
    /// sets the wait pose and zero rotation, marks SKLEXECWAIT and launches the dive coroutine.
    /// </summary>
    private void _PhaseTypeADivingSampleStart()
    {
        var execInfo = new TypeADivingSampleInfo();
        execInfo.Initialize(G_SklUseID, G_SklHitID);

        StartSP(SP_STARTMODE.MODE1VS1, false);

        execInfo.atkStatus.SetCharaPat(DISPPAT.WAIT);
        execInfo.atkBall.SetOffsetRotZ(0);
        SetPhaseSts(PHASE_STS.SKLEXECWAIT);
        StartCoroutine(PhaseTypeADivingSampleStartCo(execInfo));
    }

    /// <summary>
    /// Jump off-screen, hold for 0.75 seconds, fall onto the target, zero all movement, run
    /// spMobAnaStart with the single hit's damage, then restore idle, rotation, camera and effects
    /// before TURNEND.
    /// </summary>
    private IEnumerator PhaseTypeADivingSampleStartCo(TypeADivingSampleInfo execInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // 状態選出前ワンクッション
        yield return this.WaitForFixedSeconds(0.2f);

        yield return StartCoroutine(TypeADivingSampleJumpMotion(execInfo));

        // 落下までを溜める
        yield return this.WaitForFixedSeconds(0.75f);

        yield return StartCoroutine(TypeADivingSampleFallMotion(execInfo));

        // 移動を止める
        G_Ring.ChrList.ForEach(aChrStatus=>
        {
            aChrStatus.setMoveSpd(0.0f);
        });

        yield return StartCoroutine(spMobAnaStart(execInfo.totalDamage));

        // === 攻撃終了.
        execInfo.atkBall.ChgChrIdleON();
        execInfo.atkBall.SetOffsetRotZ(0);

        RingCamera.ZoomOUT(0.25f);

        // After this call and the one two lines below, the receiver's jump effect is on and the
        // attacker's is off.
        this._DispSpChrEffectJump(true, execInfo.atkId, execInfo.rcvId);

        // Only a living receiver is returned to the wait pose; a defeated one keeps its damage
        // pose.
        if (execInfo.rcvStatus.isEnemyAlive) execInfo.rcvStatus.SetCharaPat(DISPPAT.WAIT);

        this._DispSpChrEffectJump(false, execInfo.atkId);

        SetPhaseSts(PHASE_STS.TURNEND);
    }

    /// <summary>
    /// Turns idle off, hides both life gauges, lifts the attacker 1000 units at 4 and shrinks its
    /// shadow. The camera zooms onto the pair only after the lift reports ready.
    /// </summary>
    private IEnumerator TypeADivingSampleJumpMotion(TypeADivingSampleInfo execInfo)
    {
        execInfo.atkBall.ChgChrIdleOFF();

        execInfo.atkStatus.HideLifeGaugeIfMyClientEnemy();
        execInfo.rcvStatus.HideLifeGaugeIfMyClientEnemy();

        this._DispSpChrEffectJump(false, execInfo.atkId, execInfo.rcvId);

        // どぅるるー、どぅるるー～
        execInfo.atkBall.SetOffsetMove(Vector2.zero, Vector2.up * 1000f, 4f);
        Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_58);
        StartCoroutine(execInfo.atkBall.ShadowScaleOut(0.15f, 0, 0, 0f, Easing.Linear));

        yield return StartCoroutine(execInfo.atkBall.WaitForConfReady()); //! 終了を待つ.
        RingCamera.ZoomINCHR(execInfo.rcvId, execInfo.atkId, 0.25f);
    }

    /// <summary>
    /// Moves the attacker's base position onto the receiver before the drop, so the offset fall
    /// from 1000 lands on the target.
    /// </summary>
    private IEnumerator TypeADivingSampleFallMotion(TypeADivingSampleInfo execInfo)
    {
        // 落下地点を取得.
        execInfo.atkStatus.nowpos = execInfo.rcvStatus.nowpos;

        // ひゅるひゅるー、どぅん！
        execInfo.atkBall.SetOffsetMove(Vector2.up * 1000f, Vector2.zero, 4f);
        StartCoroutine(execInfo.atkBall.ShadowScaleIn(0.10f, 0, 0, 0f, Easing.Linear));

        // Impact effects, the hit stop and the damage all wait until the fall has finished.
        yield return StartCoroutine(execInfo.atkBall.WaitForConfReady());

        execInfo.rcvStatus.SetCharaPat(DISPPAT.DMAGE);
        G_BoundEffect.SetBoundEx(40, 0.5f, false, 15, false);

        // 落下エフェクト
        GimicManager.Instance.SetGimicPrefab(execInfo.atkStatus.nowpos.x, execInfo.atkStatus.nowpos.y, GimicManager.GIMIC_OBJ_ID.CRACK, 5f, 1f, 1f);

        HitStop.Instance.SetHitStop(execInfo.atkId, HITTYPE.SKILL, true, 0.0f);

        // Snaps the attacker to the receiver's current position again and redraws the characters.
        execInfo.atkStatus.nowpos = execInfo.rcvStatus.nowpos;
        charaDispUpdate();

        Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_28);
        _StartSkillOnomatopoeia(G_Ring.G_PhaseID, 30, 50, false, 1f, 1f);

        execInfo.atkStatus.ShowLifeGaugeIfMyClientEnemy();
        execInfo.rcvStatus.ShowLifeGaugeIfMyClientEnemy();

        // The weak-point result chooses the damage value and is also passed to the hit effect.
        var isHitWeakPoint = ChkHitWeak(execInfo.atkId, execInfo.rcvId, -1, true, false, false);
        var skillDamage = GetSkillDamageWeakCheck(execInfo.rcvId, isHitWeakPoint);

        _SetSkillHitEffect(execInfo.atkId, execInfo.rcvId, execInfo.atkStatus.nowpos, 0.25f, false, isHitWeakPoint, execInfo.atkStatus);
        yield return this.WaitForFixedSeconds(0.1f);

        // A single hit with hit count -1. The stored value is what spMobAnaStart later receives.
        execInfo.totalDamage = (int)ACTUAL_SP_UpdateDmage(execInfo.rcvId, execInfo.atkId, skillDamage, -1, HIT_COUNT_TYPE.LAST);
        SetHitDmagePos(execInfo.atkId, execInfo.rcvId, execInfo.totalDamage);
    }

    public void PhaseTypeAAllSampleStart()
    {
        this._PhaseTypeAAllSampleStart();
    }

    /// <summary>
    /// Same setup pattern as the dive, but with no receiver and in one-versus-all mode.
    /// </summary>
    private void _PhaseTypeAAllSampleStart()
    {
        var execInfo = new TypeAAllSampleInfo();
        execInfo.Initialize(G_SklUseID);

        StartSP(SP_STARTMODE.MODE1VSALL, false);

        execInfo.atkStatus.SetCharaPat(DISPPAT.WAIT);
        execInfo.atkBall.SetOffsetRotZ(0);
        SetPhaseSts(PHASE_STS.SKLEXECWAIT);
        StartCoroutine(PhaseTypeAAllSampleStartCo(execInfo));
    }

    /// <summary>
    /// Waits one fixed update, hides the user's effect, pauses, runs the attack, zeroes all
    /// movement, then reports totalDamage and restores the user, camera and effect.
    /// </summary>
    private IEnumerator PhaseTypeAAllSampleStartCo(TypeAAllSampleInfo execInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        TypeAAllSampleSetup(execInfo);

        yield return this.WaitForFixedSeconds(0.2f);

        yield return StartCoroutine(TypeAAllSampleAttackMotion(execInfo));

        // 移動を止める
        G_Ring.ChrList.ForEach(aChrStatus=>
        {
            aChrStatus.setMoveSpd(0.0f);
        });

        yield return StartCoroutine(spMobAnaStart(execInfo.totalDamage));

        // === 攻撃終了.
        execInfo.atkBall.ChgChrIdleON();
        execInfo.atkBall.SetOffsetRotZ(0);
        RingCamera.ZoomOUT(0.25f);
        TypeAAllSampleCleanup(execInfo);

        SetPhaseSts(PHASE_STS.TURNEND);
    }

    private void TypeAAllSampleSetup(TypeAAllSampleInfo execInfo)
    {
        execInfo.atkBall.ChgChrIdleOFF();
        this._DispSpChrEffectDefaultChrId(false, execInfo.atkId);
    }

    private void TypeAAllSampleCleanup(TypeAAllSampleInfo execInfo)
    {
        this._DispSpChrEffectDefaultChrId(true, execInfo.atkId);
    }

    /// <summary>
    /// After a one-second build-up, shows a shock wave at the ring centre. It then checks hits and
    /// applies damage around that point with a radius of 600, with no further wait.
    /// </summary>
    private IEnumerator TypeAAllSampleAttackMotion(TypeAAllSampleInfo execInfo)
    {
        yield return this.WaitForFixedSeconds(1f);

        const float noWay = 600f;

        ShowCommonShockWaveEffect(NIKU.RING_CENTER_POS3, PHANTOM_JUMP_MOVE);
        this.ShockWaveHitCheckAndDamageWithAddStatusVsNone(execInfo, NIKU.RING_CENTER_POS3, noWay, 10);
    }

    /// <summary>
    /// Starts the Type C sample coroutine directly, with none of the setup steps the other start
    /// methods perform.
    /// </summary>
    public void PhaseSPTypeCSample()
    {
        StartCoroutine(PhaseSPTypeCSampleCo());
    }
}
