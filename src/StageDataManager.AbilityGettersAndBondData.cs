/*
 * Answers battle-time lookups for characters, the ring and kizuna boxes. Several public ability
 * getters only branch on SeqBattle.isNotPvpMode and forward to a Bond/PvE or a PvP variant, so
 * callers get the right rule set without checking the mode. Character getters share one slot
 * scheme. Ids that SeqBattle.ChkCharaPlayer accepts index the battle deck hero list. Other ids map
 * to RoundEnemyDataList[NowRoundInt] at id minus HeroDataListCnt, and read overBodyEnemyData
 * instead when the break flag is set. Ring, boss and kizuna box getters read the current round's
 * entries in RoundDataList, RoundEnemyDataList and RoundKizunaBoxDataList, and fall back to fixed
 * defaults when a round or index is absent.
 */
using UnityEngine;
using System.Collections.Generic;
using Niku.Models.Data;
using Valtetec.Models.Data;
using RoundEnemyData = Valtetec.Models.Data.RoundEnemyData;

public partial class StageDataManager : MonoBehaviour
{
    /// <summary>
    /// カウンター率の取得
    /// </summary>
    /// <param name="_slotno"></param>
    /// <param name="_ability_type">効果対象外の場合Niku.Models.Data.AbilityData.Type.Noneが返ります</param>
    public float GetCounterAttackRate(int _slotno, ref AbilityData.Type _ability_type)
    {
        // Stays 0 when the slot has no counter ability, so the caller reads "no counter" from a
        // zero rate.
        float result = 0f;
        //該当スロットのスキルデータリストを取得
        ChrStatus chrStatus = RingStatus.Instance.ChrList[_slotno];
        //スキルデータリストからバフスキルを探知
        foreach (AbilityData data in chrStatus.abilityDataList)
        {
            // The first ability in list order that passes the counter check wins; later matches
            // are ignored. If none matches, _ability_type keeps whatever value the caller passed
            // in, so callers should set it to None before the call.
            if (_checkAbilityCounter(data))
            {
                result = data.valueARate;
                _ability_type = data.abilityType;
                break;
            }
        }
        return result;
    }

    /// <summary>
    /// 削減能力がアクティブかどうかを判定する
    /// </summary>
    /// <param name="atkId"></param>
    /// <param name="rcvId"></param>
    /// <returns></returns>
    public bool IsActiveAnyReduction(int atkId, int rcvId)
    {
        // Slot numbers index RingStatus.Instance.ChrList here; the chrid and isBreakOn read from
        // those entries are what the private overload receives.
        ChrStatus atkChr = RingStatus.Instance.ChrList[atkId];
        ChrStatus rcvChr = RingStatus.Instance.ChrList[rcvId];
        // The chrid values passed on are used again as ChrList indices by the N attribute and N
        // group rate getters, so this path depends on each character's chrid matching its slot.
        return IsActiveAnyReduction(atkChr.chrid, rcvChr.chrid, atkChr.isBreakOn, rcvChr.isBreakOn);
    }

    /// <summary>
    /// 削減能力がアクティブかどうかを判定する
    /// </summary>
    /// <param name="_chrid"></param>
    /// <param name="_targetChrid"></param>
    /// <param name="_atkObBreakFlag"></param>
    /// <param name="_revObBreakFlag"></param>
    /// <returns></returns>
    private bool IsActiveAnyReduction(int _chrid, int _targetChrid, bool _atkObBreakFlag, bool _revObBreakFlag)
    {
        // The || short-circuits, so the N group rate is only computed when no N attribute
        // reduction is active.
        return IsActiveNAttributeReduction(_chrid, _targetChrid, _atkObBreakFlag, _revObBreakFlag) || IsActiveNGroupReduction(_chrid, _targetChrid, _atkObBreakFlag, _revObBreakFlag);
    }

    /// <summary>
    /// N属性の削減率を取得する
    /// </summary>
    /// <param name="_atkid">攻撃者のキャラID</param>
    /// <param name="_rcvid">受け手のキャラID</param>
    /// <param name="_atkObBreakFlag"></param>
    /// <param name="_revObBreakFlag"></param>
    /// <returns></returns>
    public float GetNAttributeReductionDamageRate(int _atkid, int _rcvid, bool _atkObBreakFlag, bool _revObBreakFlag)
    {
        // Both ids index ChrList directly; an id outside the list throws rather than returning a
        // neutral rate. The break flags are not used when computing the rate.
        ChrStatus atkChr = RingStatus.Instance.ChrList[_atkid];
        ChrStatus rcvChr = RingStatus.Instance.ChrList[_rcvid];

        // A result below 1 means damage is reduced, for example 0.8 lets 80% through.
        float rate = _GetNAttributeReductionDamageRate(atkChr, rcvChr);

        // Zero or negative results are treated as "no reduction" and become 1, so callers never
        // multiply damage by zero or by a negative number.
        if (rate <= 0)
        {
            rate = 1f;
        }
        return rate;
    }

    /// <summary>
    /// N属性削減効果がアクティブかどうかを判定する
    /// </summary>
    /// <param name="_atkid">攻撃者のキャラID</param>
    /// <param name="_rcvid">受け手のキャラID</param>
    /// <param name="_atkObBreakFlag"></param>
    /// <param name="_revObBreakFlag"></param>
    /// <returns></returns>
    public bool IsActiveNAttributeReduction(int _atkid, int _rcvid, bool _atkObBreakFlag, bool _revObBreakFlag)
    {
        // Only a rate strictly below 1 counts as active, so both the neutral 1 and any rate above
        // 1 read as inactive.
        return GetNAttributeReductionDamageRate(_atkid, _rcvid, _atkObBreakFlag, _revObBreakFlag) < 1f;
    }

    /// <summary>
    /// N地形の削減率を取得する
    /// </summary>
    /// <param name="_atkid"></param>
    /// <param name="_rcvid"></param>
    /// <param name="_atkObBreakFlag"></param>
    /// <param name="_revObBreakFlag"></param>
    /// <returns></returns>
    public float GetNGroupReductionDamageRate(int _atkid, int _rcvid, bool _atkObBreakFlag, bool _revObBreakFlag)
    {
        // Same lookup as the N attribute getter, but the rate comes from the N group calculation.
        ChrStatus atkChr = RingStatus.Instance.ChrList[_atkid];
        ChrStatus rcvChr = RingStatus.Instance.ChrList[_rcvid];

        float rate = _GetNGroupReductionDamageRate(atkChr, rcvChr);

        // Non-positive rates fall back to 1, the neutral multiplier, exactly as in the N attribute
        // getter.
        if (rate <= 0)
        {
            rate = 1f;
        }
        return rate;
    }

