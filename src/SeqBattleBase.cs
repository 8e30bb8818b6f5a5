/*
 * Runs the closing steps of the AdrenalineBridge sequence, loads battle resources in stages,
 * records battle analytics, saves and reloads sync state, and rebuilds the battle display after a
 * restore. The AdrenalineBridge methods all work from one AdrenalineBridgeExecutionInfo: damage is
 * applied first, then the attacker and receiver finishing animations run side by side, and cleanup
 * puts every living character back to its waiting display. Resource loading moves from stage to
 * round to turn or enemy action through StageDataManager.Instance. Its AssetBundleCompleteFlag is
 * set when a turn or enemy-action load finishes. _SaveState and _LoadState must keep the same
 * field order, because the stream is read back in sequence.
 */
using System;
using System.Collections;
using UnityEngine;
using Valtetec.Models.Data;

public partial class SeqBattle : UIBase
{
    /// <summary>
    /// ACTUAL_SP_UpdateDmage's result is cast to int and treated as a running total. The popup
    /// shows only the increase over execInfo.totalDamage, and then the stored total is updated.
    /// Example: stored 300, returned 450, so the popup shows 150 and totalDamage becomes 450.
    /// </summary>
    IEnumerator _AdrenalineBridge_ApplyDamage(AdrenalineBridgeExecutionInfo execInfo)
    {
        int damage = (int)ACTUAL_SP_UpdateDmage(
            execInfo.rcvMainId,
            execInfo.skillUseId,
            execInfo.oneHitDamage,
            -1,
            NIKU_ENUMS.HIT_COUNT_TYPE.LAST
        );
        // The increase must be worked out here, before the next line overwrites totalDamage; doing
        // it afterwards would always show 0. The popup is placed with G_SklHitID and G_SklUseID,
        // not with the ids held in execInfo.
        SetHitDmagePos(G_SklHitID, G_SklUseID, damage - execInfo.totalDamage, false, false, true);
        execInfo.totalDamage = damage;

        // A 0.30 second pause after each hit, so successive calls space out their popups.
        yield return this.WaitForFixedSeconds(0.30f);
    }

    /// <summary>
    /// The receiver's head and body angles are zeroed first. Then both finishing coroutines start
    /// at once, and this method resumes only when WaitForCoroutineGroup reports both done.
    /// </summary>
    IEnumerator _AdrenalineBridge_Finishing(AdrenalineBridgeExecutionInfo execInfo)
    {
        execInfo.rcvMainBall.SetHeadOnlyAngle(0.0f);
        execInfo.rcvMainBall.SetBodyOnlyAngle(0.0f);

        var coList = new System.Collections.Generic.List<Coroutine>();
        coList.Add(StartCoroutine(_AdrenalineBridge_Finishing_Atk((execInfo))));
        coList.Add(StartCoroutine(_AdrenalineBridge_Finishing_Rcv((execInfo))));
        yield return this.WaitForCoroutineGroup(coList);
    }

    IEnumerator _AdrenalineBridge_Finishing_Atk(AdrenalineBridgeExecutionInfo execInfo)
    {
        // The Z rotation offset of every attacker is cleared before any jump starts, so the jump
        // turn begins from an upright pose.
        execInfo.ApplyToAtk(
            (chrStatus) =>
            {
                chrStatus.chrBall.SetOffsetRotZ(0.0f);
            }
        );

        var coList = new System.Collections.Generic.List<Coroutine>();
        execInfo.ApplyToAtk(
            (chrStatus) =>
            {
                // Each attacker jumps 100 units away from the receiver. If its x is greater than
                // the receiver's, it jumps right and turns by -179, otherwise left and +179. The
                // target x is clamped to ±(300 - sizeH). Example: x 250, sizeH 40, receiver at 0
                // gives a target of 350, clamped to 260.
                var self_turn_dir_left = (chrStatus.nowpos.x > execInfo.rcvMainStatus.nowpos.x);
                var the_jump_dir = (self_turn_dir_left ? Vector3.right : Vector3.left);
                var the_target_pos = chrStatus.nowpos + the_jump_dir * 100;
                the_target_pos.x = Mathf.Clamp(the_target_pos.x, -300 + chrStatus.sizeH, 300 - chrStatus.sizeH);
                chrStatus.chrBall.SetCommonJumpTurn((Vector2)chrStatus.nowpos, (Vector2)the_target_pos, 100.0f, 3.0f, (self_turn_dir_left ? -1.0f : 1.0f) * 179.0f, 0.0f);

                // Each attacker's WaitForConfReady coroutine is collected, so the wait below lasts
                // until every attacker's jump has settled.
                coList.Add(StartCoroutine(chrStatus.chrBall.WaitForConfReady()));
            }
        );
        yield return this.WaitForCoroutineGroup(coList);
    }
    IEnumerator _AdrenalineBridge_Finishing_Rcv(AdrenalineBridgeExecutionInfo execInfo)
    {
        // Nothing happens for a receiver that is no longer alive, so this coroutine then ends at
        // once. Otherwise two fades run one after the other: a 0.2 second move, then a 0.10 second
        // vertical bob.
        if (execInfo.rcvMainStatus.isEnemyAlive)
        {
            var curPos = execInfo.rcvMainStatus.nowpos;
            // The receiver keeps its x but moves to the smaller y of the main and sub attackers.
            // The two-argument Vector3 constructor leaves the target's z at 0.
            var lowestY = System.Math.Min(execInfo.atkMainStatus.nowpos.y, execInfo.atkSubStatus.nowpos.y);
            var targetPos = new Vector3(curPos.x, lowestY);

            yield return StartCoroutine(NORVIRIX.Fade.FloatFade(
                (t) =>
                {
                    // QuadOut easing runs the 0.2 second move from the captured start position to
                    // the target. setNowPos writes the new position on every step.
                    var pos = NORVIRIX.Fade.Lerp(curPos, targetPos, t, NORVIRIX.Easing.QuadOut);

                    execInfo.rcvMainStatus.setNowPos(pos);
                },
                0.2f
            ));
            yield return StartCoroutine(NORVIRIX.Fade.FloatFade(
                (t) =>
                {
                    // The offset is only vertical, lerped between 0 and 15. Its weight comes from
                    // NikuMath.LerpWave over t and is then eased with QuadOut. It is applied
                    // through SetOffsetPos, so nowpos is left untouched.
                    var offset = Vector3.up * NORVIRIX.Fade.Lerp(0.0f, 15.0f, NikuMath.LerpWave(0.0f, 1.0f, t, NikuMath.EASINGWAVE.LinearWave), NORVIRIX.Easing.QuadOut);
                    execInfo.rcvMainBall.SetOffsetPos(offset);
                },
                0.10f
            ));
        }
    }

