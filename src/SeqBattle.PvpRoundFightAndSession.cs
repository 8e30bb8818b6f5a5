/*
 * Runs the player-versus-player battle flow: round setup, the team-wide KKD presentation, the
 * losing sequence, HP and status display refresh, and the session handling that keeps clients in
 * step. roundFightMainPvP prepares state, waits for a session state sync, and seeds NikuMath from
 * the room id. It then plays the entrance and READY events and enables phase processing until the
 * fight status leaves FIGHT. The game-state and sync callbacks registered by InitPvp only store
 * what arrives (_nextGameStateStream, _nextPvpRandomSeed, _isPvpStateSynced), and
 * WaitForPvpStateSync consumes those fields later. Departures are queued in _leavingPlayers for
 * CheckLeavingPvpPlayer, and once a departure decides the match, PvpGoOffline removes the
 * callbacks and closes the session.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Beltelio;
using Niku.Models.Data;

public partial class SeqBattle : UIBase
{
    /// <summary>
    /// Plays the KKD sequence for the four consecutive slots starting at _enleaderID, so the caller
    /// must pass the first slot of a four-member group. Dead members are skipped in every loop
    /// here. The order is: mark, darken, spotlight, brighten, grant flags with aura and fire, run
    /// the screen animation with the ability animations, then clear the marks and fire.
    /// </summary>
    IEnumerator EnPvPKKDFunc(int _enleaderID)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // Both sort flags are cleared here and set true again only on the last lines; the
        // draw-order refreshes in between are the explicit _DelayedSortChrBall calls.
        SortFlag = false;
        _delaySortChrBall = false;

        //全体エフェクト
        G_Ring.ChrList[G_Ring.G_PhaseID].setStatusFlag(268435456ul);
        for (int ii = 0; ii < 4; ii++)
        {
            if (G_Ring.ChrList[_enleaderID + ii].IsConsideredDead)
            {
                continue;
            }
            G_Ring.ChrList[_enleaderID + ii].setStatusFlag(134217728ul);
        }
        _DelayedSortChrBall();

        //画面を少し暗くする
        yield return StartCoroutine(_spFilterFadeOutCoroutine(0.5f, 0.5f));

        //SE演出
        Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_74, 1f);

        //チームキャラのスポットライト点灯
        for (int ii = 0; ii < 4; ii++)
        {
            if (G_Ring.ChrList[_enleaderID + ii].IsConsideredDead)
            {
                continue;
            }
            G_ChrBall[_enleaderID + ii].SetEnemyKkdSpotLight();
        }

        yield return this.WaitForFixedSeconds(1.5f);

        //画面を少し明るさを戻す
        yield return StartCoroutine(_spFilterFadeInCoroutine(0.5f));


        // 自分と味方が厄災の指輪入手。
        for (int ii = 0; ii < 4; ii++)
        {
            // Each living member gets two more status flags plus aura and fire on its ball. Only
            // members whose status reports a KKD ability also get the buff: coefficient 2.0 for a
            // count of 4, plus a power-up effect sized by RingCashManager.GetCharaSize.
            int targetChrId = _enleaderID + ii;
            ChrStatus targetStatus = G_Ring.ChrList[targetChrId];
            if (targetStatus.IsConsideredDead) { continue; }

            targetStatus.setStatusFlag(17179869184ul);
            targetStatus.setStatusFlag(34359738368ul);
            GetChrBall(targetChrId).SetSpKkdAuraEffect(true);
            //火を付ける
            GetChrBall(targetChrId).KKDFireOn();

            if (targetStatus.HasKKDAbility())
            {
                targetStatus.buff_power_kkd_coef = 2.0f;
                targetStatus.buff_power_kkd_count = 4;
                targetStatus.chrBall.KKDPowerUpOn(RingCashManager.GetCharaSize(targetChrId));
            }
        }

        //SE演出
        Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_78, 1f);

        //画面演出
        RingAna.Instance.StartAnaAnimation(RingAna.ANASIDE.PVPKKD);
        //演出時間
        yield return this.WaitForFixedSeconds(3.0f);

        // Ability animations are started before the fade wait below, so they play while RingAna
        // runs its closing half; the later yield on co makes sure they are finished before any
        // flag is cleared.
        Coroutine co = StartCoroutine(PvpKkdAbilityAnimationIfNeeded(_enleaderID));

        // 戻り演出が始まったらキャラ戻す
        RingAna.Instance.G_PvpKkdAnaEnd = true;
        while (RingAna.Instance.NowFading)
        {
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }

        yield return co;

        //全体エフェクト
        G_Ring.ChrList[G_Ring.G_PhaseID].clrStatusFlag(268435456ul);

        // Cleanup for living members clears the group flag, turns the fire off and optionally
        // starts a status recovery. The two flags set in the grant loop are not cleared here.
        for (int ii = 0; ii < 4; ii++)
        {
            int targetChrId = _enleaderID + ii;
            if (G_Ring.ChrList[targetChrId].IsConsideredDead) { continue; }
            G_Ring.ChrList[targetChrId].clrStatusFlag(134217728ul);
            // 火を消す
            GetChrBall(targetChrId).KKDFireOff(1);

            RecoverStatusIfKkdBadstatusRecover(targetChrId);
        }
        _DelayedSortChrBall();

        SortFlag = true;
        _delaySortChrBall = true;
    }

    /// <summary>
    /// Starts the ball's recovery coroutine without waiting for it, and only when the coliseum
    /// setting isKkdBadstatusRecover is on; otherwise it does nothing.
    /// </summary>
    private void RecoverStatusIfKkdBadstatusRecover(int targetChrId)
    {
        if (ColiseumValueData.isKkdBadstatusRecover)
        {
            StartCoroutine(GetChrBall(targetChrId).RecoveryStatusEffectOn(false));
        }
    }

    /// <summary>
    /// KKD新規スキルが存在する場合に表示するアニメーション
    /// </summary>
    IEnumerator PvpKkdAbilityAnimationIfNeeded(int _leaderId)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // One KkdAbilitySingleAnimation is started per living member with a KKD ability, all
        // running at once, and the method ends when WaitForCoroutineGroup reports the whole group
        // done. When no member qualifies, the list stays empty.
        List<Coroutine> coList = new List<Coroutine>();

        for (int ii = 0; ii < 4; ii++)
        {
            int targetChrId = _leaderId + ii;
            ChrStatus targetStatus = G_Ring.ChrList[targetChrId];
            if (targetStatus.IsConsideredDead) { continue; }

            if (!targetStatus.HasKKDAbility()) { continue; }

            // エフェクトをかける
            coList.Add(StartCoroutine(KkdAbilitySingleAnimation(targetStatus)));
        }

        yield return this.WaitForCoroutineGroup(coList);
    }

    /// <summary>
    /// Losing sequence for this client's own team, taken from GetMyClientTeam. It ends by setting
    /// the session to LOSE and the fight to GIVEUP, and that status change is what ends the FIGHT
    /// polling loop in roundFightMainPvP.
    /// </summary>
    private IEnumerator _PhaseLoseCoroutinePvP()
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // Darkness is hidden and FinishBattle is sent before any lose presentation. The time-up
        // wait that follows runs only when both sides still have life and the turn limit is 0 or
        // less. Example: enemy life 120, own life 40, limit 0 waits for _StartTimeUp and then
        // _WaitTimeUpEnd; if either life is 0, it goes straight to the hit-stop wait.
        yield return StartCoroutine(DarknessPanel.instance.HideIfNeeded(G_Ring.G_RingType));

        // 試合終了通達.
        K_PvpSession.FinishBattle();

        // PVPなら、相手のHPがまだ残っていて、制限ターン数0定義が0 のとき、相手の減少を待つ.
        if (RingStatus.GetLifeValPvPEN() > 0
            && RingStatus.GetLifeVal() > 0
            && StageDataManager.Instance.GetLimitTurn(G_TurnNum) <= 0)
        {
            // TIMEUPまで待つ.
            while (!_StartTimeUp())
            {
                yield return YieldInstructionCache.WaitForFixedUpdate;
            }
            // TIMEUPイベント待.
            while (!_WaitTimeUpEnd())
            {
                yield return YieldInstructionCache.WaitForFixedUpdate;
            }
        }

        //ヒットスイッチが終わるまで待機
        while (HitStop.Instance.GetHitStopSts() == NIKU_ENUMS.HITTYPE.BOSS)
        {
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }

        // Face copies and all PVP buffs are cleared only after any boss-type hit stop has ended,
        // and before the losers' dead motions start.
        ClearFacecopyIfNeeded();

        _ClearAllBuffPVP();

        NIKU_ENUMS.BTL_TEAM tmploseteam = GetMyClientTeam();

        // 敗者は全員調子を見て死亡確定モーションに
        for (int ii = 0; ii < 8; ii++)
        {
            // SetPCDead is called only for living losers whose dead effect has not started. Aura
            // and active effects are cleared for every loser, alive or not.
            if (GetCharaTeam(ii) == tmploseteam && (G_ChrBall[ii].G_DeadEffectFlg == false) && (G_Ring.ChrList[ii].IsConsideredDead == false))
            {
                G_ChrBall[ii].SetPCDead();        //退避位置まで
            }

            if (GetCharaTeam(ii) == tmploseteam)
            {
                G_ChrBall[ii].ClrSpKkdAuraEffect();
                G_ChrBall[ii].ClrSpActiveEffect();
            }
        }

        // 死亡を待つ.
        bool deadchk_f = false;
        // Polls once per fixed update until no living loser remains outside CONF_PCDEAD;
        // characters already considered dead are never waited for. With no living losers, the loop
        // exits on its first pass.
        while (true)
        {
            deadchk_f = false;
            for (int ii = 0; ii < 8; ii++)
            {
                if (GetCharaTeam(ii) == tmploseteam && G_ChrBall[ii].GetConf() != ChrBall.CONF_STS.CONF_PCDEAD && (G_Ring.ChrList[ii].IsConsideredDead == false))
                {
                    deadchk_f = true;
                    break;
                }
            }

            if (deadchk_f)
            {
                yield return YieldInstructionCache.WaitForFixedUpdate;
            }
            else
            {
                break;
            }
        }

        // 勝者は、敗者が死亡完了したらKO解除する
        for (int ii = 0; ii < 8; ii++)
        {
            // Knock-out is cleared on the other team only after every loser has finished the dead
            // motion.
            if (GetCharaTeam(ii) != tmploseteam)
            {
                G_Ring.ChrList[ii].ClearKnockedOut();
            }
        }

        // 演出
        yield return this.WaitForFixedSeconds(0.5f);

        //READY演出.
        while (!_StartLose())
        {
            // Each event below is a start/wait pair polled once per fixed update: the start call
            // is retried until it returns true, then the wait call until the event ends.
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }

        // 敗北BGM
        Singleton<SoundManagerUI>.Instance.PlayBGM(BgmId.BGM_31, SoundManagerUI.CrossFadeTypes.CrossFade, 0.5f);
        //LOSEイベント待.
        while (!_WaitLoseEnd())
        {
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }

        // 負けStart
        while (!_StartPvpLose())
        {
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }
        //負けWait
        while (!_WaitPvpLoseEnd())
        {
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }


        // 正常負けしたので、PVP状態を閉じる.
        K_SessionState = SessionState.LOSE;
        // The session is marked LOSE only after every lose event has finished.
        G_FightSts = FIGHT_STS.GIVEUP;
    }

    /// <summary>
    /// Sets up and runs one PVP round. Status holders are created only when missing, and the state
    /// is synced and seeded before anything uses randomness. Effects are loaded and the display is
    /// reset, gimmicks are set up for the ring type, and then come the entrance, the ropes and
    /// READY. Phase processing stays enabled while the fight status is FIGHT.
    /// </summary>
    public IEnumerator roundFightMainPvP()
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // ラウンド
        NIKU_ENUMS.ROUNDNO tmpround = NIKU_ENUMS.ROUNDNO.NONE;

        // roundMoveFlag stays true through setup and the entrance, and is set false only after
        // _ChrRingInPvP completes.
        G_ResumeDataF = false;
        G_ResumeShotF = false;
        AuthModel.PlayData.roundMoveFlag = true;

        yield return StartCoroutine(RoundInitAssetBundleManager(tmpround));
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // ---- 各ステータス初期化
        //ステータス管理用クラスが未初期化だった場合には、初期化をかける

        if (G_Ring == null)
        {
            // Creation happens only when the field is null, so a later round reuses the existing
            // holders; the mat sprite is set only at creation, with round NONE.
            G_Ring = new RingStatus();
            G_Ring.SetMatSpriteObj(G_Transform.FindChild("LayerMove/LayerBOT/R3000/RingMat/ring08_ringmat").GetComponent<UISprite>(), (int)tmpround);
        }

        if (G_Item == null)
        {
            G_Item = new ItemStatus();
            G_Item.StageInit();
        }

        if (G_SkillItem == null)
        {
            G_SkillItem = new SkillItemStatus();
            G_SkillItem.StageInit();
        }
        //PVP時
        if (K_IsPvpMode)
        {
            // Waits for a state sync without sending state data (false); the callback flips the
            // local flag, and the loop yields each frame until then.
            bool isStateSynced = false;
            WaitForStateSync(false, () => isStateSynced = true);
            while (!isStateSynced)
                yield return null;

            yield return YieldInstructionCache.WaitForFixedUpdate;
        }

        DebugScreen.Log("K_PvpSession.pvpRoomId=" + K_PvpSession.pvpRoomId, false);

        // The seed is the GetHashCode of the room id string, used for both InitSeed arguments; the
        // KKD HP-rate lottery and resetRingPvP run after it is set.
        int seed = K_PvpSession.pvpRoomId.GetHashCode();
        DebugScreen.Log("first seed=" + seed, false);
        NikuMath.InitSeed(seed, seed);

        // KKD確率をセット
        SectionDataManager.instance.pvpSectionData.LotteryKkdActionHpRate();

        G_Ring.resetRingPvP();

        // 裸リボン(ネムリ猫)を読み込む
        yield return StartCoroutine(_LoadNikuNoCutainEffects());

        // 剛蟻のくそ鎧をアセットバンドルから読み込む
        yield return StartCoroutine(_LoadGoukanoKusodikaraEffects());

        // 回避アップエフェクトをアセットバンドルから読み込む
        yield return StartCoroutine(_LoadEvasionEffects());
        // スタン回避エフェクトをアセットバンドルから読み込む.
        yield return StartCoroutine(_LoadStunEvasionEffects());
        // 止める能力エフェクトをアセットバンドルから読み込む.
        yield return StartCoroutine(_LoadStopAbilityEffects());

        // 初手バフエフェクトをアセットバンドルから読み込む
        yield return StartCoroutine(_LoadInitialAttackBuffEffects());

        // 逆襲エフェクトをアセットバンドルから読み込む
        yield return StartCoroutine(_LoadCounterEffects());

        RingCashManager.SetupCashDataStage();

        ringDispInit();

        SetFootCirclePvP();

        //足踏みサークル
        FootCircleAllDispOFF();

        SetTurnAnimation();

        // プレイヤー順番マーカー
        SetTurnCursorOff();

        //技台をクリア
        resetSkillAct();

        charaDispUpdate();

        _SetArrowAllOFF();

        // パネル表示クリア.
        for (int ii = 0; ii < 4; ii++)
        {
            // Only slots 0..3 have their panel turn and skill effects cleared, and unused slots
            // are skipped.
            if (G_Ring.ChrList[ii].chkUseChara() == false)
                continue;

            // パネルのターンエフェクトをクリア.
            G_ChrInfo[ii].SetPanelTurnEffectOFF();

            //技エフェクト
            G_ChrInfo[ii].SetSkillEffectOFF();
        }

        _HpBarDispPvP();
        // Both start-HP animation flags are raised and then polled every fixed update until the UI
        // reports both false; only after that are the current HP values pushed.
        G_IngameUIManager.SetPlayerStartHPAnimationFlg2(true);
        G_IngameUIManager.SetEnemyStartHPAnimationFlg2(true);
        // PVPがらみでも演出は変わらない
        while (G_IngameUIManager.GetPlayerStartHPAnimationFlg2() ||
            G_IngameUIManager.GetEnemyStartHPAnimationFlg2())
        {
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }

        //HPセット
        _UpdateLifePvPPC(true);
        _UpdateLifePvPEN(true);

        // 敵側のアタックカウントカーソルをクリアしておく.
        for (int ii = 0; ii < 8; ii++)
        {
            // Enemy attack-count cursors are hidden for all slots 0..7, whether used or not.
            G_ChrLife[ii].SetEnemyCursorOnOff(false);
        }

        //道具アイテム初期化
        G_Item.RoundInit();
        RingItemManager.ResetAll();
        RingSkillItemManager.ResetAll();
        //キズナチャージ初期化.
        InitKizunaBoxParamPvP();
        //絆チャージオブジェクトアイテム初期化.
        RingKizunaObjManagerPvP.ResetAllObj();
        GimicManager.Instance.ResetGimic();

        RingExObjManager.ResetAllObj();
        RingPlayerExObjManager.ResetAllObj();

        _SortChrBall();

        //背景のリング背景用
        StageObject.Instance.SetRingBgTile();

        //火山用
        if (G_Ring.G_RingType.isVolcanoCanvas())
        {
            // Volcano and rakurai timings restart at 0 each round, and each first setup uses the
            // count the stage data returns for timing 0.
            GimicManager.Instance.G_VolcanoTiming = 0;
            int volcanoNum = StageDataManager.Instance.GetRingVolcanoNum(GimicManager.Instance.G_VolcanoTiming);
            yield return StartCoroutine(GimicManager.Instance.GimicVolcanoFirstSetUp(volcanoNum));
        }
      
        // LAWとしては雷顕⇔闇を切り替え不可にするギミックが入ったので、それ用に対応不可キャンバスを追加
        if (G_Ring.G_RingType.IsRakuraiCanvas())
        {
            GimicManager.Instance.G_RakuraiTiming = 0;
            int rakuraiNum = StageDataManager.Instance.GetRingRakuraiNum(GimicManager.Instance.G_RakuraiTiming);
            yield return StartCoroutine(GimicManager.Instance.GimicRakuraiFirstSetUp(rakuraiNum));
        }


        //パニッシメント用
        if (G_Ring.G_RingType == CanvasData.Type.PanishmentX)
        {
            yield return StartCoroutine(PaniXSetup());
        }

        //ロープの四隅のシールセット.
        RingRope.Instance.SetPoleSprite();

        //---ラウンド開始ギミック--------
        yield return StartCoroutine(PhaseRoundBeforeStartGimmick());

        //ラウンド表記
        if (tmpround != NIKU_ENUMS.ROUNDNO.NONE)
        {
            yield return StartCoroutine(StageObject.Instance.SetRoundNumSprite((int)tmpround, false));
        }
        //	KKDUIの座標を初期化
        G_KKDFlg = false;

        // Every slot 0..19 that ChkCharaPlayer accepts gets its finish position set from its
        // current ring position.
        for (int ix = 0; ix < 20; ix++)
        {
            if (ChkCharaPlayer(ix))                                     //PC選定してたら
            {
                G_ChrBall[ix].G_FinishChrPos = G_Ring.ChrList[ix].nowpos;
            }
        }

        _valueSetEnemy();

        yield return StartCoroutine(SeqBattlePreLoad());

        _RingInInitPvP();
        UIManager.CtrlNowLoading(false, true, true);

        // K_IsLoadingScreen is cleared before the page is notified, so later rounds skip this step
        // unless the flag is set again.
        if (K_IsLoadingScreen)
        {
            K_IsLoadingScreen = false;
            yield return StartCoroutine(PvpPageScene.SeqBattlePvpInitComplete());
        }

        //入場アニメーション
        yield return YieldInstructionCache.WaitForFixedUpdate;

        //ROUND1 入場BGM
        _PlayRoundBGMPvP();

        UnityEngine.Coroutine cr = StartCoroutine(_ChrRingInPvP());
        yield return cr;

        AuthModel.PlayData.roundMoveFlag = false;

        //ポールスペシャルの描画順変更.
        G_Ring.ChrList[3].setSpecialBall(false);
        // Slots 3 and 7 have their special ball turned off before the rope effects start.
        G_Ring.ChrList[7].setSpecialBall(false);

        // The four rope effects start together and are awaited one by one, so the total wait lasts
        // as long as the slowest of them.
        var cr1 = StartCoroutine(RingRope.Instance.ChangeTopRopeEffect());
        var cr2 = StartCoroutine(RingRope.Instance.ChangeBottomRopeEffect());
        var cr3 = StartCoroutine(RingRope.Instance.ChangeLeftRopeEffect());
        var cr4 = StartCoroutine(RingRope.Instance.ChangeRightRopeEffect());
        yield return cr1;
        yield return cr2;
        yield return cr3;
        yield return cr4;


        G_PhaseSts = PHASE_STS.INIT;

        //READY演出.
        while (!_StartReadyFight())
        {
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }
        //READYイベント待.
        while (!_WaitReadyFightEnd())
        {
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }

        G_BattleStartTime = Beltelio.Util.DateTimeUtil.Now;

        AuthModel.PlayData.menu_push_F = false;

        // This coroutine only polls while phase processing is enabled. When G_FightSts leaves
        // FIGHT (for example GIVEUP from the losing sequence), it disables processing and unloads
        // unused assets.
        K_EnablePhaseProcess = true;

        while (G_FightSts == FIGHT_STS.FIGHT)
        {
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }

        K_EnablePhaseProcess = false;

        //アセットバンドル高速化のためRoundInitAssetBundleManagerから移動
        Resources.UnloadUnusedAssets();
    }

    //============================================================================================================
    //ステータスゲージの表示制御(PVP用)
    //============================================================================================================
    void statusDispInitPvP(bool _restoreF = false, bool _comsync = false)
    {
        // Walks all 20 slots: unused ones are hidden, slots of other clients are left alone, and
        // each own-client slot updates its info panel (index from GetCHR2INFO). Passing _comsync
        // true turns the second SetChrDisp argument false. The skill effect is on when either
        // chkSpecialBall or chkKKDBall holds.
        for (int ix = 0; ix < 20; ix++)
        {
            if (G_Ring.ChrList[ix].chkUseChara() == false)
            {
                SetCharaDispOFF(ix);
                continue;
            }
            //自分チームの場合だけ表示
            if (!ChkMyClientPlayer(ix))
                continue;

            int infoid = GetCHR2INFO(ix);
            bool stopfrag = ChkCharaStop(ix);

            G_ChrInfo[infoid].SetChrDisp(G_Ring.ChrList[ix].getSkillCnt(), _comsync ? false : true, stopfrag);


            //技のカウントがMAXだったら技演出をON
            if (GetChrStatus(ix).chkSpecialBall() || GetChrStatus(ix).chkKKDBall())
            {
                G_ChrInfo[infoid].SetSkillEffectON(stopfrag);
            }
            else
            {
                G_ChrInfo[infoid].SetSkillEffectOFF(stopfrag);
            }
        }
    }
    //============================================================================================================
    //Lifeゲージの現在値を設定する(PVP用)
    //============================================================================================================
    void _UpdateLifePvPPC(bool _animeF = true)
    {
        // Pushes own current and max HP to the UI as ints, then sets the HP bar only when it
        // exists.
        int Life = (int)(G_Ring.G_LifePCNOW);
        G_IngameUIManager.SetCurrentHpNum(Life);

        int maxLife = (int)G_Ring.G_LifePCMAX;
        G_IngameUIManager.SetMaxHpNum(maxLife);

        Life = (int)G_Ring.G_LifePCNOW;
        if (G_IngameUIManager.G_PlayerHpBar2 != null)
        {
            G_IngameUIManager.G_PlayerHpBar2.SetHP(Life);
        }
    }

    //============================================================================================================
    //Lifeゲージの現在値を設定する(PVP用)
    //============================================================================================================
    void _UpdateLifePvPEN(bool _animeF = true)
    {
        // Same order as the own-side update, using the enemy HP values and the enemy bar.
        G_IngameUIManager.SetEnemyCurrentHpNum((int)G_Ring.G_LifeENNOW);
        G_IngameUIManager.SetEnemyMaxHpNum((int)G_Ring.G_LifeENMAX);
        int enemyLife = (int)(G_Ring.G_LifeENNOW);
        if (G_IngameUIManager.G_EnemyHpBar2 != null)
        {
            G_IngameUIManager.G_EnemyHpBar2.SetHP(enemyLife);
        }
    }

    //ラウンドによってBGM再生
    public void _PlayRoundBGMPvP(bool _kkd = false)
    {
        // Both branches crossfade over 0.5 and differ only in the stage BGM chosen: KkdBgm or
        // NomalBgm.
        if (_kkd)
        {
            Singleton<SoundManagerUI>.Instance.PlayBGM(StageDataManager.Instance.KkdBgm, SoundManagerUI.CrossFadeTypes.CrossFade, 0.5f);
        }
        else
        {
            Singleton<SoundManagerUI>.Instance.PlayBGM(StageDataManager.Instance.NomalBgm, SoundManagerUI.CrossFadeTypes.CrossFade, 0.5f);
        }
    }

    //============================================================================================================
    //技カウント数の設定:味方の敵からの技に対してのみ表示する
    //============================================================================================================
    void _valueSetEnemy()
    {
        // Shows the attack count only for slots 0..7 that are in use, not dead, not left, and on
        // the enemy side relative to this client.
        for (int ix = 0; ix < 8; ix++)
        {
            if (G_Ring.ChrList[ix].chkUseChara() == false)
                continue;
            if (G_Ring.ChrList[ix].chkDeadChara() == true)
                continue;
            if (G_Ring.ChrList[ix].chkLeaveChara() == true)
                continue;

            //自分チーム時は除外
            if (ChkMyClientEnemy(ix) == false)
                continue;
            G_ChrLife[ix].SetAtkctValue(G_Ring.ChrList[ix].getSkillCnt(), true);
        }
    }



    /// <summary>
    /// Maps a character index to its hero data in playerHeroList, looks up that hero's owner, and
    /// converts the owner's team number into a battle team.
    /// </summary>
    public NIKU_ENUMS.BTL_TEAM GetBattleTeamOf(int chrIndex)
    {
        global::Niku.Models.Data.PlayerHeroData currentPlayerHeroData = K_PvpDeck.playerHeroList[chrIndex];
        return ConvertTeamNumberToBattleTeam(K_PvpDeck.playerHeroOwner[currentPlayerHeroData].teamNumber);
    }

    NIKU_ENUMS.BTL_TEAM ConvertTeamNumberToBattleTeam(int teamNumber)
    {
        // Team number 1 maps to TEAM_A and 2 to TEAM_B; any other number, such as 0 or 3, throws
        // BattleException.
        NIKU_ENUMS.BTL_TEAM type;
        switch (teamNumber)
        {
            case 1: type = NIKU_ENUMS.BTL_TEAM.TEAM_A; break;
            case 2: type = NIKU_ENUMS.BTL_TEAM.TEAM_B; break;
            default: throw new BattleException("Undefined Team Number");
        }
        return type;
    }

    #region PVP Methods

    #region PVP SessionState

    /// <summary>
    /// The as cast makes K_PvpSession null when the multiplayer session is not a PvpSession, and
    /// K_PvpDeck and K_MyPvpTeam dereference it without a check.
    /// </summary>
    private PvpSession K_PvpSession { get { return K_MultiplayerSession as PvpSession; } }
    private PvpDeck K_PvpDeck { get { return K_PvpSession.playerDeck; } }
    private bool K_IsPvpMode { get { return K_SessionMode == SessionMode.PVP; } }
    private NIKU_ENUMS.BTL_TEAM K_MyPvpTeam { get { return ConvertTeamNumberToBattleTeam(K_PvpSession.myPlayer.teamNumber); } }
    private bool K_PvpWinByDefault
    {
        // The win-by-default flag is read and written on pvpSectionData of SectionDataManager, not
        // stored in this class.
        get { return SectionDataManager.instance.pvpSectionData.isWinByDefault; }
        set { SectionDataManager.instance.pvpSectionData.isWinByDefault = value; }
    }

    /// <summary>
    /// PVP時のプレイヤーチーム初期化
    /// </summary>
    private void InitPvp()
    {
        // Input is allowed when not in PVP mode or when it is this client's turn. The turn list is
        // built and callbacks are registered before CheckPvpPlayerDeckState, which may call the
        // leave handlers.
        InputManager.SetInputProvider(new MultiplayerInputProvider(() => !K_IsPvpMode || K_IsMyTurn));
        _cachedTurnInfos = new Queue<TurnInfo>();

        NikuMath.IsSyncSeed = true;

        RegisterPvpCallbacks();

        UpdateMyTurnPhaseIdList();

        // プレイヤー番号表示.
        UpdatePlayerNumberAndNickname(true);

        CheckPvpPlayerDeckState();
    }

    private void UpdateMyTurnPhaseIdList()
    {
        // Collects linear turn ids for heroes controlled by this client, in pvpHeroList order, and
        // appends the first one plus 8 as the same turn in the next cycle. Example: own heroes at
        // phases 0 and 2 give linear ids 0 and 4, so the list is [0, 4, 8].
        _myTurnPhaseIdList = new List<int>();
        for (int currentPhaseId = 0; currentPhaseId < K_PvpDeck.pvpHeroList.Count; currentPhaseId++)
        {
            PvpHero hero = K_PvpDeck.pvpHeroList[currentPhaseId];
            if (hero.battlePlayer.isSelf)
            {
                int linearTurnId = PhaseIdToLinearTurnId(currentPhaseId);
                _myTurnPhaseIdList.Add(linearTurnId);
            }
        }

        int count = _myTurnPhaseIdList.Count;
        if (count > 0)
        {
            // 周回番を追加(つまりIDに8を足す)
            int rootTurnId = _myTurnPhaseIdList[0];
            int circuitTurnId = 8 + rootTurnId;
            _myTurnPhaseIdList.Add(circuitTurnId);
        }
    }

    private int PhaseIdToLinearTurnId(int phaseId)
    {
        // Interleaves the two groups of four phases: 0→0, 4→1, 1→2, 5→3, 2→4, 6→5, 3→6, 7→7.
        return (phaseId % 4) * 2 + (phaseId / 4);
    }

    public int GetTurnCountUntilMyTurn(int phaseId)
    {
        // Returns the distance from phaseId's linear id to the first entry, in list order, that is
        // at or after it. With [0, 4, 8]: phase 5 (linear 3) gives 1, phase 6 (linear 5) gives 3,
        // and phase 2 (linear 4) gives 0. An empty list gives 0.
        int targetLinearTurnId = PhaseIdToLinearTurnId(phaseId);
        foreach (int linearTurnId in _myTurnPhaseIdList)
        {
            if (linearTurnId >= targetLinearTurnId) { return (linearTurnId - targetLinearTurnId); }
        }
        return 0;
    }

    /// <summary>
    /// プレイヤー番号、ニックネーム更新.
    /// </summary>
    private void UpdatePlayerNumberAndNickname(bool showFlag)
    {
        // プレイヤー1～4まで表示.
        for (int ii = 0; ii < 4; ii++)
        {
            // Refreshes the player icons for slots 0..3 with the same showFlag.
            SetMultiIcon(showFlag, ii);
        }
    }

    #endregion PVP SessionState

    #region PVP Callbacks

    /// <remarks>
    /// EMUL用の各リスナーも含む
    /// </remarks>
    private void RegisterPvpCallbacks()
    {
        // Registers the same five session handlers that UnregisterPvpCallbacks removes, so the two
        // must stay in step.
        RegisterMultiplayerCallbacks();

        K_PvpSession.OnGameStateChangedDelegate += HandleOnPvpGameStateChanged;
        K_PvpSession.OnGameStateSyncedDelegate += HandleOnPvpStateSynced;
        K_PvpSession.OnPlayerLeftBattleDelegate += HandleOnPvpPlayerLeft;
        K_PvpSession.OnDisconnectedDelegate += HandleOnPvpDisconnected;
        K_PvpSession.OnForcedLeaveDelegate += HandleOnPvpForcedLeave;
    }

    private void UnregisterPvpCallbacks()
    {
        UnregisterMultiplayerCallbacks();

        K_PvpSession.OnGameStateChangedDelegate -= HandleOnPvpGameStateChanged;
        K_PvpSession.OnGameStateSyncedDelegate -= HandleOnPvpStateSynced;
        K_PvpSession.OnPlayerLeftBattleDelegate -= HandleOnPvpPlayerLeft;
        K_PvpSession.OnDisconnectedDelegate -= HandleOnPvpDisconnected;
        K_PvpSession.OnForcedLeaveDelegate -= HandleOnPvpForcedLeave;
    }

    /// <summary>
    /// 途中退出を検出した時（相手・自分のどちらかの退出）
    /// これ以降の処理を通信モード以外に変更する
    /// </summary>
    private void PvpGoOffline()
    {
        // Runs at most once: it returns early outside PVP or when already offline, and sets
        // K_IsPvpOffline before the teardown. Callbacks are removed before LeaveRoom and Destroy.
        Debug.Log("[PVP:y]PvpGoOffline");
        if (K_IsPvpMode == false) { return; }
        if (K_IsPvpOffline) { return; }
        K_IsPvpOffline = true;

        UnregisterPvpCallbacks();
        HideWaitSyncPopupWindow();

        if (K_PvpSession != null)
        {
            K_PvpSession.LeaveRoom();
            K_PvpSession.Destroy();
        }
    }

    private void OnPvpTurnHandlerStart()
    {
        CheckLeavingPvpPlayer();
    }

    private IEnumerator WaitForPvpStateSync(bool syncData, Action OnStateSyncedDelegate = null)
    {
        Debug.Log("[PVP:g]WaitForPvpStateSync " + syncData);
        // The first-sync check must be read before the state is overwritten with SYNC_STATE; when
        // it is true, the leaving-player check at the end is skipped.
        bool isFirstSync = K_SessionState == SessionState.INIT; // このターンで最初のワーキングなら、後で退出者の確認を省略するためのマーク.
        K_SessionState = SessionState.SYNC_STATE;

        MultiplayerInputProvider.instance.WaitSmash();
        // The wait popup is scheduled to appear after 7 seconds through Invoke, and the swipe
        // vectors are zeroed.
        Invoke("ShowWaitSyncPopupWindow", 7f);

        #region vect消去

        G_VectST = G_VectED = Vector2.zero;

        #endregion

        PvpPlayer currentTurnPlayer = K_PvpDeck.pvpHeroList[G_Ring.G_PhaseID].battlePlayer;

        // The current phase hero's player is passed along with K_IsMyTurn, and reset data is built
        // only when syncData is true.
        K_PvpSession.ReadyToSyncState(currentTurnPlayer, K_IsMyTurn, syncData ? ComStageResetDataSetup() : null);
        if (syncData)
        {
            // Waits until HandleOnPvpGameStateChanged stores a stream or win-by-default is set;
            // the stream is applied only if it arrived, and it is cleared either way.
            while (_nextGameStateStream == null && !K_PvpWinByDefault) // 負け確定が入った場合は、stateが来なくても抜け出ける.
            { yield return YieldInstructionCache.WaitForFixedUpdate; }

            if (_nextGameStateStream != null) { ComStageResetDataUpdate(_nextGameStateStream, true); }
            _nextGameStateStream = null;
        }
        Debug.Log("[PVP:g]WaitForPvpStateSync state sync ok");

        // Then waits for HandleOnPvpStateSynced, and resetting _isPvpStateSynced makes the next
        // call wait for a fresh notification. When win-by-default ends the wait, the seed used
        // below is whatever the last notification stored.
        while (_isPvpStateSynced == false && !K_PvpWinByDefault) // 負け確定が入った場合は、stateが来なくても抜け出ける.
        { yield return YieldInstructionCache.WaitForFixedUpdate; }
        _isPvpStateSynced = false;
        Debug.Log("[PVP:g]WaitForPvpStateSync turn sync ok");

        HideWaitSyncPopupWindow();

        //画面タッチロック毎でランダムシートリセット
        //全員一致してないが故ゲームはシードがずれる。ただ演出のみシードの調整が可能となる
        NikuMath.InitSeed(_nextPvpRandomSeed, _nextPvpRandomSeed);

        // Both NikuMath seeds are reset to the synced seed before the leaving-player check and the
        // callback run.
        if (!isFirstSync)
        {
            // 退出者を確認する(退出したプレイヤーのリストを受け取ってるので、確認するだけ)
            CheckLeavingPvpPlayer();
        }

        ActionExtensions.Call(OnStateSyncedDelegate);
    }

    private void HandleOnPvpGameStateChanged(ByteStream gameStateStream)
    {
        Debug.Log("[PVP:g]HandleOnPvpGameStateChanged " + (gameStateStream != null));
        // Only stores the stream; WaitForPvpStateSync applies it and clears the field.
        _nextGameStateStream = gameStateStream;
    }

    private void HandleOnPvpStateSynced(int nextRandomSeed)
    {
        Debug.Log("[PVP:g]HandleOnPvpStateSynced " + nextRandomSeed);
        // Stores the seed and raises the flag that WaitForPvpStateSync polls.
        _nextPvpRandomSeed = nextRandomSeed;
        _isPvpStateSynced = true;
    }
    /// <summary>
    /// プレイヤーが退出したとき（連絡が来たとき）
    /// </summary>
    /// <param name="battlePlayer">退出したプレイヤーの情報（nullは「自分の退出」を意味する）</param>
    private void HandleOnPvpPlayerLeft(PvpPlayer battlePlayer)
    {
        // Win-by-default is recomputed on every departure; once it is decided, FinishBattle is
        // sent and the client goes offline at once. A non-null player is queued. The queue is
        // handled here only outside the INIT, SYNC_STATE and EXECUTE_TURN states; otherwise
        // WaitForPvpStateSync or OnPvpTurnHandlerStart handles it.
        K_PvpWinByDefault = GetPvpWinByDefaultState();
        if (K_PvpWinByDefault)
        {
            K_PvpSession.FinishBattle();
            PvpGoOffline();
        }
        if (battlePlayer != null)
        {
            Debug.Log("[PVP:o]Player Left " + battlePlayer.playerId);
            _leavingPlayers.Add(battlePlayer);
        }

        // 演出バトル中以外なら、その都度「誰かが退出した」ということがわかるので、ここで確認する
        bool isSyncState = K_SessionState == SessionState.SYNC_STATE;
        bool isExecuteTurn = K_SessionState == SessionState.EXECUTE_TURN;
        bool isFirstSync = K_SessionState == SessionState.INIT;
        if (isFirstSync == false && isSyncState == false && isExecuteTurn == false)
        {
            CheckLeavingPvpPlayer();
            CheckOverrideTurnPlayer();
        }
    }

    private bool GetPvpWinByDefaultState()
    {
        // 対戦相手がいなくなった場合、勝利を宣言する.
        bool isEnemyTeamLost = K_PvpDeck.teamBPlayers.Count == 0;
        bool isMyTeamLost = K_PvpDeck.teamAPlayers.Count == 0;
        bool isBattleFinished = isEnemyTeamLost || isMyTeamLost;

        if (isEnemyTeamLost && isMyTeamLost)
        {
            throw new System.ApplicationException("Both teams are empty");
        }

        if ((K_MyPvpTeam == NIKU_ENUMS.BTL_TEAM.TEAM_A && isMyTeamLost) || (K_MyPvpTeam == NIKU_ENUMS.BTL_TEAM.TEAM_B && isEnemyTeamLost))
        {
            throw new System.ApplicationException("Impossible state");
        }

        return isBattleFinished;
    }

    private void CheckOverrideTurnPlayer()
    {
        // プレイヤー順番マーカーを再更新（この関数が呼ばれた段階で、どちらかが退出している）
        SetTurnCursorOn(G_Ring.G_PhaseID, K_IsPvpMode, K_IsMyTurn);

        // When smashing has not started, the client whose turn it is requests a smash, and every
        // client starts TurnTimeoutTimer.
        if (K_IsPvpMode && !MultiplayerInputProvider.instance.isStartSmashing) // ターン途中で相手の退出を検出した（状態を同期しているのではない場合）
        {
            // 自分が操作権限を応答として持つ場合 .
            if (K_IsMyTurn)
            {
                // 「相手をドンマイ＞自身が操作権限ONする」のステップを踏む.
                InputManager.ReqSmash();
            }
            // タイマーを開始して、操作権限を持つ側の応答待ちタイムアウトを監視する.
            StartCoroutine(TurnTimeoutTimer());
        }
    }

    private void CheckLeavingPvpPlayer()
    {
        Debug.Log("[PVP:o]CheckLeavingPvpPlayer " + _leavingPlayers.Count);
        // With any queued departures, the turn list and icons are rebuilt. On win-by-default, time
        // is frozen at scale 0 and CheckPvpWinByDefault is passed to PlayerLeave as the callback
        // that restores it. The queue is cleared in every case.
        if (_leavingPlayers.Count > 0)
        {
            // CheckPvpPlayerDeckState相当（自身の担当キャラが変わる可能性もあるため、チーム担当キャラリストを再取得）
            UpdateMyTurnPhaseIdList();

            // プレイヤー番号、ニックネーム更新.
            UpdatePlayerNumberAndNickname(true);

            //もし、勝利した場合
            if (K_PvpWinByDefault)
            {
                // 勝利が決まった場合のみ、進出画面の表示を優先するようにゲームの進行を止める.
                Time.timeScale = 0.0f;
            }

            PvpPageScene.PlayerLeave(_leavingPlayers, CheckPvpWinByDefault);
        }
        _leavingPlayers.Clear();
    }

    private void CheckPvpWinByDefault()
    {
        //もし、勝利した場合
        if (K_PvpWinByDefault)
        {
            Time.timeScale = 1.0f;
            WinByDefault();
            PvpGoOffline();
        }
    }

    /// <summary>
    /// 開始前からすでに退出者がいるか、退出者がいるなら勝利を確定させるかどうかをチェックする
    /// </summary>
    private void CheckPvpPlayerDeckState()
    {
        // 開始前からすでに退出者がいたら、退出者リストに加える
        foreach (PvpPlayer initialPlayer in K_PvpDeck.initialBattlePlayers)
        {
            if (K_PvpDeck.battlePlayers.Contains(initialPlayer) == false)
            {// この時点で対戦ステートに含まれていない場合は退出している.
                _leavingPlayers.Add(initialPlayer);
            }
        }
        bool isSelfLeaved = _leavingPlayers.Exists(player => player.isSelf);

        // 自分が退出していないならふつうの退出処理をする、自分が退出しているなら自己退出時の処理をする
        if (!isSelfLeaved) { HandleOnPvpPlayerLeft(null); }
        else { HandleOnPvpForcedLeave(); }
    }

    private void ResetSmashPvp()
    {
        // Puts input back into waiting for a smash and clears the pull, charge and other-turn
        // input state.
        InputManager.WaitSmash(); //ドンマイを待機したい
        ResetPullShakePattern();
        ResetSkillCharge();
        MultiplayerInputProvider.instance.ResetOtherTurnInfo();
    }

    private void HandleOnPvpForcedLeave()
    {
        Debug.Log("[PVP:r]ForcedLeave");
        // The session is closed first, then the disconnected popup is shown;
        // HandleOnPvpDisconnected uses the same order.
        PvpGoOffline();
        PvpPageScene.DisconnectedPopUp();
    }

    private void HandleOnPvpDisconnected()
    {
        Debug.Log("[PVP:r]Disconnected");
        PvpGoOffline();
        PvpPageScene.DisconnectedPopUp();
    }

    #endregion PVP Callbacks

    #region PVP Other Methods

    /// <summary>
    /// テイクオーバー用タッグリリースランダム
    /// </summary>
    void _setTagRunIdPvP()
    {
        // PVPではタッグキャラが存在しないため、処理を書き換え
        // tageの怪我人はランダムなし
        for (int ix = 0; ix < 20; ix++)
        {
            // Scans slots 0..19 on the current phase character's team and takes the first slot,
            // other than the phase character, that has isInSkill set. G_TagRunID keeps its old
            // value when no slot matches.
            if (GetCharaTeam(ix) != GetCharaTeam(G_Ring.G_PhaseID))
                continue;

            bool isTagChrFlag = G_Ring.ChrList[ix].isInSkill;	//タッグ待機キャラか判定
            if (isTagChrFlag && ix != G_Ring.G_PhaseID)
            {
                G_TagRunID = ix;
                break;
            }
        }
    }

    //=========================================================================================================
    //KKD、ヒットポイント、敵のライフ関連アニメーションの待機条件関連宣言内容(PVP用)
    //=========================================================================================================
    void _KickAllHpBarAnmPvP()
    {
        G_IngameUIManager.G_PlayerHpBar2.Play();
        G_IngameUIManager.G_EnemyHpBar2.Play();
    }
    /*****************************************************************
    **	全アニメーション停止状態チェック
    *****************************************************************/
    bool _ChkAllHpBarAnmPvP()
    {
        // Returns true only when neither HP bar is playing, so callers can poll it after
        // _KickAllHpBarAnmPvP.
        bool _ret = true;
        if (G_IngameUIManager.G_PlayerHpBar2.NowPlaying) { _ret = false; }
        if (G_IngameUIManager.G_EnemyHpBar2.NowPlaying) { _ret = false; }
        return (_ret);
    }

    //============================================================================================================
    //KKD、状態異常の期間中サイクル期間更新
    //============================================================================================================
    void _UpdateTurnEndStatusPvP()
    {
        //PVPの場合は自分のチーム「キャラ4人分」のみ更新する必要がある
        NIKU_ENUMS.BTL_TEAM _team = GetCharaTeam(G_Ring.G_PhaseID);

        // Per-character timed effects advance only for slots 0..7 on the current phase character's
        // team, and ExeBatStatus runs before _updateBatStatus for each slot. The turn-wide steps
        // (end-of-damage for the phase character, both object timer groups, then _perTurnUpdate)
        // follow once after the loop.
        for (int a = 0; a < 8; a++)
        {
            if (GetCharaTeam(a) != _team)
                continue;

            //決定力向上
            _updateKKDBuff(a);
            //属性耐性アップ
            _updateAttrCoef(a);
            //攻撃力デバフ
            _updatePowerDebuff(a);
            //スピードデバフ
            _updateSpeedDebuff(a);
            //初手バフ
            _updateInitialAttackBuff(a);
            //Batステ
            ExeBatStatus(a);
            _updateBatStatus(a);
            //属性デバフ
            _updateAdditionalWeakPoint(a);
            //透明化
            _updateInvisible(a);
            // アビリティ攻撃上昇.
            UpdateAbilityAttackCoef(a);
            // 特殊攻撃バフ更新.
            UpdateSpAttackCoef(a);
            // 特殊防御バフ更新.
            UpdateSpDefenceCoef(a);

            // スマッシュ追撃
            UpdateSmashPursuit(a);

            // 逆襲追撃
            UpdateDingPursuit(a);

            // 斬・バッティング追撃
            UpdateSlashPursuit(a);
        }

        //攻撃者がダメージ与えた後に減らす処理・状態異常一時無効化を元に戻す処理や被ダメージ倍率
        _EndDamageAttackUp(G_Ring.G_PhaseID);

        //ダメージ段階でオブジェクトのタイマー更新

        _updateSpObjTimer();
        _resetSpObjHitThroughFlg();

        //ダメージ段階でプレイヤーから出したオブジェクトのタイマー更新
        _updatePlayerSpObjTimer();
        _resetPlayerSpObjHitThroughFlg();

        _perTurnUpdate();
    }

    #endregion PVP Other Methods

    #endregion PVP Methods
}