    /// <summary>
    /// N地型削減効果がアクティブかどうかを判定する
    /// </summary>
    /// <param name="_chrid"></param>
    /// <param name="_targetChrid"></param>
    /// <param name="_atkObBreakFlag"></param>
    /// <param name="_revObBreakFlag"></param>
    /// <returns></returns>
    public bool IsActiveNGroupReduction(int _chrid, int _targetChrid, bool _atkObBreakFlag, bool _revObBreakFlag)
    {
        // Active only when the normalised rate is below 1; for example 0.9 is active, while the
        // fallback 1 is not.
        return GetNGroupReductionDamageRate(_chrid, _targetChrid, _atkObBreakFlag, _revObBreakFlag) < 1f;
    }

    /// <summary>
    /// 毒状態回復スキルの判定
    /// </summary>
    /// <param name="_chrid"></param>
    /// <returns></returns>
    public bool IsAntiPoison(int _chrid)
    {
        bool result = false;
        // Outside PvP the bond-based check is used, and in PvP the PvP rule set is used; the same
        // mode split repeats in the dispatchers below.
        if (SeqBattle.isNotPvpMode)
        {
            result = IsAntiPoisonBond(_chrid);
        }
        else
        {
            result = IsAntiPoisonPvP(_chrid);
        }

        return result;
    }

    /// <summary>
    /// ロープスキルの効果発動を無効にする状態異常回復のキャラ能力判定
    /// </summary>
    /// <param name="_chrid"></param>
    /// <returns></returns>
    public bool CanInvalidatedRopeSlow(int _chrid, NIKU_ENUMS.NIKUDIR _hitdir)
    {
        bool result = false;
        // Forwards the hit direction unchanged, so the PvE and PvP checks can both decide per rope
        // side.
        if (SeqBattle.isNotPvpMode)
        {
            result = CanInvalidatedRopeSlowPve(_chrid, _hitdir);
        }
        else
        {
            result = CanInvalidatedRopeSlowPvp(_chrid, _hitdir);
        }

        return result;
    }

    /// <summary>
    /// 回避率の取得
    /// </summary>
    /// <param name="_slotno"></param>
    /// <param name="_ability_type">効果対象外の場合Niku.Models.Data.AbilityData.Type.Noneが返ります</param>
    public float GetEvasionRate(int _slotno, ref AbilityData.Type _ability_type)
    {
        float result = 0f;
        // _ability_type is passed by ref so the chosen variant can report which ability supplied
        // the rate.
        if (SeqBattle.isNotPvpMode)
        {
            result = GetEvasionRateBond(_slotno, ref _ability_type);
        }
        else
        {
            result = GetEvasionRatePvP(_slotno, ref _ability_type);
        }

        return result;
    }

    /// <summary>
    /// Returns how many times the evasion ability may be used. It follows the same PvE/PvP split
    /// and ref reporting as GetEvasionRate.
    /// </summary>
    public int GetEvasionUsageLimit(int _slotno, ref AbilityData.Type _ability_type)
    {
        int result = 0;
        if (SeqBattle.isNotPvpMode)
        {
            result = GetEvasionUsageLimitBond(_slotno, ref _ability_type);
        }
        else
        {
            result = GetEvasionUsageLimitPvP(_slotno, ref _ability_type);
        }

        return result;
    }

    /// <summary>
    /// スタン回復効果の回避可能判定
    /// </summary>
    /// <param name="_slotno"></param>
    /// <returns></returns>
    public bool IsStunEvasion(int _slotno)
    {
        bool result = false;
        // Bond data decides stun evasion outside PvP, and the PvP variant decides it in PvP.
        if (SeqBattle.isNotPvpMode)
        {
            result = IsStunEvasionBond(_slotno);
        }
        else
        {
            result = IsStunEvasionPVP(_slotno);
        }

        return result;
    }

    /// <summary>
    /// スタン回復効果回避の回避率を返す
    /// </summary>
    /// <param name="_slotno"></param>
    /// <returns></returns>
    public float GetStunEvasionRate(int _slotno)
    {
        float result = 0f;
        // 0 is the starting value; whatever the mode-specific variant returns replaces it.
        if (SeqBattle.isNotPvpMode)
        {
            result = GetStunEvasionRateBond(_slotno);
        }
        else
        {
            result = GetStunEvasionRatePvP(_slotno);
        }

        return result;
    }

    /// <summary>
    /// スタン回復効果回避の使用回数上限を返す
    /// </summary>
    /// <param name="_slotno"></param>
    /// <returns></returns>
    public int GetStunEvasionUsageLimit(int _slotno)
    {
        int result = 0;
        // Usage limit of the stun evasion, chosen by mode like the rate above.
        if (SeqBattle.isNotPvpMode)
        {
            result = GetStunEvasionUsageLimitBond(_slotno);
        }
        else
        {
            result = GetStunEvasionUsageLimitPvP(_slotno);
        }

        return result;
    }

    /// <summary>
    /// 停止効果の能力情報を返す
    /// </summary>
    /// <param name="_slotno"></param>
    /// <returns></returns>
    public AbilityData.Type GetStopAbility(int _slotno)
    {
        // None is the starting value; the mode-specific variant returns None itself when no stop
        // ability applies.
        AbilityData.Type result = AbilityData.Type.None;
        if (SeqBattle.isNotPvpMode)
        {
            result = GetStopAbilityPvE(_slotno);
        }
        else
        {
            result = GetStopAbilityPvP(_slotno);
        }

        return result;
    }

    /// <summary>
    /// 停止効果の能力情報の値を返す
    /// </summary>
    /// <param name="_slotno"></param>
    /// <returns></returns>
    public int GetStopAbilityParam(int _slotno)
    {
        // The parameter paired with the ability type from GetStopAbility, read through the same
        // mode split.
        int result = 0;
        if (SeqBattle.isNotPvpMode)
        {
            result = GetStopAbilityParamPvE(_slotno);
        }
        else
        {
            result = GetStopAbilityParamPvP(_slotno);
        }

        return result;
    }

