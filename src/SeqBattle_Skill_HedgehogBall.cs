/*
 * Runs a combined skill in which the sub character is swapped for a spawned ball effect that
 * bounces around the ring and damages enemies it touches. After the cut-in, the shot gives only
 * the sub a speed. _HedgehogBall_Movement then steps every character each fixed update and
 * resolves pairwise bounces until _PhaseSmashStopCheck stops it. Hits add into the info's
 * DamageSum, and HitManager pair records keep a touching pair from being damaged more than once.
 * The return jump is started and left running while the damage animation plays with DamageSum, and
 * TURNEND is set only after both have finished.
 */
using System.Collections;
using UnityEngine;
using Niku.Models.Data;
using Beltelio;

public partial class SeqBattle : UIBase
{
    #region -----HedgehogBall------------------------------------
    #region ---Phase関連
    /// <summary>
    ///--------------------
    ///ハリネズミ必殺初期
    ///--------------------
    /// </summary>
    public void PhaseHedgehogBallStart()
    {
        //--------------------
        _PhaseHedgehogBallStart();
    }

    /// <summary>
    /// Aiming for this skill is handled by the shared _UpdateArrow, passing the first-call flag
    /// straight through.
    /// </summary>
    public void HedgehogBallSkillArrow(bool _firstFlag)
    {
        _UpdateArrow(_firstFlag);
    }

    void _PhaseHedgehogBallStart()
    {
        //----
        SetCharaPat(G_SklUseID, NIKU_ENUMS.DISPPAT.WAIT);

        //----SPコンビネ関連
        StartSP(NIKU_ENUMS.SP_STARTMODE.MODE2VSALL, false);

        //----キャラの球を止める
        G_ChrBall[G_SklUseID].SetOffsetRotZ(0.0f, false);
        // The phase stays SKLEXECWAIT until the main coroutine sets TURNEND.
        SetPhaseSts(PHASE_STS.SKLEXECWAIT);

        //----------------------

        StartCoroutine(_PhaseHedgehogBallMain());
    }

    /// <summary>
    /// ハリネズミ必殺メインフェーズ
    /// </summary>
    public IEnumerator _PhaseHedgehogBallMain()
    {
        //----------
        yield return YieldInstructionCache.WaitForFixedUpdate;

        //----
        HedgehogBallInfo sklInfo = new HedgehogBallInfo(G_SklUseID, G_TagRunID, G_SkillType2);

        //-----------------------------
        yield return StartCoroutine(PhaseHedgehogBallStartup(sklInfo));

        //----------
        yield return StartCoroutine(StartToEndCutinCo());

        //----------
        PhaseHedgehogBallShot(sklInfo);

        //----------
        yield return StartCoroutine(_HedgehogBall_Movement(sklInfo));

        //----------
        Coroutine retval = StartCoroutine(PhaseHedgehogBallReturn(sklInfo));

        //----
        yield return StartCoroutine(spMobAnaStart(sklInfo.DamageSum));

        //----
        yield return retval;

        //----------
        SetPhaseSts(PHASE_STS.TURNEND);
    }

