/*
 * Runs a special attack in which the attacker charges across the ring flanked by two COMBOSHARE
 * bullets and the warsmanEffect, damaging every target either bullet touches.
 * PhaseSP_ImNotAlone_Start requests the bullets and launches one coroutine that runs these steps
 * in order: setup, the appear slide, the movement loop with hit checks, the leave slide and the
 * mob animation. All steps share one ImNotAloneInfo. Earlier steps fill its bulletIDList,
 * warsmanEffect and moveParam, and later steps read them, while totalDamage accumulates across the
 * movement loop. ImNotAloneExit restores the attacker and sets the phase to TURNEND on both the
 * failure and the success path.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using NORVIRIX;
using Niku;
using UnityEngine;

// セクション 必殺技（俺は独りじゃない）
public partial class SeqBattle
{
    #region 進路表示
    /// <summary>
    /// Route preview for this skill: passes the first-display flag to _UpdateArea1 with both other
    /// arguments set to zero.
    /// </summary>
    public void ShadowImNotAloneSkillArrow(bool _firstFlag)
    {
        _UpdateArea1(_firstFlag, 0, 0);
    }
    #endregion

    #region 技発動
    public void PhaseSP_ImNotAlone_Start()
    {
        // The phase stays SKLEXECWAIT until ImNotAloneExit sets TURNEND, which both endings of the
        // coroutine reach.
        SetPhaseSts(PHASE_STS.SKLEXECWAIT);
        var _sklInfo = new ImNotAloneInfo(G_SklUseID);

        StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VSALL);
        // Two bullets are requested here. Setup then claims up to two free ones of this type for
        // the attacker, and later steps index bulletIDList[0] and [1].
        for (int bulletCount = 0; bulletCount < 2; bulletCount++)
        {
            BulletManager.CreateBullet(BulletManager.BULLETTYPE.COMBOSHARE);
        }

        StartCoroutine(_PhaseSP_ImNotAlone(_sklInfo));
    }
    private IEnumerator _PhaseSP_ImNotAlone(ImNotAloneInfo _sklInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        bool createEffectFlg = false;
        // Setup reports through the callback. It passes true only at its end, which it reaches
        // only with at least two bullets claimed and the effect script present.
        yield return StartCoroutine(ImNotAloneSetUp(_sklInfo, (_t) => createEffectFlg = _t));
        if (!createEffectFlg)
        {
            // On failure the skill ends with no movement or damage, but Exit still restores the
            // pose, rotation and hidden UI.
            ImNotAloneExit(_sklInfo);
            yield break;
        }

        yield return StartCoroutine(ImNotAloneAppearWarsman(_sklInfo));
        yield return this.WaitForFixedSeconds(0.2f);
        yield return StartCoroutine(ImNotAloneMoveAndHitCheck(_sklInfo));
        yield return StartCoroutine(ImNotAloneLeaveWarsman(_sklInfo));

        // totalDamage is the sum of every hit added by ImNotAloneUpdateDamage, across both bullets
        // and all frames.
        yield return StartCoroutine(spMobAnaStart(_sklInfo.totalDamage));

        ImNotAloneExit(_sklInfo);
    }

    // セットアップ
    private IEnumerator ImNotAloneSetUp(ImNotAloneInfo _sklInfo, Action<bool> _callback)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // Default special-character effects, the life gauge and idling stay hidden for the whole
        // skill; ImNotAloneExit makes the same calls with true.
        _DispSpChrEffectDefault(false);
        ImNotAloneEffectChange(_sklInfo, false);

        _sklInfo.atkBall.ChgChrIdleReset();
        _sklInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.ATACK);
        _sklInfo.atkBall.BottomFireON();
        // The travel direction is the angle from G_VectED to G_VectST, and the sprite is rotated
        // to that angle plus 90 degrees.
        _sklInfo.atkStatus.setMoveDir((float)NikuMath.GetPoint2Ang(G_VectED, G_VectST));
        double moveSpead = RingCashManager.GetCharaBaseSpd(_sklInfo.atkId, _sklInfo.atkStatus.isBreakOn);
        _sklInfo.atkStatus.setMoveSpd(moveSpead);
        _sklInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.ATACK);
        _sklInfo.atkBall.SetOffsetRotZ((float)_sklInfo.atkStatus.getMoveDir() + 90f);

        _sklInfo.warsmanEffect = new SpSkillEffect<ImNotAlone>(
            _sklInfo.atkBall.G_TransChrBase.gameObject, SeqBattle.SpSkillEffectPrefabType.Main);
        // If the prefab lacks its ImNotAlone component, setup fails before any bullet is claimed.
        if (_sklInfo.warsmanEffect.script == null)
        {
            _callback(false);
            yield break;
        }

        // Counts down once per fixed frame. The loop condition post-decrements it, so it hits 0 on
        // the hundredth pass, and the check below then ends setup with failure.
        float moveWait = 100;

        while (moveWait-- > 0 && _sklInfo.bulletIDList.Count < 2)
        {
            for (int bulletCount = 0; bulletCount < 2; bulletCount++)
            {
                // Looks for a free COMBOSHARE bullet for the attacker; -1 means none is available
                // on this frame.
                int BulletID = BulletManager.SerchFreeBullet(
                                           BulletManager.BULLETTYPE.COMBOSHARE,
                                           _sklInfo.atkId);

                if (BulletID != -1)
                {
                    _sklInfo.bulletIDList.Add(BulletID);
                    // Claimed bullets are held stopped until ImNotAloneAppearWarsman positions and
                    // activates them.
                    BulletManager.StopBullet(BulletID);
                }
            }

            if (moveWait <= 0)
            {
                Debug.LogError($"prefabみつからないんじゃぁ～～");
                _callback(false);
                yield break;
            }

            yield return YieldInstructionCache.WaitForFixedUpdate;
        }

        _callback(true);
    }
    // 終了処理
    private void ImNotAloneExit(ImNotAloneInfo _sklInfo)
    {
        // Serves both the early-failure path and the normal end, undoing setup's pose, rotation
        // and hidden UI as well as destroying the effect.
        _sklInfo.warsmanEffect.SafeDestroy();
        _sklInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
        _sklInfo.atkBall.ClearOffsetRotZ();
        _DispSpChrEffectDefault(true);
        ImNotAloneEffectChange(_sklInfo, true);
        SetPhaseSts(PHASE_STS.TURNEND);
    }
    /// <summary>
    /// Setup passes false to hide the life gauge and idling, and exit passes true to show them
    /// again.
    /// </summary>
    private void ImNotAloneEffectChange(ImNotAloneInfo _sklInfo, bool _b)
    {
        _sklInfo.atkStatus.ControlLifeGaugeIfMyClientEnemy(_b);
        _sklInfo.atkBall.ControlCharacterIdling(_b);
    }

    #region ほんへ
    // 技カットイン
    private IEnumerator ImNotAloneAppearWarsman(ImNotAloneInfo _sklInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // The warsmanEffect base is placed 40 units below the attacker, scaled by the attacker's
        // chrScale.
        _sklInfo.warsmanEffect.script.SetWarsmanBasePosition(Vector3.down * 40f * _sklInfo.atkStatus.chrScale);
        _sklInfo.warsmanEffect.SetActive(true);

        // The attacker's body and the warsmanEffect slide apart by charaSlideDist in opposite
        // directions over 0.7 seconds while the appear animation plays. Both must finish before
        // the bullets are placed.
        Vector2 atkEdPos = Vector2.right * _sklInfo.charaSlideDist;
        Vector3 warsEdPos = Vector3.left * _sklInfo.charaSlideDist;

        Coroutine slideCo =
        StartCoroutine(
        Fade.FloatFade(
        _t =>
        {
            _sklInfo.atkBall.SetBodyOffset(NikuEase.Lerp(Vector2.zero, atkEdPos, _t, NikuEase.EASING.Linear));
            _sklInfo.warsmanEffect.localPosition = NikuEase.Lerp(Vector3.zero, warsEdPos, _t, NikuEase.EASING.Linear);
        }
        , 0.7f));

        yield return StartCoroutine(_sklInfo.warsmanEffect.script.WarsmanAppearAnimation(_sklInfo.charaSlideDist));
        yield return slideCo;

        // The offset is perpendicular to travel (direction plus 90 degrees) with length
        // bulletSlideDist. Bullet 0 goes at +offset and bullet 1 at -offset, so with
        // bulletSlideDist 50 they sit 100 apart with the attacker midway.
        Vector3 slidePos = NikuMath.GetAng2Vect(_sklInfo.bulletSlideDist, _sklInfo.atkStatus.getMoveDir() + 90f);

        for (int bulletCount = 0; bulletCount < 2; bulletCount++)
        {
            int bulletID = _sklInfo.bulletIDList[bulletCount];
            BulletManager.SetBulletPos(bulletID, _sklInfo.atkBall.GetPos() + (bulletCount == 0 ? slidePos : -slidePos));
            BulletManager.Instance.SetBulletActive(bulletID);
        }
    }
    // 移動 & 接触判定
    private IEnumerator ImNotAloneMoveAndHitCheck(ImNotAloneInfo _sklInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // This movement deals no damage itself here; damage is applied by ImNotAloneUpdateDamage
        // on each frame of the loop below.
        _sklInfo.moveParam.ExecInfo = _sklInfo;
        _sklInfo.moveParam.MovingChrStatus = _sklInfo.atkStatus;
        _sklInfo.moveParam.isAffectedByKizunaExObject = false;
        _sklInfo.moveParam.UsedAttackType = AttackType.Pierce;
        _sklInfo.moveParam.isAttackToEnemyDamage = false;

        _StartSkillOnomatopoeia(_sklInfo.atkId, 130f, 150f);
        // Movement runs as its own coroutine. This loop follows it every fixed frame until
        // _PhaseSmashStopCheck returns false, then waits for it to end.
        Coroutine moveCo = StartCoroutine(_SPMovement(_sklInfo.moveParam));

        while (_PhaseSmashStopCheck())
        {
            // The offset is recomputed every frame because the move direction can change, for
            // example when a stop in ImNotAloneUpdateDamage sets it to -90.
            Vector3 slidePos = NikuMath.GetAng2Vect(_sklInfo.bulletSlideDist, _sklInfo.atkStatus.getMoveDir() + 90f);

            for (int bulletCount = 0; bulletCount < 2; bulletCount++)
            {
                BulletManager.SetBulletPos(_sklInfo.bulletIDList[bulletCount], _sklInfo.atkBall.GetPos() + (bulletCount == 0 ? slidePos : -slidePos));
            }

            // Visibility is changed only when it differs from what the hide check wants, so
            // SetActive isn't called every frame.
            if (ImNotAloneEffectHideCheck(_sklInfo) && _sklInfo.warsmanEffect.obj.activeSelf)
            {
                _sklInfo.warsmanEffect.SetActive(false);
            }
            else if (!ImNotAloneEffectHideCheck(_sklInfo) && !_sklInfo.warsmanEffect.obj.activeSelf)
            {
                _sklInfo.warsmanEffect.SetActive(true);
            }

            ImNotAloneUpdateDamage(_sklInfo);

            yield return YieldInstructionCache.WaitForFixedUpdate;
        }

        yield return moveCo;
        // Both bullets are frozen in place once movement has finished.
        foreach (var bulletID in _sklInfo.bulletIDList)
        {
            BulletManager.StopBullet(bulletID);
        }
    }
    private void ImNotAloneUpdateDamage(ImNotAloneInfo _sklInfo)
    {
        // Rebuilds G_SortIdWork so this frame's checks walk the current targets in sorted order.
        ImNotAloneMovementCreateHitCheckList(_sklInfo);

        var hitCheckPast = new List<int>();
        // One hit ID is shared by both bullets, so a target touched by both takes damage once
        // until its record is cleared. For example, a first bullet ID of 5 gives 25.
        int ImNotAloneCommonHitID = 20 + _sklInfo.bulletIDList[0];

        for (int bulletCount = 0; bulletCount < 2; bulletCount++)
        {
            var bulletID = _sklInfo.bulletIDList[bulletCount];

            for (int checkCnt = 0; checkCnt < G_SortIdWork.Count; checkCnt++)
            {
                int ballID = G_SortIdWork[checkCnt].BallID;
                ChrStatus target = G_Ring.ChrList[ballID];

                float distance = Vector2.Distance(BulletManager.GetBulletPos(bulletID), target.nowpos);
                // A contact is when the distance between centres is within atkSize plus the
                // target's sizeH.
                if (distance > _sklInfo.atkSize + target.sizeH)
                {
                    // Bullet 0 remembers targets out of its reach, and bullet 1 clears the record
                    // of those it also misses. A target touched by a bullet is thus damaged once,
                    // skipped while either bullet still reaches it, and becomes hittable again
                    // only after leaving both.
                    if (bulletCount == 0)
                        hitCheckPast.Add(ballID);
                    else if (hitCheckPast.Contains(ballID))      // どちらの判定にも当たっていないならヒット記録を削除
                        HitManager.clrHit(ImNotAloneCommonHitID, ballID);
                }
                else
                {
                    if (HitManager.chkHit(ImNotAloneCommonHitID, ballID))
                    {
                        continue;
                    }
                    // If the movement rules let this target stop the attacker, both balls get stop
                    // state and the attacker's speed drops to zero with its direction set to -90.
                    if (_SPMovement_CanStopMove(_sklInfo.moveParam, _sklInfo.atkId, ballID))
                    {
                        G_ChrBall[ballID].SetStopAtk(ballID, _sklInfo.atkId);
                        _sklInfo.atkBall.SetStopRcv(ballID, _sklInfo.atkId);

                        _sklInfo.atkStatus.setMoveDir(-90f);
                        _sklInfo.atkStatus.setMoveSpd(0);
                    }

                    Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_33, 1f);
                    bool weaklevel = ChkHitWeakBullet(ballID, _sklInfo.atkId, BulletManager.GetBulletPos(bulletID));
                    // Damage depends on whether the bullet's position hits a weak point. The
                    // amount returned by ACTUAL_SP_UpdateDamageWithAddStatus is the one shown and
                    // summed.
                    int dmage = GetSkillDamageWeakCheck(ballID, weaklevel);
                    Vector2 hitPos = NikuMath.GetMedPoint(BulletManager.GetBulletPos(bulletID), target.nowpos2);
                    Vector2 hitpos2 = _GetNearestWeakHitPos(ballID, BulletManager.GetBulletPos(bulletID), 40f);

                    _SetSkillObjectHitEffect(_sklInfo.atkId, ballID, hitPos, 0.2f, false, weaklevel, (float)_sklInfo.atkStatus.getMoveDir(), hitpos2);
                    int addDmage = (int)ACTUAL_SP_UpdateDamageWithAddStatus(ballID, _sklInfo.atkId, dmage);
                    _sklInfo.totalDamage += addDmage;
                    SetHitDmagePos(ballID, _sklInfo.atkId, addDmage, false, false, true);

                    G_ChrBall[ballID].SetKnockBack();
                    // Records the hit at the bullet's position so later frames skip this target.
                    HitManager.setHit(ImNotAloneCommonHitID, ballID, BulletManager.GetBulletPos(bulletID));
                }
            }
        }
    }
    /// <summary>
    /// Rebuilds G_SortIdWork from character slots 0 to 19 that pass isTargetChr, pairs each with
    /// its distance from atkPos, then sorts the list.
    /// </summary>
    private void ImNotAloneMovementCreateHitCheckList(ImNotAloneInfo _sklInfo)
    {
        G_SortIdWork.Clear();
        for (int trg = 0; trg < 20; trg++)
        {
            ChrStatus target = G_Ring.ChrList[trg];
            if (!isTargetChr(trg)) continue;

            float distance = Vector2.Distance(_sklInfo.atkPos, target.nowpos);
            G_SortIdWork.Add(new NikuValueSort(trg, distance));
        }
        G_SortIdWork.Sort();
    }

    /// <summary>
    /// Returns true while the attacker is in an EX warp state, shows an electric pattern, or shows
    /// the damage pattern during EX damage; the warsmanEffect is hidden in these cases.
    /// </summary>
    private bool ImNotAloneEffectHideCheck(ImNotAloneInfo _sklInfo)
    {
        if (_sklInfo.atkBall.GetConf() == ChrBall.CONF_STS.CONF_EXWARP ||
            _sklInfo.atkBall.GetConf() == ChrBall.CONF_STS.CONF_EXWARPEND)
        {
            return true;
        }

        if (_sklInfo.atkBall.G_PatID == NIKU_ENUMS.DISPPAT.ELECTORIC ||
            _sklInfo.atkBall.G_PatID == NIKU_ENUMS.DISPPAT.ELECTORIC_RED)
        {
            return true;
        }

        if (GetCharaPat(_sklInfo.atkId) == NIKU_ENUMS.DISPPAT.DMAGE &&
            _sklInfo.atkBall.GetConf() == ChrBall.CONF_STS.CONF_EXDMAGE)
        {
            return true;
        }

        return false;
    }

    #endregion
    /// <summary>
    /// Reverses the appear slide: both offsets move from their current values back to zero over 0.3
    /// seconds, then the leave animation plays and the effect is deactivated.
    /// </summary>
    private IEnumerator ImNotAloneLeaveWarsman(ImNotAloneInfo _sklInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        _sklInfo.atkBall.ClearOffsetRotZ();
        _sklInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
        _sklInfo.warsmanEffect.script.ChangePose(NIKU_ENUMS.DISPPAT.WAIT);
        // Before leaving, the base moves up by PB_1ST_JUMP_HEIGHT times the attacker's chrScale.
        _sklInfo.warsmanEffect.script.SetWarsmanBasePosition(Vector3.up * PB_1ST_JUMP_HEIGHT * _sklInfo.atkStatus.chrScale);

        Vector2 stAtkPos = _sklInfo.atkBall.GetBodyOffset();
        Vector3 stWarsPos = _sklInfo.warsmanEffect.localPosition;
        yield return StartCoroutine(
            Fade.FloatFade(
            _t =>
            {
                _sklInfo.atkBall.SetBodyOffset(NikuEase.Lerp(stAtkPos, Vector2.zero, _t, NikuEase.EASING.Linear));
                _sklInfo.warsmanEffect.localPosition = NikuEase.Lerp(stWarsPos, Vector3.zero, _t, NikuEase.EASING.Linear);
            }
            , 0.3f));

        yield return StartCoroutine(_sklInfo.warsmanEffect.script.WarsmanLeaveAnimation());
        _sklInfo.warsmanEffect.SetActive(false);
    }
    #endregion
}