    /// <summary>
    /// 開幕のみ攻撃系バフスキルの判定
    /// </summary>
    /// <returns></returns>
    public bool IsInitialAttackBuff(int _slotno)
    {
        // Derived from the ability type rather than a separate flag, so it agrees with
        // GetInitialAttackBuffAbility by construction.
        return (GetInitialAttackBuffAbility(_slotno) != AbilityData.Type.None) ? true : false;
    }

    /// <summary>
    /// 開幕のみ攻撃系バフスキルの能力情報タイプ返す
    /// </summary>
    /// <param name="_slotno"></param>
    /// <returns></returns>
    public AbilityData.Type GetInitialAttackBuffAbility(int _slotno)
    {
        // Used both directly and through IsInitialAttackBuff, so both results follow the same mode
        // split.
        AbilityData.Type result = AbilityData.Type.None;
        if (SeqBattle.isNotPvpMode)
        {
            result = GetInitialAttackBuffAbilityPvE(_slotno);
        }
        else
        {
            result = GetInitialAttackBuffAbilityPvP(_slotno);
        }

        return result;
    }

    /// <summary>
    /// 開幕のみ攻撃系バフスキルのバフ上限を返す
    /// </summary>
    /// <param name="_slotno"></param>
    /// <returns></returns>
    public int GetInitialAttackBuffMaxBuff(int _slotno)
    {
        // Upper bound on the buff the opening-only attack ability may grant, taken from the
        // mode-specific variant.
        int result = 0;
        if (SeqBattle.isNotPvpMode)
        {
            result = GetInitialAttackBuffMaxBuffPvE(_slotno);
        }
        else
        {
            result = GetInitialAttackBuffMaxBuffPvP(_slotno);
        }

        return result;
    }

    /// <summary>
    /// 開幕のみ攻撃系バフスキルの使用回数を返す
    /// </summary>
    /// <param name="_slotno"></param>
    /// <returns></returns>
    public int GetInitialAttackBuffUsageLimit(int _slotno)
    {
        // How many times the opening-only attack buff can fire, read with the same PvE/PvP split.
        int result = 0;
        if (SeqBattle.isNotPvpMode)
        {
            result = GetInitialAttackBuffUsageLimitPvE(_slotno);
        }
        else
        {
            result = GetInitialAttackBuffUsageLimitPvP(_slotno);
        }

        return result;
    }


    /// <summary>
    /// Returns RoundEnemyDataList[NowRoundInt][_index] whatever the value of _obBreakFlag. _index
    /// is a position in the round list, not a slot number. The current round must be present in the
    /// dictionary.
    /// </summary>
    private RoundEnemyData _GetRoundEnemyData(int _index, bool _obBreakFlag)
    {
        if (_obBreakFlag == false)
        {
            return RoundEnemyDataList[NowRoundInt][_index];
        }
        else
        {
            return RoundEnemyDataList[NowRoundInt][_index];
        }
    }

    /// <summary>
    /// 指定しているスキルタイプを持っているかチェックする
    /// </summary>
    /// <param name="_type"></param>
    /// <returns></returns>
    private bool _isHaveAbility(List<AbilityData> _list, AbilityData.Type _type)
    {
        // Stays false for a null list and for a list without the type, so both cases read as "does
        // not have it".
        bool hasAbility = false;

        if (_list == null) return hasAbility;

        foreach (AbilityData data in _list)
        {
            // Stops at the first entry whose abilityType equals _type; duplicate entries do not
            // change the result.
            if (_type == data.abilityType)
            {
                hasAbility = true;
                break;
            }
        }

        return hasAbility;
    }

    /// <summary>
    /// Sets both current and maximum life to TotalPlayerHp, so the player gauge starts full.
    /// </summary>
    public void SetPlayerHP()
    {
        // Both branches write the same total; the PvP branch reads TotalPlayerHp once into a local
        // first.
        if(SeqBattle.isPvpMode)
        {
            int value = TotalPlayerHp;
            RingStatus.Instance.G_LifePCNOW = value;
            RingStatus.Instance.G_LifePCMAX = value;
        }
        else
        {
            RingStatus.Instance.G_LifePCNOW = TotalPlayerHp;
            RingStatus.Instance.G_LifePCMAX = TotalPlayerHp;
        }
    }

    /// <summary>
    /// Movement speed for a slot, with 1 as the neutral value when the hero or enemy entry is
    /// missing.
    /// </summary>
    private shielded_float getSpeed(int _chrid, bool _obBreakFlag = false)
    {
        float moveSpeed = 1f;

        var heroList = GetBattleDeckHerosListData;
        if (SeqBattle.ChkCharaPlayer(_chrid))
        {
            // Guards the hero list index; a player id at or past HeroDataListCnt keeps the default
            // 1.
            if (HeroDataListCnt > _chrid)
            {
                moveSpeed =  heroList[_chrid].speedFloat;
            }
        }
        else
        {
            var enemyList = RoundEnemyDataList;
            if (enemyList.ContainsKey(NowRoundInt))
            {
                // Enemy slots follow the heroes, so with HeroDataListCnt 4, slot 6 reads enemy
                // index 2 of the current round.
                var index = _chrid - HeroDataListCnt;
                if (enemyList[NowRoundInt].Count > index)
                {
                    if (_obBreakFlag == false)
                    {
                        // The unbroken enemy uses its own speed; after a break the over body data
                        // supplies the speed instead.
                        moveSpeed =  enemyList[NowRoundInt][index].speedFloat;
                    }
                    else
                    {
                        moveSpeed =  enemyList[NowRoundInt][index].overBodyEnemyData.speedFloat;
                    }
                }
            }
        }
        // The float is converted to shielded_float on return.
        return moveSpeed;
    }

    /// <summary>
    /// Knockback weight for a slot, looked up like getSpeed. The local is named moveSpeed but holds
    /// knockbackWeightFloat.
    /// </summary>
    private shielded_float getWeightBond(int _chrid, bool _obBreakFlag = false)
    {
        float moveSpeed = 1f;

        List<PlayerHeroData> heroList = GetBattleDeckHerosListData;
        if (SeqBattle.ChkCharaPlayer(_chrid))
        {
            if (HeroDataListCnt > _chrid)
            {
                moveSpeed = heroList[_chrid].knockbackWeightFloat;
            }
        }
        else
        {
            Dictionary<int, List<RoundEnemyData>> enemyList = RoundEnemyDataList;
            if (enemyList.ContainsKey(NowRoundInt))
            {
                int index = _chrid - HeroDataListCnt;
                if (enemyList[NowRoundInt].Count > index)
                {
                    if (_obBreakFlag == false)
                    {
                        moveSpeed = enemyList[NowRoundInt][index].knockbackWeightFloat;
                    }
                    else
                    {
                        moveSpeed = enemyList[NowRoundInt][index].overBodyEnemyData.knockbackWeightFloat;
                    }
                }
            }
        }

        // Clamps the weight to the range 0.2 to 3. For example, 5 becomes 3, 0.1 becomes 0.2, and
        // a missing entry keeps 1.
        if (moveSpeed > 3f)
        {
            moveSpeed = 3f;
        }
        else if (moveSpeed < 0.2f)
        {
            moveSpeed = 0.2f;
        }
        return moveSpeed;
    }