    /// <summary>
    /// execInfo.CleanUp runs before anything else. Three separate passes over all participants then
    /// follow, and each touches only characters whose isEnemyAlive is true: WAIT pattern, Z
    /// rotation reset, idle on. Defeated characters keep whatever display they were left with.
    /// </summary>
    void _AdrenalineBridge_CleanUp(AdrenalineBridgeExecutionInfo execInfo)
    {
        execInfo.CleanUp();

        execInfo.ApplyToAll(
            (chrStatus) =>
            {
                if ( chrStatus.isEnemyAlive ) { SetCharaPat(chrStatus.chrid, NIKU_ENUMS.DISPPAT.WAIT); }
            }
        );
        execInfo.ApplyToAll(
            (chrStatus) =>
            {
                if ( chrStatus.isEnemyAlive ) { chrStatus.chrBall.SetOffsetRotZ(0.0f); }
            }
        );
        execInfo.ApplyToAll(
            (chrStatus) =>
            {
                if ( chrStatus.isEnemyAlive ) { chrStatus.chrBall.ChgChrIdleON(); }
            }
        );
        // The ids of the main and sub attackers and of the receiver are handed over as one array.
        _DispSpChrEffectJump(true, new int[]{execInfo.atkMainId, execInfo.atkSubId, execInfo.rcvMainId, execInfo.rcvMainId});
        // The attackers' life gauges are shown again only when ChkMyClientEnemy holds for the main
        // attacker. The receiver's gauge also needs the receiver to still be alive.
        if ( ChkMyClientEnemy(execInfo.atkMainId) )
        {
            execInfo.ApplyToAtk(
                (chrStatus) =>
                {
                    chrStatus.chrLife.SetGuageDispON();
                }
            );
        }
        if ( ChkMyClientEnemy(execInfo.rcvMainId) && execInfo.rcvMainStatus.isEnemyAlive )
        {
            execInfo.rcvMainLife.SetGuageDispON();
        }
        // Move speed is zeroed for every entry in G_Ring.ChrList, not just the characters that
        // took part.
        G_Ring.ChrList.ForEach(
            (chrStatus) =>
            {
                chrStatus.setMoveSpd(0.0);
            }
        );
    }

    /*
    これはある一つのブレで表示されるエフェクトを取得する関数。
    */
    public GameObject _GetAbilityEffectPrefab(string _abilityName)
    {
        // Lookup order: first the asset bundle memory cache by bare name, then Resources under
        // "AbilityEffect/", and last the "CommonEffect/blank" prefab with an error log. Callers
        // normally get a placeholder instead of null; the result is null only if the blank is
        // missing too.
        string pass = "AbilityEffect/";
        GameObject gameobj = UnityAssetBundleLoader.instance.GetBattlePrefabFromMemoryCache(_abilityName) as GameObject;
        if ( gameobj == null )
            gameobj = Resources.Load(pass + _abilityName) as GameObject;
        if (gameobj == null)
        {
            gameobj = Resources.Load("CommonEffect/blank") as GameObject;
            Debug.LogError(_abilityName + "というものはなかった");
        }
        return gameobj;
    }

    private IEnumerator StageInitResource()
    {
        // The loader is awaited in full, then the result is checked again. A failed check only
        // logs a warning, and the battle state still moves on to STGSETUP.
        yield return StartCoroutine(InitBattleAssetBundl());

        //読み込み完了チェック
        if (CheckBattleAssetBundl() == false)
        {
            Debug.LogWarning("バトル用AssetBundl読み込みエラー");
        }

        G_BattleSts = BATTLE_STS.STGSETUP;
    }

    private IEnumerator InitBattleAssetBundl()
    {
        // One frame is skipped before checking. Loading happens only when CheckBattleAssetBundl
        // reports that something is missing, so a second call with everything present loads
        // nothing.
        yield return null;
        if (CheckBattleAssetBundl() == false)
        {
            if(isNotPvpMode)
            {
                yield return StartCoroutine(StageDataManager.Instance.GetHerosdChrAtlas());
                yield return StartCoroutine(StageDataManager.Instance.GetHeroIconTexture());
                
                // GetSetRoundInt is called directly, not started as a coroutine. It is called only
                // in PvE, the mode where CheckBattleAssetBundl also requires TotalRoundInt to be
                // non-zero.
                StageDataManager.Instance.GetSetRoundInt();
            }
            else
            {
                yield return StartCoroutine(StageDataManager.Instance.GetHerosdChrAtlasPvP());
                yield return StartCoroutine(StageDataManager.Instance.GetHeroIconTexturePvP());
            }
        }
        yield break;
    }

