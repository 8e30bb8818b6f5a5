/*
 * Prepares the battle scene and runs the opening of each round. Initialize is a readiness check
 * meant to be called again and again: it returns false as soon as any prefab, manager or child
 * object is missing or not yet initialized. Each reference it finds is cached in a field, so the
 * next call skips that lookup. Only when every check passes does it reset per-battle state, call
 * InitSession and set G_BattleSts to INIT. roundFightMain is a coroutine with two branches, one
 * restoring a saved battle from SectionDataManager resume data and one setting up a fresh round
 * with ring-in and start animations; both end by enabling phase processing and waiting until
 * G_FightSts leaves FIGHT. SetPhaseSts changes the phase and resets its sub-step counter, and
 * ringDispInit and statusDispInit refresh the character panels after the ring state has been
 * loaded.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using UnityEngine.UI;
using Niku.Models.Data;

//===========================================================================
/* バトル処理のシーケンス管理クラス */
//===========================================================================
public partial class SeqBattle : UIBase
{
	//--------------------------------------------------------------------------
	/* [+]フォールバック的な処理 */
	//--------------------------------------------------------------------------
	private bool Initialize()
	{
        // Every early return below leaves the references found so far in their fields, so a later
        // call resumes past them instead of starting over.
        if (G_SeqBattlePrefabsLoadF == false)
        {
			return false;
		}

        // RingCashManager must exist and have finished its own setup before anything below touches
        // its data.
        if (null == RingCashManager.Instance)
        {
            return false;
        }

        if (false == RingCashManager.Instance.G_CashManagerInitialized)
        {
            return false;
        }

		// G_BallBase becomes the parent of the character balls, ring items, extra objects and
		// kizuna objects set up below.
		if( null == G_BallBase )
		{
			if( null == ( G_BallBase = G_Transform.FindChild("LayerMove/LayerMED") ) )
			{
				return false;
			}
		}
		
		if( G_ChrBall == null )
		{
			// Twenty ball slots; the same count of 20 is used for life bars, ring items, extra
			// objects and the target-aim check further down.
			G_ChrBall = new ChrBall[20];
			for (int i = 0; i < 20; i++)
			{
				G_ChrBall[i] = null;
			}

		}

        if (G_ChrSortTBL == null)
        {
            // Both tables are allocated once and kept across calls, so a table that already exists
            // is left as it is.
            G_ChrSortTBL = new float[88];
        }
		if (G_ChrIDTBL == null)
        {
            if (GetBattleMode() == SessionMode.PVP) {
                G_ChrIDTBL = new int[88];
            }
            else
            {
                G_ChrIDTBL = new int[88];
            }
        }

		// 初回のみキャラボールの生成
		for (int i = 0; i < 20; i++) 
		{
			// Only empty slots are looked up, so a ball found on an earlier call is not
			// re-parented or renamed again.
			if( null == G_ChrBall[i] )
			{
				// The child path is the CHRBALL prefab path followed by the zero-based index
				// padded to two digits, so slot 3 looks for a child ending in "03".
				if( null == ( G_ChrBall[i] = base.transform.FindChild( GetSeqBattlePrefabPath(SEQBATTLE_PREFABS.CHRBALL) + string.Format( "{0:D2}",i ) ).GetComponent<ChrBall>() ) )
				{
					return false;
				}
				
		       	// The new name uses the one-based index, so the child found as "...03" becomes
		       	// "ChrBall04".
		       	G_ChrBall[i].name = "ChrBall" + string.Format( "{0:D2}",i+1 );
				G_ChrBall[i].transform.parent = G_BallBase;
				G_ChrBall[i].transform.localScale = new Vector3( 1, 1, 1 );
				// ObjectID keeps the zero-based slot index, unlike the one-based name.
				G_ChrBall[i].ObjectID = i;
				G_ChrBall[i].TargetGameObj = Instance.gameObject;

		   	}
		}
		// A second pass that checks readiness of every ball, including balls found on earlier
		// calls. A ball that is not ready yet makes the call return false, and the next call
		// checks it again without looking it up.
		for (int i = 0; i < 20; i++)
        {
			//キャラボールの生成が出来ていない場合は戻る
			if (G_ChrBall[i].Initialized == false) 
			{
                return false;
            }
        }

		if (null == G_LifeBase)
        {
            // Life bars are parented under this top-layer node rather than under G_BallBase.
            if (null == (G_LifeBase = G_Transform.FindChild("LayerMove/LayerTOP/R4100")))
            {
                return false;
            }
        }

		// 初回のみHPバーの生成
		if( G_ChrLife == null )
		{
			G_ChrLife = new ChrLife[20];
			for (int i = 0; i < 20; i++)
			{
				G_ChrLife[i] = null;
			}
		}
		
		for (int i = 0; i < 20; i++)
		{
			// Same pattern as the balls: only empty slots are looked up under the CHRLIFE prefab
			// path with a two-digit index.
			if( null == G_ChrLife[i] )
			{
				if( null == ( G_ChrLife[i] = base.transform.FindChild( GetSeqBattlePrefabPath(SEQBATTLE_PREFABS.CHRLIFE) + string.Format( "{0:D2}",i ) ).GetComponent<ChrLife>()) )
				{
					return false;
				}
				
				// Slot i is renamed "ChrLife" plus i+1 padded to two digits, e.g. slot 0 becomes
				// "ChrLife01".
				G_ChrLife[i].name = "ChrLife" + string.Format( "{0:D2}",i+1 );
				G_ChrLife[i].transform.parent = G_LifeBase;
				G_ChrLife[i].transform.localScale = new Vector3( 1, 1, 1 );
				G_ChrLife[i].ObjectID = i;
			}
		}

		for (int i = 0; i < 20; i++)
        {
			if( false == G_ChrLife[i].Initialized )
			{
                return false;
            }
        }

		if (null == G_InfoBase)
        {
            if (null == (G_InfoBase = G_Transform.FindChild("LayerStop/LayerTOP/R3500/RingChrInfo")))
            {
            	return false;
            }
        }

		if( G_ChrInfo == null )
		{
			// Only four info panels are kept, against twenty balls and life bars.
			G_ChrInfo = new ChrInfo[4];
			for (int i = 0; i < 4; i++)
			{
				G_ChrInfo[i] = null;
			}
		}
		
		for (int i = 0; i < 4; i++)
		{
			if( null == G_ChrInfo[i] )
			{
				// The panel is looked up under the CHRINFO prefab path with a two-digit zero-based
				// index.
				if( null == ( G_ChrInfo[i] = base.transform.FindChild(GetSeqBattlePrefabPath(SEQBATTLE_PREFABS.CHRINFO) + string.Format("{0:D2}",i) ).GetComponent<ChrInfo>()) )
				{
					return false;
				}

                // Readiness is checked before the object is re-parented and placed, so a false
                // return here clears the entry and the lookup runs again on the next call.
                if( false == G_ChrInfo[i].Initialized )
                {
                    G_ChrInfo[i] = null;
                    return false;
                }

                // Unlike the balls and life bars, the panel name uses an unpadded one-based index,
                // e.g. "ChrInfo1".
                G_ChrInfo[i].name = "ChrInfo" + (i + 1);
				G_ChrInfo[i].transform.parent = G_InfoBase;
				G_ChrInfo[i].transform.localScale = new Vector3( 1, 1, 1 );
				// Panels are laid out in a row at a fixed y: x = CHRINFO_POS_SX + CHRINFO_POS_OX *
				// i, so panel 2 sits two offsets to the right of panel 0.
				G_ChrInfo[i].transform.localPosition = new Vector3( CHRINFO_POS_SX + ( CHRINFO_POS_OX * i ), CHRINFO_POS_SY, 0 );
				// ChrInfoObjIndex is one-based while the array slot is zero-based.
				G_ChrInfo[i].ChrInfoObjIndex = i+1;
				G_ChrInfo[i].TargetGameObj = Instance.gameObject;
			}
		}

		// Readiness is checked again here because panels found on earlier calls skip the block
		// above.
		for (int i = 0; i < 4; i++)
        {
			if( false == G_ChrInfo[i].Initialized )
			{
                return false;
            }

			// GetINFO2CHR maps panel index i and the local client's team to a ball index, and that
			// ball gets the panel as G_MyChrInfo. The link is made again on every call that gets
			// this far.
			int nchar_id = GetINFO2CHR( i, GetMyClientTeam());
			G_ChrBall[nchar_id].G_MyChrInfo = G_ChrInfo[i];
        }

		if( null == G_BossKoBgObj )
        {
            // The boss defeat background is found under the BOSSKOBG prefab path. Both its
            // GameObject and its Transform are cached.
            if (null == (G_BossKoBgObj = base.transform.FindChild(GetSeqBattlePrefabPath(SEQBATTLE_PREFABS.BOSSKOBG) + "/BossDefeatBG").gameObject))
            {
            	return false;
            }
        }

		if( null == G_BossKoBgTrans )
		{
			if( null == ( G_BossKoBgTrans = G_BossKoBgObj.GetComponent<Transform>() ))
			{
                return false;
            }
		}

		// Ring items are set up once: after setup the status moves to READY and later calls skip
		// this block. The manager must already hold exactly 20 objects, otherwise the call fails
		// and is retried.
		if( G_RingItemSetupSTS == RINGITEMSETUPSTS.INIT )
		{
			// リングアイテムに使用するオブジェクトがない
			if( RingItemManager.ItemCount != 20 )
			{
				return false;
			}
			
			for( int i=0;i<20;i++ )
			{
                // Each item is named with a one-based two-digit suffix and parented under
                // G_BallBase, e.g. i = 0 gives "RingItem01".
                RingItemManager.SetupObject(i, "RingItem" + string.Format("{0:D2}", (i + 1)), G_BallBase);
			}
			RingItemManager.ResetAllItem();
			
			G_RingItemSetupSTS = RINGITEMSETUPSTS.READY;
		}
		
		/* 追加オブジェクトを生成 */
		if( G_ExObjSetupSTS == EXOBJSETUPSTS.INIT )
		{
            // Extra objects and player extra objects share one status flag. Only the extra-object
            // count is checked before both groups of 20 are set up.
            if (RingExObjManager.ExObjCount != 20)
            {
				return false;
			}
			
			for(int i=0;i<20;i++ )
			{
                RingExObjManager.SetupObject(i, "RingObj" + string.Format("{0:D2}", (i + 1)), G_BallBase);
			}
			RingExObjManager.ResetAllObj();

			for( int i=0;i<20;i++ )
			{
                RingPlayerExObjManager.SetupObject(i, "RingPlayerObj" + string.Format("{0:D2}", (i + 1)), G_BallBase);
			}
			RingPlayerExObjManager.ResetAllObj();

			G_ExObjSetupSTS = EXOBJSETUPSTS.READY;
		}
		
		if( G_KizunaObjSetupSTS == KIZUNAOBJSETUPSTS.INIT )
		{
			// The kizuna manager used depends on the battle mode; each must hold exactly four
			// objects before setup.
			if( GetBattleMode() == SessionMode.PVP )
			{
				if(RingKizunaObjManagerPvP.KizunaObjCount != 4)
				{
					return false;
				}

				for( int i=0;i<4;i++ )
				{
					RingKizunaObjManagerPvP.SetupObject( i, "RingKizunaObj" + string.Format( "{0:D2}",(i+1) ), G_BallBase);
				}
				RingKizunaObjManagerPvP.ResetAllObj();
				
				G_KizunaObjSetupSTS = KIZUNAOBJSETUPSTS.READY;
			}
			else
			{
				if(RingKizunaObjManager.KizunaObjCount != 4)
				{
					return false;
				}

				for( int i=0;i<4;i++ )
				{
					RingKizunaObjManager.SetupObject( i, "RingKizunaObj" + string.Format( "{0:D2}",(i + 1) ), G_BallBase);
				}
				RingKizunaObjManager.ResetAllObj();
				
				G_KizunaObjSetupSTS = KIZUNAOBJSETUPSTS.READY;
			}

		}

		// Skill items are set up in PVP only. In other modes the status stays at INIT and this
		// block is skipped on every call.
		if(GetBattleMode() == SessionMode.PVP && G_SkillBallSetupSTS == SKILLBALLSTS.INIT )
        {
            if (RingSkillItemManager.ItemCount != 4)
			{
                return false;
            }

			for(int i = 0; i < 4; i++ )
			{
                RingSkillItemManager.SetupObject(i, "SkillItem" + string.Format("{0:D2}", (i + 1)), G_BallBase);
            }
			RingSkillItemManager.ResetAllItem();

			G_SkillBallSetupSTS = SKILLBALLSTS.READY;
		}
		
		// ボム
		if( isNotPvpMode && RingBombManager.Instance.IsInitialize == false )
		{
			return false;
		}

		// もげ関連
		if( false == HitEffectManager.Instance.HitEffectInitialize )
        {
            return false;
        }

        if (false == RingMeat.Instance.MeatInitialize)
        {
            return false;
        }
		
        if (false == GimicManager.ChkInit()) 
        {
            return false;
        }

        if (null == G_IngameUIManager)
        {
            if (null == (G_IngameUIManager = G_Transform.GetComponent<InGameUIManager>()))
			{
				// A missing InGameUIManager is logged as an error, while the other failures return
				// without a log.
				Debug.LogError("not found");
                return false;
            }
        }

        if (false == G_IngameUIManager.InGameUIInitialize)
        {
            return false;
        }

		if( null == G_BoundEffect )
        {
            if (null == (G_BoundEffect = G_Transform.GetComponent<BoundEffect>()))
             {
                return false;
            }
        }

		if( null == G_FaceCutIn )
        {
            // TryGetChildComponent reports failure through its bool result and fills G_FaceCutIn
            // through the out parameter.
            if (false == TryGetChildComponent((GetSeqBattlePrefabPath(SEQBATTLE_PREFABS.RINGCUTIN) + "/FaceCutIn"), out G_FaceCutIn))
            {
                return false;
            }
        }

		// The PvP gimmick singleton must exist and be initialized, but only in PVP mode.
		if( isPvpMode )
		{
			if( null == RingGimicPvP.Instance )
			{
				return false;
			}

			if( RingGimicPvP.Instance.PvPGimicInitialize == false )
			{
				return false;
			}
		}

		/* ターゲットエイムの矢印初期化 */
		if( RingArrowManager.Instance.ArrowInitialize == false )
		{
			return false;
		}
		
		// TargetAimManager must report 20 targets, matching the 20 character balls.
		if( TargetAimManager.ChkTargetCnt() != 20 )
		{
			return false;
		}

        if (StageObject.Instance.StageInitialize == false)
        {
			return false;
		}

		if( HitCnt.Instance.Initialized == false )
		{
			return false;
		}

		if( Turn.Instance.TurnInitialize == false )
		{
			return false;
		}

		if( BulletManager.Instance.BulletInitialize == false )
        {
            return false;
        }

		// Page scene references are looked up in the parents. A null result does not fail the
		// call. PVP caches _PvpPageScene, and other modes cache _GamePageScene.
		if( GetBattleMode() == SessionMode.PVP )
		{
			if( null == this._PvpPageScene)
			{
				this._PvpPageScene = base.gameObject.GetComponentInParent<PvpPageScene>();
			}
		}
		else
        {
            if (null == this._GamePageScene)
            {
                this._GamePageScene = base.gameObject.GetComponentInParent<GamePageScene>();
            }
        }
		// リングの左右にテロップを流す
		if( null == G_RingFollowManager )
		{
			if( null == ( G_RingFollowManager = G_Transform.GetComponent<RingFollowManager>() ) )
			{
				return false;
			}
		}

		if( null == G_RingRotateFollowManager )
		{
			if( null == ( G_RingRotateFollowManager = G_Transform.GetComponent<RingRotateFollowManager>() ) )
			{
				return false;
			}
		}

		//偶数発射回数設定
		StageObject.Instance.SetSpeedAttackCnt((int)G_TurnNum); //ズレ防止

		// Everything from here runs only after all readiness checks have passed. Link lines and
		// arrows are hidden, and gimmicks, stage counters and hit tracking are reset.
		_SetLinkLineAllOFF();
		_SetArrowAllOFF();

        GimicManager.Instance.ResetGimic();
        StageObject.Instance.NumAllRest();
        
		HitManager.Init();

		// Per-battle flags in the shared play data are cleared so that pause, menu or tutorial
		// state from an earlier battle does not carry over.
		G_GiveupFlag = false;
		
		AuthModel.PlayData.pause_F 					= false;
		AuthModel.PlayData.menu_push_F 				= false;
		AuthModel.PlayData.turorial_enable_special_F= false;
		AuthModel.PlayData.turorial_enable_tag_F 	= false;
		G_LastWallHitFM								= 0;
		
		// The battle root's x is reset to 0; y and z are kept.
		G_Transform.localPosition = new Vector3( 0, G_Transform.localPosition.y, G_Transform.localPosition.z );

		// InitSession runs before G_BattleSts becomes INIT. Reaching this point is the only way
		// the method returns true.
		InitSession();
		G_BattleSts = BATTLE_STS.INIT;
		return true;
    }