    /// <summary>
    /// Hides gauges and effects, swaps the sub for the ball effect, and stores the aim angle as the
    /// skill direction. It then jumps the partner to the skill user's hand and copies that
    /// direction into the sub's move direction.
    /// </summary>
    IEnumerator PhaseHedgehogBallStartup(HedgehogBallInfo _sklInfo)
    {
        //----------
        yield return YieldInstructionCache.WaitForFixedUpdate;

        //----------偽装、あやし重ね消し
        _DispSpChrEffectDefault(false);

        //----------
        if (_sklInfo.skillUseStatus.isMyClientEnemy)
        {
            // This gauge check uses the skill user's isMyClientEnemy flag, and the return phase
            // mirrors it.
            _sklInfo.skillUseLife.SetGuageDispOFF();
            _sklInfo.tagRunLife.SetGuageDispOFF();
        }

        //----
        ChangeCharaBall(_sklInfo);

        //----------
        double TgtAng = NikuMath.GetPoint2Ang(G_VectED, G_VectST);

        //----------
        _sklInfo.skillUseStatus.setSklDir(TgtAng);

        //----
        var crList = new System.Collections.Generic.List<Coroutine>();

        //----
        Vector2 handOffsetPos = HedgehogBallConst.LeftHandPos;
        _sklInfo.skillUseStatus.setStatusFlag(NIKU_ENUMS.STATUSFLAG.SKILLWAIT);
        // When the skill user is the sub, it jumps in place and takes the TAGRUN flag, and the
        // hand offset is mirrored. Otherwise the tag partner carries TAGRUN. Either way, the
        // partner jumps to the skill user's position plus the offset.
        if (_sklInfo.skillUseId == _sklInfo.atkSubId) /* use:sub, tag:main */
        {
            //----------主キャラ（ハリネズミ）身体移動１
            _sklInfo.skillUseBall.SetCommonJumpTurn(_sklInfo.skillUseStatus.nowpos2, (Vector2)_sklInfo.skillUseStatus.nowpos2,
                160f, 4f, 0f, 0f);
            // Each jump's wait coroutine is collected in crList so that WaitForCoroutineGroup
            // waits for all the jumps together instead of one after another.
            crList.Add(StartCoroutine(_sklInfo.skillUseBall.WaitForConfReady()));
            // Negating the offset mirrors it to the other hand. For example, an offset of (-30,
            // 10) would become (30, -10).
            handOffsetPos *= -1f;
            _sklInfo.skillUseStatus.setStatusFlag(NIKU_ENUMS.STATUSFLAG.TAGRUN);
        }
        else /* use:main, tag:sub */
        {
            _sklInfo.tagRunStatus.setStatusFlag(NIKU_ENUMS.STATUSFLAG.TAGRUN);
        }
        //----------主キャラ（バトン）身体移動２
        _sklInfo.tagRunBall.SetCommonJumpTurn(_sklInfo.tagRunStatus.nowpos2, (Vector2)_sklInfo.skillUseStatus.nowpos2 + handOffsetPos,
            160f, 4f, 0f, 0f);
        // The partner's jump always runs, and its wait is added alongside any jump started in the
        // sub branch.
        crList.Add(StartCoroutine(_sklInfo.tagRunBall.WaitForConfReady()));

        //----
        yield return MonoBehaviourExtensions.WaitForCoroutineGroup(this, crList);

        //----------アニメ止め
        _sklInfo.skillUseBall.ChgChrIdleOFF();
        // Idle animation stays off until PhaseHedgehogBallReturn re-enables it.
        _sklInfo.tagRunBall.ChgChrIdleOFF();

        //----------
        _sklInfo.atkSubStatus.setMoveDir(_sklInfo.skillUseStatus.getSklDir());
    }

    /// <summary>
    /// Gives the sub, which is now the ball, 1.5 × the skill user's base speed and zero speed to
    /// the main. The sub moves along the direction stored in startup, and the bounce effect is left
    /// running until the movement loop finishes.
    /// </summary>
    void PhaseHedgehogBallShot(HedgehogBallInfo _sklInfo)
    {
        //----------
        _sklInfo.skillUseStatus.setSklPow(1.0f);
        _sklInfo.tagRunStatus.setSklPow(1.0f);

        //----
        double sBallSpeed = RingCashManager.GetCharaBaseSpd(_sklInfo.skillUseId, _sklInfo.skillUseStatus.isBreakOn) * 1.5f;

        //----------
        _sklInfo.atkSubStatus.setMoveSpd(sBallSpeed);

        // The main is held at zero speed so that only the ball travels during the movement loop.
        _sklInfo.atkMainStatus.setMoveSpd(0f);

        //----------
        G_BoundEffect.SetBoundEndless(5f);

        //----
        _StartSkillOnomatopoeia(_sklInfo.skillUseId, 130f, 150f, false, 1.0f);
    }

