/*
 * Runs the battle's character-panel clicks, the pause menu, give-up and continue, debug skill
 * charging, and the turn-end sequence. Clicking a panel checks input gates, then arms or cancels a
 * single skill or a tag skill and updates link lines, panel highlights and loop sounds; in
 * multiplayer it sends the selection to the session. The pause menu stops time outside
 * multiplayer, and OnMenuFinished undoes this; AuthModel.PlayData.pause_F and menu_push_F gate
 * most input. _PhaseTurnEnd is a state machine on G_PhaseSub that is called repeatedly: it waits
 * for animations, updates statuses, decides win or lose, runs stage gimmicks and ends with
 * TURNSTART through K_CoopTurnEndSetPhaseSts. Loops treat slots 0-3 as the side with info panels
 * and slots 4-19 as enemy slots.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Niku.Models.Data;
using Beltelio;
/// <summary>
/// 戦闘状態管理 2020508
/// </summary>
public partial class SeqBattle : UIBase
{
    /// <summary>
    /// Clears every link line and draws one from the acting character to _chrid. Only when the
    /// acting character is on this client's team does it then light the skill highlight on the
    /// panels for those two characters and dim the rest. GetINFO2CHR maps each of the four panel
    /// indexes to a character index for that team.
    /// </summary>
    private void _ExecLinkBlight(int _chrid)
    {
        _SetLinkLineAllOFF();
        _SetLinkLineON(G_Ring.G_PhaseID, _chrid, 0, false);

        NIKU_ENUMS.BTL_TEAM ClientTeam = GetMyClientTeam();
	    // When the acting character is on the other team, the panel highlights are left unchanged.
	    if (GetCharaTeam(G_Ring.G_PhaseID) == ClientTeam)
	    {
	        for (int i = 0; i < 4; i++)
	        {
	            int tagetindex = GetINFO2CHR(i, ClientTeam);
	            if (tagetindex == _chrid || tagetindex == G_Ring.G_PhaseID)
	            {
	                G_ChrInfo[i].SetSkillBlightOn();
	            }
	            else
	            {
	                G_ChrInfo[i].SetSkillBlightOFF();
	            }
	        }
	    }
    }

    /// <summary>
    /// A plain click is never forced, so every input gate in the PvE handler applies.
    /// </summary>
    private void OnClickChrInfo(int index) {
        OnClickChrInfo(index, false);
    }

    private void OnClickChrInfo(int index, bool forceClick) {
        
        if (GetBattleMode() == SessionMode.PVP)
            OnClickChrInfoPvP(index, forceClick);
        else
        	OnClickChrInfoPvE(index, forceClick);
    }

    /// <summary>
    /// index is a 1-based panel number, so panel 1 maps to ChrList[0]. forceClick skips the pause,
    /// turn-ownership, smash-wait and INPUTWAIT checks but none of the skill checks below.
    /// </summary>
    private void OnClickChrInfoPvE(int index, bool forceClick) {

		if (AuthModel.PlayData.pause_F && !forceClick) {
			return;
		}
        if (K_IsMultiplayerMode && !K_IsMyTurn && !forceClick)
        {
            return;
        }

		if (InputManager.ChkSmashWait() && !forceClick)
			return;

		if (G_PhaseSts != PHASE_STS.INPUTWAIT && !forceClick)
			return;

		int indexnum = index - 1;
		bool getskillF = false;
		// A skill count of zero means the gauge is full and the skill can be used (see
		// SkillChargeChr), so getskillF marks a ready character.
		if (G_Ring.ChrList[indexnum].getSkillCnt(false) == 0)
		{
			getskillF = true;
		}

		// スキルのON制御
		if (indexnum == G_Ring.G_PhaseID && getskillF)
		{
			// The acting character's own panel was clicked. If its skill is already armed, the
			// loop cancels it and also cancels any armed tag partner, dims every other panel and
			// clears the link lines. Otherwise, if _ChkSkillActSingle allows it, a single skill is
			// armed.
			if (G_Ring.ChrList[indexnum].isInSkill)
			{
				Beltelio.Singleton<SoundManagerUI>.Instance.StopLoopSE();
				// スキル使用済みのキャラがいたらと、使用中のINFOをクリック したら消す
				for (int i = 0; i < 4; i++)
				{
					if (G_Ring.ChrList[i].isInSkill)
					{
						// Status bit 4 is set when a skill is armed and cleared when it is
						// cancelled; the isInSkill checks here follow it.
						G_Ring.ChrList[i].clrStatusFlag(4ul);
						SetClickSkillDispOff(i);
						G_ChrBall[i].BackFireOFF();
					}
					if (i != G_Ring.G_PhaseID)
					{
						G_ChrInfo[i].SetSkillBlightOFF();
					}
				}
				_SetLinkLineAllOFF();
			}
			else if (_ChkSkillActSingle(indexnum))
			{
				G_Ring.ChrList[indexnum].setStatusFlag(4ul);
				SetSkillDispON(indexnum);
				G_ChrBall[indexnum].BackFireOFF();
				SetSkillAttackON(indexnum);

				// The stage block column picks which side the animation plays from. For example,
				// block 12 gives LEFT and block 9 gives RIGHT.
				int posx = NikuMath.PostoStageBlockX(G_Ring.ChrList[indexnum].nowpos.x);
				if(posx >= 10) {
				RingAna.Instance.StartAnaAnimation(RingAna.ANASIDE.LEFT);
				}else {
				RingAna.Instance.StartAnaAnimation(RingAna.ANASIDE.RIGHT);
				}
				//リンクポジションにスキル発動キャラが存在するかを確認、OFF処理
				_SetupLinkBlight(true);
				// This loop sound is stopped when the skill is cancelled above or when the turn
				// ends.
				Beltelio.Singleton<SoundManagerUI>.Instance.PlayLoopSE(SeId.SE_118);

                if (AuthModel.PlayData.turorial_enable_special_F && !AuthModel.PlayData.turorial_enable_tag_F) {
                    EndTurorialEnableSpecial();
                }
			}
			else
			{

			}
		}
		else if (indexnum != G_Ring.G_PhaseID && getskillF)
		{
			// Another character's panel was clicked while that character's skill is ready. If it
			// is already armed, only that character is cancelled and the link highlight is
			// rebuilt. Otherwise, if _ChkSkillActTag allows it, this character becomes the tag
			// partner.
			if (G_Ring.ChrList[indexnum].isInSkill)
			{
				G_Ring.ChrList[indexnum].clrStatusFlag(4ul);
				SetClickSkillDispOff(indexnum);
				G_ChrBall[indexnum].BackFireOFF();
				//リンクポジションにスキル発動キャラが存在するかを確認、OFF処理
				_SetupLinkBlight(false);
			}
			else if (_ChkSkillActTag(indexnum, false, false))
			{
				// スキル使用済みのキャラがいたらと、使用中のINFOをクリック したら消す
                for (int i = 0; i < 4; i++)
                {
                    // Any earlier partner is cancelled first, so besides the acting character at
                    // most one partner stays armed.
                    if (i != G_Ring.G_PhaseID && G_Ring.ChrList[i].isInSkill)
                    {
                        G_Ring.ChrList[i].clrStatusFlag(4ul);
                        SetClickSkillDispOff(i);
                        G_ChrBall[i].BackFireOFF();
                    }
                }

                G_Ring.ChrList[indexnum].setStatusFlag(4ul);
                SetSkillDispON(indexnum);
                SetSkillAttackON(indexnum);
                // Draws the link line from the acting character to the new partner and lights both
                // panels.
                _ExecLinkBlight(indexnum);

				int posx = NikuMath.PostoStageBlockX(G_Ring.ChrList[indexnum].nowpos.x);
				if(posx >= 10) {
				RingAna.Instance.StartAnaAnimation(RingAna.ANASIDE.LEFT);
				}else {
				RingAna.Instance.StartAnaAnimation(RingAna.ANASIDE.RIGHT);
				}
			}
		}

        // This runs after either branch, so the tag tutorial ends whenever a tag skill is possible
        // for the clicked character, even if nothing was armed on this click.
        if (AuthModel.PlayData.turorial_enable_tag_F && _ChkSkillActTag(indexnum, true, false)) {
            EndTurorialEnableSpecial();
        }

        if (K_IsMultiplayerMode && K_IsMyTurn)
        {
            // Both types are reset to None before _GetActSkillType fills them by ref, so a
            // selection cancelled on this click is not sent with old types.
            G_SkillType1 = Niku.Models.Data.SpecialData.Type.None;
            G_SkillType2 = Niku.Models.Data.TagSpecialData.Type.None;
            G_SkillUseFlag = _GetActSkillType(ref G_SkillType1, ref G_SkillType2, ref G_SkillTagFlag);

            int tagerunid = (int)getTagPartnerID();
            // Sends the current aim vector, the skill-use flag and the tag partner id so the other
            // clients can mirror this player's selection.
            K_MultiplayerSession.UpdateMyTurnInfo(G_VectST, G_VectED,G_SkillUseFlag, tagerunid);
        }
    }


	/// <summary>
	/// Shows the hero detail panel while a panel is held down. OnReleaseChrInfo hides it, and both
	/// do nothing during pause or while G_HeroDetailActionFlag is false.
	/// </summary>
	public void OnPressChrInfo(int index)
	{
		if(AuthModel.PlayData.pause_F)
			return;

		if (!G_HeroDetailActionFlag)
		{
			return;
		}
		HeroDetail.Instance.CallHeroDetailPanel();
	}
	public void OnReleaseChrInfo()
	{
		if(AuthModel.PlayData.pause_F)
			return;

		if (!G_HeroDetailActionFlag)
		{
			return;
		}
		HeroDetail.Instance.ClrHeroDetailPanel();

	}

	/// <summary>
	/// プレイヤーのターン開始処理
	/// </summary>
	private void StartPlayerTurn()
    {
        // A character whose status blocks actions skips input and goes straight to TURNEND.
        if (!ChkActionDisabledStatus(G_Ring.G_PhaseID))
        {
			//藤崎喜々マルス : 竜殺しの大（デバフ）を受けていたら行動できない処理
            SetPhaseSts(PHASE_STS.INPUTINIT);
        }
        else
        {
            SetPhaseSts(PHASE_STS.TURNEND);
        }
    }
    
    /// <summary>
    /// 敵のターン開始処理
    /// </summary>
    private void StartEnemyTurn()
    {
        // Outside PvP the enemy AI setup phase starts. In PvP the other side's turn also starts
        // through StartPlayerTurn and its action-disable check.
        if (isNotPvpMode)
        {
			SetPhaseSts(PHASE_STS.ENATKSETUP);
        }else{
			StartPlayerTurn();
        }
	}
	
    /// <summary>
    /// The menu opens only while the stage is running, the tutorial is done, asset bundles are
    /// loaded, the hero-detail check returns true, menu_push_F is set, and this is not a PvP win by
    /// default.
    /// </summary>
    private void OnClickMenuButton(int index)
    {
        if (G_BattleSts != BATTLE_STS.STGEXEC)
            return;

        if (!TutorialManager.instance.isTutorialCompleted)
            return;

		if(!StageDataManager.Instance.AssetBundleCompleteFlag)	//アセットバンドルのロードが完了していない
			return;		

		if(!HeroDetail.Instance.CheckHeroDetailPanelRunning())	//ヒーロー詳細画面が動いていたらメニューは表示しない
			return;

        if (!AuthModel.PlayData.menu_push_F)
            return;

        if (K_SessionMode == SessionMode.PVP && SectionDataManager.instance.pvpSectionData.isWinByDefault)
            return;

		// Cleared before opening so repeated presses do nothing until OnMenuFinished sets the flag
		// again.
		AuthModel.PlayData.menu_push_F = false;

		switch (index) {
			case 0:
                // Boot mode 1 leaves straight for the title scene with no menu. In any other mode
                // the game is paused, a low-pass filter is applied to the sound, and the menu is
                // shown.
                if (AuthModel.PlayData.btl_boot_mode == 1) {
                    Beltelio.Singleton<SoundManagerUI>.Instance.StopBGM();
			        UIManager.NextScene("SeqTitle", true, true);
			        G_BattleSts = BATTLE_STS.EXIT;
                } else {
                    Beltelio.Singleton<SoundManagerUI>.Instance.SetLowPassFilter(3500);

                    AuthModel.PlayData.pause_F = true;
                    ShowMenuWindow();
                }
				break;
		}
    }

	/// <summary>
	/// メニューウィンドウを表示
	/// </summary>
	private void ShowMenuWindow()
    {
        if (GetBattleMode() == SessionMode.PVP)
            ShowMenuWindowPvP();
        else
        	ShowMenuWindowPvE();
    }

    private void ShowMenuWindowPvE() {
        if(GetBattleMode() != SessionMode.PVP)
            GamePageScene.ShowMenu(GetItems(), OnMenuFinished, OnGiveUp);
        //マルチでポーズしない
        if (!K_IsMultiplayerMode)
        {
            // Time is frozen only in single-player; in multiplayer the battle keeps running while
            // the menu is open. OnMenuFinished sets timeScale back to 1.
            Time.timeScale = 0f;
        }
    }

    /// <summary>
    /// ゲーム画面に表示する取得アイテムを取得
    /// </summary>
    /// <returns></returns>
    EarnedItems GetItems() {
        // Takes a snapshot of the current stage counters for the menu to display.
        return new EarnedItems {
            earnedFigntMoney = StageObject.NowMoneyNum,
            earnedNonBattleHeroNum = StageObject.NowCapsuleNonBattleNum,
            earnedBattleHeroNum = StageObject.NowCapsuleBattleNum,
            earnedMaterialNum = StageObject.NowAwakeNum
        };
    }

    /// <summary>
    /// ゲーム画面で 戻る が押されたときに実行
    /// </summary>
    private void OnMenuFinished() {
        // Unpauses and turns the menu button back on, unless the turn is already ending. It also
        // restores normal time and the physics step and removes the filter. The give-up path and
        // turn-end case 0 call it too, so it must be safe to run when no menu was opened.
        AuthModel.PlayData.pause_F = false;
        if (G_PhaseSts != PHASE_STS.TURNEND) {
            AuthModel.PlayData.menu_push_F = true;
        } else {
            AuthModel.PlayData.menu_push_F = false;
        }
        Time.timeScale = 1;
        Time.fixedDeltaTime = K_FIXED_DELTA_TIME;

		Beltelio.Singleton<SoundManagerUI>.Instance.ClearLowPassFilter();
    }

    /// <summary>
    /// Same as OnMenuFinished, except it leaves timeScale and fixedDeltaTime as they are.
    /// </summary>
    private void OnMenuFinishedKO()
    {
        AuthModel.PlayData.pause_F = false;
        if (G_PhaseSts != PHASE_STS.TURNEND)
        {
            AuthModel.PlayData.menu_push_F = true;
        }else{
            AuthModel.PlayData.menu_push_F = false;
        }

		Beltelio.Singleton<SoundManagerUI>.Instance.ClearLowPassFilter();
    }

    /// <summary>
    /// PvP leaves the online session first. OnMenuFinished then unpauses, and menu_push_F is forced
    /// back to false after it, so the menu cannot reopen during the give-up phase.
    /// </summary>
    private void OnGiveUp()
    {
        if (K_SessionMode == SessionMode.PVP)
            PvpGoOffline();

        G_GiveupFlag = true;
        OnMenuFinished();
        AuthModel.PlayData.menu_push_F = false;
        InputManager.WaitSmash();
        _IntrruptGiveup();
    }

	/// <summary>
	/// Does nothing in PvP or after a give-up. _ContinueFlag is cleared here and set true again by
	/// _GameOverGiveup, by _ExecContinueEffect, or on the guest path below when the host result is
	/// already known.
	/// </summary>
	private void _WaitContinue()
    {
        if(GetBattleMode() == SessionMode.PVP)
        {
            return;
        }
        if (G_GiveupFlag)
            return;   // やめる

        _ContinueFlag = false;

        // Solo players and co-op hosts see the game-over dialog, which calls _Continue or
        // _GameOverGiveup. Co-op guests never see it.
        if(!K_WasCoopMode || K_IsCoopHost)
        {
            GamePageScene.instance.GameOver(_Continue, _GameOverGiveup);
        }else if(K_IsCoopMode)
        {
            //ゲストはホストの結果を待つ
            if(K_HostContinueState == HostContinueState.SUCCESS || K_HostContinueState==HostContinueState.FAIL)
            {
                //待つ必要なし
                K_HostContinueState = HostContinueState.NONE;
                _ContinueFlag = true;
            }else{
                K_HostContinueState = HostContinueState.WAIT;
                // The first callback keeps the wait going while the state is WAIT. When the host
                // result moves it to another state, the second callback resets it to NONE.
                GamePageScene.instance.WaitHostGameOver(()=> { return K_HostContinueState != HostContinueState.WAIT; }, ()=> { K_HostContinueState = HostContinueState.NONE; });
            }
        }
    }

    private void _IntrruptGiveup()
    {
        SetPhaseSts(PHASE_STS.GIVEUP);

        if (K_IsMultiplayerMode)
        {
            K_SessionState = SessionState.GAMEOVER;
        }
    }

    /// <summary>
    /// Gives up from the game-over dialog. It sets the loss status value, enters GAMEOVER and sets
    /// _ContinueFlag so the continue wait can finish.
    /// </summary>
    private void _GameOverGiveup() {
        G_GiveupFlag = true;
        G_ContinueFlg = false;
        AuthModel.PlayData.over_losests = 2;
        SetPhaseSts(PHASE_STS.GAMEOVER);
        _ContinueFlag = true;

        if (K_IsMultiplayerMode)
        {
            K_SessionState = SessionState.GAMEOVER;
        }
    }
	/// <summary>
	/// Marks the battle as continued and calls BattleResumeAccess. In co-op the revive effect waits
	/// for a state sync; otherwise it runs at once.
	/// </summary>
	private void _Continue()
    {
		KKDSuccessFlag = false;
        G_KKDFixedFlg = true;
        G_ContinueFlg = true;
		//CP回収アクセス排除パスを発行
		BattleResumeAccess();

        if (K_IsCoopMode)
        {
            WaitForStateSync(false, ()=> {
                _ExecContinueEffect();
            });
        }else{
            _ExecContinueEffect();
        }
    }

    private void _ExecContinueEffect()
    {
        // 誰か回復(コンティニュー)の前にチェック
        bool dopokkuri = true; //ぽっくり処理を行うかどうか
        // Checked before the revive: dopokkuri stays true only when no used team-0 character is
        // alive. The result is passed to goReturnPhase at the end.
        if(G_Ring.ChrList.Exists(_chrStatus => _chrStatus.chkUseChara() && _chrStatus.team == 0 && !_chrStatus.IsConsideredDead))
        {
            dopokkuri = false; //誰か生存していたら処理は行わない
        }


        // HP 仕様のが RingCashManager と共通化されているので、そっちを呼ぶ
        UpdatePlayerLife((int)G_Ring.G_LifePCMAX, 0, SeqBattle_LogConst.RecoverType.Continue, true);
		G_IngameUIManager.G_PlayerHpBar.Play();

        // キャラ回復
        for (int i = 0; i < 4; i++)
        {
            // Status effects are cleared in all four player slots, including unused ones. Skill
            // reset and revive below apply only to used characters.
            G_ChrBall[i].ResetStatusEffectALL();
            G_ChrBall[i].ClrBatStatusEffectAll();
            G_ChrBall[i].ClearAllSpecialStatus();

            _EndDamageAttackUp(i);

            if (!G_Ring.ChrList[i].chkUseChara())
                continue;
            // Sets the count to 0, which means a full gauge, so every revived character can use
            // its skill at once. Characters already at 0 are not redrawn.
            if (G_Ring.ChrList[i].getSkillCnt(false) != 0)
            {
                G_Ring.ChrList[i].setSkillCnt(0);
                StartCoroutine(G_ChrInfo[i].SetChrDispNum(0, false, ChkCharaStop(i)));
                G_ChrInfo[i].SetSkillEffectON(ChkCharaStop(i));
            }
            //システム_全体_TR : リセット
            G_Ring.ChrList[i].ClearKnockedOut();
            G_ChrBall[i].SetPCRebirth();
        }

        G_FightSts = FIGHT_STS.FIGHT;

		Beltelio.Singleton<SoundManagerUI>.Instance.ClearLowPassFilter();
		//通常時のBGM再生
		_PlayRoundBGM(false);

        // 実績用に 0:GG, 1:クリア, 2:コンティニューして勝ち
        AuthModel.PlayData.over_losests = 2;

		//再開以降はGameOverだったとしても、窃盗は無効にする
		G_KKDFlg = false;

		//窃盗に関連するresultdataを空にしておく.
		KKDResultDataReset();
		AuthModel.PlayData.serifCutInFlag = false;

        // Must be set before goReturnPhase, because it is the signal that the continue has been
        // handled.
        _ContinueFlag = true;

		goReturnPhase(dopokkuri);
    }

    /// <summary>
    /// Ends the battle with a give-up: PvP reports the current turn number to the PvP page, and any
    /// other mode uses the game page's give-up.
    /// </summary>
    private void DirectionGameOver()
    {
        SetPhaseSts(PHASE_STS.EXIT);
        if (GetBattleMode() == SessionMode.PVP)
            PvpPageScene.PvpGiveUp((int)G_TurnNum);
        else
            GamePageScene.GameGiveup();

        G_BattleSts = BATTLE_STS.EXIT;
    }

#region スキル操作やモードの切り替え

    /// <summary>
    /// 一キャラのスキルをのみチャージする
    /// </summary>
    /// <param name="chrId">対象のキャラIndex</param>
    public void SkillChargeChr(int chrId) {
        // Skips unused or dead characters, and characters whose count is already 0. Otherwise the
        // count is set to 0 (ready) and the panel number and ready effect are updated.
        var chrStatus = G_Ring.ChrList[chrId];
        var chrInfo = G_ChrInfo[chrId];

        if (!chrStatus.chkUseChara())
            return;
        if (!chrStatus.chkAliveChara(false))
            return;

        if (chrStatus.getSkillCnt(false) == 0)
            return;                         // 最大までいってるので発動できてる

        chrStatus.setSkillCnt((shielded_int)0);
        StartCoroutine(chrInfo.SetChrDispNum(0, false, ChkCharaStop(chrId)));
        chrInfo.SetSkillEffectON(ChkCharaStop(chrId));
    }

    public void SkillChargeNextChr() {
        // Targets the player slot after the saved acting player, wrapping around: saved 3 gives
        // slot 0. The call goes through Instance, not this object.
        var playerId = (global::RingStatus.Instance.G_PhaseSavePCID + 1) % 4;
        Instance.SkillChargeChr(playerId);
    }

    public void SkillChargeAllPlayerChr() {
        for (int i = 0; i < 4; i++) {
            SkillChargeChr(i);
        }
    }
#endregion

#region ターンエンドここから

	/// <summary>
	/// Called repeatedly. Each case either breaks without changing G_PhaseSub, which means wait and
	/// check again next call, or moves to another sub-phase. Cases 24, 5 and 26 do nothing here.
	/// </summary>
	private void _PhaseTurnEnd()
	{
		switch (G_PhaseSub)
		{
			// Waits for the skill-count animation. Then it closes any open PvE menu and unpauses
			// through OnMenuFinished, but keeps the menu button off for the rest of the turn end.
			case 0:
				if (!_ChkSkillCountAnim())
					break;
				FinishAnimationLeft();
				checkWaitingEffectStart();
				//ポーズ画面を強制終了
				if (GetBattleMode() == SessionMode.PVP) {
                } else {
					GamePageScene.CloseMenuWindowIfNeeded();
                }
				OnMenuFinished();
				AuthModel.PlayData.menu_push_F = false;

				Beltelio.Singleton<SoundManagerUI>.Instance.StopLoopSE();

				G_PhaseSub = 1;
				break;
			case 1:
				// Runs the turn-end status and count updates and starts the HP bar animations,
				// using the PvP versions in PvP.
				ChkBallStack();

                if (isNotPvpMode)
                {
                    _UpdateTurnEndStatus();
                    _UpdateTurnEndCount();
                    _KickAllHpBarAnm();
                }
                else
                {
                    _UpdateTurnEndStatusPvP();
                    _UpdateTurnEndCountPvP();
                    _KickAllHpBarAnmPvP();
                }

				if (ChkCharaPlayer(G_Ring.G_PhaseID)) {
				}
				// With a stage gimmick active, the ball stack is checked again and re-sorted, and
				// every living enemy may play its stun-evaded effect.
				if(GimicManager.Instance.GimicActive)
				{
					ChkBallStack();
					_DelayedSortChrBall();
					G_Ring.ChrList
					.FindAll(aChrStatus => aChrStatus.isEnemyAlive)
					.ForEach(aChrStatus => aChrStatus.chrBall.PlayStunEvadedEffectIfNeeded());
				}
				if (ChkCharaPlayer(G_Ring.G_PhaseID)) {
					StartCoroutine(EndGigantificationEffect(G_Ring.G_PhaseID));
				}
				G_PhaseSub = 2;
				break;
			case 2:
                // Each check below is a wait; the first one still busy stops this call, and the
                // same case runs again next time. In multiplayer it also waits for the game-state
                // sync to finish.
                if (IsTurnEndWaitBreak)
                    break;

				_updateSpObjErase();
                _updatePlayerSpObjErase();
                
				if (!_ChkExObjEndAnim())
					break;
				if (CheckDamageAnimetion())
					break;
				if (DropItemManager.ChkDropItem())
					break;
				if (isPvpMode)
				{
					if (RingKizunaObjManagerPvP.ChkAllAnimeFlag())
						break;
				}
				else
				{
					if (RingKizunaObjManager.ChkAllAnimeFlag())
						break;
				}

                // 死亡アニメなどを検知およびフラグリセットを待つ
                if (K_WaitDeadAnimeProcessCount > 0 || K_IsMultiplayerMode && !_PhaseGameStateSyncEnd())
                    break;

				BulletManager.Clear();

                // In PvE, case 2 jumps to 22 when an enemy acted. When a player acted it goes to
                // 3, which in PvE also moves on to 22.
                if (isNotPvpMode)
                {
					//行動権持ちがプレイヤー側
                    if (ChkCharaPlayer(G_Ring.G_PhaseID))
                    {
						G_PhaseSub = 3;
					}
					else
					{
                        G_PhaseSub = 22;
                    }
				}
				else
				{
					//PvPは差分やアークで生き延びの可能性があるので、HP判定はしない
                    G_PhaseSub = 3;
				}
				break;
			case 3: // プレイヤー側ここから
				// 塔で白い塔を通過したらゲームクリア確認処理は無視して問答無用で勝たせる
				if (!RingAna.G_NakanoDispF) {
                    if (isNotPvpMode) {
                        G_PhaseSub = 22;
                    } else if (global::RingStatus.GetLifeVal() < 0 || global::RingStatus.GetLifeValPvPEN() < 0) {
                        G_PhaseSub = 8;
                    } else {
						G_PhaseSub = 5;
						StartCoroutine(UpdateBallStealPvP());
					}
				}
				break;
			case 5: //ゲームクリア
				break;
			case 8: // 負け確認
                if (isNotPvpMode)
                {
					_TurnEndResetStatus();
					// ChkAllKill(0) is tested before ChkAllKill(1), so if both hold the result is
					// LOSE. When neither holds, the gimmick stages starting at 9 run only if a
					// player acted or this was the last enemy's turn; otherwise they are skipped
					// and the turn closes at 29.
					if (ChkAllKill(0))
					{
						K_CoopTurnEndSetPhaseSts(PHASE_STS.LOSE);
					}else if (ChkAllKill(1))
					{
						_nextSpFireCleanup();
						K_CoopTurnEndSetPhaseSts(PHASE_STS.WIN);
					}else if (ChkCharaPlayer(G_Ring.G_PhaseID) ||
						_ChkTurnLastEnemy())
					{
						G_PhaseSub = 9; //8案件
					}else{
						G_PhaseSub = 29;
					}
				}
				else
				{
                    _TurnEndResetStatusPvP();
                    var clientTeam = GetMyClientTeam();
                    var lv = global::RingStatus.GetLifeVal();
                    var rev = global::RingStatus.GetLifeValPvPEN();
                    // ホストが死んだら負けでゲストの場合は死んでいる時点で負け。

                    var hostIsDead= !G_Ring.ChrList.Exists(_chrStatus => _chrStatus.chkUseChara() && _chrStatus.team == clientTeam && !_chrStatus.IsConsideredDead);
                    var guestIsDead = !G_Ring.ChrList.Exists(_chrStatus => _chrStatus.chkUseChara() && _chrStatus.team != clientTeam && !_chrStatus.IsConsideredDead);
                    
                    // If the other side is out and this client still has life and a living
                    // character, this client wins. If both sides are out, the side whose character
                    // acted wins. For example, both lives at 0 during this client's phase gives
                    // WIN.
                    if (rev <= 0 || guestIsDead)
                    {
                        if (lv > 0 && !hostIsDead)
                        {
                            K_CoopTurnEndSetPhaseSts(PHASE_STS.WIN);
                        }
                        else if (GetCharaTeam(G_Ring.G_PhaseID) == GetMyClientTeam())
                        {
                            K_CoopTurnEndSetPhaseSts(PHASE_STS.WIN);
                        }else{
                            K_CoopTurnEndSetPhaseSts(PHASE_STS.LOSE);
                        }
                    }
                    else if (lv <= 0 || hostIsDead)
                    {
                        if (rev > 0 && !guestIsDead)
                        {
                            K_CoopTurnEndSetPhaseSts(PHASE_STS.LOSE);
                        }
                        else if (GetCharaTeam(G_Ring.G_PhaseID) == GetMyClientTeam())
                        {
                            K_CoopTurnEndSetPhaseSts(PHASE_STS.WIN);
                        }else{
                            K_CoopTurnEndSetPhaseSts(PHASE_STS.LOSE);
                        }
                    }
                    else
                    {
                        G_PhaseSub = 9;
                    }
                }
				break;
			case 22:

				// 敵側オーバーボディしてるか
				int overBodySlotNumber = -1;
				// Finds the first used, living enemy slot not in break state whose over-body check
				// and StageDataManager transition check both pass. The search stops at the first
				// match.
				for (int i = 4; i < 20; i++) {
					if (!G_Ring.ChrList[i].chkUseChara())
						continue;
					if (!G_Ring.ChrList[i].chkAliveChara(false))
						continue;
					if( RingCashManager.CheckOverBody(i) && !G_Ring.ChrList[i].isBreakOn)
					{
						int _overMaxHp=StageDataManager.Instance.GetOverBodyMaxLossHp(i,StageDataManager.Instance.GetBossHpBarNum(-1,false), G_Ring.ChrList[i].getHitmax());
						if (StageDataManager.Instance.CheckOverBodyTrns(i,G_Ring.ChrList[i].getHitmax(), G_Ring.ChrList[i].getHitpoint(), _overMaxHp))
						{
							overBodySlotNumber = i;
							break;
						}
					}
				}
				// If a match was found, the over-body animation starts and case 24 waits;
				// G_PhaseSub is changed outside this switch. Otherwise the turn end goes on to the
				// suicide-bomb step.
				if (overBodySlotNumber != -1) {
					StartCoroutine(OverBodyAnime(25));
					G_PhaseSub = 24;
				} else {
					G_PhaseSub = 25;
				}
				break;
			//次どくろ処理
			case 24:


				break;
			case 25:
				G_PhaseSub = 26;
				StartCoroutine(SucideBombMain(8));
				break;
			//火山ギミック
			case 9:
			case 10:
			case 11:
			case 12:
			case 13:
				_PhaseTurnEnd_Volcano();
				break;
			//雷ギミック
			case 14:
			case 15:
			case 16:
			case 17:
			case 18:
				_PhaseTurnEnd_Rakurai();
				break;
			// true炎上
			case 19:
				// The hell canvas stage runs only on a HellCanvas ring, from round turn 1 onward,
				// and not after a player's turn in PvE; in every other case it is skipped and the
				// turn closes at 29.
				if (G_Ring.G_RingType != Niku.Models.Data.CanvasData.Type.HellCanvas || (ChkCharaPlayer(G_Ring.G_PhaseID) && isNotPvpMode) || G_RoundTurnNum < 1) {
					G_PhaseSub = 29;
					break;
				}
				List<int> target = new List<int>(); // スキルがたまっているやつのみのリストを作る

				// うーんマジックナンバー
				for (int i = 0; i < 20; i++) {
					if (!isChrAlive(i) || !ChkCharaPlayer(i))
						continue;

					ChrStatus status = GetChrStatus(i);
					int x = NikuMath.PostoAreaNumX(status.nowpos.x);
					int y = NikuMath.PostoAreaNumY(status.nowpos.y);
					// The two arrays are read as pairs, so index j gives one canvas cell. The
					// inner loop stops at the first cell that matches the character's area.
					int[] xCanvas = GimicManager.Instance.GetGimicHellCanvasAreaX();
					int[] yCanvas = GimicManager.Instance.GetGimicHellCanvasAreaY();
					for (int j = 0; j < xCanvas.Length; j++)
					{
						if (xCanvas[j] == x && yCanvas[j] == y)
						{
							var skillVal = status.getSkillCnt(false);
							// Only gauges that are partly charged are chosen. For example, with a
							// max of 5, a count of 3 is added, while 0 (ready) and 5 (just reset)
							// are not.
							if (skillVal > 0 && skillVal < status.getSklturnMax()) { // 0じゃなくて必殺ゲージどまりなら
								target.Add(i);
							}
							break;
						}
					}
				}
				GimicManager.Instance.SetHellCanvasTartgetList(target);
				GimicManager.Instance.GimicUpdateHellCanvas();
				G_PhaseSub = 20;
				break;
			case 20:
				// Waits until the hell canvas animation has finished, then closes the turn.
				if (!GimicManager.Instance.GimicAnimCheckHellCanvas() )
					G_PhaseSub = 29;

				break;
			//ターン終了まわり
			case 29:
                // PvE picks the next side or enemy to act before the phase moves to TURNSTART.
                if (isNotPvpMode)
                    _UpdateAtackSide();
                //1ターン終了毎にターン終了を知らせる
                K_CoopTurnEndSetPhaseSts(PHASE_STS.TURNSTART);
				break;
		}
        // This runs on every call, whatever the sub-phase.
        if (Config.isDebug) {
            // 敵ターンの先頭で、本ターンで攻撃された回数カウントをリセット
            ResetDebugAttackCounter();
        }

    }

	public SpSetting GetCurrentSpSetting(){

        // When a tag skill is active, the setting comes from the tag type instead of the single
        // type.
        var skill = SpClasses.GetSpSetting(G_SkillType1);
		if (G_SkillTagFlag) {
            skill = SpClasses.GetSpSetting(G_SkillType2);
		}
		return skill;
	}
	
    private void _UpdateTurnEndCount()
    {
        int CharId = G_Ring.G_PhaseID;
        // When the player side has finished its turn, an armed skill whose setting allows reset
        // has its count set back to the max, which empties the gauge. The tag partner is treated
        // the same way.
        if (G_Ring.GetTurnState() == NIKU_ENUMS.TURNSTATE.PCEND)
        {
            if (G_Ring.ChrList[G_Ring.G_PhaseID].isInSkill && GetCurrentSpSetting().isResetCanUseSpecial)
            {
                G_Ring.ChrList[G_Ring.G_PhaseID].setSkillCnt(G_Ring.ChrList[G_Ring.G_PhaseID].getSklturnMax());


                bool stopF = ChkCharaStop(G_Ring.G_PhaseID);
                
                G_ChrInfo[G_Ring.G_PhaseID].SetChrDisp(G_Ring.ChrList[G_Ring.G_PhaseID].getSkillCnt(false), false, stopF);
                
                // The count is 0 after the reset only when the max is 0. In that case the panel
                // shows ready again after a delay; otherwise the ready effect is turned off.
                if ( G_Ring.ChrList[G_Ring.G_PhaseID].getSkillCnt(false) == 0)

                    G_ChrInfo[G_Ring.G_PhaseID].SetSkillEffectONdelay(stopF);
                else
                    G_ChrInfo[G_Ring.G_PhaseID].SetSkillEffectOFF(stopF);

                bool facecopyF = false;
                facecopyF |= _ClearFacecopyIfNeeded(G_Ring.G_PhaseID);
                
                //タッグブラストの場合は対応キャラも考慮して加算する
                if (G_SkillTagFlag)
                {
                
                    G_Ring.ChrList[G_TagRunID].setSkillCnt(G_Ring.ChrList[G_TagRunID].getSklturnMax());
                    int val = G_Ring.ChrList[G_TagRunID].getSkillCnt(false);

                    stopF = ChkCharaStop(G_TagRunID);
                    G_ChrInfo[G_TagRunID].SetChrDisp(val, false, stopF);
                    if (G_Ring.ChrList[G_TagRunID].getSkillCnt(false) == 0)
                        G_ChrInfo[G_TagRunID].SetSkillEffectONdelay(stopF);
                    else
                        G_ChrInfo[G_TagRunID].SetSkillEffectOFF(stopF);
                    facecopyF |= _ClearFacecopyIfNeeded(G_TagRunID);
                }
                // Each skill user's face copy is cleared if needed, and the effect load starts
                // once if either of them was cleared.
                if (facecopyF) { StartCoroutine(StartFacecopyEffectLoad()); }

            }

            _updateComboBuff(G_Ring.G_PhaseID);

            // この時点で更新OFF、TAG毎に終了時にするので無双だけ
            G_ChrBall[G_Ring.G_PhaseID].PowerUpEffectOff(true, false, false, false);
            G_ChrBall[G_Ring.G_PhaseID].SpeedUpEffectOff(true, true);
            G_ChrBall[G_Ring.G_PhaseID].SpeedDownEffectOff(true, false, true);

            // アイテム系が切れたり切れなかったり
            // 自分のターンで使用した分のアイテム効果更新
            for (int i = 0; i < 4; i++)
            {
                // Item buffs, status icons and combo debuffs are updated for all four player
                // slots, not just the characters that acted.
                _updateItemBuff(i);

                StartCoroutine(G_ChrBall[i].ClrStatusIconEffect());

                // 味方通常攻撃デバフカウント
                _updateComboBuffContinue(i);
            }

        }
        else if (CharId != -1)      // ターン変更前
        {

            // Before the turn changes, only a living acting character has its gauge shown and its
            // attack count refreshed, and the tag partner with it. A stopped character keeps its
            // old value.
            if (! isChrAlive(CharId)) {
                return;
            }
            G_ChrLife[CharId].SetGuageDispON();
            if (G_SkillTagFlag)
            {
                G_ChrLife[G_TagRunID].SetGuageDispON();
            }
            //ターン終了アビリティが終わった瞬間のスキル気絶を確認
            if (!ChkCharaStop(CharId))
            {
                int val = G_Ring.ChrList[CharId].getSkillCnt(false);
                //スキル気絶解除チェックはスキルカウントアニメ終了時に行う
                G_ChrLife[CharId].SetAtkctValue(val, true);
                if (G_SkillTagFlag)
                {
                    int val2 = G_Ring.ChrList[G_TagRunID].getSkillCnt(false);
                    //スキル気絶解除チェックはスキルカウントアニメ終了時に行う
                    G_ChrLife[G_TagRunID].SetAtkctValue(val2, true);
                }
            }

        }
    }

	private void _UpdateAtackSide()
	{
		// ElapseEffect is true only on round turn 0 and is passed to the stage check that decides
		// whether an enemy attacks.
		bool ElapseEffect = false;

		if (G_RoundTurnNum == 0)
		{
			ElapseEffect = true;
		}

		// When the player side has finished, the enemy side starts. Otherwise the next enemy to
		// act is searched for.
		if (G_Ring.GetTurnState() == NIKU_ENUMS.TURNSTATE.PCEND)
		{
			G_Ring.SetTurnState(NIKU_ENUMS.TURNSTATE.ENSTART);
		}
		else
		{
			int NextChr = -1;
			// The search starts after the last saved enemy. It skips unused, dead, leaving,
			// action-disabled and summoned slots, and slots the stage data says will not attack.
			// For example, saved 5, slot 6 dead and slot 7 able to act gives 7.
			if (G_Ring.G_PhaseSaveENID != (-1))
			{
				//通知がまだだったら、行動権持ちを探しに行く
				for (int i = G_Ring.G_PhaseSaveENID + 1; i < 20; i++)
				{

					//キャラの所持権状態
					if (!G_Ring.ChrList[i].chkUseChara())
					{
						continue;
					}
					if (G_Ring.ChrList[i].chkDeadChara(false))
					{
						continue;
					}
					if (G_Ring.ChrList[i].chkLeaveChara())
					{
						continue;
					}

                    if (ChkActionDisabledStatus(i)){
                        continue;
                    }
					
					// 召喚された側の連続攻撃機構
					if (G_Ring.ChrList[i].chkSummonsChara())
					{
						continue;
					}

					if (!StageDataManager.Instance.ChkEnemyAttackAction(i, G_Ring.ChrList[i].getEnemyAliveTurn(), G_Ring.ChrList[i].isBreakOn,
						ElapseEffect))
						continue;

					NextChr = i;
					break;
				}
			}

			// No eligible enemy left, or a saved id of -1, or the enemy turn marked finished,
			// hands the turn back to the player side.
			if (NextChr == -1 || isEnemyTurnFinished)
			{
				G_Ring.SetTurnState(NIKU_ENUMS.TURNSTATE.PCSTART);
			}
			else
			{
				G_Ring.SetTurnState(NIKU_ENUMS.TURNSTATE.ENUPDATE);
			}
		}
	}

	/// <summary>
	/// Clears aiming, skill effects, boss weak display, movement speed, per-turn status flags and
	/// display patterns for all 20 slots, so the next turn starts from a neutral state.
	/// </summary>
	private void _TurnEndResetStatus()
	{
		EndSP();
		_SetSingleTargetAimOFF();
		_SetTagTargetAimOFF();
        TargetAimManager.StopAll();

		int bossslot = G_Ring.GetBossSlotL();
		// If there is no main boss slot, the first mid-boss slot is used when one exists.
		if (bossslot == -1 && GetMBossCount() > 0)
		{
			bossslot = GetMBossSlot();
		}

		bool fadeoutEffectNowPlaying = G_Ring.ChrList.Exists((ChrStatus _chrStatus) => _chrStatus.G_AdditionalWeakFadingOut);
		
		// The weak display is turned off only when no added-weak fade-out is still playing, so a
		// running fade is not cut short.
		if (bossslot != -1 && !fadeoutEffectNowPlaying)
		{
			G_ChrBall[bossslot].SetWeakOFF();
			G_Ring.ChrList[bossslot].clrStatusFlag(2097152ul);
		}

		G_AbilityRecoveryNum = 0;

		for (int i = 0; i < 20; i++)
		{

			G_Ring.ChrList[i].setMoveSpd(0.0d);
            //エネルギー源 : エフェクト消去
			G_ChrBall[i].BottomFireOFF();

			G_ChrLife[i].SetClearDamageAnime();

			G_Ring.ChrList[i].clrStatusFlag(NIKU_ENUMS.STATUSFLAG.USE_GUTS);
			G_Ring.ChrList[i].clrStatusFlag(NIKU_ENUMS.STATUSFLAG.USE_ABILITY_CLEAR);
			//不死身人 : 不死身時のワープを行わない
			G_Ring.ChrList[i].clrStatusFlag(NIKU_ENUMS.STATUSFLAG.WARP_BLOCKED_IMMOTORALITY_USED);
			//ツインシナジール_出力UP : ターン終了後にフェイズを一週回ってキャラクターアイコンをクリックしたときに効果開始表示が出てしまう。
			G_Ring.ChrList[i].clrStatusFlag(NIKU_ENUMS.STATUSFLAG.USED_INDIVIDUAL_POWER_UP_FROM_SKILL);

			if (G_Ring.ChrList[i].getDispPat() != NIKU_ENUMS.DISPPAT.WAIT)
			{
				SetCharaPat(i, NIKU_ENUMS.DISPPAT.WAIT);
			}

			// Player slots turn off any armed skill and their panel effects. Enemy slots clear the
			// skill and target flags instead.
			if (i < 4)
			{
                if (G_Ring.ChrList[i].isInSkill)
                {
                    G_Ring.ChrList[i].clrStatusFlag(4ul);
                    G_ChrBall[i].BackFireOFF();
                    G_ChrInfo[i].SetSkillDispOFF();
                }
                G_ChrInfo[i].SetPanelTurnEffectOFF();
                G_ChrInfo[i].SetSkillBlightOFF();

				//スキル使用情報クリア
                G_Ring.ChrList[i].clrStatusFlag(NIKU_ENUMS.STATUSFLAG.SKILL_TARGET);
			}
			else
			{
				G_ChrBall[i].BackFireOFF();
				// Boss fire is relit only for the main boss slot and only while that boss is alive
				// and still present. A mid-boss chosen as a fallback above never passes this
				// check, because it requires GetBossSlotL to be set.
				if (bossslot == i && G_Ring.GetBossSlotL() != -1 && 
                    !G_Ring.ChrList[i].chkDeadChara(false) && !G_Ring.ChrList[i].chkLeaveChara() && G_Ring.ChrList[i].chkAliveChara(false))
				{
					SetBossFireON(i);
				}

				G_Ring.ChrList[i].clrStatusFlag(4ul | ChrStatus.CHR_USESTS_SKILLEN);
				G_Ring.ChrList[i].clrStatusFlag(NIKU_ENUMS.STATUSFLAG.TARGET);

			}
		}
	}

    private void K_CoopTurnEndSetPhaseSts(PHASE_STS phaseState)
    {
        // In multiplayer the turn-end sync state is reset to INIT before the phase changes, so the
        // next turn end starts its sync over.
        if (K_IsMultiplayerMode)
        {
            K_MultiplayerTurnEndSyncState = MultiplayerTurnEndSyncState.INIT;
        }
        SetPhaseSts(phaseState);
    }

    /// <summary>
    /// Starts the player HP bar, the boss bar when a boss is in use, and all 20 character life
    /// bars; _ChkAllHpBarAnm checks whether they have finished.
    /// </summary>
    private void _KickAllHpBarAnm()
    {
        G_IngameUIManager.G_PlayerHpBar.Play();
		if(RingCashManager.ChkBossUse(-1, true))
			G_IngameUIManager.PlayBossHpBarAnime();
        for (int i = 0; i < 20; i++)
        {
            G_ChrLife[i].PlayHpBar();
        }
    }

    /// <summary>
    /// Returns true only when the player bar, the boss bar (if a boss is in use) and the life bars
    /// of used enemy slots 4-19 are all idle. The bars for slots 0-3 are not checked.
    /// </summary>
    private bool _ChkAllHpBarAnm()
    {
        bool endF = true;
        if (G_IngameUIManager.G_PlayerHpBar.NowPlaying)
        {
            endF = false;
        }
		if (RingCashManager.ChkBossUse(-1, true)
            && G_IngameUIManager.BossHpBarIsPlaying)
		{
					  endF = false;
		}
						  
        for (int i = 4; i < 20; i++)
        {
            if (G_Ring.ChrList[i].chkUseChara() &&
                G_ChrLife[i].ChkHpBar())
            {
                endF = false;
                break;
            }
        }
        return endF;
    }
#endregion
}