	/*
	 * バトル進行変数を設定 
	 * 引数 : 
	 * 戻値 : 
	 */
    private void SetPhaseSts(PHASE_STS _setsts)
    {
		// Each transition is logged with the old and new phase before the field changes.
		BattleLogger.WriteLog(string.Format("Phase: {0}->{1}", G_PhaseSts, _setsts));
        G_PhaseSts = _setsts;
        // G_PhaseSub is reset so that the new phase starts from its first sub-step.
        G_PhaseSub = 0;
    }

    /*
     * ラウンド進行メインパート
     * 引数 : 
     * 戻値 : 
     */
    public IEnumerator roundFightMain()
    {
        // Waits one fixed-update step before reading the resume data.
        yield return YieldInstructionCache.WaitForFixedUpdate;

        NIKU_ENUMS.ROUNDNO tmpround = NIKU_ENUMS.ROUNDNO.NONE;
        AuthModel.PlayData.roundMoveFlag = true;   // 起動ラウンドはロードしている関係上、アセットのロード中に移動してはならない
		
        // The assignment inside the condition stores whether a battle resume is required in
        // G_ResumeDataF and tests it in the same step.
        if ( G_ResumeDataF = SectionDataManager.instance.battleSectionData.RequiredBattleResume )
        {
        	G_ResumeData = SectionDataManager.instance.battleSectionData.LoadBattleResumeData();
        }
        
        if ( G_ResumeShotF = SectionDataManager.instance.battleSectionData.RequiredShotResume )
        {
        	G_ResumeShot = SectionDataManager.instance.battleSectionData.LoadShotData();
        	// Shot data is loaded when required, but G_ResumeShotF is cleared when there is no
        	// battle resume, so a saved shot is not replayed on a fresh round.
        	if( G_ResumeDataF == false ) G_ResumeShotF = false;
        }

        // データ復帰（レジューム)
        if (G_ResumeDataF == true )
        {
        	// The flag is cleared at once; the saved data stays in G_ResumeData until it is reset
        	// further down.
        	G_ResumeDataF = false;
	        //キャラ位置ソートフラグON
	        SortFlag = true;	// OFFになっていると、再開時に正常表示されなくなる
            // Restoring happens in two stages. This first stage runs before the round number is
            // read and the round's assets are prepared. ComStageReset2ndUpdate runs later, after
            // resetRing(true).
            ComStageReset1stUpdate(G_ResumeData);
            // GetRoundNo(-1) gives the round used for the asset bundles, the mat sprite and the
            // round number sprite.
            tmpround = StageDataManager.Instance.GetRoundNo(-1);
            
            // ラウンドごとのアセットバンドル準備（ラウンドセットアップよりこちらを先に）
            yield return StartCoroutine(RoundInitAssetBundleManager(tmpround));
            yield return YieldInstructionCache.WaitForFixedUpdate;

            // Ring and item status are created lazily. When they already exist they are reused and
            // only reset.
            if (null == G_Ring)
            {
				G_Ring = new RingStatus();
                // The ring mat sprite is bound together with the round number cast to int.
                G_Ring.SetMatSpriteObj(G_Transform.FindChild("LayerMove/LayerBOT/R3000/RingMat/ring08_ringmat").GetComponent<UISprite>(), (int)tmpround);
            }

        	if (null == G_Item)
            {
				G_Item = new ItemStatus();
				G_Item.StageInit();
			}

            // resetRing(true) is the restore variant; the fresh-round branch calls
            // resetRing(false).
            G_Ring.resetRing(true);
            //リングのデータを読み込む
            //HPや攻撃中などの状態(一部除く)や座標はここで反映
            ComStageReset2ndUpdate(G_ResumeData);
            
            // On resume the stage-level cash data is set up unconditionally, while a fresh round
            // chooses between stage and round setup.
            RingCashManager.SetupCashDataStage();
            
            //状態を読み込んだ後にリングの状態を反映させる
            ringDispInit( true );
            RestoreSetOverBodyAfterStatus();
            
            yield return StartCoroutine(stageDataManager.GetHerosdChrAtlasIfFaceSwap());
            
            //ニクの護りのロード
            yield return StartCoroutine(_LoadNikuNoCutainEffects());

            //漢の護レロード
            yield return StartCoroutine(_LoadGoukanoKusodikaraEffects());

            yield return StartCoroutine(_LoadEvasionEffects());

            yield return StartCoroutine(_LoadStunEvasionEffects());

            yield return StartCoroutine(_LoadStopAbilityEffects());

            yield return StartCoroutine(_LoadInitialAttackBuffEffects());
            yield return StartCoroutine(_LoadCounterEffects());

		    yield return StartCoroutine(stageDataManager._LoadFaceCopyResources());

            //キャラ位置ソート
			SetCircleRarity();
			
			// Polls once per fixed update until the rarity circles report that they are
			// initialized.
			while(CheckCircleRarityInitialize() == false)
			{
				yield return YieldInstructionCache.WaitForFixedUpdate;
			}

			// On resume the rarity circle animations are started, while the fresh-round branch
			// stops them.
			RarityCircleAnimationAllStart();

			SetTurnAnimation();

			//演出のみのため毎回消させる
			SetTurnCursorOff();

			SetDispNikuNoCurtain();
			
			SetDispDamageAttackUp();

			SetDispEvasion();
            SetDispStopAbility();
            SetDispInitialAttackBuff(false);

            // ResumeInvisibility is yielded directly instead of being wrapped in StartCoroutine.
            yield return ResumeInvisibility();

			UpdateGankyouIfNeeded();

            SetDispCounterAbility();
			
			yield return StartCoroutine(SetGigantificationEffect(G_Ring.G_PhaseID));
			
			//召喚士リング初期化
			_summonsRingInReset();
			
			//入力クリア
			InputManager.ReqSmash();
			
			//矢印初期化
			_InitArrow();
			
			// Skill hit, skill use and tag run IDs go back to -1, the skill hit list is emptied
			// and the tag character count returns to 1.
			G_SklHitID  = -1;
			G_SklHitIDSub  = -1;
            G_SkillHitIdList.Clear();
            G_SklUseID  = -1;
			G_TagRunID	 = -1;
			G_TagChrCnt	 = 1;
			
			//キャラ位置ソートフラグON
			SortFlag    = true;
			
			//アナライザ初期化
			RingAna.TotalDamage = 0;
			RingAna.MaxHit		= 0;
			RingAna.G_NakanoDispF = false;        // 寄生虫　表示・非表示制御のため
	        RingAna.G_NakanoOnceF = false;
			
	        HitManager.Reset();
			
			_SerchTargetSingleID();

            // Turn-level bundles are prepared after the round-level bundles loaded at the start of
            // this branch.
            yield return StartCoroutine(TurnInitAssetBundleManager());

			RingRope.Instance.ResetChangeEffectAllRope();

			//各キャラのスキルに必要な汎用変数をリセットする
			// 一部共通処理なので呼びだし側に region指定がある
			// 抹殺/干渉/蘇生/残虐/料理/図鑑/因果/神の手
			resetSkillAct();
			//--------------------
			//円形ゲージ等の表示
			charaDispUpdate();
			
			//リアル矢印の表示消去
			_SetArrowAllOFF();
			
			// The round number sprite is shown with its second argument set to true on resume and
			// to false on a fresh round.
			yield return StartCoroutine(StageObject.Instance.SetRoundNumSprite((int)tmpround,true));
	
	
			// For each of the four panels whose character is in use, only the character whose
			// index equals G_Ring.G_PhaseID gets the turn effect. All of them get the skill effect
			// set off according to whether the character is stopped.
			for(int i = 0;i < 4; i++ )
			{
				if( !G_Ring.ChrList[i].chkUseChara() ) continue; //居ないキャラはスルー

                if (i == G_Ring.G_PhaseID )
                {
                    G_ChrInfo[i].SetPanelTurnEffectOn();
                    G_ChrInfo[i].SetSkillEffectOFF(ChkCharaStop(i));
				}
                else
                {
                    G_ChrInfo[i].SetPanelTurnEffectOFF();
                    G_ChrInfo[i].SetSkillEffectOFF(ChkCharaStop(i));
				}
			}
			
			// The resume branch calls _HpBarDisp(true) and _UpdateLifePC(false), the reverse of
			// the fresh-round arguments.
			_HpBarDisp(true);
			_UpdateLifePC(false);
			G_Item.RoundInit();
			
			//ラウンドがかわったのでなにもの召喚リセット
			RingItemManager.ResetAll();
			RingKizunaObjManager.ResetAllObj();
			GimicManager.Instance.ResetGimic();
			RingExObjManager.ResetAllObj();
			RingPlayerExObjManager.ResetAllObj();

            //キャラ位置ソートの為に一度実行しておく。リング入場の発射停止ができてしまう暫定処理
            _SortChrBall();

			//背景更新を即座にしないとリセットしている効果が見えない敵が出る。ラウンドを戻すギミックとどろどろリングによって起こる
			StageObject.Instance.SetRingBgTile();

			//ポールギミック
			RingRope.Instance.SetPoleSprite();

			// On resume the ring gimmicks are not set up again. The coroutine only waits, once per
			// fixed update, for the volcano, rakurai or hell canvas gimmick to finish its own
			// initialization.
			if (CanvasDataTypeExtensions.isVolcanoCanvas(G_Ring.G_RingType))
			{
				while(!GimicManager.Instance.VolcanoChkInit())
				{
					yield return YieldInstructionCache.WaitForFixedUpdate;
				}
			}
			else if (CanvasDataTypeExtensions.IsRakuraiCanvas(G_Ring.G_RingType))
			{
				while(GimicManager.Instance.RakuraiInitialized == false)
				{
					yield return YieldInstructionCache.WaitForFixedUpdate;
				}
			}
			else if (G_Ring.G_RingType == Niku.Models.Data.CanvasData.Type.HellCanvas)
			{
				while(!GimicManager.Instance.HellCanvasChkInit())
				{
					yield return YieldInstructionCache.WaitForFixedUpdate;
				}
			}

			//最後に載せたエフェクトを放置してキャラクターが登場するのを防ぐための無害化
			AuthModel.PlayData.over_transitionsts = 1234;

            // SeqBattlePreLoad runs on every resume, while a fresh round runs it only in R01 or on
            // single-round stages.
            yield return StartCoroutine(SeqBattlePreLoad());

            //バトル音開始
            if ( !G_LoseStartFlg ) _PlayRoundBGM();
            // Once applied, the resume data is reset, and the now empty data is passed to
            // ComStageResetDataUpdate with false.
            G_ResumeData.Reset();
            ComStageResetDataUpdate(G_ResumeData,false);
			
		    if ( G_ResumeShotF )
		    {
		    	// A restored shot that used a skill sets status flag 4 on the phase character.
		    	// When tagSkillDeckNumber is not -1, the tagged character gets the same flag.
		    	if(G_ResumeShot.useSkill)
				{
		    		G_Ring.ChrList[G_Ring.G_PhaseID].setStatusFlag(4ul); 
	            	if(G_ResumeShot.tagSkillDeckNumber != -1) 
					{
	            		G_Ring.ChrList[G_ResumeShot.tagSkillDeckNumber].setStatusFlag(4ul); 
		    		}
		    	}
                // 点滅終了中、ポーズから再開してる以外はエフェクトのセットアップを行う
				if ( !G_LoseStartFlg  )
				{
					skillEffectSetup(false);
				}
			}

            UIManager.CtrlNowLoading(false, true, true);

            if (K_IsLoadingScreen == true)
            {
                K_IsLoadingScreen = false;
                // The loading-screen flag is cleared before the 0.5-second title fade, so the fade
                // runs once.
                yield return StartCoroutine(this.GamePageScene.HideStageTitle(0.5f));
            }

        	yield return YieldInstructionCache.WaitForFixedUpdate;
			AuthModel.PlayData.roundMoveFlag = false;   // ロードが完了したので、移動してもいいように

			// コンティニューの処理
			bool wait = false;
			// ResumeContinueIfNeeded reports through a callback. wait becomes true on every
			// callback, but G_ContinueFlg is set only when isComplete is true. The loop below
			// polls once per fixed update until the callback has run.
			this.GamePageScene.ResumeContinueIfNeeded((bool isComplete) =>
			{
				if (isComplete)
				{
					G_ContinueFlg = true;
				}

				wait = true;
			});

			while (wait == false)
			{
				yield return YieldInstructionCache.WaitForFixedUpdate;
			}

			// There are three outcomes. A continue enters LOSE and plays the continue effect; a
			// lose start enters LOSE through _PhaseLose(true); otherwise input starts.
			if (G_ContinueFlg)
			{
				// 負け状態からコンティニューではじめる
				SetPhaseSts(PHASE_STS.LOSE);
				_ExecContinueEffect();
			}
            else if (G_LoseStartFlg)
            {
	            // 負け状態からはじめる
				SetPhaseSts(PHASE_STS.LOSE);
                _PhaseLose(true);
            }
			// リアルのキャラを発射可能に
			else
			{
				// G_PhaseSts is written directly here, bypassing SetPhaseSts, so no log line is
				// written and G_PhaseSub is not reset.
				G_PhaseSts = PHASE_STS.INPUTINIT;
			}
        }
        else
        {
            //キャラ位置ソートフラグON
            SortFlag = true;
            // Fresh-round branch: the round's assets are prepared before any ring setup.
            tmpround = StageDataManager.Instance.GetRoundNo(-1);
            
            // ラウンドごとのアセットバンドル準備（ラウンドセットアップよりこちらを先に）
			yield return StartCoroutine(this.RoundInitAssetBundleManager(tmpround));
			yield return YieldInstructionCache.WaitForFixedUpdate;

			// The ropes are synced after the round's bundles are ready.
			RingRope.Instance.syncRope();

			// 調整中の共闘は処理
			if (tmpround == NIKU_ENUMS.ROUNDNO.R01 && K_IsMultiplayerMode == true)
			{
				// 共闘の調整完了を待つ
				var isStateSynced = false;
				// In multiplayer R01 the coroutine waits for the state-sync callback, polling once
				// per fixed update.
				WaitForStateSync(false, () =>
					{
						isStateSynced = true;
					});

				while (!isStateSynced)
				{
					yield return YieldInstructionCache.WaitForFixedUpdate;
				}
			}
			
			if (null == G_Ring)
            {
                G_Ring = new RingStatus();
                G_Ring.SetMatSpriteObj(G_Transform.FindChild("LayerMove/LayerBOT/R3000/RingMat/ring08_ringmat").GetComponent<UISprite>(), (int)tmpround);
            }
			if (null == G_Item)
            {
                G_Item = new ItemStatus();
                G_Item.StageInit();
            }

            //リングの状態Init？　G_Ringの初期化
            G_Ring.resetRing(false);
            	//RoundNO.NONEもちょっと特別-
            	if (tmpround == NIKU_ENUMS.ROUNDNO.R01 || StageDataManager.Instance.GetTotalRoundNum (-1) == 1 )
				{
					RingCashManager.SetupCashDataStage();	//ラウンドがリフレッシュされる要素あり
				}
				else
				{
            		RingCashManager.SetupCashDataRound();	//ラウンドがリフレッシュされる要素あり
				}
            
            //状態を読み込んだ後にリングの状態を反映させる
            ringDispInit();

            //ニクの護りのロード
            yield return StartCoroutine(_LoadNikuNoCutainEffects());

			//漢の護レロード
			yield return StartCoroutine(_LoadGoukanoKusodikaraEffects());

			yield return StartCoroutine (_LoadEvasionEffects());

			yield return StartCoroutine (_LoadStunEvasionEffects());

			yield return StartCoroutine (_LoadStopAbilityEffects());

            yield return StartCoroutine (_LoadInitialAttackBuffEffects());
            yield return StartCoroutine(_LoadCounterEffects());

            //キャラ位置ソート
            SetCircleRarity();

            while (CheckCircleRarityInitialize() == false)
			{
				yield return YieldInstructionCache.WaitForFixedUpdate;
			}

			// On a fresh round the rarity circle animations are stopped rather than started.
			RarityCircleAnimationAllStop();

			SetTurnAnimation();

			SetTurnCursorOff();

			//各キャラのスキルに必要な汎用変数をリセットする
			resetSkillAct();
			//--------------------
			//円形ゲージ等の表示
			charaDispUpdate();

			//リアル矢印の表示消去
			_SetArrowAllOFF();

			//最初のキャラ以外は円形ゲージ等を消しておく --
			for(int i = 0;i < 4; i++ )
			{
				if( !G_Ring.ChrList[i].chkUseChara() )continue; //居ないキャラはスルー

                // Panels are switched off only in round NONE or R01; later rounds leave them as
                // they are.
                if (tmpround == NIKU_ENUMS.ROUNDNO.NONE || tmpround == NIKU_ENUMS.ROUNDNO.R01)
                {
                    G_ChrInfo[i].SetPanelTurnEffectOFF();
                    G_ChrInfo[i].SetSkillEffectOFF(ChkCharaStop(i));
				}
			}
			// Arguments are the reverse of the resume branch: the HP bar gets false and the life
			// update gets true.
			_HpBarDisp(false);
			_UpdateLifePC(true);

			G_Item.RoundInit();

			//ラウンドがかわったのでなにもの召喚リセット
			RingItemManager.ResetAll();
			// Skill items are reset only in PVP, matching the fact that they are set up only in
			// PVP.
			if(GetBattleMode() == SessionMode.PVP )
			{
				RingSkillItemManager.ResetAll();
			}

			RingKizunaObjManager.ResetAllObj();

			GimicManager.Instance.ResetGimic();

			RingExObjManager.ResetAllObj();
			RingPlayerExObjManager.ResetAllObj();

            //キャラ位置ソートの為に一度実行しておく。リング入場の発射停止ができてしまう暫定処理 
            _SortChrBall();

			//背景更新を即座にしないとリセットしている効果が見えない敵が出る。ラウンドを戻すギミックとどろどろリングによって起こる
			StageObject.Instance.SetRingBgTile();

			//9round目に再度溶岩・噴火を降臨させる
			if (CanvasDataTypeExtensions.isVolcanoCanvas(G_Ring.G_RingType))
			{
				// Volcano and rakurai timing counters are reset to 0, and the count for timing 0
				// is read from stage data before the first setup is awaited. PanishmentX and hell
				// canvas rings use their own setup calls.
				GimicManager.Instance.G_VolcanoTiming = 0;
				int _volNum = StageDataManager.Instance.GetRingVolcanoNum(GimicManager.Instance.G_VolcanoTiming);
				yield return StartCoroutine(GimicManager.Instance.GimicVolcanoFirstSetUp (_volNum));
			}
			else if (CanvasDataTypeExtensions.IsRakuraiCanvas(G_Ring.G_RingType))
			{
				GimicManager.Instance.G_RakuraiTiming = 0;
				int _rakuNum = StageDataManager.Instance.GetRingRakuraiNum(GimicManager.Instance.G_RakuraiTiming);
				yield return StartCoroutine(GimicManager.Instance.GimicRakuraiFirstSetUp(_rakuNum));
			}
			else if (G_Ring.G_RingType == Niku.Models.Data.CanvasData.Type.PanishmentX)
			{
				yield return StartCoroutine(PaniXSetup());
			}
			else if (G_Ring.G_RingType == Niku.Models.Data.CanvasData.Type.HellCanvas)
			{
				GimicManager.Instance.GimicHellCanvasSetUp();
			}
			
			//ポールギミック
			RingRope.Instance.SetPoleSprite();

			// Ring上のIn前ギミック
			yield return StartCoroutine(PhaseRoundBeforeStartGimmick());

            // ラウンド演出
			if (tmpround != NIKU_ENUMS.ROUNDNO.NONE)
            {
				// The round number sprite is skipped for round NONE.
				yield return StartCoroutine(StageObject.Instance.SetRoundNumSprite((int)tmpround,false));
            }
            
            // リング入場するキャラたちの現在位置を保存する
			if (tmpround == NIKU_ENUMS.ROUNDNO.R01)
			{
	        	// In R01, and on single-round stages, each of the four balls stores its
	        	// character's current ring position as G_FinishChrPos. Only R01 also clears
	        	// G_KKDFlg.
	        	G_KKDFlg = false;

				{	int i = 0;
					while(i < 4)
					{
                    	G_ChrBall[i].G_FinishChrPos = G_Ring.ChrList[i].nowpos;
                		i++;
					}
				}
			}
            else if (StageDataManager.Instance.GetTotalRoundNum (-1) == 1 )
			{
				{	int i = 0;
                    while (i < 4)
                    {
                        G_ChrBall[i].G_FinishChrPos = G_Ring.ChrList[i].nowpos;
                        i++;
					}
				}
			}
			
            // 一回きりのアセットを読み込む
            if (tmpround == NIKU_ENUMS.ROUNDNO.R01 || StageDataManager.Instance.GetTotalRoundNum (-1) == 1)
			{
	            yield return StartCoroutine(SeqBattlePreLoad());
            }
            
            //バトル音に変更
            _RingInInit();
            
            _PlayRoundBGM();
            
            UIManager.CtrlNowLoading(false, true, true);

            //ローディング画面を開けた状態で持ち越してきたので、ローディング画面を閉める
            if (K_IsLoadingScreen == true)
            {
                K_IsLoadingScreen = false;
                // Outside PVP the stage title is faded out; in PVP only the flag is cleared.
                if ( GetBattleMode() != SessionMode.PVP )
				{
                	yield return StartCoroutine(this.GamePageScene.HideStageTitle(0.5f));
                }
            }

			//ポールリング入場演出が表示されるまで数フレに1回かフレームずらす
        	yield return YieldInstructionCache.WaitForFixedUpdate;

			//「プレイヤー紹介」はAシーケンスへ
			
			//ラウンド開始直後にマップを開くと、RingIn演出中も開けるのはここだけ
			// 初回、またはラウンド切り替わり時専用タイミングをセットアップ
			// （これまでの　タイミングだと、ローディング保持中はマップ開けている）
			if(tmpround != NIKU_ENUMS.ROUNDNO.R01 && tmpround != NIKU_ENUMS.ROUNDNO.NONE)
			AuthModel.PlayData.over_transitionsts = 2;	//演出中輪っかタッチ禁止  
			
        	// リングIn演出中キャラ減少　豆ピョンピョン
			UnityEngine.Coroutine cr = StartCoroutine(_ChrRingInPvE());
			// The ring-in coroutine is held in a handle and awaited before the round is marked
			// ready.
			yield return cr;
			
			// 移動演出＆UI＆アセットのロードが完了した
			AuthModel.PlayData.roundMoveFlag = false;   

			// Tutorial hooks: R01 gets the battle-start scene and R02 a boss line. A round value
			// of 0 gets the boss scene only when GetBossSlot returns something other than -1.
			if(tmpround == NIKU_ENUMS.ROUNDNO.R01)
            {
            	// チュートリアル用の演出を入れる
            	yield return StartCoroutine(StageDataManager.Instance.TurorialOnBattleStart());
            }
            else if (tmpround == NIKU_ENUMS.ROUNDNO.R02)
            {
            	// チュートリアル用の演出を入れる
            	yield return StartCoroutine(StageDataManager.Instance.TurorialOnAshuramanBossSerifu());
            }
            else if ((int)tmpround == 0)
            {
            	// Normalラウンドに出現するボス	r10 r20
                if (RingCashManager.GetBossSlot() != -1)
                {
                	// チュートリアル用の演出を入れる
                	yield return StartCoroutine(StageDataManager.Instance.TurorialOnBossAppearShocked());
				}
			}
			
			if (StageDataManager.Instance.ChkKizunaBoxEntry())
			{
				yield return StartCoroutine(SetKizunaBox());
			}

            // Round healing is applied after the optional kizuna box.
            _updateRoundHeal();

            //地面更新
            var coList = new List<UnityEngine.Coroutine>();
            // All four rope effect coroutines are started before any is awaited, so they run side
            // by side, and WaitForCoroutineGroup waits for the whole list.
            coList.Add(StartCoroutine(RingRope.Instance.ChangeTopRopeEffect()));
            coList.Add(StartCoroutine(RingRope.Instance.ChangeBottomRopeEffect()));
            coList.Add(StartCoroutine(RingRope.Instance.ChangeLeftRopeEffect()));
            coList.Add(StartCoroutine(RingRope.Instance.ChangeRightRopeEffect()));
            yield return this.WaitForCoroutineGroup(coList);

			//Ring入場からあとに状態セット
            G_PhaseSts = PHASE_STS.INIT;
            // ラウンド開始演出
            if (tmpround != NIKU_ENUMS.ROUNDNO.NONE)
            {
            	//ラウンド開始演出のキャラクターアニメーション・メタコレ増加
            	while (_StartRoundAnimation()==false)
            	{
					// _StartRoundAnimation is polled once per fixed update until it returns true,
					// then _WaitRoundAnimationEnd is polled the same way. Both are skipped for
					// round NONE.
					yield return YieldInstructionCache.WaitForFixedUpdate;
				}

                // ラウンド開始演出のテロップ立ち上がりを待つ
            	while (_WaitRoundAnimationEnd()==false)
				{
					yield return YieldInstructionCache.WaitForFixedUpdate;
				}
            }
        }

		// メニュー画面で進行できるか？
		AuthModel.PlayData.menu_push_F = false;

        //フェーズ処理を可能に
        K_EnablePhaseProcess = true;

		//フェーズ処理に渡す為にここで待つ
		while (G_FightSts == FIGHT_STS.FIGHT) { yield return YieldInstructionCache.WaitForFixedUpdate; }
        //フェーズ処理を不可能に
        K_EnablePhaseProcess = false;

        // Unused assets are released after the round's fight has ended.
        Resources.UnloadUnusedAssets();
        yield break;
    }
	
	
	/*
	 * 各処理への。ラウンド変更時の初期化を初期化する
	 */
    private void ringDispInit(bool _restoreF = false)
    {
		// G_LastHitFlag is cleared before the panels are refreshed.
		G_LastHitFlag = false;
		// PVP uses statusDispInitPvP. From here both variants are called with _comsync set to
		// false, and charaDispInit runs afterwards in either case.
		if(isPvpMode)
		{
			statusDispInitPvP(_restoreF,false);
		}
		else
		{
			statusDispInit(_restoreF,false);
		}
		
		charaDispInit();  
    }