    /// <summary>
    /// Attribute damage multiplier between attacker and receiver, using bond-side character data
    /// chosen by each side's break flag.
    /// </summary>
    private shielded_float GetAttributeRateBond(int _atkChrId, int _rcvChrId, bool _atkObBreakFlag, bool _revObBreakFlag)
    {
        var attackCharacter = GetBattleCharacterDataBond(_atkChrId, _atkObBreakFlag);
        var receiveCharacter = GetBattleCharacterDataBond(_rcvChrId, _revObBreakFlag);

        float rate = BattleHelper.GetAttributeDamageRate(attackCharacter, receiveCharacter);

        // The attacker's slot indexes ChrList to read its attribute coefficient buff.
        ChrStatus chrStatus = RingStatus.Instance.ChrList[_atkChrId];
        // The buff only scales an advantageous matchup. For example, a rate of 1.5 with a
        // coefficient of 1.2 becomes 1.8, while 1 or less is left unscaled.
        if (rate > 1f)
        {
            rate *= chrStatus.buff_attrcoef_coef;
        }

        // Non-positive results fall back to the neutral 1 so damage is never zeroed or flipped by
        // the attribute step.
        if (rate <= 0)
        {
            rate = 1f;
        }

        return rate;
    }

    /// <summary>
    /// Defence comes only from stage enemy data; any slot that ChkCharaCom rejects, including every
    /// hero, gets 0.
    /// </summary>
    private shielded_int GetChrDefenceBond(int _chrid, bool _obBreakFlag = false)
    {
        int def = 0;
        if (SeqBattle.ChkCharaCom(_chrid))
        {
            var enemyList = RoundEnemyDataList;
            if (enemyList.ContainsKey(NowRoundInt))
            {
                var index = _chrid - HeroDataListCnt;
                if (enemyList[NowRoundInt].Count > index)
                {
                    if (_obBreakFlag == false)
                    {
                        def = enemyList[NowRoundInt][index].defence;
                    }
                    else
                    {
                        def = enemyList[NowRoundInt][index].overBodyEnemyData.defence;
                    }
                }
            }
        }
        return def;
    }

    /// <summary>
    /// Attack type for a slot. Heroes come from the deck list, and enemies from the round data or
    /// their over body data. None is returned when the entry is missing.
    /// </summary>
    private AttackType GetAttackTypeBond(int _chrid, bool _obBreakFlag)
    {
        AttackType type = AttackType.None;

        var heroList = GetBattleDeckHerosListData;
        if (SeqBattle.ChkCharaPlayer(_chrid))
        {
            if (HeroDataListCnt > _chrid)
            {
                type = heroList[_chrid].attackTypeEnum;
            }
        }
        else
        {
            var enemyList = RoundEnemyDataList;
            if (enemyList.ContainsKey(NowRoundInt))
            {
                var index = _chrid - HeroDataListCnt;
                if (enemyList[NowRoundInt].Count > index)
                {
                    if (_obBreakFlag == false)
                    {
                        type = enemyList[NowRoundInt][index].attackTypeEnum;
                    }
                    else
                    {
                        type = enemyList[NowRoundInt][index].overBodyEnemyData.attackTypeEnum;
                    }
                }
            }
        }

        return type;
    }

    /// <summary>
    /// Face position used for placement on the character; Vector2.zero is returned when nothing
    /// matches.
    /// </summary>
    public Vector2 GetFacePosition(int _chrid, bool _obBreakFlag = false)
    {
        Vector2 facePos = Vector2.zero;
        if (SeqBattle.isNotPvpMode)
        {
            // Outside PvP, heroes read the hero data on their ChrStatus, while enemies read the
            // stage's round enemy data.
            if (SeqBattle.ChkCharaPlayer(_chrid))
            {
                ChrStatus chr = RingStatus.Instance.ChrList[_chrid];
                facePos = chr.heroData.facePosition;
            }
            else
            {
                var enemyList = RoundEnemyDataList;
                if (enemyList.ContainsKey(NowRoundInt))
                {
                    var index = _chrid - HeroDataListCnt;
                    if (enemyList[NowRoundInt].Count > index)
                    {
                        if (_obBreakFlag == false)
                        {
                            facePos = enemyList[NowRoundInt][index].facePosition;
                        }
                        else
                        {
                            facePos = enemyList[NowRoundInt][index].overBodyEnemyData.facePosition;
                        }
                    }
                }
            }
        }
        else
        {
            // In PvP both sides are heroes, so every slot reads heroData from ChrStatus and the
            // break flag is ignored.
            var chrData = RingStatus.Instance.ChrList[_chrid];
            facePos = chrData.heroData.facePosition;
        }
        return facePos;
    }

    /// <summary>
    /// Special ability (trap) type of a stage enemy. Heroes, missing entries and enemies without
    /// trap data all return None.
    /// </summary>
    private Niku.Models.Data.EnemyTrapData.Type GetSpecialAbilityBond(int _chrid, bool _obBreakFlag)
    {
        Niku.Models.Data.EnemyTrapData.Type data = Niku.Models.Data.EnemyTrapData.Type.None;

        if (SeqBattle.ChkCharaCom(_chrid))
        {
            var enemyList = RoundEnemyDataList;
            if (enemyList.ContainsKey(NowRoundInt))
            {
                var index = _chrid - HeroDataListCnt;
                if (enemyList[NowRoundInt].Count > index)
                {
                    if (_obBreakFlag == false)
                    {
                        if (enemyList[NowRoundInt][index].enemyTrapData != null)
                        {
                            // The stored type value is cast to the Niku EnemyTrapData.Type enum.
                            data = (Niku.Models.Data.EnemyTrapData.Type)enemyList[NowRoundInt][index].enemyTrapData.type;
                        }
                    }
                    else
                    {
                        if (enemyList[NowRoundInt][index].overBodyEnemyData.enemyTrapData != null)
                        {
                            data = (Niku.Models.Data.EnemyTrapData.Type)enemyList[NowRoundInt][index].overBodyEnemyData.enemyTrapData.type;
                        }
                    }
                }
            }
        }
        return data;

    }

