/*
 * Answers battle-time queries by character slot number (position, turn counts, HP, attack, size,
 * bomb settings, over-body state), supplies item-drop lottery weights and item values, and exposes
 * ring gimmick settings such as volcano, lightning, pitfall, rope and friction. Most public
 * getters branch on SeqBattle.isNotPvpMode, sending normal play to a "Bond" method and PvP to a
 * matching "PvP" method. Enemy lookups share one path: RoundEnemyDataList is keyed by NowRoundInt,
 * and the enemy index is the slot minus HeroDataListCnt, so RoundEnemyDataList and NowRoundInt
 * must be set before any enemy query. Player lookups read GetBattleDeckHerosListData or
 * RingStatus.Instance.ChrList, and the lottery getters read the tables that InitItemWeightTable
 * builds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

using Niku.Models.Data;
using Valtetec.Models.Data;
using RoundEnemyData = Valtetec.Models.Data.RoundEnemyData;

public partial class StageDataManager : MonoBehaviour {

    /// <summary>
    /// Reads isShotStartHit from the parameter block that the trap type's GetParam returns; nothing
    /// here is cached.
    /// </summary>
    public bool GetExobjHitFirst(EnemyTrapData.Type _type){

        var param = _type.GetParam();
        return param.isShotStartHit;
    }

    /// <summary>
    /// Same lookup as GetExobjHitFirst, but it returns the isFixPriority flag of the trap type's
    /// parameters.
    /// </summary>
    public bool GetExobjFixPriorityFlag(EnemyTrapData.Type _type){
        var param = _type.GetParam();
        return param.isFixPriority;
    }

    #region FUSION

    /// <summary>
    /// The result comes only from CheckOverBodyBond for the slot; the initial false is always
    /// overwritten.
    /// </summary>
    public bool CheckOverBody(int _slotno, int _stgno = -1)
    {
        bool bRESULT = false;
		bRESULT = this.CheckOverBodyBond(_slotno);
        return bRESULT;
    }

    /// <summary>
    /// Passes the slot and the three HP figures straight to CheckOverBodyTrnsBond, which decides
    /// whether the over-body transition applies.
    /// </summary>
    public bool CheckOverBodyTrns(int _slotno, int _maxHp, int _nowHp, int _MaxLossHp, int _stgno = -1)
    {
        bool bRESULT = false;
		bRESULT = this.CheckOverBodyTrnsBond(_slotno, _maxHp, _nowHp, _MaxLossHp);
        return bRESULT;
    }
	
    public RoundEnemyData.OverBodyType GetOverBodyPos(int _slotno)
    {
		// Face is only a placeholder; GetOverBodyPosBond always replaces it.
		RoundEnemyData.OverBodyType ovret = RoundEnemyData.OverBodyType.Face;
		ovret = this.GetOverBodyPosBond(_slotno);
        return ovret;
    }

    public bool CheckIsInOverBody(int _slotno, int _stgno = -1)
    {
        bool bRESULT = false;
		bRESULT = this.CheckIsInOverBodyBond(_slotno);
        return bRESULT;
    }

    public bool CheckSummonsChr(int _slotno)
    {
        bool bRESULT = false;
        bRESULT = this.CheckSummonsChrBond(_slotno);
        return bRESULT;
    }

    public int GetOverBodyMaxLossHp(int _slotno, int _maxHpBar, int _maxHpNum)
    {
        // The 100 is overwritten by GetOverBodyMaxLossHpBond, which gets both HP-bar figures
        // unchanged.
        int nRESULT = 100;
        nRESULT = this.GetOverBodyMaxLossHpBond(_slotno, _maxHpBar, _maxHpNum);
        return nRESULT;
    }

    public bool CheckBomberChr(int _slotno)
    {
        bool bRESULT = false;

        bRESULT = this.CheckBomberChrBond(_slotno);
        
        return bRESULT;
    }

    public int GetBomberRank(int _slotno)
    {
        int rank = this.GetBomberRankValue(_slotno);
        return rank;
    }

    public int GetBomberDamage(int _slotno)
    {
        int damage = this.GetBomberDamageValue(_slotno);
        return damage;
    }

    public float GetBomberArea(int _rank)
    {
        // The rank is clamped to 1..4 before indexing, so a rank of 0 reads entry 1 and a rank of
        // 7 reads entry 4; SuicideBombArea therefore needs at least five entries, and entry 0 is
        // never read.
        _rank = Mathf.Clamp(_rank, 1, 4);
        return SuicideBombArea[_rank];
    }

    public int GetBomberTurn(int _slotno)
    {
        int narret = this.GetBomberTurnCount( _slotno );
        return narret;
    }

	public float GetReflectionDecelerationRate(){
        // Outside PvP the rate is the constant 0.9; in PvP it is whatever
        // GetReflectionDecelerationRatePvP returns, cast to float.
        float reflectionDecelerationRate = 0.9f;

        if (SeqBattle.isNotPvpMode) {
            reflectionDecelerationRate = 0.9f;
        }
        else {
            reflectionDecelerationRate = (float)this.GetReflectionDecelerationRatePvP();
        }
        return reflectionDecelerationRate;
    }

	public float GetPierceDecelerationRate(){
        // The 0.7 start value is overwritten in both branches: normal play uses 0.8 and PvP uses
        // GetPierceDecelerationRatePvP.
        float piercedDecelerationRate = 0.7f;

        if (SeqBattle.isNotPvpMode) {
            piercedDecelerationRate = 0.8f;
        }
        else {
            piercedDecelerationRate = (float)this.GetPierceDecelerationRatePvP();
        }
        return piercedDecelerationRate;
    }

    //RoundEnemyデータの取得
    void GetSetRoundEnemyData()
    {
        // Each round's enemy list is stored under its roundNo. Dictionary.Add throws on a
        // duplicate roundNo, or on a second call without clearing RoundEnemyDataList first.
        List<RoundData> listRoundData = GetRoundListData;
        foreach (RoundData Data in listRoundData)
        {
            RoundEnemyDataList.Add(Data.roundNo, Data.roundEnemies);
        }
    }
    
    public IEnumerator GetSetRoundKizunaBoxData()
    {
		// Clears the previous round's boxes so that the list only ever holds drops for the current
		// round.
		if (RoundKizunaBoxDataList.Count > 0)
		{
			RoundKizunaBoxDataList.Clear ();
		}


		List<DropKizunaData> _val = battleSectionData.dropKizunaDataList;
		int _cnt = _val.Count;
		// Keeps only non-null, non-isNull entries whose roundNo equals NowRoundInt, so NowRoundInt
		// must already point at the current round. This coroutine finishes in a single step with
		// yield break.
		if (_cnt > 0) {
			foreach (DropKizunaData Data in _val) {
				if (Data != null && !Data.isNull && Data.roundNo == NowRoundInt) {
					RoundKizunaBoxDataList.Add (Data);
				}
			}
		}

		yield break;
    }

    //ROUNDデータの取得
    void GetSetRoundData()
    {
        List<RoundData> listRoundData = GetRoundListData;
        // Unlike GetSetRoundEnemyData, rounds are keyed by their 1-based position in the list (1,
        // 2, 3…), not by roundNo. A second call without clearing makes Add throw on key 1.
        int int_key = 1;
        foreach (RoundData Data in listRoundData)
        {
            RoundDataList.Add(int_key, Data);
            ++int_key;
        }
    }

    public void GetSetRoundInt()
    {
        // -1 marks "round not started yet"; GetRoundNoBond turns it into 1 the first time it runs.
        // TotalRoundInt comes from the stage's roundNum.
        NowRoundInt = -1;
        TotalRoundInt = GetStageData.roundNum;
    }

    NIKU_ENUMS.ROUNDNO GetRoundNoBond()
    {
        // The first query promotes the -1 sentinel to round 1, so this method changes shared round
        // state as well as reading it.
        if (NowRoundInt == -1) {
            NowRoundInt = 1;
        }

        if (TotalRoundInt == 1)
        {
            return NIKU_ENUMS.ROUNDNO.NONE;
        }

        // The final round maps to enum value 0 and earlier rounds map to their own number. With
        // TotalRoundInt 3: round 1 gives 1, round 2 gives 2, round 3 gives 0. A single-round stage
        // has already returned NONE above.
        NIKU_ENUMS.ROUNDNO nowround = (NIKU_ENUMS.ROUNDNO)((NowRoundInt == TotalRoundInt) ? 0 : NowRoundInt);

        int dataLen = System.Enum.GetValues(typeof(NIKU_ENUMS.ROUNDNO)).Length;

        // A round number larger than the number of ROUNDNO values falls back to NONE. For example,
        // with 5 enum values, round 6 of 8 yields NONE.
        if (dataLen < (int)nowround)
        {
            nowround = NIKU_ENUMS.ROUNDNO.NONE;
        }

        return nowround;
    }

	Vector2 GetCharaPOSBond(int _slotno)
    {
        // (0,0) is returned when an enemy slot has no entry for the current round or its index is
        // past the end of the list.
        Vector2 _pos_return = new Vector2(0 , 0 );

        bool bChkPlayer = SeqBattle.ChkCharaPlayer(_slotno);

        if (bChkPlayer)
        {
            // Players use their configured start position in the first round, and after that the
            // live nowpos2 from RingStatus, so they carry their position across rounds.
            if (NowRoundInt <= 1)
            {
                _pos_return = GetPlayerStartPos2(_slotno);
            }
            else
            {
                _pos_return = RingStatus.Instance.ChrList[_slotno].nowpos2;
            }
        }

        else
        {
            Dictionary<int, List<RoundEnemyData>> fooDict = RoundEnemyDataList;
            if (fooDict.ContainsKey(NowRoundInt))
            {
                // Enemy slots follow the hero slots. With HeroDataListCnt 4, slot 5 is enemy index
                // 1 of the current round, and that enemy's grid x,y is converted to a world
                // position by StageBlocktoPos.
                int EnemuIndex = (_slotno - this.HeroDataListCnt);

                if (fooDict[NowRoundInt].Count > EnemuIndex)
                {
                    _pos_return = NikuMath.StageBlocktoPos(fooDict[NowRoundInt][EnemuIndex].x, fooDict[NowRoundInt][EnemuIndex].y);
                }
            }
        }

        return _pos_return;
    }

    // ビックワンエフェクト関連
    shielded_int GetCharaMovturnCntBond(int _slotno, bool _obBreakFlag, int _alivecnt = 1)
    {
        // 5 is returned when the slot cannot be resolved. Players always report specialTurn, while
        // enemies report GetTurnToNextAttack for _alivecnt, read from overBodyEnemyData when
        // _obBreakFlag is set.
        int nRESULT = 5;

        var HerosList = this.GetBattleDeckHerosListData;

        //＊メモ＊
        //bool値は記入間違え防止の為に組んでる
        bool bChkPlayer = SeqBattle.ChkCharaPlayer(_slotno);

        if (bChkPlayer)
        {
            if (this.HeroDataListCnt > _slotno && _slotno >= 0)
            {
                nRESULT = HerosList[_slotno].specialTurn;
            }
        }

        else
        {
            Dictionary<int, List<RoundEnemyData>> fooDict = this.RoundEnemyDataList;
            if (fooDict.ContainsKey(this.NowRoundInt))
            {
                int EnemuIndex = (_slotno - this.HeroDataListCnt);

                if (fooDict[this.NowRoundInt].Count > EnemuIndex)
                {
                    if (!_obBreakFlag)
                    {
                        nRESULT = fooDict[this.NowRoundInt][EnemuIndex].GetTurnToNextAttack(_alivecnt);
                    }
                    else
                    {
                        nRESULT = fooDict[this.NowRoundInt][EnemuIndex].overBodyEnemyData.GetTurnToNextAttack(_alivecnt);
                    }
                }
            }
        }

        return (shielded_int)nRESULT;
    }

    public shielded_int GetCharaFirstMovturnCnt(int _slotno)
    {
        // Turn count at battle start: an enemy whose GetFirstAttackAction is not None gets 0, and
        // any other enemy gets GetTurnToNextAttack(1). Unresolved slots keep 5, and players use
        // specialTurn as in the later-turn variant.
        int nRESULT = 5;

        var HerosList = this.GetBattleDeckHerosListData;

        //＊メモ＊
        //bool値は記入間違え防止の為に組んでる
        bool bChkPlayer = SeqBattle.ChkCharaPlayer(_slotno);

        if (bChkPlayer)
        {
            if (this.HeroDataListCnt > _slotno && _slotno >= 0)
            {
                nRESULT = HerosList[_slotno].specialTurn;
            }
        }

        else
        {
            Dictionary<int, List<RoundEnemyData>> fooDict = this.RoundEnemyDataList;
            if (fooDict.ContainsKey(this.NowRoundInt))
            {
                int EnemuIndex = (_slotno - this.HeroDataListCnt);

                if (fooDict[this.NowRoundInt].Count > EnemuIndex)
                {
                    if ((int)fooDict[this.NowRoundInt][EnemuIndex].GetFirstAttackAction() != (int)AttackAction.None)
                    {
                        nRESULT = 0;
                    }
                    else
                    {
                        nRESULT = fooDict[this.NowRoundInt][EnemuIndex].GetTurnToNextAttack(1);
                    }
                }
            }
        }

        return (shielded_int)nRESULT;
    }

    // コンボエフェクト関連
    shielded_int GetCharaSklturnCntBond(int _slotno, bool _obBreakFlag, int _alivecnt = 1)
    {
        // Reads the same values as GetCharaMovturnCntBond; the only difference is the fallback,
        // which is 0 here instead of 5.
        int nRESULT = 0;

        var HerosList = this.GetBattleDeckHerosListData;

        //＊メモ＊
        //bool値は記入間違え防止の為に組んでる
        bool bChkPlayer = SeqBattle.ChkCharaPlayer(_slotno);

        if (bChkPlayer)
        {
            if (this.HeroDataListCnt > _slotno && _slotno >= 0)
            {
                nRESULT = HerosList[_slotno].specialTurn;
            }
        }

        else
        {
            Dictionary<int, List<RoundEnemyData>> fooDict = this.RoundEnemyDataList;
            if (fooDict.ContainsKey(this.NowRoundInt))
            {
                int EnemuIndex = (_slotno - this.HeroDataListCnt);

                if (fooDict[this.NowRoundInt].Count > EnemuIndex)
                {
                    if (!_obBreakFlag)
                    {
                        nRESULT = fooDict[this.NowRoundInt][EnemuIndex].GetTurnToNextAttack(_alivecnt);
                    }
                    else
                    {
                        nRESULT = fooDict[this.NowRoundInt][EnemuIndex].overBodyEnemyData.GetTurnToNextAttack(_alivecnt);
                    }
                }
            }
        }
        return (shielded_int)nRESULT;
    }

    public shielded_int GetCharaFirstSklturnCnt(int _slotno)
    {
        // Mirrors GetCharaFirstMovturnCnt, including the 0 for enemies with a first attack action,
        // but falls back to 0 instead of 5.
        int nRESULT = 0;

        var HerosList = this.GetBattleDeckHerosListData;

        //＊メモ＊
        //bool値は記入間違え防止の為に組んでる
        bool bChkPlayer = SeqBattle.ChkCharaPlayer(_slotno);

        if (bChkPlayer)
        {
            if (this.HeroDataListCnt > _slotno && _slotno >= 0)
            {
                nRESULT = HerosList[_slotno].specialTurn;
            }
        }

        else
        {
            Dictionary<int, List<RoundEnemyData>> fooDict = this.RoundEnemyDataList;
            if (fooDict.ContainsKey(this.NowRoundInt))
            {
                int EnemuIndex = (_slotno - this.HeroDataListCnt);

                if (fooDict[this.NowRoundInt].Count > EnemuIndex)
                {
                    if ((int)fooDict[this.NowRoundInt][EnemuIndex].GetFirstAttackAction() != (int)AttackAction.None)
                    {
                        //エネミーにコンボ無いはず
                        nRESULT = 0;
                    }
                    else
                    {
                        nRESULT = fooDict[this.NowRoundInt][EnemuIndex].GetTurnToNextAttack(1);
                    }
                }
            }
        }

        return (shielded_int)nRESULT;
    }

    // スキルパターン関連
    shielded_int GetCharaPatternCntBond(int _slotno, bool _obBreakFlag = false)
    {
        // Only player slots are read (specialTurn); enemy slots and _obBreakFlag leave the result
        // at 1.
        int nRESULT = 1;
        var HerosList = this.GetBattleDeckHerosListData;

        //＊メモ＊
        //bool値は記入間違え防止の為に組んでる
        bool bChkPlayer = SeqBattle.ChkCharaPlayer(_slotno);

        if (bChkPlayer)
        {
            if (this.HeroDataListCnt > _slotno && _slotno >= 0)
            {
                nRESULT = HerosList[_slotno].specialTurn;
            }
        }

        return (shielded_int)nRESULT;
    }

    // エネミー残りHP値取得関連
    shielded_int GetCharaHPBond(int _slotno, bool _obBreakFlag)
    {
        // Player slots are left at the 100 default; only enemy slots read hp, from
        // overBodyEnemyData when _obBreakFlag is set.
        int nRESULT = 100;

        bool bChkPlayer = SeqBattle.ChkCharaPlayer(_slotno);

        if (bChkPlayer)
        {
        }

        else
        {
            Dictionary<int, List<RoundEnemyData>> fooDict = this.RoundEnemyDataList;
            if (fooDict.ContainsKey(this.NowRoundInt))
            {
                int EnemuIndex = (_slotno - this.HeroDataListCnt);

                if (fooDict[this.NowRoundInt].Count > EnemuIndex)
                {
                    if (!_obBreakFlag)
                    {
                        nRESULT = fooDict[this.NowRoundInt][EnemuIndex].hp;
                    }
                    else
                    {
                        nRESULT = fooDict[this.NowRoundInt][EnemuIndex].overBodyEnemyData.hp;
                    }
                }
            }
        }

        // Any non-positive HP is replaced by 100, so a configured hp of 0 or -5 returns 100 and
        // the result is never zero or negative.
        return (shielded_int)((nRESULT <= 0) ? 100 : nRESULT);
    }


    // エネミーの攻撃力関連
    shielded_int GetCharaAtkPowBond(int _slotno, bool _obBreakFlag = false)
    {
        // Falls back to 1 when the slot cannot be resolved. Players read the hero's attack, and
        // enemies read their own attack or their over-body attack.
        int nRESULT = 1;

        var HerosList = this.GetBattleDeckHerosListData;

        //＊メモ＊
        //bool値は記入間違え防止の為に組んでる
        bool bChkPlayer = SeqBattle.ChkCharaPlayer(_slotno);

        if (bChkPlayer)
        {
            if (this.HeroDataListCnt > _slotno && _slotno >= 0)
            {
                //プレイヤー側
                nRESULT = HerosList[_slotno].attack;
            }
        }

        else
        {
            Dictionary<int, List<RoundEnemyData>> fooDict = this.RoundEnemyDataList;

            if (fooDict.ContainsKey(this.NowRoundInt))
            {
                int EnemuIndex = (_slotno - this.HeroDataListCnt);

                if (fooDict[this.NowRoundInt].Count > EnemuIndex)
                {
                    if (!_obBreakFlag)
                    {
                        //エネミー側
                        nRESULT = fooDict[this.NowRoundInt][EnemuIndex].attack;
                    }
                    else
                    {
                        //エネミーOVER
                        nRESULT = fooDict[this.NowRoundInt][EnemuIndex].overBodyEnemyData.attack;
                    }
                }
            }
        }

        return (shielded_int)nRESULT;
    }


    //戦闘キャラ表現IDの取得
    public string GetSkillEffectName(int _slotno, bool _obBreakFlag)
    {
        // Reads from the slot's live ChrStatus in RingStatus rather than the round tables, so the
        // slot must already exist in ChrList.
        ChrStatus charinfo = RingStatus.Instance.ChrList[_slotno];
        string nRESULT = charinfo.specialData.effectName;
        return nRESULT;
    }

    // エネミーデータの取得
    IBattleCharacterData GetBattleCharacterDataBond(int _slotno, bool _obBreakFlag)
    {
        // Starts from PlayerHeroDataGenerated.Null, so an unresolved slot returns that value,
        // never a C# null. For enemies the returned object is the round entry itself or its
        // overBodyEnemyData.
        IBattleCharacterData nRESULT = PlayerHeroDataGenerated.Null;
        //＊メモ＊
        //bool値は記入間違え防止の為に組んでる
        bool bChkPlayer = SeqBattle.ChkCharaPlayer(_slotno);

        if (bChkPlayer)
        {
            var HerosList = this.GetBattleDeckHerosListData;

            if (this.HeroDataListCnt > _slotno && _slotno >= 0)
            {
                //プレイヤー側
                nRESULT = HerosList[_slotno];
            }
        }

        else
        {
            Dictionary<int, List<RoundEnemyData>> fooDict = this.RoundEnemyDataList;

            if (fooDict.ContainsKey(this.NowRoundInt))
            {
                int EnemuIndex = (_slotno - this.HeroDataListCnt);

                if (fooDict[this.NowRoundInt].Count > EnemuIndex)
                {
                    if (!_obBreakFlag)
                    {
                        //エネミー側
                        nRESULT = fooDict[this.NowRoundInt][EnemuIndex];
                    }
                    else
                    {
                        //エネミーOVER
                        nRESULT = fooDict[this.NowRoundInt][EnemuIndex].overBodyEnemyData;
                    }
                }
            }
        }

        return nRESULT;
    }

    ulong GetCharaPropertyBond(int _slotno)
    {
        ulong nRESULT = 0;

        // Uses ChkCharaCom, not ChkCharaPlayer, to pick enemy slots; every other slot returns 0.
        bool bChkowner = SeqBattle.ChkCharaCom(_slotno);

        if (bChkowner)
        {
            //エネミー側
            Dictionary<int, List<RoundEnemyData>> fooDict = this.RoundEnemyDataList;

            if (fooDict.ContainsKey(this.NowRoundInt))
            {
                int EnemuIndex = (_slotno - this.HeroDataListCnt);

                // An enemy that is currently isInOverBody gets no property bits at all, whatever
                // its type.
                if (fooDict[this.NowRoundInt].Count > EnemuIndex && !fooDict[this.NowRoundInt][EnemuIndex].isInOverBody)
                {
                    if ((RoundEnemyData.Type)fooDict[this.NowRoundInt][EnemuIndex].type == RoundEnemyData.Type.Boss)
                    {
                        // Boss sets the single bit 1<<12 and MiddleBoss sets 1<<11; every other
                        // enemy type stays 0.
                        nRESULT = 4096ul;
                    }
                    else if ((RoundEnemyData.Type)fooDict[this.NowRoundInt][EnemuIndex].type == RoundEnemyData.Type.MiddleBoss)
                    {
                        nRESULT = 2048ul;
                    }
                }
            }
        }

        return nRESULT;
    }

    float GetCharaSizeBond(int _slotno)
    {
        float fRESULT = 1.0f;

        // Player size is the hero's sizeRate times 0.56, so a sizeRate of 2 gives 1.12.
        bool bChkPlayer = SeqBattle.ChkCharaPlayer(_slotno);

        if (bChkPlayer)
        {
            var HerosList = this.GetBattleDeckHerosListData;

            if (this.HeroDataListCnt > _slotno && _slotno >= 0)
            {
                fRESULT = HerosList[_slotno].heroData.sizeRate * 0.56f;
            }
        }
        else
        {
            // Enemy sizes are keyed by slot minus a fixed 4, not minus HeroDataListCnt, so slot 5
            // reads key 1 of EnmChrSizeList and gets the same 0.56 scaling.
            int EnemuIndex = (_slotno - 4);
            if (this.EnmChrSizeList.ContainsKey(EnemuIndex))
            {
                fRESULT = this.EnmChrSizeList[EnemuIndex] * 0.56f;
            }
        }

        // A non-positive size becomes 0.56, the scaled value of 1.0. An unresolved slot, however,
        // keeps the unscaled default of 1.0.
        if (fRESULT <= 0.0f){
            fRESULT = 0.56f;
        }

        return fRESULT;
    }

    bool CheckSummonsChrBond(int _slotno)
    {
        bool bRESULT = false;

        // Only enemy slots (ChkCharaCom) can be summons; player slots and unresolved enemies
        // return false.
        bool bChkowner = SeqBattle.ChkCharaCom(_slotno);

        if (bChkowner)
        {
            //エネミー側
            Dictionary<int, List<RoundEnemyData>> fooDict = this.RoundEnemyDataList;

            if (fooDict.ContainsKey(this.NowRoundInt))
            {
                int EnemuIndex = (_slotno - this.HeroDataListCnt);

                if (fooDict[this.NowRoundInt].Count > EnemuIndex)
                {
                    bRESULT = fooDict[this.NowRoundInt][EnemuIndex].summonsFlag;
                }
            }
        }
        return bRESULT;
    }

    bool CheckBomberChrBond(int _slotno)
    {
        bool bRESULT = false;

        // Returns the current-round enemy's hasBomb flag; other slots are false. GetBomberRank,
        // GetBomberDamage and GetBomberTurn read the rest of the bomb data through the helpers
        // below.
        bool bChkowner = SeqBattle.ChkCharaCom(_slotno);

        if (bChkowner)
        {
            //エネミー側
            Dictionary<int, List<RoundEnemyData>> fooDict = this.RoundEnemyDataList;

            if (fooDict.ContainsKey(this.NowRoundInt))
            {
                int EnemuIndex = (_slotno - this.HeroDataListCnt);

                if (fooDict[this.NowRoundInt].Count > EnemuIndex)
                {
                    bRESULT = fooDict[this.NowRoundInt][EnemuIndex].hasBomb;
                }
            }
        }
        return bRESULT;
    }

    int GetBomberRankValue(int _slotno)
    {
        // The default rank of 1 matches the lower clamp in GetBomberArea, so an unresolved slot
        // still maps to a valid area entry.
        int rank = 1;

        bool bChkowner = SeqBattle.ChkCharaCom(_slotno);

        if (bChkowner)
        {
            //エネミー側
            Dictionary<int, List<RoundEnemyData>> fooDict = this.RoundEnemyDataList;

            if (fooDict.ContainsKey(this.NowRoundInt))
            {
                int EnemuIndex = (_slotno - this.HeroDataListCnt);

                if (fooDict[this.NowRoundInt].Count > EnemuIndex)
                {
                    rank = fooDict[this.NowRoundInt][EnemuIndex].bombRange;
                }
            }
        }

        return rank;
    }

    int GetBomberDamageValue(int _slotno)
    {
        // Non-enemy or unresolved slots deal 0 bomb damage; otherwise the value is bombDamage from
        // the current round's entry.
        int damage = 0;

        bool bChkowner = SeqBattle.ChkCharaCom(_slotno);

        if (bChkowner)
        {
            //エネミー側
            Dictionary<int, List<RoundEnemyData>> fooDict = this.RoundEnemyDataList;

            if (fooDict.ContainsKey( this.NowRoundInt ))
            {
                int EnemuIndex = (_slotno - this.HeroDataListCnt);

                if (fooDict[ this.NowRoundInt ].Count > EnemuIndex)
                {
                    damage = fooDict[this.NowRoundInt][EnemuIndex].bombDamage;
                }
            }
        }
        return damage;
    }
    
    int GetBomberTurnCount(int _slotno)
    {
        // Returns the enemy's bombTurns, or 0 when the slot is not an enemy of the current round.
        int retint = 0;

        bool bChkowner = SeqBattle.ChkCharaCom(_slotno);

        if (bChkowner)
        {
            //エネミー側
            Dictionary<int, List<RoundEnemyData>> fooDict = this.RoundEnemyDataList;

            if (fooDict.ContainsKey(this.NowRoundInt))
            {
                int EnemuIndex = (_slotno - this.HeroDataListCnt);

                if (fooDict[this.NowRoundInt].Count > EnemuIndex)
                {
                    retint = fooDict[this.NowRoundInt][EnemuIndex].bombTurns;
                }
            }
        }
        return retint;
    }

    #endregion

    /// <summary>
    /// ガチャを引く
    /// </summary>
    int GetLotBaseProbBond()
    {
        // Reads the stage data through the SectionDataManager singleton, not through this
        // instance's battleSectionData.
        return SectionDataManager.instance.battleSectionData.stageData.itemDorpRate;
    }
    int GetLotRiskyProbBond()
    {
        // Drop rate used in the risky-HP case; GetLotRiskyProb only uses it outside PvP.
        return SectionDataManager.instance.battleSectionData.stageData.riskyHpItemDorpRate;
    }

    /// <summary>
    /// ガチャを引く為の数字を決める
    /// </summary>
    shielded_int GetItemParamBond(NIKU_ENUMS.ITEM_TYPE _type)
    {
        // Item types not listed in the switch get 0. Heal and count items have three tiers
        // (min/mid/max); attack and speed items have two.
        int nRESULT = 0;

        switch ( _type)
        {
            case NIKU_ENUMS.ITEM_TYPE.GYUDON:
                nRESULT = BattleValueData.healItemMin;
                break;
            case NIKU_ENUMS.ITEM_TYPE.GYUDON_OOMORI:
                nRESULT = BattleValueData.healItemMid;
                break;
            case NIKU_ENUMS.ITEM_TYPE.GYUDON_TOKUMORI:
                nRESULT = BattleValueData.healItemMax;
                break;

            case NIKU_ENUMS.ITEM_TYPE.POWER_UP:
                nRESULT = BattleValueData.attackItemMin;
                break;
            case NIKU_ENUMS.ITEM_TYPE.POWER_UP_L:
                nRESULT = BattleValueData.attackItemMax;
                break;

            case NIKU_ENUMS.ITEM_TYPE.SPEED_UP:
                nRESULT = BattleValueData.speedItemMin;
                break;
            case NIKU_ENUMS.ITEM_TYPE.SPEED_UP_L:
                nRESULT = BattleValueData.speedItemMax;
                break;

            case NIKU_ENUMS.ITEM_TYPE.NINNIKU_S:
                nRESULT = BattleValueData.countItemMin;
                break;
            case NIKU_ENUMS.ITEM_TYPE.NINNIKU_M:
                nRESULT = BattleValueData.countItemMid;
                break;
            case NIKU_ENUMS.ITEM_TYPE.NINNIKU_L:
                nRESULT = BattleValueData.countItemMax;
                break;
        }

        return (shielded_int)nRESULT;
    }

    /// <summary>
    /// アイテム系の補正値を決める
    /// </summary>
    int GetItemDropRateUpRiskyHPBond()
    {
        // Drop-rate bonus taken from the stage's hpRatioItemRate; the two methods below take
        // theirs from BattleValueData.
        return SectionDataManager.instance.battleSectionData.stageData.hpRatioItemRate;
    }
    int GetItemDropRateUpHitCountBond()
    {
        return BattleValueData.itemDropRateUpHitValue;
    }

    int GetItemDropRateUpBond()
    {
        return BattleValueData.hitDropRateUpValue;
    }


    /// <summary>
    /// アイテム系のパラメーターを決める
    /// </summary>
    shielded_int GetBuffItemDurationBond(NIKU_ENUMS.ITEM_TYPE _type)
    {
        // Both attack-item sizes last attackItemTurn turns; speed, heal and count items get a
        // duration of 0.
        int nRESULT = 0;

        switch ( _type)
        {
            case NIKU_ENUMS.ITEM_TYPE.POWER_UP:
                nRESULT = BattleValueData.attackItemTurn;
                break;
            case NIKU_ENUMS.ITEM_TYPE.POWER_UP_L:
                nRESULT = BattleValueData.attackItemTurn;
                break;
        }
        return (shielded_int)nRESULT;
    }

	void InitItemWeightTable()
    {
        // Entries are read by index through GetLotTypeProb: 0 heal, 1 attack, 2 speed, 3 count.
        // Each call rebuilds all four tables from the current stage data and BattleValueData.
        LotRingItemTypeTbl = new int[] {
            SectionDataManager.instance.battleSectionData.stageData.healItemDropWeight,  //heal
            SectionDataManager.instance.battleSectionData.stageData.attackItemDropWeight,// attack
            SectionDataManager.instance.battleSectionData.stageData.speedItemDropWeight,  // speed
            SectionDataManager.instance.battleSectionData.stageData.countItemDropWeight,     // count
        };

        // Three heal weights (min, mid, max) in the same order as the three GYUDON tiers in
        // GetItemParamBond.
        LotHearItemTbl = new int[] {
            BattleValueData.healItemMinWeight,
            BattleValueData.healItemMidWeight,
            BattleValueData.healItemMaxWeight
        };

        // Two weights shared by the two-tier attack and speed items, read by GetLotRingItemProb.
        LotRingItemTbl = new int[] {
            BattleValueData.itemMinWeight,
            BattleValueData.itemMaxWeight
        };

        LotSkillCountItemTbl = new int[]{
            BattleValueData.skillCountItemMinWeight,
            BattleValueData.skillCountItemMidWeight,
            BattleValueData.skillCountItemMaxWeight
        };
    }

	public int GetLotBaseProb(){
		// PvP reads its base probability from GetLotBaseProbPvP instead of the stage data.
		if (SeqBattle.isNotPvpMode) {
			return GetLotBaseProbBond ();
		} else {
			return GetLotBaseProbPvP ();
		}
	}

	public int GetLotRiskyProb(){
		// PvP never uses the risky-HP probability; it is fixed at 0.
		if (SeqBattle.isNotPvpMode) {
			return GetLotRiskyProbBond ();
		} else {
			return 0;
		}
	}


	/// <summary>
	/// An index at or past the table length logs an error and gives weight 0, so that entry can
	/// never win a draw. PvP reads the separate LotRingItemTypeTblPvP.
	/// </summary>
	public int GetLotTypeProb(int _ix){
		int nRESULT = 0;

		if (SeqBattle.isNotPvpMode) {
			if (_ix >= LotRingItemTypeTbl.Length){
				Debug.LogError ("GetLotTypeProb 要素数エラー");
			} else {
				nRESULT = LotRingItemTypeTbl [_ix];
			}	
		} else {
			if (_ix >= LotRingItemTypeTblPvP.Length){
				Debug.LogError ("GetLotTypeProbPvP 要素数エラー");
			} else {
				nRESULT = LotRingItemTypeTblPvP [_ix];
			}	
		}

		return nRESULT;
	}

	/// <summary>
	/// Same bounds handling as GetLotTypeProb, for the three-entry heal tier table or its PvP copy.
	/// </summary>
	public int GetLotHealItemProb(int _ix){
		int nRESULT = 0;

		if (SeqBattle.isNotPvpMode) {
			if (_ix >= LotHearItemTbl.Length){
				Debug.LogError ("GetLotTypeItem 要素数エラー");
			} else {
				nRESULT = LotHearItemTbl [_ix];
			}	
		} else {
			if (_ix >= LotHearItemTblPvP.Length){
				Debug.LogError ("GetLotTypeItemPvP 要素数エラー");
			} else {
				nRESULT = LotHearItemTblPvP [_ix];
			}	
		}

		return nRESULT;
	}

	/// <summary>
	/// Same bounds handling for the two-entry attack/speed tier table or its PvP copy.
	/// </summary>
	public int GetLotRingItemProb(int _ix){
		int nRESULT = 0;

		if (SeqBattle.isNotPvpMode) {
			if (_ix >= LotRingItemTbl.Length){
				Debug.LogError ("GetLotTypeItem 要素数エラー");
			} else {
				nRESULT = LotRingItemTbl [_ix];
			}	
		} else {
			if (_ix >= LotRingItemTblPvP.Length){
				Debug.LogError ("GetLotTypeItemPvP 要素数エラー");
			} else {
				nRESULT = LotRingItemTblPvP [_ix];
			}	
		}

		return nRESULT;
	}

	public int GetLotSkillCountItemProb(int _ix)
	{
		int nRESULT = 0;

		// There is no PvP branch here, so in PvP every skill-count tier weight is 0.
		if (SeqBattle.isNotPvpMode) {
			if (_ix >= LotSkillCountItemTbl.Length){
				Debug.LogError ("GetLotTypeItem 要素数エラー");
			} else {
				nRESULT = LotSkillCountItemTbl [_ix];
			}	
		}

		return nRESULT;
	}

	public shielded_int GetItemParam(NIKU_ENUMS.ITEM_TYPE _type)
	{
		int nRESULT = 0;

		// Each branch's shielded_int is unwrapped to int and wrapped again, so both modes return
		// the same type.
		if (SeqBattle.isNotPvpMode) {
			nRESULT = (int)GetItemParamBond (_type);
		} else {
			nRESULT = (int)GetItemParamPvP (_type);
		}

		return (shielded_int)nRESULT;
	}

	public int GetItemDropRateUpRiskyHP(){
		if (SeqBattle.isNotPvpMode) {
			return GetItemDropRateUpRiskyHPBond ();
		} else {
			return GetItemDropRateUpRiskyHPPvP ();
		}
	}

	public int GetItemDropRateUpHitCount(){
		if (SeqBattle.isNotPvpMode) {
			return GetItemDropRateUpHitCountBond ();
		} else {
			return GetItemDropRateUpHitCountPvP ();
		}
	}

	public int GetItemDropRateUp(){
		// The hit-based drop-rate bonus is 0 in PvP.
		if (SeqBattle.isNotPvpMode) {
			return GetItemDropRateUpBond ();
		} else {
			return 0;
		}
	}


	public shielded_int GetBuffItemDuration(NIKU_ENUMS.ITEM_TYPE _type)
	{
		int nRESULT = 0;

		// PvP durations come from GetBuffItemDurationPvP; normal play uses the attackItemTurn
		// mapping above.
		if (SeqBattle.isNotPvpMode) {
			nRESULT = (int)GetBuffItemDurationBond (_type);
		} else {
			nRESULT = (int)GetBuffItemDurationPvP (_type);
		}

		return (shielded_int)nRESULT;
	}

    //キャラクターのコンボエフェクト取得
    public ComboData.Type GetCharaComboDataType(int _slotno, bool _obBreakFlag)
    {

        // Read from the slot's live ChrStatus in RingStatus, so the combo type follows the
        // character's current state, not the stage tables.
        ChrStatus charinfo = RingStatus.Instance.ChrList[_slotno];
        var comboType = charinfo.comboData.comboType;

        return comboType;
    }

    //マップギミック関連の取得
	public RopeData.Type GetMapGimic(int _stgno = -1){
		// None is a placeholder that both branches always overwrite.
		RopeData.Type nRet = RopeData.Type.None;

		if (SeqBattle.isNotPvpMode) {
			nRet = GetMapGimicBond ();
		} else {
			nRet = GetMapGimicPvP();
		}

		return nRet;
	}
	public int GetMapGimicDir(int _stgno = -1){
		int nRet = 0;

		if (SeqBattle.isNotPvpMode) {
			nRet = GetMapGimicDirBond ();
		} else {
			nRet = GetMapGimicDirPvP();
		}

		return nRet;
	}
	public int GetMapGimicWait(int _stgno = -1){
		// Always returns 0 in both modes.
		int nRet = 0;
		return nRet;
	}

    //マップの摩擦値
    public double GetRingFrict(CanvasData.Type _type = CanvasData.Type.Normal)
    {
        if (SeqBattle.isNotPvpMode) {
			return GetRingFrictBond ();
		} else {
			return GetRingFrictPvP();
		}

    }

    public double GetNormalRingBound()
    {
        // Unlike its neighbours, this has no PvP branch and always reads the normal-play bounce.
        return GetNormalRingBoundBond();
    }

	public double GetRingDmage(CanvasData.Type _type)
    {
		if (SeqBattle.isNotPvpMode) {
			// Calls the parameterless GetRingDmage overload, not this method, so it does not
			// recurse.
			return GetRingDmage ();
		} else {
			return GetRingDmagePvP();
		}

    }
    
    public double GetRingBound(CanvasData.Type _type)
    {
		if (SeqBattle.isNotPvpMode) {
			return GetRingBoundBnd ();
		} else {
			return GetRingBoundPvP();
		}
    }

    //噴火位置取得
    public int GetRingVolcanoNum(int _timing)
    {
        if (SeqBattle.isNotPvpMode) {
            return GetRingVolcanoNumBond(_timing);
        } else {            
            return GetRingVolcanoNumPvP(_timing);
        }
    }
    //落雷位置取得
    public int GetRingRakuraiNum(int _timing)
    {
        // The lightning count reuses the volcano position list of current canvas for the given
        // timing, in both modes.
        List<CanvasPatternData.Position> volcanoPosition = currentCanvasData.GetVolcanoPositionListByTiming(_timing);
        // 0だったら1を返す
        return volcanoPosition.Count == 0 ? 1 : volcanoPosition.Count;
    }

    //噴火タイプ取得
    public CanvasData.Type GetRingVolcanoType(int _index)
    {
        if (SeqBattle.isNotPvpMode) {
            return GetRingVolcanoTypeBond (_index);
        } else {
            return GetRingVolcanoTypePvP (_index);
        }
    }
    //落雷タイプ取得
    public CanvasData.Type GetRingRakuraiType(int _index)
    {
        // Any canvas type for which IsRakuraiCanvas is false is replaced by plain Rakurai, so
        // callers always get a lightning-type canvas.
        var type = currentCanvasData.canvasType;
        if (!type.IsRakuraiCanvas())
            type = CanvasData.Type.Rakurai;

        return type;
    }

    //噴火位置
	public CanvasPatternData.Position GetRingVolcanoPos(int _index, int _timing)
    {
        if (SeqBattle.isNotPvpMode) {
			return GetRingVolcanoPosBond (_index, _timing);
		} else {
			return GetRingVolcanoPosPvP (_index, _timing);
		}
    }
    //落雷位置
    public CanvasPatternData.Position GetRingRakuraiPos(int _index, int _timing)
    {
        CanvasPatternData.Position retint = CanvasPatternData.Position.UpperLeft;
        var canvasTypeData = currentCanvasData;
        // A plain Rakurai canvas picks a random position, cast from NikuMath.GetRandLogic(5, 1,
        // true). Other canvases use the _index-th volcano position for the timing and fall back to
        // UpperLeft when _index is out of range.
        if (canvasTypeData.canvasType == CanvasData.Type.Rakurai)
        {
            // ランダム
            int rand = (int)NikuMath.GetRandLogic(5, 1, true);
            retint = (CanvasPatternData.Position)rand;
        }
        else
        {
            var volcanoPosition = canvasTypeData.GetVolcanoPositionListByTiming(_timing);
            if (volcanoPosition.Count > _index)
                retint = volcanoPosition[_index];
        }

        return retint;
    }


    //マップタイプ取得

    public CanvasData currentCanvasData {
        get {
            // Evaluated again on every access. A missing canvas becomes CanvasDataGenerated.Null,
            // which is what lets the lightning getters dereference the result without a null
            // check.
            CanvasData canvasData = null;

            if (SeqBattle.isNotPvpMode) {
                canvasData = GetCanvasDataBond ();
            } else {
                canvasData = GetCanvasDataPvP();
            }
            canvasData = canvasData ?? CanvasDataGenerated.Null;

            return canvasData;
        }
    }

    //噴火ギミック数値
    public shielded_int GetRingVolcanoGimmickValue()
    {
        int answer = 0;

        if (SeqBattle.isNotPvpMode) {
            answer = (int)GetRingVolcanoGimmickValueBond ();
        } else {
            answer = (int)GetRingVolcanoGimmickValuePvP();
        }
        return (shielded_int)answer;
    }

    //落雷ギミック数値
    public shielded_int GetRingRakuraiGimmickValue()
    {
		// Uses the current canvas in both modes instead of separate Bond/PvP getters.
		return (shielded_int)currentCanvasData.rakuraiGimmickValue;
    }

    //落とし穴ギミック数値
    public shielded_int GetRingPniXGimmickValue()
    {
        int answer = 0;
        if (SeqBattle.isNotPvpMode) {
            answer = (int)GetRingPniXGimmickValueBond ();
        } else {
            answer = (int)GetRingPniXGimmickValuePvP();
        }
        return (shielded_int)answer;
    }

    //がりがり君用ギミック数値取得
    public shielded_int GetRopeGimicValue(int _retsts)
    {
        // The _retsts selector is passed unchanged to the mode-specific getter, and the
        // shielded_int is unwrapped and wrapped again.
        int nRESULT = 0;

        if (SeqBattle.isNotPvpMode) {
            nRESULT = (int)GetRopeGimicValueBond(_retsts);
        } else {
            nRESULT = (int)GetRopeGimicValuePvP(_retsts);
		}
        return (shielded_int)nRESULT;
    }

	//がりがり君用ギミックバウンド値
	public float GetRopeBounceValue( NIKU_ENUMS.NIKUDIR _chkdir ){
        float nRESULT = 0;

		// The bounce for the given direction comes from GetRopeBounce or GetRopeBouncePvP and is
		// cast to float.
		if (SeqBattle.isNotPvpMode) {
			nRESULT = (float)GetRopeBounce (_chkdir);
		} else {
			nRESULT = (float)GetRopeBouncePvP (_chkdir);
		}

		return nRESULT;
    }

    //開始時セリフ
    public string GetStartSerif(int _slotno)
    {
        string retstr = null;
        // No PvP branch: the start line always comes from GetStartSerifBond.
        retstr = GetStartSerifBond(_slotno);
        return retstr;
    }

    //勝利時セリフ
    public string GetWinSerif(int _slotno)
    {
        string retstr = null;
		// The win line is the only serif getter here that switches on PvP mode.
		if (SeqBattle.isNotPvpMode)
			retstr = this.GetWinSerifBond (_slotno);
		else
			retstr = GetWinSerifPvP(_slotno);		

        return retstr;
    }

    //ラウンドボス開始時セリフ
    public string GetBossEntrySerif(int _stgno = -1)
    {
        string retstr = null;
        // No PvP branch, and the boss line does not depend on any argument.
        retstr = GetBossEntrySerifBond();
        return retstr;
    }

    /// <summary>
    /// 技が _step 段より上に進化(ランクアップ)しているか。TAG はタッグ技、それ以外は必殺技のランクで見る
    /// </summary>
    public bool GetSkillIsEvolved2(int _slotno, NIKU_ENUMS.SKILLTYPE _type, int _step)
    {
        // The rank must be strictly greater than _step. For example, with a rank of 2, a _step of
        // 1 gives true and a _step of 2 gives false.
        int rank = (_type == NIKU_ENUMS.SKILLTYPE.TAG) ? GetCharaSkillRank2(_slotno) : GetCharaSkillRank1(_slotno);
        return rank > _step;
    }

}