	private void statusDispInit(bool _restoreF = false, bool _comsync = false)
	{
        NIKU_ENUMS.ROUNDNO round = StageDataManager.Instance.GetRoundNo();  //残虐専用
		List<PlayerHeroData> playHeroList = StageDataManager.Instance.GetBattleDeckHerosListData;  //残虐専用
		// blFirstTurn is true when G_RoundTurnNum is 1 and is passed to getSkillCnt for allies.
		bool blFirstTurn = false;
		// 先行
		if((int)G_RoundTurnNum == 1 )
		{
			blFirstTurn = true;
		}
		int i;
		// Each of the 20 ring slots falls into one case: not used, so it is hidden; the local
		// client's own character; or an ally that is alive, not dead and has not left. Any other
		// slot is left untouched.
		for( i=0;i<20;i++ )
		{
			//  NoDisp(バトル未起用)
			if(!G_Ring.ChrList[i].chkUseChara() )
			{
				SetCharaDispOFF(i);
			} 
			// 自分
			else if(ChkMyClientPlayer(i))
			{
                // Own panels are skipped outside NONE and R01 unless restoring. For example, a
                // fresh R03 keeps the old panel, while restoring in R03 refreshes it.
                if (round != NIKU_ENUMS.ROUNDNO.NONE && round != NIKU_ENUMS.ROUNDNO.R01 && !_restoreF)
					continue;
				else
				{	
					bool isStopped = ChkCharaStop(i);
					// The second argument is true unless the call is a com sync.
					G_ChrInfo[i].SetChrDisp(G_Ring.ChrList[i].getSkillCnt(), _comsync ? false : true, isStopped);

					//表示初期化
					G_ChrInfo[i].SetSkillEffectOFF(isStopped);
				}
			}
			// 仲間 
			else if((true == G_Ring.ChrList[i].chkAliveChara()) && (true == (!G_Ring.ChrList[i].chkDeadChara())) && (false == G_Ring.ChrList[i].chkLeaveChara()))
			{
                // An ally's panel count is recalculated when restoring or when that character is
                // not stopped.
                if (_restoreF || !ChkCharaStop(i))
                {
					int nPanelCnt = G_Ring.ChrList[i].getSkillCnt(blFirstTurn);
					// The two "not yet attacked" checks differ: with _comsync it is i > G_PhaseID,
					// otherwise i >= G_PhaseID. With G_PhaseID 2 and i = 2, the sync path keeps
					// the count while the other path sets it to 0.
					if (_comsync)
                    {
						//まだ攻撃していない場合はパネルを0にしておく
						if (i > G_Ring.G_PhaseID && ChkTeamAtack(i) && ChkCharaCom(i) && StageDataManager.Instance.ChkEnemyAttackAction(i, G_Ring.ChrList[i].getEnemyAliveTurn(), G_Ring.ChrList[i].isBreakOn, false))
                        {
                            nPanelCnt = 0;
                        }
                    }
                    else
                    {
						//まだ攻撃していない場合はパネルを0にしておく
						if (i >= G_Ring.G_PhaseID && ChkTeamAtack(i) && ChkCharaCom(i) && StageDataManager.Instance.ChkEnemyAttackAction(i, G_Ring.ChrList[i].getEnemyAliveTurn(), G_Ring.ChrList[i].isBreakOn,false))
                        {
							nPanelCnt = 0;
                        }

						// On the non-sync path the resulting count is written to the life bar
						// through SetAtkctValue.
						G_ChrLife[i].SetAtkctValue(nPanelCnt, false);
                    }
                }

			}
		}
		
	}
}