    /// <summary>
    /// Value of the enemy's special ability, defaulting to 1 when the slot is not an enemy or has
    /// no trap data.
    /// </summary>
    private shielded_int GetSpecialAbilityValueBond(int _chrid, Niku.Models.Data.EnemyTrapData.Type _type, bool _obBreakFlag)
    {
        int value = 1;

        if (SeqBattle.ChkCharaCom(_chrid))
        {
            var enemyList = RoundEnemyDataList;
            if (enemyList.ContainsKey(NowRoundInt))
            {
                var index = _chrid - HeroDataListCnt;
                if (enemyList[NowRoundInt].Count > index)
                {
                    if (_obBreakFlag == false)
                    {
                        if (enemyList[NowRoundInt][index].enemyTrapData != null)
                        {
                            // The trap value is converted to int here; the break flag decides
                            // whether the base or the over body trap is read.
                            value = (int)enemyList[NowRoundInt][index].enemyTrapData.value;
                        }
                    }
                    else
                    {
                        if (enemyList[NowRoundInt][index].overBodyEnemyData.enemyTrapData != null)
                        {
                            value = (int)enemyList[NowRoundInt][index].overBodyEnemyData.enemyTrapData.value;
                        }
                    }
                }
            }
        }
        return value;
    }

    /// <summary>
    /// Trap list of a stage enemy; null when the slot is not an enemy, the round or index is
    /// missing, or the trap data or its list is null.
    /// </summary>
    public List<TrapData> GetSpecialAbilityTrapData(int _chrid, bool _obBreakFlag)
    { 
        List<Niku.Models.Data.TrapData> data = null;

        if (SeqBattle.ChkCharaCom(_chrid))
        {
            var enemyList = RoundEnemyDataList;
            if (enemyList.ContainsKey(NowRoundInt))
            {
                var index = _chrid - HeroDataListCnt;
                if (enemyList[NowRoundInt].Count > index)
                {
                    if (_obBreakFlag == false)
                    {
                        // Both the trap data and its list are checked before reading, so callers
                        // only need to handle a null result.
                        if (enemyList[NowRoundInt][index].enemyTrapData != null && enemyList[NowRoundInt][index].enemyTrapData.trapDataList != null)
                        {
                            data = enemyList[NowRoundInt][index].enemyTrapData.trapDataList;
                        }
                    }
                    else
                    {
                        if (enemyList[NowRoundInt][index].overBodyEnemyData.enemyTrapData != null && enemyList[NowRoundInt][index].overBodyEnemyData.enemyTrapData.trapDataList != null)
                        {
                            data = enemyList[NowRoundInt][index].overBodyEnemyData.enemyTrapData.trapDataList;
                        }
                    }
                }
            }
        }
        return data;
    }

    /// <summary>
    /// Looks up the combo attack prefab by the slot's comboData.id. Null is returned for non-enemy
    /// slots or when no prefab is registered under that id.
    /// </summary>
    public GameObject GetSpecialAbilityComboPrefab(int _chrid, bool _obBreakFlag)
    {
        // ChrList is indexed before the enemy check, so the slot must exist even when it belongs
        // to a hero.
        ChrStatus chrData = RingStatus.Instance.ChrList[_chrid];
        GameObject comboObj = null;
        if (SeqBattle.ChkCharaCom(_chrid) && EnemyComboAtackObjList.ContainsKey(chrData.comboData.id))
        {
            comboObj = EnemyComboAtackObjList[chrData.comboData.id];
        }
        return comboObj;
    }

    /// <summary>
    /// Delegates to the slot's special data to tell whether the special affects the ring canvas;
    /// _obBreakFlag is not read.
    /// </summary>
    public bool CheckSpecialIsAffectedCanvas(int _chrid, bool _obBreakFlag)
    {
        ChrStatus chrData = RingStatus.Instance.ChrList[_chrid];
        return chrData.specialData.IsAffectedCanvas();
    }

    /// <summary>
    /// Same check as CheckSpecialIsAffectedCanvas, but for the tag special data.
    /// </summary>
    public bool CheckTagSpecialIsAffectedCanvas(int _chrid, bool _obBreakFlag)
    {
        ChrStatus chrData = RingStatus.Instance.ChrList[_chrid];
        return chrData.tagSpecialData.IsAffectedCanvas();
    }

    /// <summary>
    /// Ring damage multiplier for the current round. It is 1 unless the canvas gimmick is DamageUp,
    /// in which case the gimmick's rate is used.
    /// </summary>
    private double GetRingDmage()
    {
        double rate = 1f;
        if (RoundDataList.ContainsKey(NowRoundInt))
        {
            RoundData round = RoundDataList[NowRoundInt];

            // gimmickType is compared against int-cast enum values; any other gimmick type keeps
            // 1.
            switch (round.canvasData.gimmickType)
            {
                case (int)CanvasData.GimmickType.None:

                    break;
                case (int)CanvasData.GimmickType.DamageUp:
                    rate = round.canvasData.gimmickValueRate;
                    break;
            }
        }
        return rate;
    }

    /// <summary>
    /// Ring friction for the current round; a missing round keeps 1.
    /// </summary>
    private double GetRingFrictBond()
    {
        double ing = 1f;
        if (RoundDataList.ContainsKey(NowRoundInt))
        {
            RoundData round = RoundDataList[NowRoundInt];
            ing = round.canvasData.frictionFloat;
        }
        // Zero or negative friction is replaced by 1, so a bad value never stops or reverses
        // movement.
        if (ing <= 0)
        {
            ing = 1f;
        }

        return ing;
    }

    /// <summary>
    /// Friction of the normal canvas, independent of the current round; useful as a baseline next
    /// to GetRingFrictBond.
    /// </summary>
    public double GetNormalRingFrict()
    {
        CanvasData data = CanvasData.GetNormalCanvasData();

        return data.frictionFloat;
    }

    /// <summary>
    /// 返りの計算
    /// </summary>
    /// <returns></returns>
    private double GetRingBoundBnd()
    {
        // Knockback friction of the current round's canvas, or 1 when the round is missing. Unlike
        // GetRingFrictBond, zero or negative values are returned unchanged.
        double ing = 1f;
        if (RoundDataList.ContainsKey(NowRoundInt))
        {
            RoundData round = RoundDataList[NowRoundInt];
            ing = round.canvasData.knockbackFrictionFloat;
        }
        return ing;
    }