    //読み込み済みファイルが残ってないかのチェック
    private static bool CheckBattleAssetBundl()
    {
        // A null list counts the same as an empty one. Both modes need character atlases and icon
        // textures, and only PvE also rejects a TotalRoundInt of 0.
        if (isNotPvpMode)
        {
            if( StageDataManager.Instance.sdChrAtlasList == null || StageDataManager.Instance.sdChrAtlasList.Count == 0 )
            { return false; }
            if( StageDataManager.Instance.IconTextureList == null || StageDataManager.Instance.IconTextureList.Count == 0 )
            { return false; }
            if(StageDataManager.Instance.TotalRoundInt == 0)
            { return false; }
        }
        else
        {
            if ( StageDataManager.Instance.sdChrAtlasList == null || StageDataManager.Instance.sdChrAtlasList.Count == 0 )
            { return false; }
            if( StageDataManager.Instance.IconTextureList == null || StageDataManager.Instance.IconTextureList.Count == 0 )
            { return false; }
        }
        return true;
    }

    public IEnumerator RoundInitAssetBundleManager(NIKU_ENUMS.ROUNDNO RoundInt)
    {
        // NowRoundInt is chosen first. A raw value of 0 selects TotalRoundInt, NONE selects 1, and
        // any other value is used as the round number, so ROUNDNO cast to 3 gives NowRoundInt 3.
        // The 0 test runs before the NONE test.
        yield return YieldInstructionCache.WaitForFixedUpdate;

        System.Collections.Generic.List<Coroutine> retwk = new System.Collections.Generic.List<Coroutine>();
        
        if (isNotPvpMode)
        {
            if((int)RoundInt == 0)
            {
                StageDataManager.Instance.NowRoundInt = StageDataManager.Instance.TotalRoundInt;
            }
            else
            if(RoundInt == NIKU_ENUMS.ROUNDNO.NONE)
            {
                StageDataManager.Instance.NowRoundInt = 1;
            }
            else
            {
                StageDataManager.Instance.NowRoundInt = (int)RoundInt;
            }

            // Enemy atlases and combo prefabs are requested only when the round has an entry in
            // RoundEnemyDataList and its list is non-empty. Rope, mat, boss texture, kizuna box
            // and background loads are always started in PvE.
            if (StageDataManager.Instance.RoundEnemyDataList.ContainsKey(StageDataManager.Instance.NowRoundInt))
            {
                System.Collections.Generic.List<Valtetec.Models.Data.RoundEnemyData> _list = StageDataManager.Instance.RoundEnemyDataList[StageDataManager.Instance.NowRoundInt];

                if (_list != null && _list.Count > 0)
                {
                    retwk.Add(StartCoroutine( StageDataManager.Instance.GetRoundEnemysdChrAtlas(_list) ));
                    retwk.Add(StartCoroutine( StageDataManager.Instance.GetRoundEnemyComboPrefab(_list) ));
                }
            }

            retwk.Add(StartCoroutine(StageDataManager.Instance.GetRingRopeAtlas()));
            retwk.Add(StartCoroutine(StageDataManager.Instance.GetRingMatAtlas()));
            retwk.Add(StartCoroutine(StageDataManager.Instance.GetBossHeroFullTexture()));
            retwk.Add(StartCoroutine(StageDataManager.Instance.GetSetRoundKizunaBoxData()));
            retwk.Add( StartCoroutine( StageDataManager.Instance.GetBattleBgAtlas() ) );
        }
        else
        {
            retwk.Add( StartCoroutine( StageDataManager.Instance.GetHeroFullTexturePvP() ) );
            retwk.Add( StartCoroutine( StageDataManager.Instance.GetRingRopeAtlasPvP() ) );
            retwk.Add( StartCoroutine( StageDataManager.Instance.GetRingMatAtlasPvP() ) );
            retwk.Add( StartCoroutine( StageDataManager.Instance.GetBattleBgAtlasPvP() ) );
        }

        // Every coroutine was already started above, so they run at the same time. Yielding on
        // each in turn just waits until the slowest one has finished.
        foreach(Coroutine cr in retwk)
        {
            yield return cr;
        }

        yield return YieldInstructionCache.WaitForFixedUpdate;
    }