    /// <summary>
    /// Runs at the same time as the damage animation. It jumps both characters back to their
    /// initial positions, restores gauges under the same isMyClientEnemy test used in startup,
    /// waits 0.5 s, and then restores effects, idle animation and the TAGRUN flags.
    /// </summary>
    IEnumerator PhaseHedgehogBallReturn(HedgehogBallInfo _sklInfo)
    {
        //----
        yield return YieldInstructionCache.WaitForFixedUpdate;

        //----
        _sklInfo.skillUseBall.SetCommonJump(_sklInfo.skillUseStatus.nowpos2, _sklInfo.skillUseInitialPos, 160f, 4f);
        _sklInfo.tagRunBall.SetCommonJump(_sklInfo.tagRunStatus.nowpos2, _sklInfo.tagRunInitialPos, 160f, 4f);
        yield return StartCoroutine(_sklInfo.skillUseBall.WaitForConfReady());
        yield return StartCoroutine(_sklInfo.tagRunBall.WaitForConfReady());

        //----
        if (_sklInfo.skillUseStatus.isMyClientEnemy)
        {
            _sklInfo.skillUseLife.SetGuageDispON();
            _sklInfo.tagRunLife.SetGuageDispON();
        }

        //----
        yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.5f);

        //----
        _DispSpChrEffectDefault(true);

        //----
        _sklInfo.skillUseBall.ChgChrIdleON();
        _sklInfo.tagRunBall.ChgChrIdleON();