    /// <summary>
    /// Knockback friction of the normal canvas, the baseline counterpart of GetRingBoundBnd.
    /// </summary>
    private double GetNormalRingBoundBond()
    {
        CanvasData data = CanvasData.GetNormalCanvasData();

        return data.knockbackFrictionFloat;
    }

    /// <summary>
    /// Takes the round explicitly instead of using NowRoundInt, so it can describe rounds other
    /// than the current one. None is returned when the round is absent.
    /// </summary>
    public CanvasData.Type GetRingType(int RoundInt)
    {
        CanvasData.Type type = CanvasData.Type.None;

        if (RoundDataList.ContainsKey(RoundInt))
        {
            type = RoundDataList[RoundInt].canvasData.canvasType;
        }

        return type;
    }

    /// <summary>
    /// Ring用のStageDataを取得する
    /// </summary>
    /// <returns></returns>
    private CanvasData GetCanvasDataBond()
    {
        // Indexes the current round without a ContainsKey check, so callers must only use it while
        // RoundDataList holds NowRoundInt.
        return RoundDataList[NowRoundInt].canvasData;
    }

    /// <summary>
    /// リング火山のギミック値
    /// </summary>
    /// <returns></returns>
    private shielded_int GetRingVolcanoGimmickValueBond()
    {
        // Returns the gimmick value only for the Eruption gimmick; every other gimmick, or a
        // missing round, gives 0.
        int value = 0;
        if (RoundDataList.ContainsKey(NowRoundInt))
        {
            CanvasData data = RoundDataList[NowRoundInt].canvasData;
            if (data.gimmickTypeEnum == CanvasData.GimmickType.Eruption)
            {
                value = data.gimmickValue;
            }
        }

        return value;
    }

    /// <summary>
    /// リング火山の発生回数
    /// </summary>
    /// <param name="_timing"></param>
    /// <returns></returns>
    private int GetRingVolcanoNumBond(int _timing)
    {
        // Number of volcano positions configured for _timing in the current round.
        int volcanoCount = 0;
        if (RoundDataList.ContainsKey(NowRoundInt))
        {
            CanvasData data = RoundDataList[NowRoundInt].canvasData;
            volcanoCount = data.GetVolcanoPositionListByTiming(_timing).Count;
        }

        // An empty count is raised to 1, so callers always schedule at least one eruption. For
        // example, 0 becomes 1, while 3 stays 3.
        return volcanoCount == 0 ? 1 : volcanoCount;
    }

    /// <summary>
    /// リング火山の種類を取得
    /// </summary>
    /// <param name="_index"></param>
    /// <returns></returns>
    private CanvasData.Type GetRingVolcanoTypeBond(int _index)
    {
        // Volcano is the fallback; with a round present the canvas type is returned as is, and
        // _index is not used.
        CanvasData.Type type = CanvasData.Type.Volcano;

        if (RoundDataList.ContainsKey(NowRoundInt))
        {
            CanvasData data = RoundDataList[NowRoundInt].canvasData;
            type = data.canvasType;
        }

        return type;
    }

    /// <summary>
    /// リング火山の表示場所を取得
    /// </summary>
    /// <param name="_index"></param>
    /// <param name="_timing"></param>
    /// <returns></returns>
    private CanvasPatternData.Position GetRingVolcanoPosBond(int _index, int _timing)
    {
        // UpperLeft is returned when the round is missing or no position exists for the index.
        CanvasPatternData.Position pos = CanvasPatternData.Position.UpperLeft;
        if (RoundDataList.ContainsKey(NowRoundInt))
        {
            CanvasData data = RoundDataList[NowRoundInt].canvasData;
            // A plain Volcano canvas places each eruption at a random position. Other canvas types
            // use the configured positions for the timing.
            if (data.canvasType == CanvasData.Type.Volcano)
            {
                // The random number from NikuMath.GetRandLogic is cast directly to
                // CanvasPatternData.Position.
                int posNo = (int)NikuMath.GetRandLogic(4, 1, true);//表示場所をランダム化;
                pos = (CanvasPatternData.Position)posNo;
            }
            else
            {
                List<CanvasPatternData.Position> list = data.GetVolcanoPositionListByTiming(_timing);
                // Guards both a null list and an index past its end, for example _index 2 on a
                // two-entry list keeps UpperLeft.
                if (list != null && list.Count > _index)
                {
                    pos = list[_index];
                }
            }
        }

        return pos;
    }

    /// <summary>
    /// リング戒めのギミック値
    /// </summary>
    /// <returns></returns>
    private shielded_int GetRingPniXGimmickValueBond()
    {
        // Only a PanishmentX canvas type yields its gimmick value; other types give 0. This getter
        // checks canvasType, while the eruption getter checks gimmickTypeEnum.
        int value = 0;
        if (RoundDataList.ContainsKey(NowRoundInt))
        {
            CanvasData data = RoundDataList[NowRoundInt].canvasData;
            if (data.canvasType == CanvasData.Type.PanishmentX) 
            {
                value = data.gimmickValue;
            }
        }

        return value;
    }

