/*
 * Two special-skill sequences for the battle sequencer, run as Unity coroutines that must be
 * awaited in order. In the first, the attack phase spins both attacker balls five turns, adding a
 * direct hit and an area attack on each turn into the shared info object. The return phase then
 * flies them out, and the down phase slams the receiver if it is still a target;
 * PhaseMaskTheEndDamage shows what was applied beyond firstDamage. The second starts from a public
 * entry: thunder pulls both receivers in, attackers and receivers jump and fall, damage is backed
 * up, applied, shown and stunned, and the phase status goes from SKLEXECWAIT to TURNEND. A
 * JikiArashiCrashPrames object carries IDs, balls, statuses, positions and thunder objects between
 * the steps, beside the global G_SklUseID, G_SklHitID, G_SklHitIDSub and G_TagRunID.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Niku.Models.Data;

public partial class SeqBattle : UIBase
{
    #region マスクドエンド系統関数

    /// <summary>
    /// マスクドエンドの攻撃フェイズ
    /// </summary>
    /// <param name="_sklInfo">スキルの情報をまとめた定数構造体</param>
    private IEnumerator PhaseMaskTheEndAttack(MaskTheEndInfo _sklInfo)
    {
        // The bound effect is left running for the whole spin and is closed by SetBoundFinish
        // after the fade, just before the final blow's bound is set.
        G_BoundEffect.SetBoundEndless(3.0);
        // The receiver vibration started here is cleared either by PhaseMaskTheEndDown or by
        // PhaseMaskTheEndDamage when the receiver no longer counts as a target.
        _sklInfo.rcvMainBall.SetCharaVibe(1.0f);

        // うずエフェクトIN
        if (_sklInfo.uzuScript != null)
        {
            // skillRank is used directly as an index into skillAreaScale, so it must lie within
            // that table's range.
            _sklInfo.uzuScript.UzuAnimationIN(MaskTheEndInfo.skillAreaScale[_sklInfo.skillRank]);
        }

        // chkCnt is captured by the fade callback and so persists across frames; it counts how
        // many turn checks have already fired.
        int chkCnt = 0;

        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            // The angle eases from 0 to 1800 degrees, five full turns, with SinIn over 1.5
            // seconds, so the spin starts slowly and speeds up.
            float kaimenEulerAngel = NORVIRIX.Fade.Lerp(0.0f, (360.0f * 5), _t, NORVIRIX.Easing.SinIn);
            // Both balls subtract the same angle from their own base (90 for main, KMO_TURN_ROT
            // for sub), so they spin in lockstep while keeping their relative pose.
            _sklInfo.atkMainBall.GetTrans().localEulerAngles = Vector3.forward * (90.0f - kaimenEulerAngel);
            _sklInfo.atkSubBall.GetTrans().localEulerAngles = Vector3.forward * (KMO_TURN_ROT - kaimenEulerAngel);

            if (_sklInfo.uzuScript != null)
            {
                // The vortex is turned by the same negative angle so it follows the balls.
                _sklInfo.uzuScript.UzuSetRotation(-kaimenEulerAngel);
            }

            // Trace: at angle 0, turns = 0 >= chkCnt 0, so it fires on the first frame and chkCnt
            // becomes 1. At 360, 1 >= 1 fires and chkCnt becomes 2, and so on. A frame that
            // arrives with t at 1 (1800 degrees) gives 5 >= 5, a sixth fire. Only one increment
            // happens per frame, so skipped turns catch up on later frames while the fade still
            // runs.
            if (((int)(kaimenEulerAngel / 360.0f)) >= chkCnt)
            {
                chkCnt++;
                // Sound plays only on odd counts 1, 3 and 5, so at most three times during the
                // spin.
                if((chkCnt & 1) != 0)
                {
                    // SE再生
                    SoundManagerUI.Instance.PlaySE(SeId.SE_122);
                }

                // Counts 1 to 5 each land a hit. The sixth fire at the end of the last turn only
                // plays no sound and adds no hit, so the spin gives at most five hits before the
                // final one.
                if(chkCnt <= 5)
                {
                    // 攻撃エフェクトをだし回転させる
                    _SetSkillHitEffect(G_SklUseID, G_SklHitID, _sklInfo.rcvMainStatus.nowpos2, 0.25f, false, _sklInfo.hitWeak, _sklInfo.atkMainStatus, 0.7f, 0.7f, false);
                    // The spin hits pass 2 as the fourth argument, while the final blow after the
                    // fade passes 10. The cast result accumulates into allDamage.
                    _sklInfo.allDamage += (int)(BKUP_SP_UpdateDmage(G_SklHitID, G_SklUseID, _sklInfo.hitDamage, 2, NIKU_ENUMS.HIT_COUNT_TYPE.LAST));
                    // The area attack runs on every spin hit, so each listed target can be struck
                    // up to five times.
                    PhaseMaskTheEndAreaAttack(_sklInfo);
                }
            }
        }, 1.5f));


        // 最後の大振りの攻撃エフェクトを出しボディスケールも更新
        G_BoundEffect.SetBoundFinish();
        // Once the endless bound is finished, a single stronger bound is set for the last heavy
        // swing.
        G_BoundEffect.SetBoundEx(50.0f, 0.5f, false, 15, false);

        // うずエフェクトOUT
        if (_sklInfo.uzuScript) _sklInfo.uzuScript.UzuAnimationOUT();

        // The final blow is backed up before its hit effect is spawned, using the same hit and
        // user IDs as the spin hits.
        _sklInfo.allDamage += (int)(BKUP_SP_UpdateDmage(G_SklHitID, G_SklUseID, _sklInfo.hitDamage, 10, NIKU_ENUMS.HIT_COUNT_TYPE.LAST));
        _SetSkillHitEffect(G_SklUseID, G_SklHitID, _sklInfo.rcvMainStatus.nowpos2, 0.25f, false, _sklInfo.hitWeak, _sklInfo.atkMainStatus, 1.0f, 1.0f, false);

        // SE再生
        SoundManagerUI.Instance.PlaySE(SeId.SE_29);

        // The coroutine ends right after starting the sound and does not wait for it to finish.
        yield break;
    }

    /// <summary>
    /// マスクドエンドの帰還フェイズ
    /// </summary>
    /// <param name="_sklInfo">スキルの情報をまとめた定数構造体</param>
    private IEnumerator PhaseMaskTheEndReturn(MaskTheEndInfo _sklInfo)
    {
        // 必要パラメータの初期化等
        _sklInfo.atkMainStatus.setNowPos(_sklInfo.mainStandPos);
        _sklInfo.atkSubStatus.setNowPos(_sklInfo.subStandPos);
        // The transforms are written directly as well as the statuses, and the offsets and
        // rotations are zeroed, so the return move starts from the stand pose whatever the spin
        // left behind.
        _sklInfo.atkMainBall.GetTrans().localPosition = _sklInfo.mainStandPos;
        _sklInfo.atkSubBall.GetTrans().localPosition = _sklInfo.subStandPos;
        _sklInfo.atkMainBall.SetNonScaleOffset(Vector2.zero);
        _sklInfo.atkSubBall.SetNonScaleOffset(Vector2.zero);
        _sklInfo.atkMainBall.GetTrans().localEulerAngles = Vector3.zero;
        _sklInfo.atkSubBall.GetTrans().localEulerAngles = Vector3.zero;

        // 帰りの着地点を計算
        Vector3 endMainPos = _sklInfo.rcvMainStatus.nowpos - (Vector3.right * (_sklInfo.rcvMainStatus.sizeH + _sklInfo.atkMainStatus.sizeH + 2.0f));
        // Main lands on the receiver's left and sub on its right, each offset by both sizeH values
        // plus 2. Example: receiver sizeH 30 and attacker sizeH 20 give an offset of 52 units.
        Vector3 endSubPos = _sklInfo.rcvMainStatus.nowpos + (Vector3.right * (_sklInfo.rcvMainStatus.sizeH + _sklInfo.atkSubStatus.sizeH + 2.0f));
        // The offset rotations start at the same base angles the attack phase used, so the lerps
        // below begin without a jump.
        _sklInfo.atkMainBall.SetOffsetRotZ(90.0f);
        _sklInfo.atkSubBall.SetOffsetRotZ(KMO_TURN_ROT);

        // 移動してUターンに入る動き
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            _sklInfo.atkMainStatus.setNowPos(NORVIRIX.Fade.Lerp(_sklInfo.mainStandPos, endMainPos, _t, NORVIRIX.Easing.Linear));
            _sklInfo.atkSubStatus.setNowPos(NORVIRIX.Fade.Lerp(_sklInfo.subStandPos, endSubPos, _t, NORVIRIX.Easing.Linear));
            // Over 0.8 seconds main turns from 90 to 2160 degrees and sub from KMO_TURN_ROT to
            // -2160, so the two spin in opposite directions.
            _sklInfo.atkMainBall.SetOffsetRotZ(NORVIRIX.Fade.Lerp(90.0f, (360.0f * 6), _t, NORVIRIX.Easing.Linear));
            _sklInfo.atkSubBall.SetOffsetRotZ(NORVIRIX.Fade.Lerp(KMO_TURN_ROT, -(360.0f * 6), _t, NORVIRIX.Easing.Linear));

            // The factor 3 sets the wave amplitude as a multiple of each ball's own sizeH.
            // Example: sizeH 20 gives an amplitude argument of 60.
            float subScaleY = 3.0f;

            _sklInfo.atkMainBall.SetOffsetPos(new Vector2(0.0f, NikuMath.LerpWave(0.0f, (subScaleY * _sklInfo.atkMainStatus.sizeH), _t, NikuMath.EASINGWAVE.SinWave)));
            _sklInfo.atkSubBall.SetOffsetPos(new Vector2(0.0f, NikuMath.LerpWave(0.0f, (subScaleY * _sklInfo.atkSubStatus.sizeH), _t, NikuMath.EASINGWAVE.SinWave)));

        }, 0.8f));

        // 効果の種を出す
        MaskTheEndAllEffectsOnOff(true, G_SklUseID, G_TagRunID);

        // もし自分に当たっていたらストレートに叩きつける
        if (_sklInfo.rcvMainStatus.isTargetChr())
        {
            // The slam runs only while the receiver still counts as a target, after a 0.5 second
            // pause. Otherwise the phase ends once the effects have been switched back on.
            yield return this.WaitForFixedSeconds(0.5f);

            yield return StartCoroutine(PhaseMaskTheEndDown(_sklInfo));
        }
    }

    /// <summary>
    /// マスクドエンドの叩きつけフェイズ
    /// </summary>
    /// <param name="_sklInfo">スキルの情報をまとめた定数構造体</param>
    private IEnumerator PhaseMaskTheEndDown(MaskTheEndInfo _sklInfo)
    {
        // 重複表示を直して攻撃を当てた時の振動も終わらせる
        _sklInfo.rcvMainBall.ClrCharaVibe();

        // 見やすさのために少しだけ間を開ける
        yield return this.WaitForFixedSeconds(0.1f);

        // The receiver tilts to 90 degrees over 0.1 seconds, matching the Rotz1 of 90 passed to
        // the jump below, so the jump starts from the same angle.
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            _sklInfo.rcvMainBall.SetOffsetRotZ(NORVIRIX.Fade.Lerp(0.0f, 90.0f, _t, NORVIRIX.Easing.Linear));
        }, 0.1f));

        // 見やすさのために少しだけ間を開ける
        yield return this.WaitForFixedSeconds(1.0f);

        // 叩きつける高さを計算し叩き付ける
        _sklInfo.rcvMainBall.SetCommonJumpTurn(  // jumpTrn
            _sklInfo.rcvMainStatus.nowpos2,          // MyPos
            _sklInfo.rcvMainStatus.nowpos2,          // EnPos
            _sklInfo.rcvMainStatus.sizeH * 3.0f,     // Height
            5.0f,                                        // JumpTime
            90.0f,                                       // Rotz1
            0.0f,                                        // Rotz2
            0                                            // 設定後のプライオリティ
            );
        // The display pattern is switched only after the receiver ball reports ready from the jump
        // set just above.
        yield return StartCoroutine(_sklInfo.rcvMainBall.WaitForConfReady());

        // 表示切替
        SetCharaPat(G_SklHitID, NIKU_ENUMS.DISPPAT.WAIT);
    }

    /// <summary>
    /// マスクドエンドに関わるエフェクトをまとめてON/OFF切替する
    /// </summary>
    private void MaskTheEndAllEffectsOnOff(bool _b, params int[] _ids)
    {
        // Every ID gets the same on/off value. An empty array does nothing, and a repeated ID is
        // simply set twice. IDs index G_ChrBall directly, so each must be valid.
        foreach (int id in _ids)
        {
            if (_b) { G_ChrBall[id].SetShadowON(); }
            else { G_ChrBall[id].SetShadowOFF(); }
            G_ChrBall[id].SetWeakStatus(_b);
            if (_b) G_ChrBall[id].BackFireReStart();
            else G_ChrBall[id].BackFireStop();
            G_ChrBall[id]._DispBossFire(_b);

            // The aura effect is toggled only in PVP mode; every other setting is toggled in all
            // modes.
            if( GetBattleMode() == SeqBattle.SessionMode.PVP )
            {
                G_ChrBall[id].SetSpKkdAuraEffect(_b);
            }
        }
    }

    /// <summary>
    /// マスクドエンドのダメージ更新処理を行う
    /// </summary>
    /// <param name="_sklInfo">スキルの情報をまとめた定数構造体</param>
    private void PhaseMaskTheEndDamage(MaskTheEndInfo _sklInfo)
    {
        // エリアダメージ含めダメージ表示は最後か相手が味方の時に処理させる
        int all = (int)(ACTUAL_SP_UpdateDmage(G_SklHitID, G_SklUseID, 0, 0, NIKU_ENUMS.HIT_COUNT_TYPE.LAST));
        // The call with zero damage and zero count is used only for its return, which is taken as
        // the total. firstDamage is subtracted before display. Example: 1200 total with
        // firstDamage 300 shows 900.
        SetHitDmagePos(G_SklHitID, G_SklUseID, (all - _sklInfo.firstDamage), false, false, true);

        // エリア攻撃を受けていなかったら振動を終わらせる
        if (!_sklInfo.rcvMainStatus.isTargetChr())
        {
            // When the receiver is still a target, the vibration is left running here because
            // PhaseMaskTheEndDown clears it before the slam.
            _sklInfo.rcvMainBall.ClrCharaVibe();
        }
    }

    /// <summary>
    /// マスクドエンドのエリアダメージを加算処理をする(表示は別)
    /// </summary>
    /// <param name="_sklInfo">スキルの情報をまとめた定数構造体</param>
    private void PhaseMaskTheEndAreaAttack(MaskTheEndInfo _sklInfo)
    {
        // A listed ID that no longer counts as a target is skipped on each call, so it takes no
        // further hits.
        foreach (int id in _sklInfo.targetList)
        {
            if (!isTargetChr(id)) { continue; }

            // 敵を吹き飛ばせる演出はダメージが発生したものだけにする
            _SetSkillHitEffect(G_SklUseID, id, (Vector2)G_Ring.ChrList[id].nowpos, 0.25f, false, false, _sklInfo.atkMainStatus, 0.7f, 0.7f, false);
            G_ChrBall[id].SetKnockBack();

            // Area damage is applied and shown immediately with a count of 1, unlike the main
            // hits, which are only backed up. It is still added to allDamage.
            int areadamege = (int)(ACTUAL_SP_UpdateDmage(id, G_SklUseID, _sklInfo.hitDamage, 1, NIKU_ENUMS.HIT_COUNT_TYPE.LAST));
            SetHitDmagePos(id, G_SklUseID, areadamege, false, false, true);
            _sklInfo.allDamage += areadamege;
        }
    }

    /// <summary>
    /// マスクドエンドの着地エリアダメージのリストを取得する
    /// </summary>
    /// <param name="_centerPos">中央の座標</param>
    /// <param name="_hitArea">当たり判定の領域</param>
    private List<int> GetMaskTheEndAreaList(Vector2 _centerPos, float _hitArea)
    {
        // A new list is returned on every call; it is empty when nothing qualifies. Only IDs 0 to
        // 19 are examined.
        List<int> targetList = new List<int>();

        // 自分と支援キャラ以外で領域に入っている敵を取得する
        for (int cnt = 0; cnt < 20; cnt++)
        {
            // 支援キャラ以外の敵を見る
            if (cnt == G_SklHitID) { continue; }
            // G_SklHitID is excluded because the attack phase hits it directly, so it is not also
            // struck by the area attack.
            if (!isTargetChr(cnt)) { continue; }

            // 中心座標
            Vector3 enPos = G_Ring.ChrList[cnt].nowpos;

            // 敵のサイズを計算
            float enAria = _hitArea + G_Ring.ChrList[cnt].sizeH * 1.5f;

            // 領域内の判定を行い入っていたら処理をさせる
            if (!NikuMath.ChkHitPosition(_centerPos.x, _centerPos.y, enPos.x, enPos.y, enAria)) { continue; }

            // The hit radius grows with each enemy's size. Example: _hitArea 100 and sizeH 40 give
            // a radius of 100 + 60 = 160 around _centerPos.
            targetList.Add(cnt);
        }

        return targetList;
    }

    #endregion
    //#################################SP演出###################################//
    /// <summary>
    /// 【磁界あらし・クラッシュ】フェイズ開始共通処理
    /// </summary>
    public void PhaseJikiArashiCrashStart()
    {
        // A public entry that only forwards to the private start routine.
        _PhaseJikiArashiCrashStart();
    }

    /// <summary>
    /// 【磁界あらし・クラッシュ】発動時の矢印更新共通処理
    /// </summary>
    /// <param name="_firstFlag">矢印の初期化</param>
    public void JikiArashiCrashSkillArrow(bool _firstFlag)
    {
        // A public entry that forwards the first-time flag to the shared tag-target aim update.
        _UpdateTagTargetAim(_firstFlag);
    }

    /// <summary>
    /// 【磁界あらし・クラッシュ】フェイズ開始処理
    /// </summary>
    void _PhaseJikiArashiCrashStart()
    {
        // The phase status is set to SKLEXECWAIT before the sequence coroutine starts; the
        // coroutine sets TURNEND as its last step.
        StartSP(NIKU_ENUMS.SP_STARTMODE.MODE2VS2);
        // 攻撃モーション処理
        SetCharaPat(G_SklUseID, NIKU_ENUMS.DISPPAT.WAIT);
        SetCharaPat(G_TagRunID, NIKU_ENUMS.DISPPAT.WAIT);
        G_ChrBall[G_SklUseID].SetOffsetRotZ(0f);
        G_ChrBall[G_TagRunID].SetOffsetRotZ(0f);
        // 攻撃演出
        SetPhaseSts(SeqBattle.PHASE_STS.SKLEXECWAIT);
        StartCoroutine(_PhaseSP_JikiArashiCrash());
    }

    /// <summary>
    /// 【磁界あらし・クラッシュ】演出処理
    /// </summary>
    /// <returns></returns>
    IEnumerator _PhaseSP_JikiArashiCrash()
    {
        // 必ず1フレーム待つ
        yield return YieldInstructionCache.WaitForFixedUpdate;
        // IsMain swaps roles on both sides. Example: when it is false, G_TagRunID becomes the main
        // attacker and G_SklHitIDSub the main receiver.
        bool isMain = G_SkillType2.IsMain();

        int atkMainID = isMain ? G_SklUseID : G_TagRunID;  // 攻撃者メイン
        int atksubID = isMain ? G_TagRunID : G_SklUseID;   // 攻撃者サブ
        int rcvMainID = isMain ? G_SklHitID : G_SklHitIDSub; // 被攻撃者メイン
        int rcvSubID = isMain ? G_SklHitIDSub : G_SklHitID; // 被攻撃者サブ

        // Every sub-step reads and writes this one object, so thunder objects and sprites created
        // later are visible to all of them.
        JikiArashiCrashPrames param = new JikiArashiCrashPrames(atkMainID, atksubID, rcvMainID, rcvSubID);
        // A null prefab makes the thunder creation return early, and the later thunder steps check
        // for null and skip their work.
        GameObject thunderObj = _GetSpCommonEffectPrefab("MagnetPowerThunder");

        // Both life gauges of a side are hidden when ChkMyClientEnemy holds for that side's main
        // ID; the same checks restore them after landing.
        if (ChkMyClientEnemy(atkMainID))
        {
            param.atkMainLife.SetGaugeDisp(false);
            param.atkSubLife.SetGaugeDisp(false);
        }

        if (ChkMyClientEnemy(rcvMainID))
        {
            param.rcvMainLife.SetGaugeDisp(false);
            param.rcvSubLife.SetGaugeDisp(false);
        }

        // Receiver priority control is switched on here and switched off only at the end of the
        // sequence, after cleanup.
        ControlSpCharaPriority(true, rcvMainID, rcvSubID);
        JikiArashiCrashCreateThunderEffect(param, thunderObj);
        yield return StartCoroutine(JikiArashiCrashRcvChrThunderAttract(param));
        _DispSpChrEffectJump(false, rcvMainID, rcvSubID);
        yield return this.WaitForFixedSeconds(0.3f);
        // One list holds each parallel group; it is cleared after each wait so the next group can
        // reuse it.
        List<Coroutine> coroutineList = new List<Coroutine>();
        coroutineList.Add(StartCoroutine(JikiArashiCrashJumpSkyHigh(param)));
        coroutineList.Add(StartCoroutine(JikiArashiCrashLiftRcvChara(param)));
        // The jump and the lift run at the same time, and the sequence waits for both to finish.
        yield return this.WaitForCoroutineGroup(coroutineList);
        coroutineList.Clear();
        RingCamera.ZoomINCHR(rcvSubID, atksubID, 0.2f);
        yield return this.WaitForFixedSeconds(0.25f);
        yield return StartCoroutine(StartToEndCutinCo());
        // The fixed priorities are set after the cut-in and before the fall, so draw order during
        // the fall is main receiver, then sub receiver, then attackers.
        JikiArashiCrashAdjustPriority(param);
        yield return StartCoroutine(JikiArashiCrashFallDown(param));

        // Damage is backed up with G_SklHitID and G_SklHitIDSub directly rather than the
        // role-swapped IDs. The sum is kept for spMobAnaStart.
        int mainSkillDamage = (int)GetSkillDmage(G_SklHitID);
        int alldamage = (int)(BKUP_SP_UpdateDmage(G_SklHitID, G_SklUseID, mainSkillDamage, (int)_GetSkillHitNum(), NIKU_ENUMS.HIT_COUNT_TYPE.LAST));

        int subSkillDamage = (int)GetSkillDmage(G_SklHitIDSub);
        alldamage += (int)(BKUP_SP_UpdateDmage(G_SklHitIDSub, G_SklUseID, subSkillDamage, (int)_GetSkillHitNum(), NIKU_ENUMS.HIT_COUNT_TYPE.LAST));
        HitStop.Instance.SetHitStop(atkMainID, NIKU_ENUMS.HITTYPE.SKILL);
        SoundManagerUI.Instance.PlaySE(SeId.SE_28);
        G_BoundEffect.SetBoundEx(40d, 0.5f, false, 15, false);

        _StartSkillOnomatopoeia(
            rcvSubID,
            30.0f,
            50.0f
        );

        // Effects sit half a sizeH below the main receiver and half a sizeH above the sub
        // receiver. Example: y 200 and sizeH 40 give 180 for the main receiver.
        Vector2 mainEffectPos = param.rcvMainStatus.nowpos - Vector3.up * param.rcvMainStatus.sizeH * 0.5f;
        _SetSkillHitEffect(G_SklUseID, param.rcvMainId, mainEffectPos, 0.25f, false, false, param.atkMainStatus, 1.0f, 1.0f, false);
        Vector2 subEffectPos = param.rcvSubStatus.nowpos + Vector3.up * param.rcvSubStatus.sizeH * 0.5f;
        _SetSkillHitEffect(G_SklUseID, param.rcvSubId, subEffectPos, 0.25f, false, false, param.atkMainStatus, 1.0f, 1.0f, false);
        yield return this.WaitForFixedSeconds(0.35f);
        coroutineList.Add(StartCoroutine(JikiArashiCrashAttackerRingLand(param)));
        coroutineList.Add(StartCoroutine(JikiArashiCrashRcvChrDown(param)));
        yield return this.WaitForCoroutineGroup(coroutineList);
        coroutineList.Clear();

        if (ChkMyClientEnemy(atkMainID))
        {
            param.atkMainLife.SetGaugeDisp(true);
            param.atkSubLife.SetGaugeDisp(true);
        }

        if (ChkMyClientEnemy(rcvMainID))
        {
            param.rcvMainLife.SetGaugeDisp(true);
            param.rcvSubLife.SetGaugeDisp(true);
        }

        yield return this.WaitForFixedSeconds(0.1f);

        // The shown amount is read with getSklDmage after the apply call rather than taken from
        // that call's return.
        ACTUAL_SP_UpdateDmage(G_SklHitID, G_SklUseID, 0, 0, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
        int mainDamage = G_Ring.ChrList[G_SklHitID].getSklDmage();
        SetHitDmagePos(G_SklHitID, G_SklUseID, mainDamage, false, false, true);

        ACTUAL_SP_UpdateDmage(G_SklHitIDSub, G_SklUseID, 0, 0, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
        int subDamage = G_Ring.ChrList[G_SklHitIDSub].getSklDmage();
        SetHitDmagePos(G_SklHitIDSub, G_SklUseID, subDamage, false, false, true);

        yield return StartCoroutine(JikiArashiCrashEnemyRingBound(param));
        yield return StartCoroutine(JikiArashiCrashRcvChrDeadEnd(param));

        // Stun is added only to receivers still alive after the dead-end step, with 2 as its
        // argument.
        if (isChrAlive(rcvMainID))
        {
            param.rcvMainBall.SetBatStatusEffect(NIKU_ENUMS.CHR_STS_ICON_EFECT_TYPE.STUN, 2);
        }

        if (isChrAlive(rcvSubID))
        {
            param.rcvSubBall.SetBatStatusEffect(NIKU_ENUMS.CHR_STS_ICON_EFECT_TYPE.STUN, 2);
        }

        yield return StartCoroutine(spMobAnaStart(alldamage));
        yield return StartCoroutine(JikiArashiCrashReturnJump(param));
        yield return this.WaitForFixedSeconds(0.3f);
        // Cleanup runs before the priority control is released and the camera zooms out, and
        // TURNEND is set last.
        JikiArashCrashCleanup(param);
        ControlSpCharaPriority(false, rcvMainID, rcvSubID);

        RingCamera.ZoomOUT(0.25f);
        SetPhaseSts(SeqBattle.PHASE_STS.TURNEND);
    }

    /// <summary>
    /// 【磁界あらし・クラッシュ】雷エフェクト作成処理
    /// </summary>
    /// <param name="_param">雷エフェクトを作成するために必要な構造体パラメータ</param>
    /// <param name="_thunderEffect">雷エフェクトオブジェクト</param>
    void JikiArashiCrashCreateThunderEffect(JikiArashiCrashPrames _param, GameObject _thunderEffect)
    {
        // Without a prefab no thunder is made, and the sprites stay unset, so depth updates return
        // at once.
        if (_thunderEffect == null) { return; }

        // If the main instance fails, the sub one is never created, and the null checks in the
        // later thunder steps then skip all thunder work.
        if ((_param.mainThunderObject = Instantiate(_thunderEffect, Vector3.zero, Quaternion.LookRotation(Vector3.forward)) as GameObject) == null) { return; }
        _param.mainThunderObject.SetParent(_param.atkMainBall.G_TransChara.parent);
        _param.mainThunderObject.transform.Identify();

        if ((_param.subThunderObject = Instantiate(_thunderEffect, Vector3.zero, Quaternion.LookRotation(Vector3.forward)) as GameObject) == null) { return; }
        _param.subThunderObject.SetParent(_param.atkSubBall.G_TransChara.parent);
        _param.subThunderObject.transform.Identify();

        // The sprites are looked up only to set depth; the other thunder steps act on the objects
        // themselves.
        _param.mainThunderSprite = _param.mainThunderObject.GetComponentInChildren<UISprite>();

        _param.subThunderSprite = _param.subThunderObject.GetComponentInChildren<UISprite>();

        // 深度更新
        JikiArashiCrashUpdateDepth(_param);

        // 回転させる
        _param.mainThunderObject.transform.localEulerAngles = Vector3.forward * (float)NikuMath.GetPoint2Ang(_param.atkMainPos, _param.rcvMainPos);
        _param.mainThunderObject.transform.localScale = new Vector3(0f, 1f, 1f);

        // 回転させる
        _param.subThunderObject.transform.localEulerAngles = Vector3.forward * (float)NikuMath.GetPoint2Ang(_param.atkSubPos, _param.rcvSubPos);
        _param.subThunderObject.transform.localScale = new Vector3(0f, 1f, 1f);
    }

    /// <summary>
    /// 【磁界あらし・クラッシュ】雷エフェクトの深度処理
    /// </summary>
    /// <param name="_param">雷エフェクトを作成するために必要な構造体パラメータ</param>
    void JikiArashiCrashUpdateDepth(JikiArashiCrashPrames _param)
    {
        if (_param.mainThunderSprite == null || _param.subThunderSprite == null) { return; }

        // The bolt gets depth 0 when the attacker's y is below the receiver's, and 105 otherwise.
        // Each pair is decided on its own.
        if (_param.atkMainPos.y < _param.rcvMainPos.y) { _param.mainThunderSprite.depth = 0; }
        else { _param.mainThunderSprite.depth = 105; }

        if (_param.atkSubPos.y < _param.rcvSubPos.y) { _param.subThunderSprite.depth = 0; }
        else { _param.subThunderSprite.depth = 105; }
    }

    /// <summary>
    /// 【磁界あらし・クラッシュ】雷エフェクトの更新処理
    /// </summary>
    /// <param name="_param">雷エフェクトを作成するために必要な構造体パラメータ</param>
    void JikiArashiCrashThunderUpdate(JikiArashiCrashPrames _param)
    {
        if (_param.mainThunderObject == null || _param.subThunderObject == null) { return; }

        // Length scale is distance over xrossThunderH. Example: a distance of 512 divided by 256
        // gives an x scale of 2. The angle is recomputed as well, because both ends move during
        // the pull.
        float mainScale = (float)NikuMath.GetPoint2Dist(_param.atkMainPos, _param.rcvMainPos) / JikiArashiCrashConstant.xrossThunderH;
        _param.mainThunderObject.transform.localEulerAngles = Vector3.forward * (float)NikuMath.GetPoint2Ang(_param.atkMainPos, _param.rcvMainPos);
        _param.mainThunderObject.transform.localScale = new Vector3(mainScale, 1f, 1f);

        float subScale = (float)NikuMath.GetPoint2Dist(_param.atkSubPos, _param.rcvSubPos) / JikiArashiCrashConstant.xrossThunderH;
        _param.subThunderObject.transform.localEulerAngles = Vector3.forward * (float)NikuMath.GetPoint2Ang(_param.atkSubPos, _param.rcvSubPos);
        _param.subThunderObject.transform.localScale = new Vector3(subScale, 1f, 1f);
    }
    #region 【磁界あらし・クラッシュ】演出処理

    /// <summary>
    /// 【磁界あらし・クラッシュ】被攻撃者への雷エフェクト吸い上げ処理
    /// </summary>
    /// <param name="_param">雷エフェクトを作成するために必要な構造体パラメータ</param>
    IEnumerator JikiArashiCrashRcvChrThunderAttract(JikiArashiCrashPrames _param)
    {
        // 必ず1フレーム待つ
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // The target scales are computed once, from the positions before the pull, and the lock-on
        // grows each bolt from 0 to that scale over 0.2 seconds.
        float tmpMainScale = (float)NikuMath.GetPoint2Dist(_param.atkMainPos, _param.rcvMainPos) / JikiArashiCrashConstant.xrossThunderH;
        float tmpSubScale = (float)NikuMath.GetPoint2Dist(_param.atkSubPos, _param.rcvSubPos) / JikiArashiCrashConstant.xrossThunderH;

        // 先に相手をロックオンする動き
        if (_param.mainThunderObject != null && _param.subThunderObject != null)
        {
            yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
             {
                 _param.mainThunderObject.transform.localScale = new Vector3(NORVIRIX.Fade.Lerp(0f, tmpMainScale, _t, NORVIRIX.Easing.QuadOut), 1f, 1f);
                 _param.subThunderObject.transform.localScale = new Vector3(NORVIRIX.Fade.Lerp(0f, tmpSubScale, _t, NORVIRIX.Easing.QuadOut), 1f, 1f);
             }, 0.2f));
        }

        yield return this.WaitForFixedSeconds(0.15f);

        // 被攻撃者を雷で吸い上げる処理
        Vector3 rcvMainPos = _param.rcvMainPos;
        // The receivers' start points are copied into locals so each lerp starts from the spot
        // before the pull.
        Vector3 rcvSubPos = _param.rcvSubPos;

        // The receivers are pulled to sizeH below their attacker with QuadIn over 0.4 seconds, and
        // the bolt length and depth are refreshed on every frame.
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
         {
             // 引っ張られる動き
             _param.rcvMainStatus.setNowPos(NORVIRIX.Fade.Lerp(rcvMainPos, _param.atkMainPos - Vector3.up * _param.atkMainStatus.sizeH, _t, NORVIRIX.Easing.QuadIn));
             _param.rcvSubStatus.setNowPos(NORVIRIX.Fade.Lerp(rcvSubPos, _param.atkSubPos - Vector3.up * _param.atkSubStatus.sizeH, _t, NORVIRIX.Easing.QuadIn));

             // 雷の演出更新
             if (_param.mainThunderObject != null && _param.subThunderObject != null)
             {
                 // 雷の画像更新
                 JikiArashiCrashThunderUpdate(_param);

                 // 深度更新
                 JikiArashiCrashUpdateDepth(_param);
             }
         }, 0.4f));

        // 雷を消す
        if (_param.mainThunderObject != null && _param.subThunderObject != null)
        {
            // The bolts are only deactivated here, not destroyed.
            _param.mainThunderObject.SetActive(false);
            _param.subThunderObject.SetActive(false);
        }
    }

    /// <summary>
    /// 【磁界あらし・クラッシュ】高く飛ぶ処理
    /// </summary>
    /// <param name="_param">雷エフェクトを作成するために必要な構造体パラメータ</param>
    IEnumerator JikiArashiCrashJumpSkyHigh(JikiArashiCrashPrames _param)
    {
        // 必ず1フレーム待つ
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // 被攻撃側のアイドル状態を解除
        _param.rcvMainBall.ChgChrIdleOFF();

        // ダメージモーション
        SetCharaPat(_param.rcvMainId, NIKU_ENUMS.DISPPAT.DMAGE);

        // 飛び上がる(飛び上がる前の溜めあり)
        Vector3 myPos = _param.atkMainPos;
        // The start positions are captured before any move so the crouch, rebound and carry all
        // measure from the same points.
        Vector3 enPos = _param.rcvMainPos;

        // Crouch: y scale goes from 1 to 0.75 and position drops by jumpDispl (17) over 0.1
        // seconds for both attacker and receiver.
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            _param.atkMainBall.SetBodyScale(new Vector2(1.0f, NORVIRIX.Fade.Lerp(1.0f, 0.75f, _t, NORVIRIX.Easing.QuadOut)));
            _param.atkMainStatus.setNowPos(NORVIRIX.Fade.Lerp(myPos, myPos - (Vector3.up * JikiArashiCrashConstant.jumpDispl), _t, NORVIRIX.Easing.QuadOut));

            _param.rcvMainBall.SetBodyScale(new Vector2(1.0f, NORVIRIX.Fade.Lerp(1.0f, 0.75f, _t, NORVIRIX.Easing.QuadOut)));
            _param.rcvMainStatus.setNowPos(NORVIRIX.Fade.Lerp(enPos, enPos - (Vector3.up * JikiArashiCrashConstant.jumpDispl), _t, NORVIRIX.Easing.QuadOut));

        }, 0.1f));

        // The rebound is started without waiting so it overlaps the upward pull; it is awaited at
        // the yield on cor.
        Coroutine cor = StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
         {
             _param.atkMainBall.SetBodyScale(new Vector2(1.0f, NORVIRIX.Fade.Lerp(0.75f, 1.0f, _t, NORVIRIX.Easing.QuadOut)));
             _param.atkMainStatus.setNowPos(NORVIRIX.Fade.Lerp(myPos - (Vector3.up * JikiArashiCrashConstant.jumpDispl), myPos, _t, NORVIRIX.Easing.QuadOut));

             _param.rcvMainBall.SetBodyScale(new Vector2(1.0f, NORVIRIX.Fade.Lerp(0.75f, 1.0f, _t, NORVIRIX.Easing.QuadIn)));
             _param.rcvMainStatus.setNowPos(NORVIRIX.Fade.Lerp(enPos - (Vector3.up * JikiArashiCrashConstant.jumpDispl), enPos, _t, NORVIRIX.Easing.QuadOut));
         }, 0.1f));

        // 上に吸い出す動き
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            // The receiver turns half a revolution while rising by half the attacker's sizeH over
            // 0.25 seconds.
            _param.rcvMainBall.SetOffsetRotZ(NORVIRIX.Fade.Lerp(0f, (360.0f * 0.5f), _t, NORVIRIX.Easing.Linear));
            _param.rcvMainStatus.setNowPos(NORVIRIX.Fade.Lerp(enPos, enPos + Vector3.up * _param.atkMainStatus.sizeH * 0.5f, _t, NORVIRIX.Easing.Linear));
        }, 0.25f));

        yield return cor;

        // 飛び上がりSEを再生
        SoundManagerUI.Instance.PlaySE(SeId.SE_58);

        _param.atkMainBall.SetOffsetMove(Vector2.zero, JikiArashiCrashConstant.jumpHeight, 4.0f);
        StartCoroutine(_param.atkMainBall.ShadowScaleOut(0.15f, 0.0f, 0.0f, 0.0f, NORVIRIX.Easing.Linear));

        _param.rcvMainBall.SetOffsetMove(Vector2.zero, JikiArashiCrashConstant.jumpHeight, 4.0f);
        StartCoroutine(_param.rcvMainBall.ShadowScaleOut(0.15f, 0.0f, 0.0f, 0.0f, NORVIRIX.Easing.Linear));

        // This carry toward the attacking sub is not awaited; it runs while the offset jumps play,
        // with false as setNowPos's second argument.
        StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
         {
             _param.atkMainStatus.setNowPos(NORVIRIX.Fade.Lerp(myPos, _param.atkSubPos, _t, NORVIRIX.Easing.Linear), false);
             _param.rcvMainStatus.setNowPos(NORVIRIX.Fade.Lerp(enPos, _param.atkSubPos, _t, NORVIRIX.Easing.Linear), false);
         }, 0.25f));

        // The routine finishes only once both balls report ready from their offset moves.
        yield return StartCoroutine(_param.atkMainBall.WaitForConfReady());
        yield return StartCoroutine(_param.rcvMainBall.WaitForConfReady());
    }

    /// <summary>
    /// 【磁界あらし・クラッシュ】被攻撃者の担ぎ上げ処理
    /// </summary>
    /// <param name="_param">雷エフェクトを作成するために必要な構造体パラメータ</param>
    IEnumerator JikiArashiCrashLiftRcvChara(JikiArashiCrashPrames _param)
    {
        // 必ず1フレーム待つ
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // ダメージモーション
        SetCharaPat(_param.rcvSubId, NIKU_ENUMS.DISPPAT.DMAGE);

        // 被攻撃側のアイドル状態を解除
        _param.rcvSubBall.ChgChrIdleOFF();

        Vector3 enPos = _param.rcvSubPos;

        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            // The sub receiver rises by half the attacking sub's sizeH over 0.15 seconds, in
            // parallel with the main jump.
            _param.rcvSubStatus.setNowPos(NORVIRIX.Fade.Lerp(enPos, enPos + Vector3.up * _param.atkSubStatus.sizeH * 0.5f, _t, NORVIRIX.Easing.Linear));
        }, 0.15f));
    }

    /// <summary>
    /// 【磁界あらし・クラッシュ】優先度の変更を行う処理
    /// </summary>
    /// <param name="_param">雷エフェクトを作成するために必要な構造体パラメータ</param>
    void JikiArashiCrashAdjustPriority(JikiArashiCrashPrames _param)
    {
        // Fixed draw priorities: main receiver 852 above sub receiver 848 above both attackers at
        // 844.
        _param.rcvMainBall.SetPriority(852);
        _param.rcvSubBall.SetPriority(848);
        _param.atkMainBall.SetPriority(844);
        _param.atkSubBall.SetPriority(844);
    }
    #endregion



    private partial class JikiArashiCrashConstant
    {
        public static readonly float jumpTime = 0.7f;
        /// <summary>
        /// jumpDispl is the crouch depth and rebound distance used by the jump step.
        /// </summary>
        public static readonly float jumpDispl = 17.0f;

        public static readonly float groundY = 140.0f;
        public static readonly float fallTime = 0.2f;
        public static readonly float fallHeight = 500.0f;

        public static readonly float riseHeigh = 600.0f;

        /// <summary>
        /// Each unit of thunder x scale stands for 256 units of distance between attacker and
        /// receiver.
        /// </summary>
        public static readonly float xrossThunderH = 256.0f;
    }
}