    //どうも長くなりがちなので、ターン開始前に読み込ませたり。
    public IEnumerator TurnInitAssetBundleManager()
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        if (isNotPvpMode)
        {
            //使用するチャージ攻撃読み込み
            System.Collections.Generic.List<Coroutine> retwk = new System.Collections.Generic.List<Coroutine>();
            
            // The loads are keyed on the character whose phase it is. In PvE they happen only when
            // ChkCharaPlayer holds for that character, and the rope atlas is reloaded only once
            // G_RoundTurnNum is past 1. isBreakOn selects the hold atlases' variant.
            int _chrid = G_Ring.G_PhaseID;
            #region プレイヤーキャラのアセットバンドル データ取得

            if (ChkCharaPlayer(_chrid))
            {
                if((int)G_RoundTurnNum > 1)
                {
                    retwk.Add(StartCoroutine(StageDataManager.Instance.GetRingRopeAtlas()));
                }
                retwk.Add(StartCoroutine(StageDataManager.Instance.GetSpecialHoldAtlas(_chrid, G_Ring.ChrList[_chrid].isBreakOn)));
                retwk.Add(StartCoroutine(StageDataManager.Instance.GetTagSpecialHoldAtlas(_chrid, G_Ring.ChrList[_chrid].isBreakOn)));
                retwk.Add(StartCoroutine( StageDataManager.Instance.GetSkillEffectPrefab(_chrid) ));
                retwk.Add(StartCoroutine( StageDataManager.Instance.GetSkillOnomatopoeiaPrefab(_chrid) ));

                foreach (Coroutine cr in retwk)
                {
                    yield return cr;
                }
                yield return YieldInstructionCache.WaitForFixedUpdate;

                // The rope cache is set up only after every load and one more fixed update have
                // finished.
                RingCashManager.SetupCashDataRope();
            }

#endregion

            // This runs in PvE even when the current character is not a player and nothing was
            // loaded. This method only ever sets AssetBundleCompleteFlag to true; it never clears
            // it beforehand.
            Resources.UnloadUnusedAssets();

            //準備完了フラグ
            StageDataManager.Instance.AssetBundleCompleteFlag = true;
        }
        else
        {
            //使用するチャージ攻撃読み込み
            System.Collections.Generic.List<Coroutine> retwk = new System.Collections.Generic.List<Coroutine>();

            // PvP loads do not depend on whether the phase character is a player. The rope atlas
            // again waits for round turn 2 or later, and the rope cache is rebuilt on every call.
            int _chrid = G_Ring.G_PhaseID;
            if ((int)G_RoundTurnNum > 1)
            {
                retwk.Add( StartCoroutine( StageDataManager.Instance.GetRingRopeAtlasPvP() ) );
            }

            retwk.Add(StartCoroutine( StageDataManager.Instance.GetSkillEffectPrefabPvP(_chrid) ));
            retwk.Add(StartCoroutine( StageDataManager.Instance.GetSpecialHoldAtlasPvP(_chrid) ));

            foreach (Coroutine cr in retwk)
            {
                yield return cr;
            }
            yield return YieldInstructionCache.WaitForFixedUpdate;

            RingCashManager.SetupCashDataRope();

            Resources.UnloadUnusedAssets();

            //準備完了フラグ
            StageDataManager.Instance.AssetBundleCompleteFlag = true;
        }
        
    }
    //どうも長くなりがちなので、ターン開始前に読み込ませたり。
    public IEnumerator EnemyActionInitAssetBundleManager(int _chrid)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        System.Collections.Generic.List<Coroutine> retwk = new System.Collections.Generic.List<Coroutine>();

        // The flag is cleared before any load starts, so code polling it sees false for the whole
        // load. It is set back to true at the end, together with G_EnemyResourceReady.
        StageDataManager.Instance.AssetBundleCompleteFlag = false;

        // _chrid indexes G_Ring.ChrList directly, with no range check. isBreakOn selects the
        // variant for the hold, face and tag-hold assets.
        retwk.Add(StartCoroutine(StageDataManager.Instance.GetSpecialHoldAtlas(_chrid, G_Ring.ChrList[_chrid].isBreakOn)));
        retwk.Add(StartCoroutine(StageDataManager.Instance.GetSpecialFaceTexture(_chrid, G_Ring.ChrList[_chrid].isBreakOn)));
        retwk.Add(StartCoroutine(StageDataManager.Instance.GetTagSpecialHoldAtlas(_chrid, G_Ring.ChrList[_chrid].isBreakOn)));
        retwk.Add(StartCoroutine(StageDataManager.Instance.GetSkillOnomatopoeiaPrefab(_chrid)));
        retwk.Add(StartCoroutine( StageDataManager.Instance.GetSkillEffectPrefab(_chrid) ));
        // The enemy attack action is set up right away, while the asset loads are still running.
        // Its last argument is true only when G_RoundTurnNum is 0.
        StageDataManager.Instance.SetEnemyAttackAction(_chrid, G_Ring.ChrList[_chrid].getEnemyAliveTurn(), G_Ring.ChrList[_chrid].isBreakOn, (int)G_RoundTurnNum == 0);

        foreach (Coroutine cr in retwk)
        {
            yield return cr;
        }
        yield return YieldInstructionCache.WaitForFixedUpdate;
        
        StageDataManager.Instance.AssetBundleCompleteFlag = true;
        G_EnemyResourceReady = true;
    }

    //現在使用中プレイヤーキャラ情報取得
    public Niku.Models.Data.PlayerHeroData GetPlayerHeroData(int _id)
    {
        System.Collections.Generic.List<Niku.Models.Data.PlayerHeroData> _list;

        // The deck list is chosen by mode. Null is returned for a missing list or an id out of
        // range, so with 4 heroes an id of 4 or -1 gives null. Every logging method below depends
        // on this.
        if(isNotPvpMode)
        {
            _list = StageDataManager.Instance.GetBattleDeckHerosListData;
        }
        else
        {
            _list = StageDataManager.Instance.GetPvPDeckHerosListData;
        }

        if ( _list == null || _list.Count <= _id || _id < 0)
            return null;

        return _list[_id];
    }

    //戦闘ログ用関数
    public int GetLogRound()
    {
        // A round number of 0 is replaced by the total round count, so a round reported as 0 in a
        // 5-round stage is logged as round 5.
        int _round = (int)StageDataManager.Instance.GetRoundNo();

        if ( _round == 0 ) _round = StageDataManager.Instance.GetTotalRoundNum();

        return _round;
    }

    public int GetRecoverHpValue(int chrId, int _value)
    {
        // HP is read from global::RingStatus, not looked up through chrId. Any value above the
        // missing HP is cut down to it: now 80 and max 100 turn a heal of 50 into 20, while a heal
        // of 15 stays at 15.
        var nowHp = (int) global::RingStatus.GetLifeVal();
        var maxHp = (int) global::RingStatus.GetLifeMax();

        if ( _value > (maxHp - nowHp) ) _value = maxHp - nowHp;

        return _value;
    }

    //特殊攻撃ログ記録
    public void SetBattleLog_SpecialData()
    {
        // A log entry is written only when hero data exists for G_SklUseID and ChkMyClientPlayer
        // accepts it. PvE records the round from GetLogRound, and PvP records G_TurnNum.
        Niku.Models.Data.PlayerHeroData _data = null;

        if ((_data = GetPlayerHeroData(G_SklUseID)) == null)
            return;

        if (!ChkMyClientPlayer(G_SklUseID))
            return;

        if(isNotPvpMode)
        {
            StageDataManager.Instance.battleAnalyticData.LogHeroUsingSpecialData( GetLogRound(), _data);
        }
        else
        {
            StageDataManager.Instance.pvpBattleAnalyticData.LogHeroUsingSpecialData((int)G_TurnNum, _data);
        }
    }

    //タッグスキルログ記録
    public void SetBattleLog_TagSpecialData()
    {
        // Same checks and round/turn choice as the special log, for the tag skill of the hero in
        // G_SklUseID.
        Niku.Models.Data.PlayerHeroData _data = null;

        if ((_data = GetPlayerHeroData(G_SklUseID)) == null)
            return;

        if (!ChkMyClientPlayer(G_SklUseID))
            return;

        if(isNotPvpMode)
        {
            StageDataManager.Instance.battleAnalyticData.LogHeroUsingTagSpecialData( GetLogRound(), _data);
        }
        else
        {
            StageDataManager.Instance.pvpBattleAnalyticData.LogHeroUsingTagSpecialData((int)G_TurnNum, _data);
        }
    }

    //アイテムドロップログ記録
    public void SetBattleLog_ItemDrop(int _itemId)
    {
        // Drops need no hero data and no client check, so every drop passed in is logged.
        if(isNotPvpMode)
        {
            StageDataManager.Instance.battleAnalyticData.LogDropBattleItemData(GetLogRound(), _itemId);
        }
        else
        {
            StageDataManager.Instance.pvpBattleAnalyticData.LogDropBattleItemData( (int)G_TurnNum, _itemId);
        }
    }

    //アイテム取得ログ記録
    public void SetBattleLog_ItemGet(int _itemId, int _heroId)
    {
        // Both the hero data lookup and ChkMyClientPlayer are keyed on _heroId, not on the current
        // skill user.
        Niku.Models.Data.PlayerHeroData _data = null;

        if ((_data = GetPlayerHeroData(_heroId)) == null)
            return;

        if (!ChkMyClientPlayer(_heroId))
            return;

        if(isNotPvpMode)
        {
            StageDataManager.Instance.battleAnalyticData.LogGetBattleItemData(GetLogRound(), _data, _itemId);
        }
        else
        {
            StageDataManager.Instance.pvpBattleAnalyticData.LogGetBattleItemData((int)G_TurnNum, _data, _itemId);
        }
    }

    //HP回復ログ記録
    public void SetBattleLog_RecoveryHPData(int chrId, int _value, SeqBattle_LogConst.RecoverType _type)
    {
        // A None recovery type is never logged. There is no ChkMyClientPlayer check here, the
        // amount is first clamped by GetRecoverHpValue, and both modes pass GetLogRound as the
        // round.
        if (_type == SeqBattle_LogConst.RecoverType.None) return;

        Niku.Models.Data.PlayerHeroData _data = null;

        if ((_data = GetPlayerHeroData(chrId)) == null)
            return;

        _value = GetRecoverHpValue(chrId, _value);

        if (isNotPvpMode)
        {
            StageDataManager.Instance.battleAnalyticData.LogRecoveryHPData(GetLogRound(), _data, (int)_type, _value);
        }
        else
        {
            StageDataManager.Instance.pvpBattleAnalyticData.LogRecoveryHPData(GetLogRound(), _data, (int)_type, _value);
        }
    }