        //----
        _sklInfo.atkMainStatus.clrStatusFlag(NIKU_ENUMS.STATUSFLAG.TAGRUN);
        _sklInfo.atkSubStatus.clrStatusFlag(NIKU_ENUMS.STATUSFLAG.TAGRUN);
    }

    /// <summary>
    /// If GetSkillEffect returns null, the method leaves early: the sub stays visible in the attack
    /// pattern and BallObject stays unset. _HedgehogBall_Movement later checks BallObject for null
    /// before destroying it.
    /// </summary>
    void ChangeCharaBall(HedgehogBallInfo _sklInfo)
    {
        //----キャラ変更（バトン子端の手）
        SetCharaPat(_sklInfo.atkSubId, NIKU_ENUMS.DISPPAT.ATACK);

        //----エフェクト
        GameObject boerEff = GetSkillEffect();
        if (boerEff == null) return;
        // Assigns the instance and then tests it through UnityEngine.Object's bool conversion. The
        // cast yields null if the clone is not a GameObject, which skips the block.
        if (_sklInfo.BallObject = Instantiate(boerEff, Vector3.zero, Quaternion.LookRotation(Vector3.forward)) as GameObject)
        {
            NGUITools.SetLayer(_sklInfo.BallObject, base.gameObject.layer);
            // Parenting under the head's parent makes the ball follow the sub's ball transform,
            // and Identify then resets the local transform.
            _sklInfo.BallObject.transform.parent = _sklInfo.atkSubBall.G_BallHeadTrn.parent;
            _sklInfo.BallObject.transform.Identify();

            // The scale is chrScale / (0.7 × character size). For example, size 2 with chrScale 1
            // gives 1 / 1.4 ≈ 0.714 on x and y, while z stays 1.
            float scale = (1.0f / (0.7f * RingCashManager.GetCharaSize(_sklInfo.atkSubId))) * _sklInfo.atkSubStatus.chrScale;
            _sklInfo.BallObject.transform.localScale = new Vector3(scale, scale, 1.0f);

            //----
            _sklInfo.atkSubBall.SetCharaDispOFF();
        }
    }

    /// <summary>
    /// ハリネズミ必殺の動き
    /// </summary>
    IEnumerator _HedgehogBall_Movement(HedgehogBallInfo _sklInfo)
    {
        //--------バウンド
        while (_HedgehogBall_Movement_Inner(_sklInfo))
        {
            // The loop yields after each step. While the ball is slower than 2000, the bound
            // strength is set to 2.5 on every frame.
            yield return YieldInstructionCache.WaitForFixedUpdate;

            //--------
            if (_sklInfo.atkSubStatus.getMoveSpd() < 2000.0)
            {
                G_BoundEffect.SetBoundValue(2.5f);
            }
        }
        // Stops the endless bounce started in PhaseHedgehogBallShot, and only then swaps the sub
        // back from the ball effect to the character.
        G_BoundEffect.SetBoundFinish();

        //----
        yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.5f);

        //----
        SetCharaPat(_sklInfo.atkSubId, NIKU_ENUMS.DISPPAT.WAIT);

        //----
        _sklInfo.atkSubBall.SetOffsetRotZ(0.0f, false);

        //----
        _sklInfo.atkSubBall.SetCharaDispON();

        //----
        if (_sklInfo.BallObject != null)
        {
            // The field is set to null after Destroy so that nothing later refers to the destroyed
            // effect.
            Destroy(_sklInfo.BallObject);
            _sklInfo.BallObject = null;
        }
    }

    //--------
    /// <summary>
    /// ハリネズミ必殺のフレームごとの処理
    /// </summary>
    bool _HedgehogBall_Movement_Inner(HedgehogBallInfo _sklInfo)
    {
        //----------
        _HedgehogBall_SmashMoveUpdate(_sklInfo);

        //----------
        foreach (ChrStatus chkStatus1 in G_Ring.ChrList)
        {
            // Characters excluded by _ChkNonTargetChara are neither bounce-checked nor
            // wall-checked on this frame.
            if (_ChkNonTargetChara(chkStatus1)) continue;

            //----------
            _HedgehogBall_Movement_CreateBoundCheckList(chkStatus1, _sklInfo);

            //----------
            _HedgehogBall_Movement_BoundCheck(chkStatus1, _sklInfo);

            //----------
            _ChkPnixObj(chkStatus1.chrid, false, false, true, chkStatus1.chrid);

            //----------
            _ChkBoundWallNonDamage(chkStatus1);
        }

        //----
        _sklInfo.atkSubBall.SetOffsetRotZ((float)(_sklInfo.atkSubStatus.getMoveDir() + 90.0), false);

        //----------
        return _PhaseSmashStopCheck();
    }

    /// <summary>
    /// Moves every in-use character that has not left, unless the boss KO animation is playing, in
    /// which case nothing moves this frame. When no gimmick is active, it then limits the ball's
    /// speed to the first entry of the normal speed table.
    /// </summary>
    void _HedgehogBall_SmashMoveUpdate(HedgehogBallInfo _sklInfo)
    {
        //----ボス撃破演出中動き止める
        if (G_BossKoAnimeFlag) return;

        //----
        for (int chkCount1 = 0; chkCount1 < G_Ring.ChrList.Count; chkCount1++)
        {
            ChrStatus chkStatus1 = G_Ring.ChrList[chkCount1];
            // Characters that fail chkUseChara or pass chkLeaveChara are not moved.
            if (!chkStatus1.chkUseChara()) continue;
            if (chkStatus1.chkLeaveChara()) continue;

            //----------
            _UpdateMoveSpeed(chkCount1, false);

            //----------
            _UpdateMovePosition(chkCount1, 2);
        }

        //----------ギミックが上限突破していない場合
        if (!GimicManager.Instance.GimicActive)
        {
            //----------突破してないと仮定してリミットカット
            if (_sklInfo.atkSubStatus.getMoveSpd() > NIKU_DATA.G_NomalSpeed2MovTbl[0].Range)
            {
                // The limit is applied after movement, so it affects the next frame's step. For
                // example, a speed of 1500 against a Range of 1200 becomes 1200.
                _sklInfo.atkSubStatus.setMoveSpd(NIKU_DATA.G_NomalSpeed2MovTbl[0].Range);
            }
        }
    }

    /// <summary>
    /// Rebuilds the shared G_SortIdWork list for one character. It uses only list indices after
    /// chkStatus1's chrid, so each pair is considered once per frame, and each candidate is stored
    /// with its distance to chkStatus1 and sorted with NikuValueSort's ordering.
    /// </summary>
    void _HedgehogBall_Movement_CreateBoundCheckList(ChrStatus chkStatus1, HedgehogBallInfo _sklInfo)
    {
        //----------リストクリア
        G_SortIdWork.Clear();

        //----------対象キャラリスト生成
        for (int chkCount2 = chkStatus1.getChrid() + 1; chkCount2 < G_Ring.ChrList.Count; chkCount2++)
        {
            ChrStatus chkStatus2 = G_Ring.ChrList[chkCount2];
            // The ball itself is always kept as a candidate. Any other character is dropped if it
            // is non-targetable or on the ball's team, so teammates of the ball never bounce off
            // each other here.
            if (chkStatus2.getChrid() != _sklInfo.atkSubId && (_ChkNonTargetChara(chkStatus2) || chkStatus2.team == _sklInfo.atkSubStatus.team))
            {
                continue;
            }

            //----キャラ間の距離算出
            float _distance = (float)NikuMath.GetPoint2Dist(chkStatus1.getLastPos2(), chkStatus2.getLastPos2());

            //----追加
            G_SortIdWork.Add(new NikuValueSort(chkCount2, _distance));
        }

        //----------ソート
        G_SortIdWork.Sort();
    }

    /// <summary>
    /// For each listed candidate that is still targetable and not a counter pass, the method tests
    /// for contact. Non-touching pairs have their hit records cleared. Touching pairs go through an
    /// optional defence reflection, ball-to-enemy damage and hit recording, and then have their
    /// reflected speed and direction written back.
    /// </summary>
    void _HedgehogBall_Movement_BoundCheck(ChrStatus chkStatus1, HedgehogBallInfo _sklInfo)
    {
        //----------
        int chkId1 = chkStatus1.getChrid();

        //----------
        ChrBall chkBall1 = chkStatus1.chrBall;

        //----------対象キャラチェックループ
        for (int _boundListCount = 0; _boundListCount < G_SortIdWork.Count; _boundListCount++)
        {
            //----------
            int chkId2 = G_SortIdWork[_boundListCount].BallID;

            //----------
            ChrStatus chkStatus2 = G_Ring.ChrList[chkId2];
            ChrBall chkBall2 = chkStatus2.chrBall;

            //----------チェックしないステータスのキャラなら次のループへ
            if (_ChkNonTargetChara(chkStatus2) || _ChkCounterPass(chkId1, chkId2)) continue;

            //----------チェックキャラと当たっているかチェック
            if (!_ChkBoundHit(chkStatus1, chkStatus2))
            {
                // Clearing both directions when the pair is apart lets them register a new hit,
                // and take damage again, the next time they touch.
                HitManager.clrHit(chkId1, chkId2);
                HitManager.clrHit(chkId2, chkId1);
                continue;
            }

            //----マッスルローリングチェックキャラ記録クリア
            _MuscleRollingChkOverlapClear(chkStatus1, chkStatus2, _sklInfo.atkSubId);

            //----チェックキャラの移動方向反射の為のデータ保存
            double preMoveSpd1 = chkStatus1.getMoveSpd();
            double preMoveDir1 = chkStatus1.getMoveDir();
            double preMoveSpd2 = chkStatus2.getMoveSpd();
            // Speeds and directions are copied so that ChkReflectForceBound can alter them by ref,
            // and they are written back only after damage is handled.
            double preMoveDir2 = chkStatus2.getMoveDir();

            //----防御側に反射
            if (ChkTeamDefence(chkId1) || ChkTeamDefence(chkId2))
            {
                if (ChkReflectForceBound(chkId1, chkId2, chkStatus1, chkStatus2, ref preMoveSpd1, ref preMoveDir1, ref preMoveSpd2, ref preMoveDir2, _sklInfo.atkSubId))
                {
                    //----
                    if (chkId1 == _sklInfo.atkSubId || chkId2 == _sklInfo.atkSubId)
                    {
                        // If the reflected pair includes the ball, ShotFireOFF is called on the
                        // ball.
                        _sklInfo.atkSubBall.ShotFireOFF();
                    }
                }
            }

            //----対戦キャラが関わる攻撃した時に敵に当たっているかチェック
            if (chkId1 == _sklInfo.atkSubId || chkId2 == _sklInfo.atkSubId)
            {
                //----
                bool self = chkId2 == _sklInfo.atkSubId;

                //----
                if (!(self ? chkStatus2 : chkStatus1).isInKnockback)
                {
                    // Damage requires that the ball is one of the pair, that the ball is not in
                    // knockback, and that the two are enemies.
                    if (ChkTeamEnemy(chkId1, chkId2))
                    {
                        if (self)
                        {
                            // Here the ball is chkId2, so it is passed as the attacker and chkId1
                            // is passed as the one hit.
                            _HedgehogBall_ChkHit_AtkToEnemy(chkId2, chkId1, _sklInfo);
                        }
                        else
                        {
                            _HedgehogBall_ChkHit_AtkToEnemy(chkId1, chkId2, _sklInfo);
                        }
                    }
                }
            }

            //----
            HitManager.setHit(chkId1, chkId2, chkStatus1.nowpos2);
            // Recording the pair after damage means that, while they stay in contact,
            // _HedgehogBall_ChkHit_AtkToEnemy sees chkHit as true on later frames and deals no
            // more damage. For example, three frames of contact give one hit.
            HitManager.setHit(chkId2, chkId1, chkStatus2.nowpos2);

            //----数値以外に反映
            chkStatus1.setMoveSpd(preMoveSpd1);
            chkStatus2.setMoveSpd(preMoveSpd2);
            // The sprite is turned only when setMoveDir returns true, the character is in the
            // attack pose, not in a combo and not playing its death effect.
            if (chkStatus1.setMoveDir(preMoveDir1))
            {
                if (chkStatus1.getDispPat() == NIKU_ENUMS.DISPPAT.ATACK && !chkStatus1.isInCombo && !chkBall1.G_DeadEffectFlg)
                {
                    chkBall1.SetOffsetRotZ((float)(chkStatus1.getMoveDir() + 90f), true);
                }
            }
            if (chkStatus2.setMoveDir(preMoveDir2))
            {
                if (chkStatus2.getDispPat() == NIKU_ENUMS.DISPPAT.ATACK && !chkStatus2.isInCombo && !chkBall2.G_DeadEffectFlg)
                {
                    chkBall2.SetOffsetRotZ((float)(chkStatus2.getMoveDir() + 90f), true);
                }
            }
        }
    }

    /// <summary>
    /// Applies one hit from the ball to an enemy, and only if HitManager has no record for this
    /// pair. The damage is weakness-adjusted, passed through ACTUAL_SP_UpdateDmage, shown, and
    /// added to DamageSum, which becomes the main coroutine's damage total. The hit character is
    /// knocked back, the effect is played at the midpoint, and the pair is recorded.
    /// </summary>
    void _HedgehogBall_ChkHit_AtkToEnemy(int _atkid, int _hitid, HedgehogBallInfo _sklInfo)
    {
        //----
        ChrStatus atkStatus = G_Ring.ChrList[_atkid];

        ChrStatus rcvStatus = G_Ring.ChrList[_hitid];

        ChrBall rcvBall = G_ChrBall[_hitid];

        //----既に攻撃済みのキャラをスルー
        if (!HitManager.chkHit(_atkid, _hitid))
        {
            //----弱点の場合のダメージを算出
            bool fWeakHit = ChkHitWeak(_hitid, _atkid);
            // Whether the hit counts as a weak spot changes both the damage value and the hit
            // effect passed below.
            int rDamage = GetSkillDamageWeakCheck(_hitid, fWeakHit);

            //----当っている所を取得
            Vector2 hitpos = NikuMath.GetMedPoint(atkStatus.nowpos2, rcvStatus.nowpos2);

            //----
            SoundManagerUI.Instance.PlaySE(SeId.SE_29);

            //----ダメージ反映
            int _damage = (int)ACTUAL_SP_UpdateDmage(_hitid, _sklInfo.skillUseId, rDamage);
            // The value added to DamageSum is the one after ACTUAL_SP_UpdateDmage, cast to int.
            SetHitDmagePos(_hitid, _atkid, _damage, false, false, true);

            //----総ダメージに積算
            _sklInfo.DamageSum += _damage;

            //----
            rcvBall.SetKnockBack();

            //----
            _SetSkillHitEffect(_sklInfo.skillUseId, _hitid, hitpos, 0.25f, false, fWeakHit, atkStatus, 1.0f, 1.0f);

            //----
            HitManager.setHit(_atkid, _hitid, atkStatus.nowpos2);

            //----
            if (G_Ring.ChrList[_hitid].isStopAbilityActive)
            {
                // Each hit advances the stop-ability counter. The effect is cleared only on the
                // hit that turns the ability off.
                G_Ring.ChrList[_hitid].updateAbilityStopCnt();
                if (!G_Ring.ChrList[_hitid].isStopAbilityActive)
                {
                    ClrStopAbilityEffect(_hitid);
                }
            }
        }
    }

    #endregion
    #endregion -----HedgehogBall------------------------------------
}