    public UIAtlas GetSdChrAtlas(int _slotno, UIAtlas _LocalMyAtlas)
    {
        // _LocalMyAtlas is the fallback whenever no registered atlas matches the slot.
        var result = _LocalMyAtlas;
        ChrStatus chrData = RingStatus.Instance.ChrList[_slotno];
        // The slot's own break state chooses between the base and over body enemy atlas.
        bool obBreakFlag = chrData.isBreakOn;
        if (SeqBattle.isNotPvpMode)
        {
            // Outside PvP, heroes use the sdCharacterId on their ChrStatus, while enemies use the
            // id from the round's enemy data.
            if (SeqBattle.ChkCharaPlayer(_slotno))
            {
                if (sdChrAtlasList.ContainsKey(chrData.sdCharacterId))
                {
                    result = sdChrAtlasList[chrData.sdCharacterId];
                }
            }
            else
            {
                var heroList = GetBattleDeckHerosListData;
                var enemyList = RoundEnemyDataList;
                if (enemyList.ContainsKey(NowRoundInt))
                {
                    var index = _slotno - HeroDataListCnt;
                    if (enemyList[NowRoundInt].Count > index)
                    {
                        if (obBreakFlag == false)
                        {
                            if (sdChrAtlasList.ContainsKey(enemyList[NowRoundInt][index].sdCharacterId))
                            {
                                result = sdChrAtlasList[enemyList[NowRoundInt][index].sdCharacterId];
                            }
                        }
                        else
                        {
                            if (sdChrAtlasList.ContainsKey(enemyList[NowRoundInt][index].overBodyEnemyData.sdCharacterId))
                            {
                                result = sdChrAtlasList[enemyList[NowRoundInt][index].overBodyEnemyData.sdCharacterId];
                            }
                        }
                    }
                }
            }
        }
        else
        {
            // In PvP every slot uses the sdCharacterId on its ChrStatus.
            if (sdChrAtlasList.ContainsKey(chrData.sdCharacterId))
            {
                result = sdChrAtlasList[chrData.sdCharacterId];
            }
        }

        // Overrides the earlier choice with the default madness mask atlas. It indexes
        // sdChrAtlasList without a ContainsKey check, so that id must be registered.
        if (chrData.hasMadnessMaskAndInActive)
        {
            result = sdChrAtlasList[BattleValueData.madnessMaskOffDefaultSdCharacterId];
        }

        // Checked last, so an invisible sprite wins over both the normal and the madness mask
        // atlas.
        if (chrData.IsInvisibleSprite)
        {
            result = chrData.chrBall.DefaultInvisibleAtlas;
        }

        return result;
    }

    /// <summary>
    /// True when the current round has a Boss that is not in over body, or also a MiddleBoss when
    /// _chkmedboss is set.
    /// </summary>
    private bool ChkBossUseBond(bool _chkmedboss = false)
    {
        bool isActive = false;
        Dictionary<int, List<RoundEnemyData>> enemyList = RoundEnemyDataList;
        if (enemyList.ContainsKey(NowRoundInt))
        {
            int cnt = enemyList[NowRoundInt].Count;
            for (int i = 0; i < cnt; i++)
            {
                // Enemies with isInOverBody set are skipped, so they never count as the active
                // boss.
                if (enemyList[NowRoundInt][i].type == RoundEnemyData.Type.Boss && enemyList[NowRoundInt][i].isInOverBody == false)
                {
                    isActive = true;
                    break;
                }
                else if (_chkmedboss && enemyList[NowRoundInt][i].type == RoundEnemyData.Type.MiddleBoss && enemyList[NowRoundInt][i].isInOverBody == false)
                {
                    isActive = true;
                    break;
                }
            }
        }
        return isActive;
    }

    /// <summary>
    /// Like ChkBossUseBond but it only looks for a MiddleBoss that is not in over body.
    /// </summary>
    private bool ChkMedBossUseBond()
    {
        bool isActive = false;
        Dictionary<int, List<RoundEnemyData>> enemyList = RoundEnemyDataList;

        if (enemyList.ContainsKey(NowRoundInt))
        {
            int cnt = enemyList[NowRoundInt].Count;
            for (int i = 0; i < cnt; i++)
            {
                if (enemyList[NowRoundInt][i].type == RoundEnemyData.Type.MiddleBoss && enemyList[NowRoundInt][i].isInOverBody == false)
                {
                    isActive = true;
                    break;
                }
            }
        }

        return isActive;
    }

    /// <summary>
    /// Slot number of the round's boss, preferring a Boss over a MiddleBoss. -1 is returned when
    /// neither is found.
    /// </summary>
    private int GetBossSlotBond()
    {
        int result = -1;
        int medResult = -1;
        Dictionary<int, List<RoundEnemyData>> enemyList = RoundEnemyDataList;

        if (enemyList.ContainsKey(NowRoundInt))
        {
            int cnt = enemyList[NowRoundInt].Count;
            for (int i = 0; i < cnt; i++)
            {
                // The loop keeps scanning after finding a MiddleBoss, so a Boss later in the list
                // still wins. For example, with HeroDataListCnt 4, a MiddleBoss at index 0 and a
                // Boss at index 2, the result is slot 6.
                if (enemyList[NowRoundInt][i].type == RoundEnemyData.Type.Boss && enemyList[NowRoundInt][i].isInOverBody == false)
                {
                    result = i + HeroDataListCnt;
                    break;
                }
                else if (medResult == -1 && enemyList[NowRoundInt][i].type == RoundEnemyData.Type.MiddleBoss && enemyList[NowRoundInt][i].isInOverBody == false)
                {
                    medResult = i + HeroDataListCnt;
                }
            }
        }

        if (result != -1)
        {
            return result;
        }
        if (medResult != -1)
        {
            return medResult;
        }

        return -1;
    }

    /// <summary>
    /// Number of life bars of the first Boss that is not in over body; middle bosses are ignored
    /// and 0 means no boss.
    /// </summary>
    private int GetBossHpBarNumBond(bool _obBreakFlag = false)
    {
        int hpBarNum = 0;
        Dictionary<int, List<RoundEnemyData>> enemyList = RoundEnemyDataList;
        if (enemyList.ContainsKey(NowRoundInt))
        {
            int cnt = enemyList[NowRoundInt].Count;
            for (int i = 0; i < cnt; i++)
            {
                if (enemyList[NowRoundInt][i].type == RoundEnemyData.Type.Boss && enemyList[NowRoundInt][i].isInOverBody == false)
                {
                    // The break flag chooses between the base and the over body life bar count of
                    // that same boss.
                    if (_obBreakFlag == false)
                    {
                        hpBarNum = enemyList[NowRoundInt][i].lifeBarNum;
                    }
                    else
                    {
                        hpBarNum = enemyList[NowRoundInt][i].overBodyEnemyData.lifeBarNum;
                    }
                    break;
                }
            }
        }

        return hpBarNum;
    }

    /// <summary>
    /// Item amounts of the kizuna box at _slotno. Null is returned when the index is out of range
    /// or the box is a null entry.
    /// </summary>
    public List<int> GetDropItemNumList(int _slotno)
    {
        List<int> list = null;

        if (RoundKizunaBoxDataList.Count > _slotno && RoundKizunaBoxDataList[_slotno].isNull == false)
        {
            list = new List<int>();

            List<RewardData> rewardlist = RoundKizunaBoxDataList[_slotno].rewardList;
            // Rewards marked isNull are skipped, so this list can be shorter than rewardList and
            // its positions can shift against it.
            foreach (RewardData data in rewardlist)
            {
                if (!data.isNull)
                {
                    //報酬数を取得して追加する
                    list.Add(data.itemAmount);
                }
            }
        }
        return list;
    }