#region  :================ 状態保存 ================:

	/// <summary>
	/// Write takes a ref argument, so each KKDResultData member is copied into a local before
	/// writing. The order here is the exact order _LoadState reads in; inserting or moving a field
	/// would shift every later value.
	/// </summary>
	public void _SaveState(ByteStream writeOnlyData)
    {
        writeOnlyData.Write(ref G_LoseStartFlg);
        writeOnlyData.Write(ref G_KKDFlg);
        writeOnlyData.Write(ref G_KKDFixedFlg);
        writeOnlyData.Write(ref KKDSuccessFlag);
        writeOnlyData.Write(ref KKDResultDataIsNull);
        float _attackUpRate  = KKDResultData.attackUpRate;
        int   _attackUpTurns = KKDResultData.attackUpTurns;
        float _canScrubTime  = KKDResultData.canScrubTime;
        float _hpHealRate    = KKDResultData.hpHealRate;
        bool  _isAwake       = KKDResultData.isAwake;
        bool  _isSuccess     = KKDResultData.isSuccess;
        writeOnlyData.Write(ref _attackUpRate);
        writeOnlyData.Write(ref _attackUpTurns);
        writeOnlyData.Write(ref _canScrubTime);
        writeOnlyData.Write(ref _hpHealRate);
        writeOnlyData.Write(ref _isAwake);
        writeOnlyData.Write(ref _isSuccess);
        writeOnlyData.Write(ref G_ContinueFlg);
        writeOnlyData.Write(ref G_TurnNum);
        writeOnlyData.Write(ref G_RoundTurnNum);
        // The enum is written as its int value, and _LoadState turns it back into
        // PVPSectionData.FinishHoldBonus.
        var asInt = (int) G_FinishHold;
        writeOnlyData.Write(ref asInt);
    }

	public void _LoadState(ByteStream readOnlyData)
    {
        // Each Read gets the ref target and the current in-memory value. It also gets a callback
        // that sends a "Desynchronized" message naming the field through
        // BattleLogger.LogException.
        readOnlyData.Read(ref G_LoseStartFlg, G_LoseStartFlg, assertFailLog => BattleLogger.LogException(string.Format("Desynchronized G_LoseStartFlg: {0}", assertFailLog)));
        readOnlyData.Read(ref G_KKDFlg,       G_KKDFlg,       assertFailLog => BattleLogger.LogException(string.Format("Desynchronized G_KKDFlg: {0}",       assertFailLog)));
        readOnlyData.Read(ref G_KKDFixedFlg,  G_KKDFixedFlg,  assertFailLog => BattleLogger.LogException(string.Format("Desynchronized G_KKDFixedFlg: {0}",  assertFailLog)));
        readOnlyData.Read(ref KKDSuccessFlag, KKDSuccessFlag, assertFailLog => BattleLogger.LogException(string.Format("Desynchronized KKDSuccessFlag: {0}", assertFailLog)));
        readOnlyData.Read(ref KKDResultDataIsNull, KKDResultDataIsNull, assertFailLog => BattleLogger.LogException(string.Format("Desynchronized KKDResultDataIsNull: {0}", assertFailLog)));
        // The KKD members are read into default-valued locals, with the current KKDResultData
        // values as the second argument. Each one is copied back into KKDResultData right after
        // its read.
        float _attackUpRate  = default(float);
        int   _attackUpTurns = default(int);
        float _canScrubTime  = default(float);
        float _hpHealRate    = default(float);
        bool  _isAwake       = default(bool);
        bool  _isSuccess     = default(bool);
        readOnlyData.Read(ref _attackUpRate,  KKDResultData.attackUpRate,  assertFailLog => BattleLogger.LogException(string.Format("Desynchronized _attackUpRate: {0}",  assertFailLog)));
        KKDResultData.attackUpRate = _attackUpRate;
        readOnlyData.Read(ref _attackUpTurns, KKDResultData.attackUpTurns, assertFailLog => BattleLogger.LogException(string.Format("Desynchronized _attackUpTurns: {0}", assertFailLog)));
        KKDResultData.attackUpTurns = _attackUpTurns;
        readOnlyData.Read(ref _canScrubTime,  KKDResultData.canScrubTime,  assertFailLog => BattleLogger.LogException(string.Format("Desynchronized _canScrubTime: {0}",  assertFailLog)));
        KKDResultData.canScrubTime = _canScrubTime;
        readOnlyData.Read(ref _hpHealRate,    KKDResultData.hpHealRate,    assertFailLog => BattleLogger.LogException(string.Format("Desynchronized _hpHealRate: {0}",    assertFailLog)));
        KKDResultData.hpHealRate = _hpHealRate;
        readOnlyData.Read(ref _isAwake,       KKDResultData.isAwake,       assertFailLog => BattleLogger.LogException(string.Format("Desynchronized _isAwake: {0}",       assertFailLog)));
        KKDResultData.isAwake = _isAwake;
        readOnlyData.Read(ref _isSuccess,     KKDResultData.isSuccess,     assertFailLog => BattleLogger.LogException(string.Format("Desynchronized _isSuccess: {0}",     assertFailLog)));
        KKDResultData.isSuccess = _isSuccess;
        readOnlyData.Read(ref G_ContinueFlg,  G_ContinueFlg,  assertFailLog => BattleLogger.LogException(string.Format("Desynchronized G_ContinueFlg: {0}",  assertFailLog)));
        readOnlyData.Read(ref G_TurnNum,      G_TurnNum,      assertFailLog => BattleLogger.LogException(string.Format("Desynchronized G_TurnNum: {0}",      assertFailLog)));
        readOnlyData.Read(ref G_RoundTurnNum, G_RoundTurnNum, assertFailLog => BattleLogger.LogException(string.Format("Desynchronized G_RoundTurnNum: {0}", assertFailLog)));
        // asInt starts from the current G_FinishHold, so it serves both as the ref target and as
        // the value passed for comparison. It is then cast back to the enum.
        var asInt = (int) G_FinishHold;
        readOnlyData.Read(ref asInt, asInt, assertFailLog => BattleLogger.LogException(string.Format("Desynchronized G_FinishHold: {0}", assertFailLog)));
        G_FinishHold = (PVPSectionData.FinishHoldBonus) asInt;
    }

    public void SaveShotData(TurnInfo shotData)
    {
            SectionDataManager.instance.battleSectionData.SaveShotData(shotData);
    }

    /// <summary>
    /// A TurnInfo of type EXECUTE is built from the current turn number, the start and end vectors,
    /// the skill flag, the tag partner id, both hit ids and the current boost damage rate.
    /// </summary>
    public TurnInfo CreateCurrentShotData()
    {
        var retTurnInfo = new TurnInfo(
            (int)G_TurnNum,
            TurnInfoType.EXECUTE,
            G_VectST,
            G_VectED,
            G_SkillUseFlag,
            (int)getTagPartnerID(),
            G_SklHitID,
            G_SklHitIDSub,
            BoostGauge.boostDamageRate
        );

        return retTurnInfo;
    }

