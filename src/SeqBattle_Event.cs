/*
 * Runs the volcano step that follows the turn end, and also holds small battle helpers: pause and
 * resume, a rope-effect refresh, debug text dumps, and data holders for skill hits, effects and
 * movement. _PhaseTurnEnd_Volcano is called again and again and moves G_PhaseSub from 9 through 13
 * to 14. On the way it updates the volcanoes, waits for their animations, applies eruption damage,
 * shields and recovery, then waits for HP bar and death animations before it decides win, lose or
 * draw. The hit-info classes carry a receiving character, looked up in the ring's character list
 * by id or passed in, plus extras such as a distance. SpSkillEffect wraps one created effect
 * object whose accessors do nothing once that object is missing or destroyed, and SPMovementInfo
 * collects the flags, hit targets and callbacks that skill code fills in and reads back.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;

using System.Collections;
using System;

using Niku.Models.Data;
using Valtetec.Models.Data;
using Beltelio.Util;

public partial class SeqBattle {

    #region 燃えろ七輪火山

    /// <summary>
    /// Runs one step per call: each case either leaves G_PhaseSub unchanged so it is checked again
    /// on the next call, or moves it forward. Value 14 has no case here, so setting it ends the
    /// volcano steps. volcano_num and i are shared by all cases, so each case reloads volcano_num
    /// from GimicManager before it loops.
    /// </summary>
    private void _PhaseTurnEnd_Volcano() {
        // バトルフィールドの情報作成（火山イベント）
        int volcano_num;
        int i;

        switch (G_PhaseSub) {
        case 09:
            // キャラフェイズ終了処理（火山イベント）
            // バトルフィールドの情報作成（火山イベント）
            // キャラフェイズ開始処理（火山イベント）
            if (!G_Ring.G_RingType.isVolcanoCanvas()) {
                // 火山イベント以外であれば処理終了
                if (isPvpMode) {
                    // In PvP a ring without volcanoes still goes to 13, so the life-based win,
                    // lose and draw checks run; other modes skip straight to 14.
                    G_PhaseSub = 13;
                }
                else {
                    G_PhaseSub = 14;
                }
            } else if ( ChkCharaPlayer(G_Ring.G_PhaseID) == true && isNotPvpMode == true) {
                // NPCのキャラフェイズでない場合は処理しない
                G_PhaseSub = 14;
            } else if ((int)G_RoundTurnNum <= 1) {
                // ラウンド初回はスキップ
                G_PhaseSub = 14;
            } else {
                // This is reached only on a volcano ring, outside a non-PvP player phase, from the
                // second round turn on. Every volcano gets a status update before case 10 waits
                // for the animations.
                volcano_num = GimicManager.Instance.VolcanoNum;
                for (i=0; i < volcano_num; i++) {
                    // 火山のステータスを更新
                    GimicManager.Instance.GimicUpdateVolcanoSts(i);
                }
                if (isNotPvpMode == true && volcano_num > 0) {
                    // 自動操作でフィールドギミックが発動した
                    Debug.Log("auto gimmick !! ");
                }
                G_PhaseSub = 10;
            }
            break;
        case 10:
            // 火山スライドアニメチェック
            bool chk;

            // chk ends true only if the loop reaches the end with every volcano at END; any other
            // status breaks out with chk false, and the case runs again on the next call.
            chk = false;
            volcano_num = GimicManager.Instance.VolcanoNum;
            for (i=0; i < volcano_num; i++) {
                if (GimicManager.Instance.GimicVolcanoAnimeChk(i) != Volcano.VOLANIM_STS.END) {
                    chk = false;
                    break;
                }
                chk = true;
            }
            // With zero volcanoes the loop never runs and chk stays false, so the count check is
            // what lets the phase move on.
            if (chk == true || volcano_num == 0) {
                G_PhaseSub = 11;
            }
            break;
        case 11:
            // ターンエンドフェイズ再開（火山イベント）
            {
                bool chk1_exists;
                bool chk2_rcvaction;
                bool chk3_recovery;
                CanvasPatternData.Position volcanoPosi;
                int backup_damage;
                float distance;
                ChrStatus chrStatus;
                int dmg_result;
                int recover_val;

                // chk1 marks that some volcano erupted, chk2 that at least one character took
                // damage, and chk3 that at least one character qualifies for recovery; the first
                // two choose the next sub-phase and the sound.
                chk1_exists = false;
                chk2_rcvaction = false;
                chk3_recovery= false;

                volcano_num = GimicManager.Instance.VolcanoNum;
                // Recovery is collected here and applied after all volcanoes are scanned, so a
                // character in range of two eruptions is listed once and healed once.
                List<int> recoverChrList = new List<int>();

                for (i=0; i < volcano_num; i++) {
                    // Only volcanoes reported as exploded run the character scan, which runs once
                    // per erupting volcano. The damage path has no duplicate check, so a character
                    // in two overlapping ranges is damaged once for each.
                    if (GimicManager.Instance.GetGimicVolcanoExplode(i) == true) {
                        // 噴火した火山を発見しました

                        chk1_exists = true;
                        volcanoPosi = GimicManager.Instance.GetGimicVolcanoPos(i);
                        // Scans character slots 0 to 19 of the ring's list; unused or dead
                        // characters are skipped before any range test.
                        for (int chrid=0; chrid < 20; chrid++) {
                            chrStatus = G_Ring.ChrList[chrid];
                            if (chrStatus.chkUseChara() == false) {
                                continue;
                            }
                            if (chrStatus.chkAliveChara(false) == false) {
                                continue;
                            }
                            // Center-volcano rings test a circle of 250 around the ring center: a
                            // character 240 away is hit and one 260 away is skipped. Other rings
                            // hit only characters whose ring area equals the volcano's position.
                            if (isCenterVolcano(G_Ring.G_RingType)){
                                distance = Vector2.Distance(NIKU.RING_CENTER_POS2, chrStatus.nowpos2);
                                if (distance > 250.0f) {
                                    continue;
                                }
                            }
                            else if (volcanoPosi != chrStatus.GetCharaRingArea()) {
                                continue;
                            }
                            // ここ以降は噴火の範囲にキャラがいる場合の処理

                            // AIキャラなら
                            if (ChkCharaPlayer(chrid) == false) {
                                // シールドで無効化するけど、ノアは守りません！
                                G_ChrBall[chrid].SetShieldEffectON();
                                // Characters that ChkCharaPlayer reports as false only get the
                                // shield effect and take no damage or recovery.
                                continue;
                            }

                            // 血術状態なら
                            if ((recover_val = _isVolcanoRecover(chrid)) > 0) {
                                // Recovery comes before guard and damage: a character with a
                                // positive recovery value is neither shielded nor damaged by this
                                // eruption.
                                if (recoverChrList.Contains(chrid) == false) {
                                    recoverChrList.Add(chrid);
                                }
                                chk3_recovery = true;
                                continue;
                            }

                            // 守備防御ならば
                            if (_isVolcanoGuard(chrid)) {
                                // ガード状態にして、ダメージは与えない。
                                // TIPS: バックアップの分は防げない
                                G_ChrBall[chrid].SetShieldEffectON();
                                continue;
                            }

                            backup_damage = stageDataManager.GetRingVolcanoGimmickValue();
                            // Damage is the stage's volcano value scaled by the character's
                            // reduction rate and cut toward zero: 1000 × 0.45 gives 450, and 333 ×
                            // 0.5 = 166.5 becomes 166.
                            backup_damage = (int)(backup_damage * chrStatus.VolcanoReductionDamageRate());

                            // ここ以降は噴火によるダメージを与える場合の処理
                            Debug.Log("Damaged by volcanic eruption! CharaID["
                                       + chrid + "] ,BackupDamage[" + backup_damage + "]");
                            // The popup shows dmg_result, the value returned by UpdateDmage cast
                            // to int, not backup_damage itself.
                            dmg_result = 0;

                            // バックアップ用の攻撃情報積み立て
                            dmg_result = (int)UpdateDmage(chrid, -1, backup_damage, true, 1, 0, 0,
                                NIKU_ENUMS.BOSS_KO_TYPE.DOWN,
                                NIKU_ENUMS.HIT_COUNT_TYPE.SIMPLE);

                            // ノックバック開始
                            G_ChrBall[chrid].SetKnockBack();

                            // ヒットエフェクト出力
                            HitEffectManager.Instance.SetHitEffectPos(HitEffectManager.HIT_TYPE_STS.MON_40, chrStatus.nowpos.x, chrStatus.nowpos.y,
                                                                  0.5f, 0.00f, 0.00f,
                                                                  1.00f, 1.00f,
                                                                  HitEffect.HIT_REGIST_MODE.COMMON);

                            // ダメージ表示
                            this.SetHitDmagePos(chrid, -1, dmg_result, false, false, true);
                            // This is set only on the damage path, so the eruption sound plays
                            // only when someone actually took damage.
                            chk2_rcvaction = true;
                        }
                    }
                    // 噴火チェックステータスを更新
                    GimicManager.Instance.GimicVolcanoAnimStsReset(i);
                }
                // Stored recovery is applied only outside PvP or while the gimmick is active. In
                // PvP, a character on the other client's team adds to the enemy life pool instead
                // of the player's.
                if (isNotPvpMode || GimicManager.Instance.GimicActive) {
                    foreach (int id in recoverChrList) {
                        // The recovery value is read again when it is applied, not reused from the
                        // scan.
                        recover_val = _isVolcanoRecover(id);
                        G_ChrBall[id].RopeRecoveryEffect();
                        if (isPvpMode && GetCharaTeam(id) != GetMyClientTeam()) {
                            UpdateEnemyLifePvP(recover_val, true);
                        }
                        else {
                            // The recovery is recorded as an Ability recovery for that character's
                            // own id.
                            UpdatePlayerLife(recover_val, id, SeqBattle_LogConst.RecoverType.Ability, true);
                        }
                    }
                }

                // When anything erupted, the timing counter goes up and case 12 runs its
                // half-second pause; with no eruption the pause and the sound are skipped and case
                // 13 starts at once.
                if (chk1_exists == true) {
                    GimicManager.Instance.G_VolcanoTiming++;

                    if (chk2_rcvaction == false &&
                        chk3_recovery == false) {
                        G_PhaseSub = 13;
                    }

                    if (chk2_rcvaction == true) {
                        // The sound plays once per step, however many characters were hit.
                        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_38, 1.0f);
                    }

                    // The wait timer restarts at zero so case 12 measures from this call.
                    G_GimVolcanoWait = 0;
                    G_PhaseSub = 12;
                }
                else {
                    G_PhaseSub = 13;
                }
            }
            break;
        case 12:
            // 爆発画像が消えるまで一時停止（火山イベント）
            G_GimVolcanoWait += Time.deltaTime;
            // Time.deltaTime is scaled time, so this 0.5-second pause stretches while
            // Time.timeScale is lowered and never ends while it is 0.
            if (G_GimVolcanoWait >= 0.5f) {
                // Non-PvP and PvP use separate HP bar routines, and case 13 checks the matching
                // one.
                if (isNotPvpMode){ _KickAllHpBarAnm(); }
                else { _KickAllHpBarAnmPvP(); }
                G_PhaseSub = 13;
            }
            break;
        case 13:
            // ダメージ待ち（火山イベント）
            if (isNotPvpMode) {
                // Each wait below breaks out so the whole case runs again on the next call. The
                // checks go in order: HP bars, death animations, extra-object end, then damage
                // animation, and a later check runs only once the earlier ones pass.
                if (_ChkAllHpBarAnm() == false) {
                    break;
                }
            } else {
                if (_ChkAllHpBarAnmPvP() == false) {
                    break;
                }
            }
            if (_ChkAllDeadAnm() == false) {
                break;
            }
            // The two erase updates run on every call that gets this far, even while extra-object
            // animations are still finishing.
            _updateSpObjErase();
            _updatePlayerSpObjErase();
            if (_ChkExObjEndAnim() == false) {
                break;
            }
            if (CheckDamageAnimetion()) break;

            // Damage animations are cleared on all 20 life displays only after every wait has
            // passed.
            for(int id=0; id<20; id++) {
                G_ChrLife[id].SetClearDamageAnime();
            }

            if (isNotPvpMode) {
                // Outside PvP the only result decided here is a loss when ChkAllKill(0) returns
                // true; otherwise play continues at 14.
                if (ChkAllKill(0)) {
                    K_CoopTurnEndSetPhaseSts(PHASE_STS.LOSE);
                    break;
                }
            } else {
                // Both pools at zero or below is a draw. When only GetLifeValPvPEN is at zero or
                // below the result is WIN, and when only GetLifeVal is, the result is LOSE.
                if (global::RingStatus.GetLifeVal() <= 0 &&
                    global::RingStatus.GetLifeValPvPEN() <= 0) {
                    K_CoopTurnEndSetPhaseSts(PHASE_STS.DRAW);
                    break;
                }
                if (global::RingStatus.GetLifeValPvPEN() <= 0) {
                    if (global::RingStatus.GetLifeVal() > 0) {
                        K_CoopTurnEndSetPhaseSts(PHASE_STS.WIN);
                        break;
                    } else if (GetCharaTeam(G_Ring.G_PhaseID) == GetMyClientTeam()) {
                        K_CoopTurnEndSetPhaseSts(PHASE_STS.WIN);
                        break;
                    } else {
                        K_CoopTurnEndSetPhaseSts(PHASE_STS.LOSE);
                        break;
                    }
                } else if (global::RingStatus.GetLifeVal() <= 0) {
                    if (global::RingStatus.GetLifeValPvPEN() > 0) {
                        K_CoopTurnEndSetPhaseSts(PHASE_STS.LOSE);
                        break;
                    } else if (GetCharaTeam(G_Ring.G_PhaseID) == GetMyClientTeam()) {
                        K_CoopTurnEndSetPhaseSts(PHASE_STS.WIN);
                        break;
                    } else {
                        K_CoopTurnEndSetPhaseSts(PHASE_STS.LOSE);
                        break;
                    }
                } else if (stageDataManager.GetLimitTurn((int)G_TurnNum) <= 0) {
                    if (global::RingStatus.GetLifeVal() > global::RingStatus.GetLifeValPvPEN()) {
                        K_CoopTurnEndSetPhaseSts(PHASE_STS.WIN);
                        break;
                    } else if (global::RingStatus.GetLifeVal() < global::RingStatus.GetLifeValPvPEN()) {
                        K_CoopTurnEndSetPhaseSts(PHASE_STS.LOSE);
                        break;
                    } else {
                        K_CoopTurnEndSetPhaseSts(PHASE_STS.DRAW);
                        break;
                    }
                }
            }
            // Reached only when no result was decided; moving to 14 ends the volcano steps.
            G_PhaseSub = 14;
            break;
        }
    }

    /// <summary>
    /// Only the 3-turn and 4-turn center-volcano canvas types return true; any other type falls
    /// back to the area match in case 11.
    /// </summary>
    private bool isCenterVolcano(CanvasData.Type _canvasType) {
        bool isCenter = false;

        switch (_canvasType) {
        case CanvasData.Type.CenterVolcano3Turn :
        case CanvasData.Type.CenterVolcano4Turn :
            isCenter = true;
            break;
        }

        return isCenter;
    }


    #endregion

    /// <summary>
    /// 殺人鮫スキルの"ザンッ"が表示される処理 / Displaying "ZAAN" 's movement of Devil's Shark skill
    /// </summary>
    /// <param name="_pos">
    /// 発動者の位置 / User's Player position
    /// </param>
    public void DevilSharkSkillOnomatopoeia(Vector2 _pos)
    {
        // Only the x and y of the given position are used; the effect goes through the shared
        // hit-effect manager, like the eruption hit effect.
        HitEffectManager.Instance.SetHitEffectPos(
            HitEffectManager.HIT_TYPE_STS.ONOMATOPE_04, _pos.x, _pos.y, 0.55f, 0f, 0f, 1f, 1f, HitEffect.HIT_REGIST_MODE.COMMON
        );
    }

    /// <summary>
    /// Looks up the StageDataManager singleton on every access instead of keeping it.
    /// </summary>
    private StageDataManager stageDataManager
    {
        get
        {
            return StageDataManager.Instance;
        }
    }

    #region ポーズ
    /// <summary>
    /// Applies a low-pass filter of 3500 to UI sound and raises the shared pause flag in every
    /// mode. It stops Time.timeScale only outside multiplayer, so multiplayer battles keep running
    /// while paused.
    /// </summary>
    public void Pause() {
        Beltelio.Singleton<SoundManagerUI>.Instance.SetLowPassFilter(3500);
        AuthModel.PlayData.pause_F = true;

        if (!K_IsMultiplayerMode) {
            Time.timeScale = 0.0f;
        }
    }
    #endregion ポーズ

    #region 再開
    public void Resume() {
        // Resume does no unpausing of its own; all restoring is left to OnMenuFinished.
        OnMenuFinished();
    }
    #endregion

    #region バトル画面でのデバッグ機能
    public void EnableBattleDebug() {
        // Starts a coroutine that waits one fixed-update step and then ends.
        StartCoroutine(EnableBattleDebugExec());
    }

    /// <summary>
    /// Order matters: the asset bundle setup coroutine finishes first, then a fixed-update wait,
    /// then the rope is synced and its cache data set up before the four side effects start.
    /// </summary>
    public System.Collections.IEnumerator UpdateRope() {
        yield return StartCoroutine(TurnInitAssetBundleManager());
        yield return YieldInstructionCache.WaitForFixedUpdate;
        RingRope.Instance.syncRope();

        RingCashManager.SetupCashDataRope();
        // The four side coroutines run in parallel, and the group wait returns only when all of
        // them finish; one more fixed-update wait follows.
        List<Coroutine> coroutineList = new List<Coroutine>();
        coroutineList.Add(StartCoroutine(RingRope.Instance.ChangeTopRopeEffect()));
        coroutineList.Add(StartCoroutine(RingRope.Instance.ChangeBottomRopeEffect()));
        coroutineList.Add(StartCoroutine(RingRope.Instance.ChangeLeftRopeEffect()));
        coroutineList.Add(StartCoroutine(RingRope.Instance.ChangeRightRopeEffect()));
        yield return this.WaitForCoroutineGroup(coroutineList);

        yield return YieldInstructionCache.WaitForFixedUpdate;
    }

    public void DisableBattleDebug() {
        // 一旦詳細クローズ
        if (G_PhaseSts == PHASE_STS.INPUTWAIT) {
            // Only when waiting for input with a skill flagged is the character info panel called
            // for phase ID plus one, before the parameters are reloaded.
            if (G_SkillUseFlag) {
                // プレイヤーのキャラIDの方が1つ大きい
                int chrId = G_Ring.G_PhaseID + 1;
                OnClickChrInfo(chrId, true);
            }
        }

        // パラメータを入れなおし
        for (int i = 0; i < 20; i++) {
            G_Ring._setCharaParameter(i, false);
        }

        StartCoroutine(EnableBattleDebugExec());
    }

    /// <summary>
    /// Yields a single WaitForFixedUpdate and does nothing else, so both enable and disable end by
    /// waiting one physics step.
    /// </summary>
    private System.Collections.IEnumerator EnableBattleDebugExec() {
        yield return YieldInstructionCache.WaitForFixedUpdate;
    }
    #endregion

    #region テキスト取得

    /// <summary>
    /// Each line reads one debug counter. The attack value comes from SetDebugAttackData, and all
    /// four read 0 after ResetDebugAttackCounter.
    /// </summary>
    public string GetDumpAttackCountText() {
        StringBuilder sb = new StringBuilder();

        sb.Append(GetPairText("通常攻撃", debugAttackBattleDamage + string.Empty));
        sb.Append(GetPairText("友情アタック", debugFriendAttackDamage + string.Empty));
        sb.Append(GetPairText("必殺技", debugSkillAttackDamage + string.Empty));
        sb.Append(GetPairText("攻撃力", debugAttackData + string.Empty));

        return sb.ToString();
    }

    private void SetDebugAttackData() {
        // A phase ID of -1 leaves debugAttackData at its previous value.
        if (G_Ring.G_PhaseID == -1 ) {
            return;
        }

        int data = 0;
        List<PlayerHeroData> playerChrInfo = stageDataManager.GetBattleDeckHerosListData;
        List<RoundEnemyData> enemyChrInfo = stageDataManager.RoundEnemyDataList[stageDataManager.NowRoundInt];

        // Player data is used when the phase ID indexes a non-null deck entry. Otherwise the ID
        // minus 4 indexes the current round's enemy list: ID 6 reads enemy entry 2, and an index
        // past the end leaves the value at 0.
        if ((playerChrInfo.Count > G_Ring.G_PhaseID) && (playerChrInfo[G_Ring.G_PhaseID].isNull == false)) {
            PlayerHeroData playerHeroData = stageDataManager.GetBattleDeckHerosListData[G_Ring.G_PhaseID];
            data = playerHeroData.attack;
        }
        else {
            int enemyId = G_Ring.G_PhaseID - 4;

            if (enemyChrInfo.Count > enemyId) {
                data = enemyChrInfo[enemyId].attack;
            }
        }

        debugAttackData = data;
    }

    private void ResetDebugAttackCounter() {
        debugAttackBattleDamage = 0;
        debugFriendAttackDamage = 0;
        debugSkillAttackDamage = 0;
        debugAttackData = 0;
    }

    public string GetBattleAnalyticDataText() {
        StringBuilder sb = new StringBuilder();

        sb.Append(GetPairText("経過ターン数(バトル)", G_TurnNum.ToString()));
        sb.Append(GetPairText("経過ターン数(ラウンド)", G_RoundTurnNum.ToString()));
        return sb.ToString();
    }

    public string GetDumpText() {
        StringBuilder sb = new StringBuilder();

        // Enum values print as their number, a colon, then their name.
        sb.Append(GetPairText("G_FightSts", (int)G_FightSts + ":" + G_FightSts));
        sb.Append(GetPairText("G_PhaseSts", (int)G_PhaseSts + ":" + G_PhaseSts));
        sb.Append(GetPairText("G_PhaseSub", G_PhaseSub + string.Empty));
        sb.Append("\n");

        sb.Append(GetPairText("G_VectST", G_VectST + string.Empty));
        sb.Append(GetPairText("G_VectED", G_VectED + string.Empty));
        sb.Append("\n");

        sb.Append(GetPairText("G_PhaseID", this.RingStatus.G_PhaseID + string.Empty));
        sb.Append(GetPairText("over_transitionsts", AuthModel.PlayData.over_transitionsts + string.Empty));
        sb.Append(GetPairText("G_SklHitID", G_SklHitID + string.Empty));
        sb.Append(GetPairText("G_SklHitIDSub", G_SklHitIDSub + string.Empty));
        sb.Append(GetPairText("G_SklUseID", G_SklUseID + string.Empty));
        sb.Append(GetPairText("G_TagRunID", G_TagRunID + string.Empty));
        sb.Append("\n");

        sb.Append(GetPairText("G_TagChrCnt", G_TagChrCnt + string.Empty));
        sb.Append(GetPairText("G_AtkDispWait", G_AtkDispWait + string.Empty));
        sb.Append(GetPairText("G_LastAtkDir", G_LastAtkDir + string.Empty));
        sb.Append("\n");

        sb.Append(GetPairText("G_DispCursor", G_DispCursor.ToString()));
        sb.Append(GetPairText("G_ChargeCurCnt", G_ChargeCurCnt + string.Empty));
        sb.Append("\n");

        sb.Append(GetPairText("G_EneCurAng1", G_EneCurAng1 + string.Empty));
        sb.Append(GetPairText("G_EneCurAng2", G_EneCurAng2 + string.Empty));
        sb.Append("\n");

        sb.Append(GetPairText("G_RingInStPos", G_RingInStPos + string.Empty));
        sb.Append(GetPairText("G_RingInEdPos", G_RingInEdPos + string.Empty));
        sb.Append(GetPairText("G_RingInJumpHeight", G_RingInJumpHeight + string.Empty));
        sb.Append(GetPairText("G_RingInJumpSpeed", G_RingInJumpSpeed + string.Empty));
        sb.Append(GetPairText("G_RingInJumpAngle", G_RingInJumpAngle.ToString()));

        return sb.ToString();
    }

    private string GetPairText(string key, string val) {
        // Each pair ends with a newline and wraps the value in an NGUI-style colour tag closed by
        // [-], which a rich-text label renders; plain output shows the tags as text.
        return string.Format("{0} = [ff0000]{1}[-]\n", key, val);
    }
    #endregion

    private static ChrStatus GetHitInfoStatus(SPHitInfo tmpInfo) {
        // Returns the status stored when the SPHitInfo was built; no other lookup happens.
        return tmpInfo.HitStatus;
    }

    private static void PlayHitSe51() {
        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_51, 1.0f);
    }

    public class GasExplosionHitInfo : SimpleHitInformation
    {
        /// <summary>
        /// Always passes false for the weak-point flag and stores the distance given by the caller.
        /// </summary>
        public GasExplosionHitInfo(ChrStatus rcvStatus, float distance) : base(rcvStatus, false)
        {
            Distance = distance;
        }

        public float Distance { private set; get; }
    }

    public class MantarouAirHitInfo {

        /// <summary>
        /// Stores the receiving status, an angle and whether the hit was inside the inner circle.
        /// Unlike the other hit infos it does not derive from SimpleHitInformation, so it has no
        /// RcvId.
        /// </summary>
        public MantarouAirHitInfo(ChrStatus rcvStatus, float angle, bool isInnerCircle)
        {
            RcvStatus = rcvStatus;
            Angle = angle;
            IsInnerCircle = isInnerCircle;
        }

        public ChrStatus RcvStatus { private set; get; }
        public float Angle { private set; get; }
        public bool IsInnerCircle { private set; get; }
    }

    public class MurderMistHitInfo : SimpleHitInformation
    {

        /// <summary>
        /// Like the other distance hit infos, the weak-point flag is fixed to false here.
        /// </summary>
        public MurderMistHitInfo(ChrStatus rcvStatus, float distance) : base(rcvStatus, false)
        {
            Distance = distance;
        }

        public float Distance { private set; get; }
    }


    private class MotorKickConstants
    {
        public const float WidthRange = 110.0f; // 前と後ろに110度ずつ、つまり+-55°
    }

    /// <summary>
    /// Abstract base with a protected constructor; subclasses set hit options through Initialize.
    /// Its defaults equal the field initializers, so calling it with no arguments restores the
    /// starting state.
    /// </summary>
    public abstract class ComboHitVar {
        public bool isSubHit = false;               // 主に副作用なし攻撃
        public bool isComboHitEffect = true;        // 多段ヒット時のエフェクト有効無効フラグ
        public bool weakHit = false;
        public SeId seId = SeId.SE_33;
        public HitEffectManager.HIT_TYPE_STS hitEffect = HitEffectManager.HIT_TYPE_STS.HITEFFECT_01;
        public int anotherHitNum = -1; // V2スキルDB用


        protected ComboHitVar() { }


        public virtual void Initialize(bool _isSubHit = false, bool _isComboHitEffect = true, SeId _seId = SeId.SE_33, HitEffectManager.HIT_TYPE_STS _hitEffect = HitEffectManager.HIT_TYPE_STS.HITEFFECT_01,
            bool _weakHit = false, int _anotherHitNum = -1)
        {
            isSubHit = _isSubHit;
            isComboHitEffect = _isComboHitEffect;
            seId = _seId;
            hitEffect = _hitEffect;
            weakHit = _weakHit;
            anotherHitNum = _anotherHitNum;
        }
    }

    public class SimpleHitInformation {
        /// <summary>
        /// Looks up the status by id in the battle singleton's ring list, so SeqBattle.Instance and
        /// its ring must exist when this constructor runs.
        /// </summary>
        public SimpleHitInformation(int rcvId, bool isWeakPointHit) {
            RcvId = rcvId;
            RcvStatus = SeqBattle.Instance.G_Ring.ChrList[rcvId];
            IsWeakPointHit = isWeakPointHit;
        }

        /// <summary>
        /// Takes the id from the status; WeakPoint stays the zero vector unless the third
        /// constructor is used.
        /// </summary>
        public SimpleHitInformation(ChrStatus rcvStatus, bool isWeakPointHit) {
            RcvStatus = rcvStatus;
            RcvId = rcvStatus.chrid;
            IsWeakPointHit = isWeakPointHit;
        }

        public SimpleHitInformation(ChrStatus rcvStatus, bool isWeakPointHit, Vector3 weakPoint) {
            RcvStatus = rcvStatus;
            RcvId = rcvStatus.chrid;
            IsWeakPointHit = isWeakPointHit;
            WeakPoint = weakPoint;
        }

        public int RcvId { get; private set; }
        public ChrStatus RcvStatus { get; private set; }
        public bool IsWeakPointHit { get; private set; }
        public Vector3 WeakPoint { get; private set; }
    }

    public struct PVP_KIZUNABOX_PARAM {
        public RingKizunaObjPvP.KIZUNABOX_TYPE type;
        public List<NIKU_ENUMS.ITEM_TYPE> item;

        /// <summary>
        /// The item list is stored as the same reference, so later changes to that list show
        /// through this struct.
        /// </summary>
        public PVP_KIZUNABOX_PARAM(RingKizunaObjPvP.KIZUNABOX_TYPE _type, List<NIKU_ENUMS.ITEM_TYPE> _item) {
            type = _type;
            item = _item;
        }
    }

    // ヒットした対象に関する一次ソースを提供するだけのクラス
    // ヒットした対象に関する二次、三次的な情報はこのクラスからは読みだしてはいけない
    public class SPHitInfo {
        /// <summary>
        /// HitStatus is looked up once from the id. PositionWhenHit copies the Vector2 position at
        /// construction, so it keeps the hit-time location after the character moves, while HitBall
        /// and HitLife are read from HitStatus on every access.
        /// </summary>
        public SPHitInfo(int _hitId, bool _weakHit, Vector2 _weakHitPos) {
            HitId = _hitId;
            HitStatus = GetChrStatus(HitId);
            WeakHit = _weakHit;
            WeakHitPos = _weakHitPos;
            PositionWhenHit = HitStatus.nowpos2;
        }

        public int HitId { private set; get; }
        public ChrStatus HitStatus { private set; get; }
        public ChrBall HitBall { get { return HitStatus.chrBall; } }
        public ChrLife HitLife { get { return HitStatus.chrLife; } }
        public bool WeakHit { private set; get; }
        public Vector2 WeakHitPos { private set; get; }
        public Vector2 PositionWhenHit { private set; get; }
    }

    public class SpSkillEffect<T> : IDestroyable {

        /// <summary>
        /// Construction falls back to Main if an Other type has no name or a BattleObject type has
        /// no id. It then picks the source prefab, creates it at the origin, takes the parent's
        /// layer, attaches it under the parent, gets the T component and leaves it inactive.
        /// </summary>
        public SpSkillEffect(UnityEngine.GameObject parent, SpSkillEffectPrefabType prefabType = SpSkillEffectPrefabType.Main,
                                  string prefabName = null, string otherNum = null,
                                  ModelManager.BATTLEOBJID? battleObjId = null) {

            if ((prefabType == SpSkillEffectPrefabType.Other        && prefabName == null) ||
                (prefabType == SpSkillEffectPrefabType.BattleObject && battleObjId == null) ) {
                prefabType = SpSkillEffectPrefabType.Main;
            }
            UnityEngine.GameObject effect;
            switch (prefabType) {
            case (SpSkillEffectPrefabType.Other) :
                if (otherNum != null) {
                    effect = SeqBattle.Instance._GetSpOtherEffectPrefab(prefabName, otherNum);
                } else {
                    effect = SeqBattle.Instance._GetSpOtherEffectPrefabByNameOnly(prefabName);
                }
                break;
            case (SpSkillEffectPrefabType.Common) :
                effect = SeqBattle.Instance._GetSpCommonEffectPrefab(prefabName);
                break;
            case (SpSkillEffectPrefabType.BattleObject) :
                effect = ModelManager.Instance.GetBattleGameObje(battleObjId.Value);
                break;
            default :
                effect = SeqBattle.Instance._GetSkillEffect();
                break;
            }
            // If no prefab or instance is found the constructor returns early with obj null. The
            // getters below then return defaults (null transform, zero vectors, identity rotation)
            // and the setters do nothing.
            if (effect == null) return;
            if ((obj = Instantiate(effect, UnityEngine.Vector2.zero, Quaternion.LookRotation(Vector3.forward)) as UnityEngine.GameObject) == null) return;
            NGUITools.SetLayer(obj, parent.layer);
            obj.transform.parent = parent.transform;
            obj.transform.Identify();
            script = obj.GetComponent<T>();
            // The effect starts inactive; callers must call SetActive(true) to show it.
            obj.SetActive(false);

        }
        public UnityEngine.Transform transform {
            get { return (obj != null) ? obj.transform : null; }
        }
        public UnityEngine.Vector3 localPosition {
            get { return (obj != null) ? obj.transform.localPosition : UnityEngine.Vector3.zero; }
            set { if (obj != null) obj.transform.localPosition = value; }
        }
        public UnityEngine.Quaternion localRotation {
            get { return (obj != null) ? obj.transform.localRotation : UnityEngine.Quaternion.identity; }
            set { if (obj != null) obj.transform.localRotation = value; }
        }
        public UnityEngine.Vector3 localScale {
            get { return (obj != null) ? obj.transform.localScale : UnityEngine.Vector3.zero; }
            set { if (obj != null) obj.transform.localScale = value; }
        }
        public UnityEngine.Vector3 localEulerAngles {
            get { return (obj != null) ? obj.transform.localEulerAngles : UnityEngine.Vector3.zero; }
            set { if (obj != null) obj.transform.localEulerAngles = value; }
        }
        public void SetActive(bool value) {
            if (obj != null) obj.SetActive(value);
        }
        /// <summary>
        /// Destroy clears script and obj, so a second call, or any accessor afterwards, finds obj
        /// null and does nothing.
        /// </summary>
        public void Destroy() {
            if (obj != null) {
                script = default(T);
                NGUITools.Destroy(obj);
                obj = null;
            }
        }
        public UnityEngine.GameObject obj;
        public T script;
    }

    public class SPMovementInfo {

        /// <summary>
        /// HitList holds at most MultiTargetMaxCount distinct characters, one by default, filled
        /// through InsertToHitListIfNeeded.
        /// </summary>
        public int MultiTargetMaxCount = 1;

        public Dictionary<int, ChrStatus> HitList = new Dictionary<int, ChrStatus>();

        #region 接触
        public HashSet<int> ignoreChrIdSet = new HashSet<int>();

        #endregion

        public bool isIgnoreUkemi;

        public bool isAttackToEnemyDamage = true;

        public bool IsAffectedByRingFriction = true;
        public bool IsAffectedByStopAbility = true;
        public bool CanGetItem = true;
        public bool CanGetSpBall = true;
        public bool IsAffectedByExObject = true;
        public bool IsComConsidered = true;
        public bool IsDamagedByPunishmentX = true;
        public bool IsAffectedBySlowdownExObject = true;
        public bool IsAffectedByDamageExObject = true;
        public bool isAffectedByBoundExObject = true;
        public bool isAffectedByStopExObject = true;
        public bool isAffectedByKizunaExObject = true;
        public bool isAffectedByWarpExObject = true;
        public bool isAffectedByDirectionalFloorExObject = true;
        public bool isAffectedByPlayerDamageExObject = true;
        public bool IsDamagedByRope = true;
        public bool IsApplyStatusWithDamage = true;
        public bool IsImageDirectionChanged = true;

        public bool IsTargetLockON = false;

        public SpAttackVar1vsNone ExecInfo;
        public ChrStatus MovingChrStatus = null;
        public bool IsTreatAsNormalAttack = false;

        /// <summary>
        /// A value of 0 means no override; UsedAttackType then works out the type from ExecInfo.
        /// </summary>
        private AttackType _usedAttackType = 0;

        /// <summary>
        /// 攻撃情報
        /// </summary>
        public AttackType UsedAttackType {
            get {
                // Without an override, a null ExecInfo gives Normal; otherwise RingCashManager
                // maps the attack id and break state. Setting the property back to 0 brings back
                // this lookup.
                if (_usedAttackType == 0) {
                    return (ExecInfo == null) ? AttackType.Normal : RingCashManager.GetAttackType(ExecInfo.atkId, ExecInfo.atkStatus.isBreakOn);
                }
                else {
                    return _usedAttackType;
                }
            }
            set
            {
                _usedAttackType = value;
            }
        }

        /// <summary>
        /// 最初の対象だけ関数の戻り値に入れる
        /// </summary>
        public bool IsReturnFirstHitTarget = false;
        /// <summary>
        /// One-shot flag for CheckFirstHit; this class never sets it back to true, so the first-hit
        /// callback fires at most once per instance.
        /// </summary>
        bool isFirstHit = true;
        public Action<int> FirstHitCallback = null;
        public Action<int> AllyHitCallback = null;

        /// <summary>
        /// 衝撃によるダメージを受けるか
        /// </summary>
        public bool IsReceiveDamageOnChrImpact = false;

        public Action<Vector2> HitEffectCallback = null;

        #region ヒットプロパティ
        // ダメージが完了して、攻撃解除されてスキルを抜けたとき
        public Action<ChrStatus> OnHitAttackTarget;

        // 多段当たり判定などを実装するときに、バックアップのダメージを確定させて実装することができるフラグ
        public bool IsApplyBackupDamage;
        #endregion

        #region 移動停止プロパティ
        /// <summary>
        /// A touchStopCount of 0 turns the touch stop off. Otherwise IsTouchStop becomes true once
        /// that many distinct ids are in touchChrIdSet: a count of 2 is met after two different
        /// characters are added, since the set ignores repeats.
        /// </summary>
        public int touchStopCount = 0;

        public HashSet<int> touchChrIdSet = new HashSet<int>();

        public bool IsTouchStop {
            get {
                if (touchStopCount != 0 && touchChrIdSet.Count >= touchStopCount) {
                    return true;
                }
                return false;
            }
        }
        #endregion

        /// <summary>
        /// スキル側から結果を受け取る必要がある場合のメソッド
        /// </summary>
        /// <param name="hitID"></param>
        public void CheckFirstHit(int hitID) {
            // The flag is cleared even when no callback is set, so a callback attached later never
            // fires for this movement.
            if (IsReturnFirstHitTarget && isFirstHit) {
                if (FirstHitCallback != null) FirstHitCallback.Call(hitID);
                isFirstHit = false;
            }
        }

        public void CheckHitEffectAddition(Vector2 _posi) {
            if (HitEffectCallback != null) {
                HitEffectCallback.Call(_posi);
            }
        }

        public void InsertToHitListIfNeeded(ChrStatus _hitChrStatus) {
            // Ignores ids already listed and stops adding once the cap is reached; with the
            // default cap of 1, only the first character passed in is kept.
            if (!HitList.ContainsKey(_hitChrStatus.chrid)
                && HitList.Count < MultiTargetMaxCount) HitList.Add(_hitChrStatus.chrid, _hitChrStatus);
        }
    }

    /// <summary>
    /// Tag counterpart of SPMovementInfo: it has the same side-effect flags but no hit list or
    /// callbacks, and its attack type comes from ExecInfo's skill id and break state.
    /// </summary>
    public class TagMovementInfo {
        public SpAttackVar2vsNone ExecInfo;
        private AttackType _usedAttackType;
        public ChrStatus MovingChrStatus;

        public bool IsAffectedByRingFriction = true;
        public bool IsAffectedByStopAbility = true;
        public bool CanGetItem = true;
        public bool CanGetSpBall = true;
        public bool IsAffectedByExObject = true;
        public bool IsComConsidered = true;
        public bool IsDamagedByPunishmentX = true;
        public bool IsAffectedBySlowdownExObject = true;
        public bool IsAffectedByDamageExObject = true;
        public bool isAffectedByBoundExObject = true;
        public bool isAffectedByStopExObject = true;
        public bool isAffectedByKizunaExObject = true;
        public bool isAffectedByWarpExObject = true;
        public bool isAffectedByDirectionalFloorExObject = true;
        public bool isAffectedByPlayerDamageExObject = true;

        public bool IsDamagedByRope = true;
        public bool IsImageDirectionChanged = true;


        public AttackType UsedAttackType {
            get {
                // _usedAttackType has no initializer, so it starts at 0 and the ExecInfo lookup
                // applies until a value is set.
                if (_usedAttackType == 0) {
                    return (ExecInfo == null) ? AttackType.Normal : RingCashManager.GetAttackType(ExecInfo.skillUseId, ExecInfo.skillUseStatus.isBreakOn);
                }
                else {
                    return _usedAttackType;
                }
            }
            set
            {
                _usedAttackType = value;
            }
        }
    }

    #region 大砲関連

    /// <summary>
    /// Base for cannon hits; each virtual here returns a neutral default (no master-data status, 0
    /// derived hits, no area damage, radius 0) until a subclass overrides it.
    /// </summary>
    private class BusterInfo : SpAttackVar1vs1 {

        public virtual bool CanAddStatusFromMasterData {
            get {
                return false;
            }
        }

        public virtual int DerivedHitNumber {
            get {
                return 0;
            }
        }

        public virtual bool IsAreaDamage {
            get {
                return false;
            }
        }

        public virtual float AreaDamageRadius {
            get {
                return 0.0f;
            }
        }
    }

    private partial class HellGuilotineKaiInfo : BusterInfo {

        /// <summary>
        /// This subclass turns on status from master data, while the members it does not override
        /// keep the base defaults.
        /// </summary>
        public override bool CanAddStatusFromMasterData {
            get {
                return true;
            }
        }

        /// <summary>
        /// Maps keys 1 to 4 to radii 78, 102, 126 and 156; any key outside that range is absent
        /// from the dictionary.
        /// </summary>
        private static readonly Dictionary<int, float> HitAreaRadiusDict = new Dictionary<int, float>() {
            { 1, 78 },
            { 2, 102 },
            { 3, 126 },
            { 4, 156 }
        };
    }

    #endregion

    public class OgeretsuSappouHitInfo : SimpleHitInformation
    {
        public OgeretsuSappouHitInfo(ChrStatus rcvStatus, float distance) : base(rcvStatus, false)
        {
            Distance = distance;
        }

        public float Distance { private set; get; }
    }

    /// <summary>
    /// Same shape as the other distance hit infos: the weak-point flag is fixed to false and only
    /// the distance is added.
    /// </summary>
    public class NoseChopHitInfo : SimpleHitInformation
    {
        public NoseChopHitInfo(ChrStatus rcvStatus, float distance): base(rcvStatus, false)
        {
            Distance = distance;
        }

        public float Distance { private set; get; }
    }
}