    /// <summary>
    /// Returns null for a missing or null box. For a valid box it returns an empty list when
    /// rewardList is null, otherwise rewardList itself.
    /// </summary>
    public List<RewardData> GetDropItemDataList(int _slotno)
    {
        List<RewardData> list = null;

        if (RoundKizunaBoxDataList.Count > _slotno && RoundKizunaBoxDataList[_slotno].isNull == false)
        {
            list = new List<RewardData>();

            if (RoundKizunaBoxDataList[_slotno].rewardList != null)
            {
                list = RoundKizunaBoxDataList[_slotno].rewardList;
            }
        }
        return list;

    }


    /// <summary>
    /// 絆木箱が有効かどうかを確認する
    /// </summary>
    /// <returns></returns>
    private bool ChkKizunaBoxEntryBond()
    {
        // Counts entries, so a list holding only isNull boxes still reports an entry.
        bool result = false;
        //絆木箱情報リスト(ラウンド依存)の要素数が1以上なら絆木箱のブロックがあるとする
        if (RoundKizunaBoxDataList.Count > 0)
        {
            result = true;
        }
        return result;
    }

    /// <summary>
    /// 絆木箱の種別を取得します
    /// </summary>
    /// <param name="_slotno"></param>
    /// <returns></returns>
    private RingKizunaObj.KIZUNABOX_TYPE GetKizunaBoxTypeBond(int _slotno)
    {
        // NORMAL is returned for out-of-range or null boxes; only a box flagged isMaxKizunaBox
        // gives KIZUNA_MAX.
        RingKizunaObj.KIZUNABOX_TYPE result = RingKizunaObj.KIZUNABOX_TYPE.NORMAL;
        if(RoundKizunaBoxDataList.Count > _slotno && RoundKizunaBoxDataList[_slotno].isNull == false)
        {
            if (RoundKizunaBoxDataList[_slotno].isMaxKizunaBox)
            {
                result = RingKizunaObj.KIZUNABOX_TYPE.KIZUNA_MAX;
            }
        }

        return result;
    }

    /// <summary>
    /// 絆木箱の総数を取得する
    /// </summary>
    /// <returns></returns>
    private int GetKizunaBoxEntryNumBond()
    {
        // Includes isNull entries, since it is just the list count.
        return RoundKizunaBoxDataList.Count;
    }

    /// <summary>
    /// 絆木箱の割られるまでの回数を取得する
    /// </summary>
    /// <param name="_index"></param>
    /// <returns></returns>
    private int GetKizunaobjBreakCntBond(int _index)
    {
        // Hits needed before the box breaks; an index past the list keeps 1. The isNull flag is
        // not checked here.
        int cnt = 1;
        if (RoundKizunaBoxDataList.Count > _index)
        {
            cnt = RoundKizunaBoxDataList[_index].durability;
        }
        return cnt;
    }

    /// <summary>
    /// 絆木箱から入手できるアイテムの種類を取得する
    /// </summary>
    /// <param name="_index"></param>
    /// <returns></returns>
    private List<NIKU_ENUMS.DROPTYPE> GetDropItemTypeListBond(int _index)
    {
        // Null is returned for a missing or null box. Otherwise there is one drop type per reward,
        // with no isNull filtering, so the length matches rewardList.
        List<NIKU_ENUMS.DROPTYPE> list = null;

        if (RoundKizunaBoxDataList.Count > _index && RoundKizunaBoxDataList[_index].isNull == false)
        {
            list = new List<NIKU_ENUMS.DROPTYPE>();

            List<RewardData> rewardlist = RoundKizunaBoxDataList[_index].rewardList;
            foreach (RewardData data in rewardlist)
            {
                switch (data.itemTypeEnum)
                {
                    case ItemType.Hero:
                        // Hero rewards split by whether the hero can fight, so battle and
                        // non-battle characters get different drop types.
                        if(data.heroData.isBattleHero)
                        {
                            list.Add(NIKU_ENUMS.DROPTYPE.CHARA_BATTLE);
                        }
                        else
                        {
                            list.Add(NIKU_ENUMS.DROPTYPE.CHARA_NONBATTLE);
                        }
                        break;
                    case ItemType.Material:
                        list.Add(NIKU_ENUMS.DROPTYPE.MEDAL);
                        break;
                    case ItemType.Money:
                        list.Add(NIKU_ENUMS.DROPTYPE.MONEY);
                        break;
                    case ItemType.Ticket:
                    // Tickets and service gacha rewards share the TICKET drop type.
                    case ItemType.ServiceGacha:
                        list.Add(NIKU_ENUMS.DROPTYPE.TICKET);
                        break;
                    default:
                        // Any other item type is shown as MONEY.
                        list.Add(NIKU_ENUMS.DROPTYPE.MONEY);
                        break;
                }
            }
        }
        return list;
    }

    /// <summary>
    /// 何Pのドロップかを取得する
    /// </summary>
    /// <param name="_index"></param>
    /// <returns></returns>
    public long GetKizunaobjPlayerHeroId(int _index)
    {
        // 1 is returned when the index is past the list; the isNull flag is not checked.
        long playerHeroId = 1;

        if (RoundKizunaBoxDataList.Count > _index)
        {
            playerHeroId = RoundKizunaBoxDataList[_index].playerHeroId;
        }

        return playerHeroId;
    }

    /// <summary>
    /// 何Pのドロップかを取得する
    /// </summary>
    /// <param name="_index"></param>
    /// <returns></returns>
    public KizunaBoxOpenAnimation.PlayerIconEnum GetDropKizunaPlayerIndex(int _index)
    { 
        // OneP is the fallback when the index is out of range.
        KizunaBoxOpenAnimation.PlayerIconEnum index = KizunaBoxOpenAnimation.PlayerIconEnum.OneP;

        if (RoundKizunaBoxDataList.Count > _index)
        {
            // battleSectionData returns a 1-based player number. Subtracting 1 turns it into the
            // enum value, so 1 becomes 0 and 2 becomes 1.
            int _Num = battleSectionData.GetDropKizunaPlayerIndex(RoundKizunaBoxDataList[_index]);
            index = (KizunaBoxOpenAnimation.PlayerIconEnum)(_Num - 1);
            // Writes a warning to the Unity log on every successful lookup.
            Debug.LogWarning("1個Drop _Num:" + _Num + " _type:" + index);
        }

        return index;
    }

}