#endregion

#region  :================ 描画コントロール ================:
    //技エフェクト周りのセットアップ
    private void skillEffectSetup(bool _comsync = false)
    {
        // When a phase character is set (G_PhaseID is not -1) and its skill count is 0, its icon
        // is lit. The loop then covers slots 0 to 3. Only the phase slot gets the turn panel
        // effect, and each slot's skill effect is on when its skill count is 0. BackFireOFF is
        // called whether or not the slot is in a skill.
        _SetupLinkBlight(true);
        if( G_Ring.G_PhaseID != -1 )
        {
            if(G_Ring.ChrList[G_Ring.G_PhaseID].getSkillCnt() == 0)
            {
                SetIconBlightON(G_Ring.G_PhaseID);
            }
        }
        int _inSklCnt = 0;
        int _inSklChrId = -1;
        for(int i=0; i<4; i++)
        {
            if(i == G_instance.G_Ring.G_PhaseID)
            {
                G_instance.G_ChrInfo[i].SetPanelTurnEffectOn();
            }
            else
            {
                G_instance.G_ChrInfo[i].SetPanelTurnEffectOFF();
            }

            if(G_Ring.ChrList[i].getSkillCnt() == 0)
            {
                G_ChrInfo[i].SetSkillEffectON(ChkCharaStop(i));
            }
            else
            {
                G_ChrInfo[i].SetSkillEffectOFF(ChkCharaStop(i));
            }

            if(G_Ring.ChrList[i].isInSkill == true)
            {
                _inSklCnt++;
                if( i != G_Ring.G_PhaseID )
                {
                    _inSklChrId = i;
                }
                SetSkillDispON(i);
                G_ChrBall[i].BackFireOFF();
                SetSkillAttackON(i);
            }
            else
            {
                SetSkillDispOFF(i);
                G_ChrBall[i].BackFireOFF();
            }
        }
        //2人以上が同時に技発動状態なら発動を続けてる方の効果
        if( _inSklCnt == 2 && _inSklChrId != -1)
        {
            // This needs exactly two slots in a skill, one of them not the phase character.
            // Example: slots 1 and 3 in a skill with phase 1 gives a count of 2 and a character id
            // of 3, so 3 gets the link effect.
            _ExecLinkBlight(_inSklChrId);
        }
        //ターン途中からの合流なら、ラインは無効
        if(_comsync == true)
        {
            _SetLinkLineAllOFF();
        }
    }

    public void RestoreBattleScene( bool _comsync )
    {
        // The PvE or PvP restore is picked with the same isNotPvpMode switch used elsewhere in
        // this class.
        if( isNotPvpMode )
        {
            _RestoreBattleScenePVE( _comsync );
        }
        else
        {
            _RestoreBattleScenePVP( _comsync );
        }
    }

    public void _RestoreBattleScenePVE( bool _comsync )
    {
        // Slots 0 to 19 are checked with the strict (true) forms of the alive and dead checks. A
        // slot that is unused, has left, is not alive or is dead is hidden, with idle and counter
        // effects cleared. Every other slot gets WAIT and has its buff, debuff, counter and
        // knockdown effects restored.
        charaDispInit();
        charaDispUpdate();

        for (int i = 0; i < 20 ; i++)
        {
            bool _flg = true;
            if (!G_Ring.ChrList[i].chkUseChara() )
            {
                _flg = false;
            }
            if(G_Ring.ChrList[i].chkLeaveChara() )
            {
                _flg = false;
            }
            if(!G_Ring.ChrList[i].chkAliveChara(true) )
            {
                _flg =false;
            }
            if (G_Ring.ChrList[i].chkDeadChara(true))
            {
                _flg = false;
            }
            if (_flg == false)
            {
                SetCharaDispOFF(i);
                G_ChrBall[i].ChgChrIdleOFF();
                G_ChrBall[i].ClrCounterEffect();
            }
            else
            {
                SetCharaPat(i, NIKU_ENUMS.DISPPAT.WAIT);

                // The boss that gets the weak marker is the left boss slot. If there is none and
                // GetMBossCount is above 0, GetMBossSlot is used instead. This lookup runs once
                // for each visible slot.
                int _bossSlot = G_Ring.GetBossSlotL();
                if (_bossSlot == -1 && GetMBossCount() > 0)
                {
                    _bossSlot = GetMBossSlot();
                }
                if (_bossSlot != -1)
                {
                    G_Ring.ChrList[_bossSlot].setStatusFlag(ChrStatus.CHR_USESTS_WEAKON);
                    G_ChrBall[_bossSlot].SetWeakON();
                }
                G_ChrBall[i].RestoreDefenceUpEffect();
                G_ChrBall[i].ResetBatStatusEffectALL();
                G_ChrBall[i].RestorePowerUpDownEffect();
                G_ChrBall[i].RestoreSpeedDownEffect();
                G_ChrBall[i].RestoreAttrCoefUpEffect();
                G_ChrBall[i].RestoreBlackWidowCurseEffect();
                G_ChrBall[i].RestoreSmashPursuitIconEffect();
                G_ChrBall[i].RestoreSlashPursuitIconEffect();
                if (G_Ring.ChrList[i].isInCounter == true)
                {
                    G_ChrBall[i].StartCounterEffect();
                }
                if(G_Ring.ChrList[i].IsKnockedOut == true) {
                    G_ChrBall[i].StartKnockedDownEffect();
                }
            }
        }

        G_instance._UpdateLifePC(false);
        // Slots 4 to 19 get a second pass that uses the false forms of the checks. A hitpoint of 0
        // also counts as gone, and the boss slot takes a separate branch.
        for(int i=4; i<20; i++)
        {
            int _hp = G_Ring.ChrList[i].getHitpoint();
            if(!G_Ring.ChrList[i].chkUseChara() ||
                !G_Ring.ChrList[i].chkAliveChara(false) ||
                (G_Ring.ChrList[i].chkDeadChara(false)) ||
                G_Ring.ChrList[i].chkLeaveChara()
                || (_hp == 0)
                )
            {
                // The boss branch applies only when ChkBossUse(-1, true) holds and GetBossSlot
                // matches this slot. For a dead gimmick boss, the HP bar is always hidden and its
                // fire turned off. For a normal boss, the bar is hidden only when _comsync is
                // false.
                if( RingCashManager.ChkBossUse(-1, true) && RingCashManager.GetBossSlot() == i)
                {
                    if( RingCashManager.ChkBossUse(-1, false) )
                    {
                        //スロット番号逆転ギミックボス死亡
                        G_Ring.ChrList[i].clrStatusFlag(ChrStatus.CHR_USESTS_WEAKON);
                        G_ChrBall[i].SetWeakOFF();
                        G_IngameUIManager.HideBossHpBar( );
                        SetBossFireOFF(i);
                    }
                    else
                    {
                        //通常ボス死亡
                        G_Ring.ChrList[i].clrStatusFlag( ChrStatus.CHR_USESTS_WEAKON );
                        G_ChrBall[i].SetWeakOFF();
                        if ( _comsync == false )
                        {
                            G_IngameUIManager.HideBossHpBar();
                        }
                    }
                }
                else
                {
                    // A gone non-boss enemy has its gauge hidden, and any pending damage animation
                    // is cleared.
                    G_ChrLife[i].SetGuageDispOFF();
                    G_ChrLife[i].SetClearDamageAnime();
                }
            }
            else
            {
                if(RingCashManager.ChkBossUse(-1, true) && RingCashManager.GetBossSlot() == i)
                {
                    if( RingCashManager.ChkBossUse(-1, false) )
                    {
                        //スロット番号逆転ギミックボス生存
                        G_Ring.ChrList[i].setStatusFlag(ChrStatus.CHR_USESTS_WEAKON);
                        G_ChrBall[i].SetWeakON();
                        // A living gimmick boss gets its bar count from GetBossHpBarNum, using its
                        // isBreakOn, and RestoreBoss. A living normal boss always gets a bar count
                        // of 1.
                        G_IngameUIManager.SetBossNowHP(StageDataManager.Instance.GetBossHpBarNum(-1, G_Ring.ChrList[i].isBreakOn), G_Ring.ChrList[i].getHitpoint(), G_Ring.ChrList[i].getHitmax());
                        G_ChrBall[i].RestoreBoss();
                    }
                    else
                    {
                        //通常ボス生存
                        G_Ring.ChrList[i].setStatusFlag(ChrStatus.CHR_USESTS_WEAKON);
                        G_ChrBall[i].SetWeakON();
                        int _nowHp = G_Ring.ChrList[i].getHitpoint();
                        int _maxHp = G_Ring.ChrList[i].getHitmax();
                        G_IngameUIManager.SetBossNowHP(1, _nowHp, _maxHp);
                    }
                }
                else
                {
                    // Summoned characters get no life gauge. Other living enemies have the gauge
                    // shown and filled with their current hitpoint.
                    if (G_Ring.ChrList[i].chkSummonsChara() == false)
                    {
                        G_ChrLife[i].SetGuageDispON();
                        int _val = (int)G_Ring.ChrList[i].getHitpoint();
                        G_ChrLife[i].SetGuageValue(_val,true);
                    }
                }
                // The next-special fire takes priority over boss fire. Boss fire is shown only on
                // the left boss slot and only when no next special is pending.
                if(!G_Ring.ChrList[i].chkDeadChara(false) &&
                    !G_Ring.ChrList[i].chkLeaveChara() && 
                    G_Ring.ChrList[i].chkAliveChara(false) )
                {
                    if (GetChrStatus(i).getEmNextSp() == true)
                    {
                        SetNextSpFireOn(i, true);
                    }
                    else
                    {
                        if (G_instance.G_Ring.GetBossSlotL() == i)
                        {
                            SetBossFireON(i);
                        }
                    }
                }
            }
        }

        statusDispInit(true, _comsync);
        
        // skillEffectSetup gets the same _comsync flag, so a client joining mid-turn also has
        // every link line switched off.
        skillEffectSetup(_comsync);
        int turnCnt = (int)G_TurnNum;
        // The speed attack count is one less than the turn number, so turn 5 restores a count of
        // 4.
        StageObject.Instance.SetSpeedAttackCnt(( turnCnt - 1 ));

        //カーソル
        if(_comsync == false)
        {
            // The turn cursor is shown only when not joining mid-turn.
            SetTurnCursorOn(G_Ring.G_PhaseID, K_IsMultiplayerMode, K_IsMyTurn);
        }
        
        // When G_LoseStartFlg is set, the player team's dead effect is shown again after the
        // restore.
        if( G_LoseStartFlg == true)
        {
            _SetPCTeamDeadEffect();
        }
    }
    #endregion
}
