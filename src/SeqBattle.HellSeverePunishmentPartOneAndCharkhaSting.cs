/*
 * Plays two scripted special-skill sequences on the battle screen and exposes thin public entry
 * points for a third. The Hell Severe Punishment part-one coroutines run in order: Lightning first
 * pulls the receiver along a beam, applies a mid hit and leaves HandEffect active. ChokeJump then
 * plays that hand effect and lifts attacker and receiver together. ChokeDrop starts from the
 * offset ChokeJump left, applies the last hit and hides the hand. Charkha Sting filters targets
 * around the main receiver, builds per-target effects, then runs sub-hits, main hit, final
 * approach, cut-in, execution and return jump before cleanup. Each skill keeps all shared state in
 * its info object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using ExitGames.Client.Photon;

/// <summary>
/// バトル画面の制御
/// </summary>
public partial class SeqBattle : UIBase
{









    #region // Hell Severe Punishment Part1

    /// <summary>
    /// Shows or hides a character's battle decorations for each id in _ids. True shows the life
    /// gauge, enables idle motion and restarts the back fire; false does the reverse. The boss fire
    /// display follows _b in both cases. Each id is used directly as an index into G_Ring.ChrList
    /// and G_ChrBall, so it must be valid for both.
    /// </summary>
    private void HellSeverePunishmentPartOneChangeEffect(bool _b, params int[] _ids)
    {
        foreach (int id in _ids)
        {
            ChrStatus status = G_Ring.ChrList[id];
            ChrBall cball = G_ChrBall[id];
            if (_b)
            {
                status.ShowLifeGaugeIfMyClientEnemy();
                cball.ChgChrIdleON();
                cball.BackFireReStart();
            }
            else
            {
                status.HideLifeGaugeIfMyClientEnemy();
                cball.ChgChrIdleOFF();
                cball.BackFireStop();
            }
            cball._DispBossFire(_b);
        }
    }

    /// <summary>
    /// Beam phase. It connects a beam from attacker to receiver and pulls the receiver up by
    /// riftHeight, then lets it snap back and applies the first hit. It lifts the receiver again
    /// and drags it to 3 units below the attacker while the offset returns to zero. It ends with
    /// the beam hidden and HandEffect active for the choke phase.
    /// </summary>
    private IEnumerator HellSeverePunishmentPartOneLightning(HellSeverePunishmentPartOneInfo _sklInfo)
    {
        // Aligns the start of the sequence to a fixed-update step, as every coroutine here does.
        yield return YieldInstructionCache.WaitForFixedUpdate;

        _sklInfo.atkBacklight.SetActive(true);
        yield return this.WaitForFixedSeconds(0.2f);

        //ビームエフェクトを付けて
        _sklInfo.LightningEffect.SetActive(true);
        // Waits until the beam has travelled from the attacker to the receiver over 0.2 seconds
        // before the impact sound and damage pose.
        yield return _sklInfo.LightningEffect.script.ShootBeam(_sklInfo.atkStatus.nowpos2, _sklInfo.rcvStatus.nowpos2, 0.2f);

        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_29);
        _sklInfo.rcvBacklight.SetActive(true);
        _sklInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
        _sklInfo.atkStatus.setStatusFlag(268435456ul);
        yield return this.WaitForFixedSeconds(0.2f);

        //ビームをくっつけながらぐいっとひっぱられます
        Vector2 riftHeight = Vector2.up * (_sklInfo.rcvSize * 2f);
        // The pull height is twice the receiver's size; for example rcvSize 40 gives an upward
        // offset of 80 units, eased in over 0.12 seconds.
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            Vector2 pullOfs = (Vector2)NikuEase.Lerp(Vector2.zero, riftHeight, _t, NikuEase.EASING.QuadIn);
            _sklInfo.rcvBall.SetOffsetPos(pullOfs);
            // The beam end is re-set every frame to the receiver position plus the current offset,
            // so the beam stays attached while the ball is displaced.
            _sklInfo.LightningEffect.script.SetEffectConnection(_sklInfo.atkStatus.nowpos2, _sklInfo.rcvStatus.nowpos2 + pullOfs);
        }, 0.12f));

        yield return this.WaitForFixedSeconds(0.1f);

        //跳ね返された

        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            // Reverse of the pull in 0.08 seconds, bringing the offset back to zero just before
            // the first hit lands.
            Vector2 pullOfs = (Vector2)NikuEase.Lerp(riftHeight, Vector2.zero, _t, NikuEase.EASING.QuadIn);
            _sklInfo.rcvBall.SetOffsetPos(pullOfs);
            _sklInfo.LightningEffect.script.SetEffectConnection(_sklInfo.atkStatus.nowpos2, _sklInfo.rcvStatus.nowpos2 + pullOfs);
        }, 0.08f));

        // The first damage lands here, at the moment the receiver snaps back, before the second
        // lift.
        HellSeverePunishmentPartOneOtherDamage(_sklInfo);

        yield return this.WaitForFixedSeconds(0.25f);

        //引き返されて上に跳ねる。
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            Vector2 pullOfs = (Vector2)NikuEase.Lerp(Vector2.zero, riftHeight, _t, NikuEase.EASING.QuadIn);
            _sklInfo.rcvBall.SetOffsetPos(pullOfs);
            _sklInfo.LightningEffect.script.SetEffectConnection(_sklInfo.atkStatus.nowpos2, _sklInfo.rcvStatus.nowpos2 + pullOfs);
        }, 0.15f));

        yield return this.WaitForFixedSeconds(0.2f);

        // Both endpoints are captured once before the fade, so the drag follows a fixed straight
        // line even though setNowPos changes the receiver's position every frame.
        Vector3 startPos = _sklInfo.rcvStatus.nowpos;
        Vector3 endPos = _sklInfo.atkStatus.nowpos + Vector3.down * 3f;

        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            // The lift offset falls back to zero while the base position moves, so at the end the
            // receiver sits exactly at endPos with no offset.
            Vector2 pullOfs = (Vector2)NikuEase.Lerp(riftHeight, Vector2.zero, _t, NikuEase.EASING.QuadIn);

            _sklInfo.rcvBall.SetOffsetPos(pullOfs);
            _sklInfo.rcvStatus.setNowPos(NikuEase.Lerp(startPos, endPos, _t, NikuEase.EASING.QuadIn));

            _sklInfo.LightningEffect.script.SetEffectConnection(_sklInfo.atkStatus.nowpos2, _sklInfo.rcvStatus.nowpos2 + pullOfs);
        }, 0.15f));

        _sklInfo.atkBacklight.SetActive(false);
        _sklInfo.rcvBacklight.SetActive(false);

        _sklInfo.LightningEffect.SetActive(false);
        // HandEffect is left active on purpose; HellSeverePunishmentPartOneChokeJump plays its
        // animation next.
        _sklInfo.HandEffect.SetActive(true);
    }

    /// <summary>
    /// Grab-and-jump phase. It zooms the camera on the pair, plays the grab animation, shakes the
    /// receiver, squashes both balls and jumps them together. It finishes by flipping both upside
    /// down. The offsets and rotation it leaves on the balls are where
    /// HellSeverePunishmentPartOneChokeDrop begins.
    /// </summary>
    private IEnumerator HellSeverePunishmentPartOneChokeJump(HellSeverePunishmentPartOneInfo _sklInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        yield return StartCoroutine(RingCamera.Instance.zoomInChrCoroutine(_sklInfo.rcvId, _sklInfo.atkId, 0.25f));

        yield return this.WaitForFixedSeconds(0.2f);

        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_22);

        //掴みます。掴んだら手を前前
        //掴まれた相手は縮んで
        yield return StartCoroutine(_sklInfo.HandEffect.script.AnimationPlay());

        // Vibration runs for KUMO_SPD_WAIT seconds and is cleared right after, so the receiver
        // does not keep shaking into the squash.
        _sklInfo.rcvBall.SetCharaVibe(0.3f);
        yield return this.WaitForFixedSeconds(KUMO_SPD_WAIT);
        _sklInfo.rcvBall.ClrCharaVibe();

        // Both balls get the same offset each frame so they move as one unit; the dip depth is
        // half the attacker's size.
        float downLength = -_sklInfo.atkSize * 0.5f;
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            Vector2 stretchMoveValue = Vector2.up * NikuMath.LerpWave(0f, downLength, _t, NikuMath.EASINGWAVE.LinearWave);
            _sklInfo.atkBall.SetOffsetPos(stretchMoveValue);
            _sklInfo.rcvBall.SetOffsetPos(stretchMoveValue);
        }, TESLACOIL_STRETCH_MOVE));

        //最初にチェックした初期位置から高さをとってジャンプします。
        float JumpHeight = Mathf.Clamp(300f - (200f - (440f - _sklInfo.atkStatus.nowpos.y)), 100f, 300f);
        Vector2 jumpOffset = Vector2.up * JumpHeight;

        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            Vector2 basePos = (Vector2)NikuEase.Lerp(Vector2.zero, jumpOffset, _t, NikuEase.EASING.QuadIn);
            _sklInfo.atkBall.SetOffsetPos(basePos);
            _sklInfo.rcvBall.SetOffsetPos(basePos);
        }, 0.3f));

        //高いとこで逆やで
        Vector2 atkTurnOffset = jumpOffset + (Vector2.up * 50);
        Vector2 rcvTurnOffset = Vector2.up * 6f;

        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            float kumoAng = NikuEase.Lerp(0f, -180f, _t);
            _sklInfo.atkBall.SetOffsetRotZ(kumoAng);
            _sklInfo.rcvBall.SetOffsetRotZ(kumoAng);

            Vector2 bakuOfs = (Vector2)NikuEase.Lerp((Vector3)jumpOffset, atkTurnOffset, _t);
            _sklInfo.atkBall.SetOffsetPos(bakuOfs);
            bakuOfs = (Vector2)NikuEase.Lerp(jumpOffset, atkTurnOffset + rcvTurnOffset, _t);
            _sklInfo.rcvBall.SetOffsetPos(bakuOfs);
        }, 0.04f));
    }

    /// <summary>
    /// Drop phase. It reads the attacker's current offset, which is the turned peak from ChokeJump,
    /// and eases both balls down to zero offset. The receiver keeps its 6-unit lead. Both bases
    /// slide 80 units sideways. It then plays the slam effects, resets the receiver offset and
    /// applies the final damage.
    /// </summary>
    private IEnumerator HellSeverePunishmentPartOneChokeDrop(HellSeverePunishmentPartOneInfo _sklInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        //垂直落下
        Vector2 atkTurnOffset = _sklInfo.atkBall.GetOffsetPos();
        Vector2 rcvTurnOffset = Vector2.up * 6f;

        Vector3 atkStartPos = _sklInfo.atkStatus.nowpos;
        Vector3 rcvStartPos = _sklInfo.rcvStatus.nowpos;

        // The slide goes right when isLeftStand is true and left otherwise, 80 units in 0.1
        // seconds with QuadOut easing.
        Vector3 moveEndOffset = (_sklInfo.isLeftStand ? Vector3.right : Vector3.left) * 80f;

        //ずれる
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            Vector2 bakuOfs = (Vector2)NikuEase.Lerp((Vector3)atkTurnOffset, Vector2.zero, _t, NikuEase.EASING.QuadIn);
            _sklInfo.atkBall.SetOffsetPos(bakuOfs);
            _sklInfo.rcvBall.SetOffsetPos(bakuOfs + rcvTurnOffset);

            Vector3 ofs = NikuEase.Lerp(Vector3.zero, moveEndOffset, _t, NikuEase.EASING.QuadOut);
            _sklInfo.atkStatus.setNowPos(atkStartPos + ofs);
            _sklInfo.rcvStatus.setNowPos(rcvStartPos + ofs);
        }, 0.1f));

        #region Accident Enter

        // Impact at the receiver's landed position: hit effect, sound, a 60-strength bound shake
        // (twice the first hit's 30) and a crack gimmick left at the same spot.
        _SetSkillHitEffect(_sklInfo.atkId, _sklInfo.rcvId, _sklInfo.rcvStatus.nowpos, 0.25f, false, false, _sklInfo.atkStatus);
        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_28);
        G_BoundEffect.SetBoundEx(60.0f, 0.2f, false);
        GimicManager.Instance.SetGimicPrefab(_sklInfo.rcvStatus.nowpos.x, _sklInfo.rcvStatus.nowpos.y, GimicManager.GIMIC_OBJ_ID.CRACK, 5.0f);
        yield return this.WaitForFixedSeconds(0.2f);

        // Removes the 6-unit lead once the slam is shown, so the receiver rests on its base
        // position.
        _sklInfo.rcvBall.SetOffsetPos(Vector2.zero);

        #endregion

        // Final damage comes after the 0.2-second impact wait, so its number appears once the slam
        // has settled.
        HellSeverePunishmentPartOneLastDamage(_sklInfo);

        _sklInfo.HandEffect.SetActive(false);
    }

    /// <summary>
    /// First hit of the skill, triggered from the beam phase. It plays the hit effect,
    /// onomatopoeia, sound and a 30-strength bound. It then computes damage from targetDamage with
    /// hit count 10 and shows it at the receiver.
    /// </summary>
    private void HellSeverePunishmentPartOneOtherDamage(HellSeverePunishmentPartOneInfo _sklInfo)
    {
        #region Accident Enter

        _SetSkillHitEffect(_sklInfo.atkId, _sklInfo.rcvId, _sklInfo.rcvStatus.nowpos, 0.25f, false, false, _sklInfo.atkStatus);
        _StartSkillOnomatopoeia(_sklInfo.rcvId, 100, 120);
        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_28);
        G_BoundEffect.SetBoundEx(30.0f, 0.2f, false);

        #endregion

        int damage = (int)BKUP_SP_UpdateDmage(_sklInfo.rcvId, _sklInfo.atkId, _sklInfo.targetDamage, 10);
        SetHitDmagePos(_sklInfo.rcvId, _sklInfo.atkId, damage, false, false, true);
    }

    /// <summary>
    /// Final hit. It reads the receiver's skill damage before the update, then stores the new total
    /// in totalDamage. It shows only the difference, so the popup is the increment rather than the
    /// whole total. For example, a prior value of 300 and a new total of 1000 show 700.
    /// </summary>
    private void HellSeverePunishmentPartOneLastDamage(HellSeverePunishmentPartOneInfo _sklInfo)
    {
        //スキルダメージアップ込のダメージ計算 Dealing with skill damage calculation
        int memoDamage = _sklInfo.rcvStatus.getSklDmage();
        _sklInfo.totalDamage = (int)ACTUAL_SP_UpdateDamageWithAddStatus(_sklInfo.rcvId, _sklInfo.atkId, _sklInfo.targetDamage, 10);
        SetHitDmagePos(_sklInfo.rcvId, _sklInfo.atkId, _sklInfo.totalDamage - memoDamage, false, false, true);
    }
    #endregion

    #region // CharkhaSting

    /// <summary>
    /// Public entry that only forwards to the private start routine.
    /// </summary>
    public void PhaseSP_CharkhaSting_Start()
    {
        _PhaseSP_CharkhaSting_Start();
    }
    /// <summary>
    /// Updates the single-target arrow with area display, passing the fixed coordinate constant
    /// through unchanged.
    /// </summary>
    public void CharkhaStingSkillArrow(bool _firstFlag)
    {
        float MAGIC_NUMBER_FOR_CONVERT_COORDINATE_SYSTEM = 111.2f;
        _UpdateSingleTargetArrowWithArea(_firstFlag, MAGIC_NUMBER_FOR_CONVERT_COORDINATE_SYSTEM);
    }

    /// <summary>
    /// Marks the phase as waiting for skill execution. It builds the skill state from the current
    /// skill user and hit ids and filters targets synchronously. It then starts the sequence
    /// coroutine, so hitChrList is final before any animation runs.
    /// </summary>
    void _PhaseSP_CharkhaSting_Start()
    {
        SetPhaseSts(PHASE_STS.SKLEXECWAIT);

        CharkhaStingInfo info = new CharkhaStingInfo(G_SklUseID, G_SklHitID);
        CharkhaStingFilterBackOutsideOfCircle(info);

        StartCoroutine(_PhaseSP_CharkhaSting(info));
    }

    /// <summary>
    /// Runs the Charkha Sting steps strictly in order; each step finishes before the next starts.
    /// The exception is the return jump, which overlaps the mob animation. Setup must precede the
    /// attacks because they look up the per-target effect dictionaries that setup fills.
    /// </summary>
    private IEnumerator _PhaseSP_CharkhaSting(CharkhaStingInfo _sklInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        CharkhaStingSetUp(_sklInfo);

        yield return StartCoroutine(CharkhaStingSubAttack(_sklInfo));
        yield return StartCoroutine(CharkhaStingMainJumpAttack(_sklInfo));
        yield return StartCoroutine(CharkhaStingLastAttackReady(_sklInfo));
        yield return StartCoroutine(StartToEndCutinCo());
        yield return StartCoroutine(ExecCharkhaSting(_sklInfo));
        
        // The return jump runs alongside spMobAnaStart, which receives totalDamage. Both must
        // finish before cleanup, so the stored coroutine is awaited afterwards.
        Coroutine cr = StartCoroutine(CharkhaStingAtkRetunJump(_sklInfo));
        yield return StartCoroutine(spMobAnaStart(_sklInfo.totalDamage));
        yield return cr;
        
        CharkhaStingExit(_sklInfo);
        // Ending the turn comes last, after cleanup has restored every effect.
        SetPhaseSts(PHASE_STS.TURNEND);
    }
    /// <summary>
    /// Selects the skill's targets: all target characters whose distance from the receiver's
    /// position is under 190 plus their own sizeH. For example a character with sizeH 40 is hit if
    /// closer than 230. The main receiver is always kept regardless of distance. It then starts the
    /// one-versus-all special mode and sends the remaining characters to the back layer.
    /// </summary>
    private void CharkhaStingFilterBackOutsideOfCircle(CharkhaStingInfo _sklInfo)
    {
        List<ChrStatus> _allTargets = G_Ring.ChrList.FindAll((ChrStatus aChrStatus) =>
        {
            return aChrStatus.isTargetChr();
        });

        _sklInfo.hitChrList = _allTargets.FindAll((ChrStatus aChrStatus) =>
        {
            float teslaCoilCircleSize = 190f + aChrStatus.sizeH;

            // The receiver is matched by id before the distance check, so it stays in the list
            // even if its size or position would fail the radius test.
            if (aChrStatus.getChrid() == _sklInfo.rcvId)
            {
                return true;
            }
            else
            {
                return NikuMath.GetPoint2Dist(_sklInfo.rcvPos, aChrStatus.nowpos) < teslaCoilCircleSize;
            }
        });

        StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VSALL);
        CommonDropOtherToFilterBack(_sklInfo, _sklInfo.hitChrList);
    }

    // 下ごしらえ.
    private void CharkhaStingSetUp(CharkhaStingInfo _sklInfo)
    {
        _sklInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
        _sklInfo.atkBall.SetOffsetRotZ(0.0f);

        _DispSpChrEffectJump(false, _sklInfo.atkId);
        CharkhaStingAllEffectsOnOff(false, _sklInfo.atkId);

        foreach (ChrStatus it in _sklInfo.hitChrList)
        {
            _DispSpChrEffectDefaultChrId(false, it.getChrid());
            CharkhaStingAllEffectsOnOff(false, it.getChrid());
        }

        // Dictionaries are keyed by getChrid, so each hit character must have a distinct id for
        // these adds.
        for (int i = 0; i < _sklInfo.hitChrList.Count; i++)
        {
            ChrBall chrBall = _sklInfo.hitChrList[i].chrBall;
            int hitChrId = _sklInfo.hitChrList[i].getChrid();

            // 攻撃エフェクト.
            SpSkillEffect<GameObject> eff = new SpSkillEffect<GameObject>(chrBall.G_TransChrBase.gameObject);
            if (eff != null)
            {
                _sklInfo.slashEffectDict.Add(hitChrId, eff);
                UISpriteAnimation spriteAnimation = eff.transform.GetComponentInChildren<UISpriteAnimation>();
                if (spriteAnimation != null)
                {
                    _sklInfo.slashSpriteAnimationDict.Add(hitChrId, spriteAnimation);
                    // The slash animation is disabled and rewound now. It only plays when a hit
                    // re-enables and resets it during the sub or main attack.
                    _sklInfo.slashSpriteAnimationDict[hitChrId].enabled = false;
                    _sklInfo.slashSpriteAnimationDict[hitChrId].Reset();
                }
            }

            // 血.
            SpSkillEffect<GameObject> bloodEffect = new SpSkillEffect<GameObject>(ParticleEffect.Instance.gameObject, SpSkillEffectPrefabType.Common, _blood_effect_name);
            if (bloodEffect != null)
            {
                _sklInfo.bloodEffectDict.Add(hitChrId, bloodEffect);
            }
        }

        // One extra large blood effect is created that is not tied to any target; cleanup destroys
        // it with the rest.
        _sklInfo.bloodEffectL = new SpSkillEffect<GameObject>(ParticleEffect.Instance.gameObject, SpSkillEffectPrefabType.Common, "Particle_Blood_L");
    }

    // 後片付け.
    private void CharkhaStingExit(CharkhaStingInfo _sklInfo)
    {
        foreach (SpSkillEffect<GameObject> it in _sklInfo.slashEffectDict.Values)
        {
            it.SafeDestroy();
        }
        foreach (SpSkillEffect<GameObject> it in _sklInfo.bloodEffectDict.Values)
        {
            it.SafeDestroy();
        }

        _sklInfo.bloodEffectL.SafeDestroy();

        _sklInfo.slashEffectDict.Clear();
        _sklInfo.bloodEffectDict.Clear();
        _sklInfo.slashSpriteAnimationDict.Clear();

        _DispSpChrEffectJump(true, _sklInfo.atkId);
        CharkhaStingAllEffectsOnOff(true, _sklInfo.atkId);
        foreach (ChrStatus it in _sklInfo.hitChrList)
        {
            if (isChrAlive(it.getChrid()))
            {
                it.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
                it.chrBall.SetOffsetRotZ(0.0f);
                DispSpChrEffectDefaultChrId(true, it.getChrid());
                CharkhaStingAllEffectsOnOff(true, it.getChrid());
            }
        }
    }

    // ジャンプして叩く.
    private IEnumerator CharkhaStingJumpAttack(CharkhaStingInfo _sklInfo, ChrStatus _hitChrStatus)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        Vector3 stPos = _sklInfo.atkPos;
        // The landing point sits one sizeH beside the target: to its right when targetLeftFlg is
        // true, to its left otherwise.
        Vector3 edPos = _hitChrStatus.nowpos + (_sklInfo.targetLeftFlg ? Vector3.right * _hitChrStatus.sizeH : Vector3.left * _hitChrStatus.sizeH);
        // ----------------------------------------------------------------------
        // ターゲットに近づいて.
        Coroutine cr = StartCoroutine(NORVIRIX.Fade.FloatFade((to) =>
        {
            _sklInfo.atkStatus.setNowPos(NikuEase.Lerp(stPos, edPos, to));
        }, 0.3f));
        // -----------------------------------------------------------------------------
        // $(RISE) ビヨーンと上に上がる.
        Vector2 stOffsetPos = _sklInfo.atkBall.GetOffsetPos();
        // The main receiver uses the SD_OFS_JUMPHEIGHT rise; every other target uses a fixed 150
        // units.
        Vector3 edOffsetPos = Vector2.up * ((_hitChrStatus.getChrid() == _sklInfo.rcvId) ? SD_OFS_JUMPHEIGHT : 150.0f);
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((to) =>
        {
            _sklInfo.atkBall.SetOffsetPos(NikuEase.Lerp(stOffsetPos, edOffsetPos, to, NikuEase.EASING.QuartOut));
        },
        0.15f));

        // -----------------------------------------------------------------------------
        //$(PEAK) 頭上からスルーした後、軽く下にずれる
        stOffsetPos = _sklInfo.atkBall.GetOffsetPos();
        edOffsetPos = Vector2.up * (_hitChrStatus.sizeH * MIXER_SCA_UP_MOVE);
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((to) =>
        {
            _sklInfo.atkBall.SetOffsetPos(NikuEase.Lerp(stOffsetPos, edOffsetPos, to, NikuEase.EASING.QuartIn));
        },
        0.15f));

        // -----------------------------------------------------------------------------
        yield return cr;
        // The final tilt angle depends on targetLeftFlg, choosing between two preset rotation
        // constants.
        float edAngle = _sklInfo.targetLeftFlg ? KUMO_ROT_DOWNPC : SD_ROT_RETURNJUMP;
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((to) =>
        {
            _sklInfo.atkBall.SetOffsetRotZ(NikuEase.Lerp(0, edAngle, to));
        },
        0.1f));
    }

    // サブジャンプ. メインの受け手以外を順に叩く.
    private IEnumerator CharkhaStingSubAttack(CharkhaStingInfo _sklInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        foreach (ChrStatus hitChrStatus in _sklInfo.hitChrList)
        {
            int hitChrId = hitChrStatus.getChrid();
            if (hitChrId == _sklInfo.rcvId) continue;

            yield return StartCoroutine(CharkhaStingJumpAttack(_sklInfo, hitChrStatus));

            Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_29);
            _SetSkillHitEffect(_sklInfo.atkId, hitChrId, hitChrStatus.nowpos, 0.2f, false, false, _sklInfo.atkStatus);
            // Sub-hits use CharkhaStingConst.SubHitNum as the hit count, while the main hit uses
            // _GetSkillHitNum.
            int tmpDamage = (int)BKUP_SP_UpdateDmage(hitChrId, _sklInfo.atkId, (int)GetSkillDmage(hitChrId), CharkhaStingConst.SubHitNum);
            SetHitDmagePos(hitChrId, _sklInfo.atkId, tmpDamage, true);
            hitChrStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);

            if (_sklInfo.slashEffectDict.ContainsKey(hitChrId) && _sklInfo.slashSpriteAnimationDict.ContainsKey(hitChrId))
            {
                // The slash angle aims from the target toward the attacker's displayed position,
                // which is its base plus ball offset, plus a random term from GetRandFLogic.
                // Consecutive slashes therefore do not line up exactly.
                float effectAngle = (NikuMath.GetPoint2AngF(hitChrStatus.nowpos, (Vector2)_sklInfo.atkPos + _sklInfo.atkBall.GetOffsetPos()) + (float)NikuMath.GetRandFLogic(30.0f, KUMO_ROT_MOVERT2Z));
                _sklInfo.slashEffectDict[hitChrId].localEulerAngles = Vector3.forward * effectAngle;
                _sklInfo.slashSpriteAnimationDict[hitChrId].enabled = true;
                _sklInfo.slashSpriteAnimationDict[hitChrId].Reset();
                _sklInfo.slashEffectDict[hitChrId].SetActive(true);
            }

            yield return this.WaitForFixedSeconds(0.2f);
        }
    }

    // メインジャンプ.
    private IEnumerator CharkhaStingMainJumpAttack(CharkhaStingInfo _sklInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        yield return StartCoroutine(CharkhaStingJumpAttack(_sklInfo, _sklInfo.rcvStatus));

        #region Accident Enter

        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_29);
        _StartSkillOnomatopoeia(_sklInfo.atkId, 200, 130, true, 0.8f, 0.8f);

        // The hit effect uses rcvPos stored in the skill state rather than the receiver's live
        // position.
        _SetSkillHitEffect(_sklInfo.atkId, _sklInfo.rcvId, _sklInfo.rcvPos, 0.2f, false, false, _sklInfo.atkStatus);
        int tmpDamage = (int)BKUP_SP_UpdateDmage(_sklInfo.rcvId, _sklInfo.atkId, (int)GetSkillDmage(_sklInfo.rcvId), (int)_GetSkillHitNum());
        SetHitDmagePos(_sklInfo.rcvId, _sklInfo.atkId, tmpDamage, true);
        _sklInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
        G_BoundEffect.SetBoundEx(25.0f, 0.2f, false);

        if (_sklInfo.slashEffectDict.ContainsKey(_sklInfo.rcvId) && _sklInfo.slashSpriteAnimationDict.ContainsKey(_sklInfo.rcvId))
        {
            float effectAngle = (NikuMath.GetPoint2AngF(_sklInfo.rcvPos, (Vector2)_sklInfo.atkPos + _sklInfo.atkBall.GetOffsetPos()) + (float)NikuMath.GetRandFLogic(30.0f, KUMO_ROT_MOVERT2Z));
            _sklInfo.slashEffectDict[_sklInfo.rcvId].localEulerAngles = Vector3.forward * effectAngle;
            _sklInfo.slashSpriteAnimationDict[_sklInfo.rcvId].enabled = true;
            _sklInfo.slashSpriteAnimationDict[_sklInfo.rcvId].Reset();
            _sklInfo.slashEffectDict[_sklInfo.rcvId].SetActive(true);
        }

        yield return this.WaitForFixedSeconds(0.2f);

        #endregion
    }

    /// <summary>
    /// Moves the attacker's base to three receiver sizes beside rcvPos in 0.3 seconds. Meanwhile
    /// the ball rises to 150 units, then settles to three receiver sizes of height while rotating.
    /// This leaves the attacker poised above the receiver for the cut-in and execution.
    /// </summary>
    private IEnumerator CharkhaStingLastAttackReady(CharkhaStingInfo _sklInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        Vector3 stPos = _sklInfo.atkPos;
        Vector3 edPos = _sklInfo.rcvPos + (_sklInfo.targetLeftFlg ? Vector3.right * _sklInfo.rcvSize * 3.0f : Vector3.left * _sklInfo.rcvSize * 3.0f);
        // The tilt points from the attacker's displayed position toward the receiver, turned a
        // further 90 degrees.
        float edAngle = NikuMath.GetPoint2AngF((Vector2)_sklInfo.atkPos + _sklInfo.atkBall.GetOffsetPos(), _sklInfo.rcvPos) + 90.0f;
        Coroutine cr = StartCoroutine(NORVIRIX.Fade.FloatFade((to) =>
        {
            _sklInfo.atkStatus.setNowPos(NikuEase.Lerp(stPos, edPos, to));
        }, 0.3f));
        // -----------------------------------------------------------------------------
        // $(RISE) ビヨーンと上に上がる.
        Vector2 stOffsetPos = _sklInfo.atkBall.GetOffsetPos();
        Vector2 edOffsetPos = Vector2.up * 150.0f;
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((to) =>
        {
            _sklInfo.atkBall.SetOffsetPos(NikuEase.Lerp(stOffsetPos, edOffsetPos, to, NikuEase.EASING.QuartOut));
        },
        0.15f));
        stOffsetPos = _sklInfo.atkBall.GetOffsetPos();
        edOffsetPos = Vector2.up * (_sklInfo.rcvSize * 3.0f);
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((to) =>
        {
            _sklInfo.atkBall.SetOffsetPos(NikuEase.Lerp(stOffsetPos, edOffsetPos, to, NikuEase.EASING.QuartIn));
            _sklInfo.atkBall.SetOffsetRotZ(NikuEase.Lerp(0, edAngle, to));
        },
        0.15f));
    }

    // 吹っ飛ぶ.
    private IEnumerator CharkhaStingAtkRetunJump(CharkhaStingInfo _sklInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        List<Coroutine> crList = new List<Coroutine>();

        crList.Add(StartCoroutine(RingCamera.Instance.zoomOutCoroutine()));

        float stAngle = _sklInfo.atkBall.GetOffsetRotZ();
        float edAngle = _sklInfo.targetLeftFlg ? -720.0f : 720.0f;
        Vector3 stPos = _sklInfo.atkPos;
        // Ending at atkInitialPos returns the attacker to where it stood before the skill,
        // whatever moves came before.
        Vector3 edPos = _sklInfo.atkInitialPos;
        crList.Add(StartCoroutine(NORVIRIX.Fade.FloatFade((to) =>
        {
            _sklInfo.atkStatus.setNowPos(NikuEase.Lerp(stPos, edPos, to));
            _sklInfo.atkBall.SetOffsetRotZ(NikuEase.Lerp(stAngle, edAngle, to));
        }, 0.3f)));

        Vector2 stOffsetPos = _sklInfo.atkBall.GetOffsetPos();
        Vector2 edOffsetPos = Vector2.up * 200.0f;
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((to) =>
        {
            _sklInfo.atkBall.SetOffsetPos(NikuEase.Lerp(stOffsetPos, edOffsetPos, to, NikuEase.EASING.QuadOut));
        }, 0.15f));

        stOffsetPos = _sklInfo.atkBall.GetOffsetPos();
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((to) =>
        {
            _sklInfo.atkBall.SetOffsetPos(NikuEase.Lerp(stOffsetPos, Vector2.zero, to, NikuEase.EASING.QuadIn));
        }, 0.15f));

        // Waits for both the camera zoom and the move/spin, so the caller's yield covers the whole
        // leap.
        yield return this.WaitForCoroutineGroup(crList);
    }

    // キャラごとに各エフェクトを付けたり外したり.
    private void CharkhaStingAllEffectsOnOff(bool _b, params int[] _ids)
    {
        foreach (int id in _ids)
        {
            ChrStatus status = G_Ring.ChrList[id];
            ChrBall cBall = G_ChrBall[id];
            ChrLife cLife = G_ChrLife[id];
            cBall._DispBossFire(_b);

            if (_b)
            {
                status.ShowLifeGaugeIfMyClientEnemy();
                cBall.ChgChrIdleON();
                cLife.ShowDamageAnime();
            }
            else
            {
                status.HideLifeGaugeIfMyClientEnemy();
                cBall.ChgChrIdleOFF();
                cLife.HideDamageAnime();
            }
        }
    }

    #endregion

    #region // Conductive Magnet Power

    /// <summary>
    /// Public entry that only forwards to the private Conductive Magnet Power start routine.
    /// </summary>
    public void PhaseConductiveMagnetPowerStart()
    {
        _PhaseConductiveMagnetPowerStart();
    }
    /// <summary>
    /// Forwards to the standard target arrow update, with no area radius or coordinate constant,
    /// unlike Charkha Sting.
    /// </summary>
    public void ConductiveMagnetPowerSkillArrow(bool _firstFlag)
    {
        _UpdateTagergetArrow(_firstFlag);
    }
    #endregion

}
