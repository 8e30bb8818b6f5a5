/*
 * Picks the battle's session mode (solo, coop or PvP) from the page scene above it. Multiplayer
 * turn data is queued and drained once per fixed update while input is awaited. It runs the
 * give-up and lose sequences, including the KKD revival chance and rebirth, and builds the battle
 * prefabs listed in G_SeqBattleObjInfoTbl across several frames. It also preloads hit and ability
 * effects. Stages are chained with `while (!step()) yield` loops, so each begins only after the
 * previous one reports done. Shared flags such as KKDSuccessFlag, G_KKDFlg, G_KKDFixedFlg and
 * KKDResultDataIsNull carry the KKD outcome between a normal loss and a restored one.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Beltelio;
using Niku;
using Niku.Models;
using Niku.Models.Data;

public partial class SeqBattle : UIBase
{
	/// <summary>
	/// Fixed at 15; being a getter-only property, callers can read it but never assign it.
	/// </summary>
	public static int TurnTimeLimit { get { return 15; } }

	public SessionState K_SessionState  { get; private set; }
	public SessionMode  K_SessionMode   { get; private set; }
	public bool         K_IsMyTurn
	{
		// Solo, a null ring or a null session always yields false; in coop the enemy side's turn
		// is also false, since only the friend side (attack side 0) maps a phase to a player.
		get
		{
			if (G_Ring == null || K_MultiplayerSession == null)
				return false;

			if (K_IsCoopMode && G_Ring.GetAtkSide() == 0 /* Friend Side */)
			{
				// Phase 0 to 4 inclusive indexes the coop hero list; any other phase, or a null
				// list, is read as not this client's turn.
				if (G_Ring.G_PhaseID < 0 || G_Ring.G_PhaseID > 4 || K_CoopSession.playerDeck.coopHeroList == null)
					return false;

				return K_CoopSession.playerDeck.coopHeroList[G_Ring.G_PhaseID].battlePlayer.isSelf;
			}

			if (K_IsPvpMode)
				return K_PvpSession.playerDeck.pvpHeroList[G_Ring.G_PhaseID].battlePlayer.isSelf;

			return false;
		}
	}
	private bool K_IsSmashing { get { return MultiplayerInputProvider.instance.isSmashing; } }

	public bool K_IsMultiplayerMode { get { return K_IsCoopMode || K_IsPvpMode; } }
	/// <summary>
	/// Zero remaining time already counts as timed out, so K_TurnTimeLeft of 0f gives true here;
	/// solo battles never time out.
	/// </summary>
	private bool K_IsTurnTimeout { get { return K_IsMultiplayerMode && K_TurnTimeLeft <= 0f; } }
	private bool K_WasTurnTimeout { get; set; }
	/// <summary>
	/// At exactly 0f the timer is still shown, so display and timeout overlap for that value.
	/// </summary>
	private bool K_ShowTurnTimeLeft { get { return K_IsMultiplayerMode && G_PhaseSts == PHASE_STS.INPUTWAIT && K_TurnTimeLeft >= 0f; } }

	private void InitSessionMode()
	{
		// Under a game page the coop session is taken even for solo play; COOP is chosen only when
		// the section is flagged multi and K_CoopSession is non-null. If neither page type is a
		// parent, session and mode keep their earlier values.
		if (GetComponentInParent<GamePageScene>() != null)
		{
			K_MultiplayerSession = SectionDataManager.instance.battleSectionData.coopSession;
			if (SectionDataManager.instance.battleSectionData.isMultiMode && K_CoopSession != null)
				K_SessionMode = SessionMode.COOP;
			else
				K_SessionMode = SessionMode.SOLO;
		}
		else if (GetComponentInParent<PvpPageScene>() != null)
		{
			K_MultiplayerSession = SectionDataManager.instance.pvpSectionData.pvpSession;
			K_SessionMode = SessionMode.PVP;
		}

		Debug.LogWarning(K_SessionMode);

		// The state returns to INIT on every call, whatever mode was picked.
		K_SessionState = SessionState.INIT;
	}

	private void InitSession()
	{
		// Depends on K_SessionMode being set by InitSessionMode first; any other mode value starts
		// nothing.
		switch (K_SessionMode)
		{
			case SessionMode.COOP: InitCoop(); break;
			case SessionMode.PVP: InitPvp(); break;
			case SessionMode.SOLO: InitSolo(); break;
		}
	}

	private void InitSolo()
	{
		NikuMath.IsSyncSeed = false;
	}

	private void RegisterMultiplayerCallbacks()
	{
		// Subscriptions must be balanced with UnregisterMultiplayerCallbacks; subscribing twice
		// adds each handler twice, so every new turn info would be enqueued twice.
		K_MultiplayerSession.OnNewTurnInfoDelegate += HandleOnNewTurnInfo;
		K_MultiplayerSession.OnTimeoutTimerSyncedDelegate += HandleOnTimeoutTimerSyncedEvent;
		K_MultiplayerSession.OnUseBattleSerifDelegate += HandleOnUseBattleSerifEvent;
	}

	private void UnregisterMultiplayerCallbacks()
	{
		K_MultiplayerSession.OnNewTurnInfoDelegate -= HandleOnNewTurnInfo;
		K_MultiplayerSession.OnTimeoutTimerSyncedDelegate -= HandleOnTimeoutTimerSyncedEvent;
		K_MultiplayerSession.OnUseBattleSerifDelegate -= HandleOnUseBattleSerifEvent;
	}

	private void HandleOnNewTurnInfo(TurnInfo turnInfo)
	{
		// Only queues the data; TurnInfoQueueHandler applies it later, at most one entry per fixed
		// update.
		_cachedTurnInfos.Enqueue(turnInfo);
	}

	private void StartMultiplayerTurnHandler()
	{
		// The state is set before both coroutines start; the queue handler and the timeout timer
		// then run side by side.
		K_SessionState = SessionState.UPDATE_TURN;

		StartCoroutine(TurnInfoQueueHandler());
		StartCoroutine(TurnTimeoutTimer());

		if (K_SessionMode == SessionMode.PVP)
			OnPvpTurnHandlerStart();
	}

	private IEnumerator TurnInfoQueueHandler()
	{
		// The condition is checked before the first pass, so if the phase is not INPUTWAIT the
		// coroutine ends at once; entries still queued when the phase changes wait for the next
		// run.
		while (G_PhaseSts == PHASE_STS.INPUTWAIT)
		{
			if (_cachedTurnInfos.Count > 0)
				ProcessTurnInfo(_cachedTurnInfos.Dequeue());

			yield return YieldInstructionCache.WaitForFixedUpdate;
		}
	}

	#region ChrDisp Methods

	private void _PhaseGiveup()
	{
		SetPhaseSts(PHASE_STS.GIVEUPWAIT);
		StartCoroutine(_GiveupCoroutine());
	}

	/// <summary>
	/// The give-up path never offers KKD: after one fixed update it resets PvP smash state,
	/// switches BGM, then runs the game-over and boss-lose stages in that order before
	/// DirectionGameOver.
	/// </summary>
	private IEnumerator _GiveupCoroutine()
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		if (K_IsPvpMode)   ResetSmashPvp();

		SoundManagerUI.Instance.PlayBGM(BgmId.BGM_8, SoundManagerUI.CrossFadeTypes.CrossFade);
		while (!_StartGameOver()) yield return YieldInstructionCache.WaitForFixedUpdate;
		while (!_WaitGameOverEnd()) yield return YieldInstructionCache.WaitForFixedUpdate;
		while (!_StartBossLose()) yield return YieldInstructionCache.WaitForFixedUpdate;
		while (!_WaitBossLoseEnd()) yield return YieldInstructionCache.WaitForFixedUpdate;

		DirectionGameOver();
	}

	private IEnumerator _GameOverCoroutine()
	{
		// Same chain as the give-up path, except it first waits for the lose animation to finish
		// and does not reset smash state.
		yield return YieldInstructionCache.WaitForFixedUpdate;
		while (!_WaitLoseEnd()) yield return YieldInstructionCache.WaitForFixedUpdate;

		SoundManagerUI.Instance.PlayBGM(BgmId.BGM_8, SoundManagerUI.CrossFadeTypes.CrossFade);
		while (!_StartGameOver()) yield return YieldInstructionCache.WaitForFixedUpdate;
		while (!_WaitGameOverEnd()) yield return YieldInstructionCache.WaitForFixedUpdate;
		while (!_StartBossLose()) yield return YieldInstructionCache.WaitForFixedUpdate;
		while (!_WaitBossLoseEnd()) yield return YieldInstructionCache.WaitForFixedUpdate;

		DirectionGameOver();
	}
	#endregion


	public string GetSeqBattlePrefabPath(SEQBATTLE_PREFABS id)
	{
		// For example an entry with path "A" and name "B" gives "A/B"; the enum is cast to a table
		// index, so enum values must follow table order.
		return G_SeqBattleObjInfoTbl[(int)id].path + "/" + G_SeqBattleObjInfoTbl[(int)id].name;
	}

	IEnumerator LoadSeqBattlePrefabs()
	{
		while(true)
		{
			// Nothing is built until StageDataManager reports initialized, polled once per fixed
			// update.
			if(StageDataManager.Instance.GetInitialized())break;
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}

		int objix;
		int copycnt;

		// objix walks the table, and copycnt counts copies of the current entry; objix moves on
		// only after cnt copies exist.
		objix = 0;
		copycnt = 0;

		SessionMode btlmode = GetBattleMode();

		// Not reset when objix advances, so the 15-object budget spans table entries.
		int buildCount = 0;
		while(objix < G_SeqBattleObjInfoTbl.Length)
		{
			// BOTHUSE entries are always built, PVEUSE ones in solo and coop, PVPUSE ones only in
			// PvP; the rest are skipped.
			if(G_SeqBattleObjInfoTbl[objix].usests == SEQBATTLE_PREFABUSE.BOTHUSE ||
				(G_SeqBattleObjInfoTbl[objix].usests == SEQBATTLE_PREFABUSE.PVEUSE && btlmode != SessionMode.PVP) ||
				(G_SeqBattleObjInfoTbl[objix].usests == SEQBATTLE_PREFABUSE.PVPUSE && btlmode == SessionMode.PVP))
			{
				var sourceObj = Resources.Load("GAME/SeqBattleModule/" + G_SeqBattleObjInfoTbl[objix].name) as GameObject;

				if (sourceObj == null)
				{
					// Neither index advances here, so the same entry is tried again after a fixed
					// update.
					yield return YieldInstructionCache.WaitForFixedUpdate;
				}
				else
				{
					GameObject tmpgo;
					if ((tmpgo = Instantiate(sourceObj, Vector3.zero, Quaternion.LookRotation(Vector3.forward)) as GameObject) == null)
					{
						yield return YieldInstructionCache.WaitForFixedUpdate;
					}
					else
					{
						//? view
						tmpgo.layer = G_SeqBattleObjInfoTbl[objix].layer;
						//? name
						if(G_SeqBattleObjInfoTbl[objix].cnt > 1)
						{
							// Suffix width follows cnt: 1000 or more uses four digits (copy 7
							// gives name0007), at least KIZUNA_DROPITEM_ROTVAL uses three,
							// otherwise two (name07); a cnt of 1 keeps the bare name.
							if(G_SeqBattleObjInfoTbl[objix].cnt >= 1000)
							{
								tmpgo.name = G_SeqBattleObjInfoTbl[objix].name + string.Format("{0:D4}", copycnt);
							}
							else if(G_SeqBattleObjInfoTbl[objix].cnt >= KIZUNA_DROPITEM_ROTVAL)
							{
								tmpgo.name = G_SeqBattleObjInfoTbl[objix].name + string.Format("{0:D3}", copycnt);
							}
							else
							{
								tmpgo.name = G_SeqBattleObjInfoTbl[objix].name + string.Format("{0:D2}", copycnt);
							}
						}
						else
						{
							tmpgo.name = G_SeqBattleObjInfoTbl[objix].name;
						}
						//? parent
						tmpgo.transform.parent = this.transform.FindChild(G_SeqBattleObjInfoTbl[objix].path);
						//? position
						tmpgo.transform.localPosition = new Vector3(G_SeqBattleObjInfoTbl[objix].dx, G_SeqBattleObjInfoTbl[objix].dy, 0);
						//? scale
						tmpgo.transform.localScale = new Vector3(G_SeqBattleObjInfoTbl[objix].scale, G_SeqBattleObjInfoTbl[objix].scale, 1.0f);
						copycnt++;
						// Once the copy count reaches cnt, the counter resets and the next entry
						// begins.
						if(copycnt >= G_SeqBattleObjInfoTbl[objix].cnt)
						{
							copycnt = 0;
							objix++;
						}

						// Yield control every 15 built objects
						buildCount++;
						if (buildCount >= 15)
						{
							buildCount = 0;
							yield return YieldInstructionCache.WaitForFixedUpdate;
						}
					}
				}
			}
			else
			{
				copycnt = 0;
				objix++;
			}
		}

		//? load file flg
		G_SeqBattlePrefabsLoadF = true;
	}

	#region PHASE
	void _PhaseLose(bool _restoreF = false)
    {
		SetPhaseSts(PHASE_STS.LOSEWAIT);
		// PvP takes its own coroutine, and _restoreF is not passed on that path.
		if(isPvpMode)
		{
			StartCoroutine(_PhaseLoseCoroutinePvP());
		}
		else
		{
			StartCoroutine(_PhaseLoseCoroutine(_restoreF));
		}
	}

	/// <summary>
	/// Handles a loss. Without restore, it first waits out boss hit-stop and enemy death
	/// animations, then kills the four player balls. A restored KKD success goes straight to replay
	/// and rebirth. If KKD already fired, at most the stage is replayed before losing. Otherwise a
	/// result is drawn once and, if awake, the KKD stage plays; success leads to rebirth and skips
	/// the lose sequence. Every other path ends with the lose animation and waiting for continue.
	/// </summary>
	IEnumerator _PhaseLoseCoroutine(bool _restoreF = false)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		// The darkness panel hide is awaited fully before the next step.
		yield return StartCoroutine(DarknessPanel.instance.HideIfNeeded(G_Ring.G_RingType));
		ClearFacecopyIfNeeded();

		if ( !_restoreF )
		{
			bool deadchk_f = false;
			while ( HitStop.Instance.GetHitStopSts() == NIKU_ENUMS.HITTYPE.BOSS )
			{
				yield return YieldInstructionCache.WaitForFixedUpdate;
			}
			while ( true )
			{
				deadchk_f = false;
				// Slots 4 to 19 are checked for dying states; the loop repeats each fixed update
				// until none is blinking, fading or bouncing.
				for (int ii = 4; ii < 20; ii++)
				{
					if (G_ChrBall[ii].GetConf() == ChrBall.CONF_STS.CONF_DEADBLINK || G_ChrBall[ii].GetConf() == ChrBall.CONF_STS.CONF_DEADFADE || G_ChrBall[ii].GetConf() == ChrBall.CONF_STS.CONF_DEADBOUND)
					{
						deadchk_f = true;
						break;
					}
				}
				if(deadchk_f)
				{
					yield return YieldInstructionCache.WaitForFixedUpdate;
				}
				else
				{
					break;
				}
			}

			//Kizuna live chara dead process
			for (int ii = 0; ii < 4; ii++)
			{
				if (!G_ChrBall[ii].G_DeadEffectFlg)
				{
					if (!G_Ring.ChrList[ii].IsConsideredDead)
					{
						G_ChrBall[ii].SetPCDead();
					}
				}
			}
			// Waits until each of slots 0 to 3 has reached CONF_PCDEAD or was already considered
			// dead.
			while (true)
			{
				deadchk_f = false;
				for (int ii = 0; ii < 4; ii++)
				{
					if (G_ChrBall[ii].GetConf() != ChrBall.CONF_STS.CONF_PCDEAD)
					{
						if(!G_Ring.ChrList[ii].IsConsideredDead)
						{
							deadchk_f = true;
							break;
						}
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

			G_LoseStartFlg = true;
			BattleResumeAccess();
		}
		SoundManagerUI.Instance.StopBGM();

		// A restored success replays KKD without drawing a new result; a stored heal rate of 0 is
		// replaced by GetKkdAwakeHealRate(0.25f), so at least 25%.
		if ( _restoreF && KKDSuccessFlag )
		{
			if ( KKDResultData.hpHealRate == 0f )
			{
				KKDResultData.hpHealRate = GetKkdAwakeHealRate(0.25f);
			}
			SoundManagerUI.Instance.PlayLoopSE(SeId.SE_76);
			G_KKDFlg = true;
			for (int ii = 0; ii < 4; ii++)
			{
				if(G_Ring.ChrList[ii].IsConsideredDead)
				{
					continue;
				}
				G_ChrBall[ii].KKDFireSOn();
			}
			charaDispUpdate();
			yield return this.WaitForFixedSeconds(1.0f);

			while (!_StartKKD())
				yield return YieldInstructionCache.WaitForFixedUpdate;

			while (!_WaitKKDEnd())
				yield return YieldInstructionCache.WaitForFixedUpdate;

			yield return StartCoroutine(KKDAbilityAnimationIfNeeded());

			yield return StartCoroutine(KKDRebirth(KKDResultData));
			yield break;
		}
		else if( G_KKDFlg )
		{
			// KKD already fired: only a restored, awake but failed result replays the stage, then
			// flow falls through to the lose sequence.
			if(_restoreF && !KKDResultDataIsNull && KKDResultData.isAwake && !KKDSuccessFlag && G_KKDFlg)
			{
				while (!_StartKKD())
					yield return YieldInstructionCache.WaitForFixedUpdate;
				while (!_WaitKKDEnd())
					yield return YieldInstructionCache.WaitForFixedUpdate;
			}
		}
		else
		{
			if ( _restoreF && !G_KKDFixedFlg)
			{
				// KKDResultDataIsNull prevents a second draw, so a restored battle keeps its
				// stored result; each draw is followed by BattleResumeAccess.
				if (KKDResultDataIsNull)
				{
                    KKDResultData = BattleHelper.DrawKkdResultData(GetKkdAwakeUpRateByEquipment());
					KKDResultDataIsNull = false;
					BattleResumeAccess();
				}
			}
			else if(!_restoreF)
			{
				if (KKDResultDataIsNull)
				{
                    KKDResultData = BattleHelper.DrawKkdResultData(GetKkdAwakeUpRateByEquipment());
					KKDResultDataIsNull = false;
					BattleResumeAccess();
				}
			}

			// With no team 0 character alive, KKD cannot awake whatever was drawn.
			if (!G_Ring.ChrList.Exists(_chrStatus => _chrStatus.team == 0 && !_chrStatus.IsConsideredDead))
			{
				KKDResultData.isAwake = false;
			}

			// For example, a deck whose best KKD heal rate is 0.4 heals 40%; if its best is 0.1,
			// the 0.25 floor applies.
			if ( KKDResultData.hpHealRate == 0f )
			{
				KKDResultData.hpHealRate = GetKkdAwakeHealRate(0.25f);
			}
			if( KKDResultData.isAwake )
			{
				SoundManagerUI.Instance.PlayLoopSE(SeId.SE_76);
				G_KKDFlg = true;
				if (K_IsCoopMode)
					K_SessionState = SessionState.COOP_KKD;

				// Both flags are cleared before the stage; they are expected to be set while it
				// runs, since the host polls them below.
				KKDSuccessFlag = false;
				K_KKDResultDetermined = false;

				for (int ii = 0; ii < 4; ii++)
				{
					if(G_Ring.ChrList[ii].IsConsideredDead)
					{
						continue;
					}
					G_ChrBall[ii].KKDFireSOn();
				}
				charaDispUpdate();
				yield return this.WaitForFixedSeconds(1.0f);

				if (K_IsCoopMode)
				{
					bool isSynced = false;
					// In coop the KKD stage starts only after WaitForStateSync invokes its
					// callback.
					WaitForStateSync(false, () => { isSynced = true; });

					while (!isSynced)
						yield return YieldInstructionCache.WaitForFixedUpdate;
				}

				while (!_StartKKD())
				{
					yield return YieldInstructionCache.WaitForFixedUpdate;
				}


				// The host sends the result once, after K_KKDResultDetermined turns true; the flag
				// stops a resend on later fixed updates.
				var isSuccessFlagSent = false;
				while (!_WaitKKDEnd())
				{
					if (!isSuccessFlagSent && K_IsCoopMode && K_IsCoopHost && K_KKDResultDetermined)
					{
						isSuccessFlagSent = true;
						K_CoopSession.SendKKDResult(KKDSuccessFlag);
					}

					yield return YieldInstructionCache.WaitForFixedUpdate;
				}

				if (KKDSuccessFlag)
				{
					if (K_IsCoopMode)
					{
						Debug.LogError("KKDSuccessFlag #0001 WaitSync");
						bool isSynced = false;
						WaitForStateSync(false, () => { isSynced = true; });
						while (!isSynced) yield return YieldInstructionCache.WaitForFixedUpdate;
						Debug.LogError("KKDSuccessFlag #0002 DoneSync");
					}

					yield return StartCoroutine(KKDAbilityAnimationIfNeeded());

					yield return StartCoroutine(KKDRebirth(KKDResultData));
					// Leaving here skips the lose animation and continue prompt.
					yield break;//Go out;
				}
			}
			else
			{
				// A non-awake draw is fixed as a failure, so a later restore skips the draw branch
				// and goes straight to losing.
				KKDSuccessFlag = false;
				G_KKDFixedFlg = true;
				BattleResumeAccess();
			}
		}

		while (!_StartLose())
			yield return YieldInstructionCache.WaitForFixedUpdate;

		while (!_WaitLoseEnd())
			yield return YieldInstructionCache.WaitForFixedUpdate;

		// In coop the LOSE state is synced before switching to COOP_CONTINUE and opening the
		// continue prompt.
		if (K_IsCoopMode)
		{
			K_SessionState = SessionState.LOSE;

			bool isSynced = false;
			WaitForStateSync(false, () => { isSynced = true; });

			while (!isSynced)
				yield return YieldInstructionCache.WaitForFixedUpdate;
		}

		if (K_IsCoopMode)
			K_SessionState = SessionState.COOP_CONTINUE;

		_WaitContinue();

		// The coroutine ends only once _ContinueFlag turns true.
		while (!_ContinueFlag)
		{
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}
		yield break;
	}

	private IEnumerator KKDAbilityAnimationIfNeeded()
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		// KKD発動キャラの数だけ特効を再生し終わるまで待つ
		// 特効管理自体はKKDステートでは行っていないので、有無だけここから決定する
		var coList = new List<Coroutine>();

		// Animations for every KKD-ability holder start together, so the wait lasts about as long
		// as the slowest one, not their sum.
		var haveKkdList = G_Ring.pcChrList.FindAll(aChrStatus => aChrStatus.HasKKDAbility());
		for (int i = 0; i < haveKkdList.Count; i++)
		{
			coList.Add(StartCoroutine(KkdAbilitySingleAnimation(haveKkdList[i])));
		}

		yield return this.WaitForCoroutineGroup(coList);
	}

	private IEnumerator KkdAbilitySingleAnimation(ChrStatus kkdChrStatus)
	{
		// Each effect waits 1 second, plays on the character's ball, holds 1 second more, then is
		// destroyed.
		yield return this.WaitForFixedSeconds(1.0f);

		var effect = new SpSkillEffect<KKDAbilityEffect>(
			kkdChrStatus.chrBall.gameObject,
			SpSkillEffectPrefabType.Common,
			"KKDAbilityEffect");
		effect.SetActive(true);

		yield return StartCoroutine(effect.script.CoStartAnimation());
		yield return this.WaitForFixedSeconds(1.0f);

		effect.Destroy();
	}

	public int GetKkdAwakeUpRateByEquipment()
	{
		// Takes the largest kkdAwakeUpRate in the deck; LINQ Max throws InvalidOperationException
		// on an empty list, so the deck must hold at least one entry.
		var kkdAwakeDataUpRate = stageDataManager.GetBattleDeckHerosListData.Max(aData => aData.kkdAwakeUpRate);
		return kkdAwakeDataUpRate;
	}

	public float GetKkdAwakeHealRate(float _baseRate)
	{
		float kkdAbilityHealRate = 0;
		// With an empty deck the result is just _baseRate; otherwise the larger of the base and
		// the best deck rate.
		stageDataManager.GetBattleDeckHerosListData.ForEach(_phd => { kkdAbilityHealRate = Mathf.Max(kkdAbilityHealRate, _phd.GetKKDHealRate()); });
		return Mathf.Max(_baseRate, kkdAbilityHealRate);
	}

	public IEnumerator KKDRebirth(KkdResultData kkdResultData)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		G_IngameUIManager.G_PlayerHpBar._KKDAnimFlag = true;
		// The heal equals max HP times the rate, cast to int: max 10000 at 0.25 gives 2500.
		float _kkd_Rebirth_life_value = kkdResultData.hpHealRate;
		int _maxHp = (int)(G_Ring.G_LifePCMAX);
		int _updateHp = (int)NikuMath.MulIntFloat(_maxHp, _kkd_Rebirth_life_value);

		UpdatePlayerLife(_updateHp, 0, SeqBattle_LogConst.RecoverType.Kkd, true);
		for(int ii = 0; ii < 4; ii++)
		{
			ChrStatus _chrStatus = G_Ring.ChrList[ii];
			ChrBall	_chrBall = G_ChrBall[ii];
			// Only living slots 0 to 3 are buffed; status effects and special states are cleared
			// before the KKD attack buff is applied.
			if(_chrStatus.IsConsideredDead)
			{
				continue;
			}
			_chrBall.ResetStatusEffectALL();
			_chrBall.ClrBatStatusEffectAll();

			// KKD中にもかかわらず常時発動の特性が発動中になっているスキルを停止
			_chrBall.ClearAllSpecialStatus();
			_EndDamageAttackUp(ii);

			// An attackUpRate of 0.5 gives a coefficient of 1.5 lasting attackUpTurns turns.
			_chrStatus.buff_power_kkd_coef = 1.0f + kkdResultData.attackUpRate;
			_chrStatus.buff_power_kkd_count = kkdResultData.attackUpTurns;

			if(_chrStatus.HasKKDAbility())
			{
				// KKD-ability holders with a pending skill count have it reset to 0 and the
				// display updated; each holder also shows the heal effect.
				if(_chrStatus.getSkillCnt() != 0)
				{
					ChrInfo _chrInfo = G_ChrInfo[ii];
					_chrStatus.setSkillCnt(0);

					StartCoroutine(_chrInfo.SetChrDispNum(0, false, ChkCharaStop(ii)));
					_chrInfo.SetSkillEffectON(ChkCharaStop(ii));
				}

				StartCoroutine(CommonStartShowHealEffect(_chrStatus));
			}
			_chrBall.KKDPowerUpOn(RingCashManager.GetCharaSize(ii));
		}

		G_IngameUIManager.G_PlayerHpBar.Play();
		// The fight resumes only after the HP bar animation stops playing.
		while(G_IngameUIManager.G_PlayerHpBar.NowPlaying)
		{
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}

		G_FightSts = FIGHT_STS.FIGHT;
		goReturnPhase(false);
	}

	private void KKDResultDataReset()
	{
		// Reuses the existing object when present; zeroed fields and KKDResultDataIsNull set to
		// true make the next loss draw a fresh result, and the 0 heal rate falls back to
		// GetKkdAwakeHealRate.
		if (KKDResultData == null)
			KKDResultData = new KkdResultData();

		KKDResultData.attackUpRate = 0f;
		KKDResultData.attackUpTurns = 0;
		KKDResultData.canScrubTime = 0f;
		KKDResultData.hpHealRate = 0f;
		KKDResultData.isAwake = false;
		KKDResultData.isSuccess = false;

		KKDResultDataIsNull = true;
	}
    #endregion

    private IEnumerator _TurnStartPlayerGimmickProcess()
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		// Yielding the enumerator runs it as a nested step, so the turn-start process waits for
		// it.
		yield return _TurnStartHeartMakibishiProcess();
	}

	private IEnumerator _TurnStartHeartMakibishiProcess()
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		var activeObjects = RingPlayerExObjManager.GetActiveExObjList();

		activeObjects = activeObjects.Where(_obj => _obj.G_ObjType == EnemyTrapData.Type.HeartMakibishi).ToList();

		activeObjects.ForEach(_obj =>
		{
			// Each active HeartMakibishi trap shows Active when ChkTeamAtack holds for its linked
			// slot, otherwise InActive.
			var state = ChkTeamAtack(_obj.G_LinkSlotID) ? RingPlayerExObj.ExObjectDisplayState.Active : RingPlayerExObj.ExObjectDisplayState.InActive;
			_obj.ChangeDisplayState(state);
		});
	}

	public IEnumerator SeqBattlePreLoad()
	{
		// The previous mute setting is saved and put back afterwards, so a player who had SE muted
		// stays muted.
		var save_semute = SoundManagerUI.Instance.isSEMute;
		SoundManagerUI.Instance.isSEMute = true;
		GimicManager.Instance.SetGimicPrefab(0.0f, 0.0f, GimicManager.GIMIC_OBJ_ID.CRACK, 0.5f, 1.0f, 1.0f);

		//Effect Preload
		var hitid = HitEffectManager.HIT_TYPE_STS.ATKRINGEN;
		// Registers every hit type from ATKRINGEN up to but not including BUFF_ATKUP, which
		// depends on the enum's order.
		while(hitid < HitEffectManager.HIT_TYPE_STS.BUFF_ATKUP)
		{
			if(HitEffectManager.Instance.ChkEffectRegist(hitid))
			{
				// Each registered type is set as many times as its regist count.
				for(int ii=0; ii<HitEffectManager.Instance.GetEffectRegistCnt(hitid); ii++)
				{
					HitEffectManager.Instance.SetHitEffectPos(hitid, 0.0f, 0.0f, 0.5f, 0.0f, 0.0f, 1.0f, 1.0f, HitEffect.HIT_REGIST_MODE.REGIST);
				}
			}
			hitid++;
		}

        yield return this.WaitForFixedSeconds(1f);
        SoundManagerUI.Instance.isSEMute = save_semute;
	}

	private IEnumerator _LoadNikuNoCutainEffects()
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		// Outside PvP the first 20 slots are checked, in PvP the first 8; each slot's init is
		// awaited before the next begins.
		int _cnt = isNotPvpMode ? 20 : 8;
		for (int ii = 0; ii < _cnt; ii++)
		{
			if (!G_Ring.ChrList[ii].chkUseChara())
			{
				continue;
			}

			if (G_Ring.ChrList[ii].armor <= 0)
			{// 防具無しの場合はスキップ
				continue;
			}

			var _ability_type = G_Ring.ChrList[ii].ability_armor_type;

			if (_ability_type == Niku.Models.Data.AbilityData.Type.None)
			{
				continue;
			}

			yield return StartCoroutine(G_ChrBall[ii].InitNikuNoCutainEffects(_ability_type));
		}

		yield break;
	}

	private IEnumerator _LoadGoukanoKusodikaraEffects()
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		int _cnt = isNotPvpMode ? 20 : 8;
		for (int ii = 0; ii < _cnt; ii++)
		{
			if (!G_Ring.ChrList[ii].chkUseChara())
			{
				continue;
			}

			if (G_Ring.ChrList[ii].damage_attackup <= 0)
			{ // 能力が無い場合はスキップ
				continue;
			}

			var _ability_type = G_Ring.ChrList[ii].ability_damage_attackup_type;

			if (_ability_type == Niku.Models.Data.AbilityData.Type.None)
			{
				continue;
			}

			yield return StartCoroutine(G_ChrBall[ii].InitAbilityDamageAttackUpEffects(_ability_type));
		}

		yield break;
	}

	private IEnumerator _LoadEvasionEffects()
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		int _cnt = isNotPvpMode ? 20 : 8;
		for (int ii = 0; ii < _cnt; ii++)
		{
			if (!G_Ring.ChrList[ii].chkUseChara())
			{
				continue;
			}

			var _ability_type = G_Ring.ChrList[ii].abilityEvasionType;
			if(_ability_type == Niku.Models.Data.AbilityData.Type.None)
			{
				continue;
			}
            yield return StartCoroutine(G_ChrBall[ii].InitAbilityEvasionEffects(_ability_type, G_Ring.ChrList[ii]));
        }
        yield break;
	}

	private IEnumerator _LoadStunEvasionEffects()
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		// Uses 20 slots in every mode, unlike the other loaders here.
		int _cnt = 20;
		for (int ii = 0; ii < _cnt; ii++)
		{
			if (!G_Ring.ChrList[ii].chkUseChara())
			{
				continue;
			}

			yield return StartCoroutine(G_ChrBall[ii].InitAbilityStunEvasionEffects());
		}

		yield break;
	}

	private IEnumerator _LoadStopAbilityEffects()
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		int _cnt = isNotPvpMode ? 20 : 8;
		for (int ii = 0; ii < _cnt; ii++)
		{
			if (!G_Ring.ChrList[ii].chkUseChara())
			{
				continue;
			}

			if(G_Ring.ChrList[ii].isStopAbility == false)
			{
				continue;
			}
			var _ability_type = G_Ring.ChrList[ii].stopAbilityType;
			yield return StartCoroutine(G_ChrBall[ii].InitAbilityStopEffects(_ability_type));
		}

		yield break;
	}

	private IEnumerator _LoadInitialAttackBuffEffects()
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		int _cnt = isNotPvpMode ? 20 : 8;
		for (int ii = 0; ii < _cnt; ii++)
		{
			if(!G_Ring.ChrList[ii].chkUseChara())
			{
				continue;
			}

			var _ability_type = G_Ring.ChrList[ii].abilityInitialAttackBuffType;
			if(_ability_type == Niku.Models.Data.AbilityData.Type.None)
			{
				continue;
			}
            yield return StartCoroutine(G_ChrBall[ii].InitAbilityInitialAttackBuffEffects(_ability_type, G_Ring.ChrList[ii]));
        }
        yield break;
	}

	private IEnumerator _LoadCounterEffects()
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		int _cnt = isNotPvpMode ? 20 : 8;
		for (int ii = 0; ii < _cnt; ii++)
		{
			if (!G_Ring.ChrList[ii].chkUseChara())
			{
				continue;
			}

			var _tempType = Niku.Models.Data.AbilityData.Type.None;
			// The first ability that passes the counter check sets the type; later ones are
			// ignored.
			foreach (AbilityData _data in G_Ring.ChrList[ii].abilityDataList)
			{
				if (stageDataManager.CheckAbilityCounterWithFixedDisplay(_data))
				{
					_tempType = _data.abilityType;
					break;
				}
			}

			if (_tempType == Niku.Models.Data.AbilityData.Type.None)
			{// カウンター能力を持ってないキャラはスキップ
				continue;
			}

			yield return StartCoroutine(G_ChrBall[ii].InitCounterAbilityEffects(_tempType));
		}

		yield break;
	}
}
