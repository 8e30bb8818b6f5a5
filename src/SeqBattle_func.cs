/*
 * Holds the battle sequence's status checks and ability effect routines, working per slot on
 * G_Ring.ChrList entries and the matching G_ChrBall visuals. The static predicates decide who can
 * act, combo, be targeted or count as a team member, using the attacking team, alive, dead, leave,
 * summon and invisibility checks. Ability routines set a status flag on the slot at once, then
 * start a coroutine that waits one fixed update before the hit stop, the life or skill change and
 * the effect. Some effect types come as a group of four: Control starts the effect, Clr removes
 * it, Disp shows or hides it, and _spDisp applies Disp to the phase character and, in a skill tag,
 * to G_TagRunID. _EntryBattleItem decides and places the turn's battle item, then resets the item
 * turn state.
 */
using Beltelio;
using Niku.Models.Data;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class SeqBattle : UIBase
{
    /// <summary>
    /// Attribute values outside 0..5 are treated as None, so an out-of-range attacker uses the None
    /// row of G_AttivuteParamTbl. An out-of-range defender is compared as None. Each row holds one
    /// effective attribute, so for a given attacker only one defender value returns true.
    /// </summary>
    private bool ChkEffectiveAttribute(HeroAttribute _atk, HeroAttribute _def)
    {
        HeroAttribute _atk2 = _atk;
        HeroAttribute _def2 = _def;
        bool _r = false;
        if (((int)_atk2 > 5) || ((int)_atk2 < 0))
        {
            _atk2 = HeroAttribute.None;
        }
        if (((int)_def2 > 5) || ((int)_def2 < 0))
        {
            _def2 = HeroAttribute.None;
        }
        // Example: attacker 7 becomes None, and the result is true only if the None row's
        // effective value equals the clamped defender.
        if (NIKU_DATA.G_AttivuteParamTbl[(int)_atk2].effective == _def2)
        {
            _r = true;
        }
        return _r;
    }

    /// <summary>
    /// True when any of electric, stun, stop, petrified, freeze or combo seal is flagged, or the
    /// character is considered dead. This is a wider set than ChkActionDisabledStatus uses.
    /// </summary>
    public bool ChkComboDisabledStatus(int _slotno)
    {
        bool _r = false;
        ChrStatus _cs = G_Ring.ChrList[_slotno];
        if (_cs.BatStatusFlagDictionary[NIKU_ENUMS.CHR_STS_ICON_EFECT_TYPE.ELECTRIC].FLAG ||
            _cs.BatStatusFlagDictionary[NIKU_ENUMS.CHR_STS_ICON_EFECT_TYPE.STUN].FLAG ||
            _cs.BatStatusFlagDictionary[NIKU_ENUMS.CHR_STS_ICON_EFECT_TYPE.STOP].FLAG ||
            _cs.BatStatusFlagDictionary[NIKU_ENUMS.CHR_STS_ICON_EFECT_TYPE.PETRIFIED].FLAG ||
            _cs.BatStatusFlagDictionary[NIKU_ENUMS.CHR_STS_ICON_EFECT_TYPE.FREEZE].FLAG ||
            _cs.BatStatusFlagDictionary[NIKU_ENUMS.CHR_STS_ICON_EFECT_TYPE.COMBOSEAL].FLAG ||
            _cs.IsConsideredDead)
        {
            _r = true;
        }

        return _r;
    }

    // 動けない状態をチェック
    private bool ChkActionDisabledStatus(int _slotno)
    {
        // Uses the same list as ChkComboDisabledStatus minus electric and combo seal, so an
        // electrified or combo-sealed character can still act but cannot combo.
        ChrStatus _cs = G_Ring.ChrList[_slotno];
        if (_cs.BatStatusFlagDictionary[NIKU_ENUMS.CHR_STS_ICON_EFECT_TYPE.STUN].FLAG ||
            _cs.BatStatusFlagDictionary[NIKU_ENUMS.CHR_STS_ICON_EFECT_TYPE.STOP].FLAG ||
            _cs.BatStatusFlagDictionary[NIKU_ENUMS.CHR_STS_ICON_EFECT_TYPE.PETRIFIED].FLAG ||
            _cs.BatStatusFlagDictionary[NIKU_ENUMS.CHR_STS_ICON_EFECT_TYPE.FREEZE].FLAG ||
            _cs.IsConsideredDead)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Excludes characters on the attacking team, unused or not-alive characters, dead, departed or
    /// summoned characters, and invisible ones. Anything left over is a valid target.
    /// </summary>
    public static bool isTargetChr(int _chrid)
    {
        ChrStatus _cs = GetChrStatus(_chrid);
        if (ChkTeamAtack(_chrid) ||
            (!_cs.chkUseChara()) ||
            (!_cs.chkAliveChara()) ||
            _cs.chkDeadChara() ||
            _cs.chkLeaveChara() ||
            _cs.chkSummonsChara() ||
            _cs.IsInvisible)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Mirrors isTargetChr for the attacking side: the character must be on the attacking team,
    /// used, alive, not dead, not departed and not a summon. Invisibility is not checked here.
    /// </summary>
    public static bool isTeamChr(int _id)
    {
        ChrStatus _cs = GetChrStatus(_id);
        if (ChkTeamAtack(_id) &&
            _cs.chkUseChara() &&
            _cs.chkAliveChara() &&
            (!_cs.chkDeadChara()) &&
            (!_cs.chkLeaveChara()) &&
            (!_cs.chkSummonsChara()))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Same rules as the single-argument overload, but team membership is tested against the given
    /// team through GetCharaTeam instead of the attacking team.
    /// </summary>
    public static bool isTeamChr(int _id, NIKU_ENUMS.BTL_TEAM _team)
    {
        ChrStatus _cs = GetChrStatus(_id);
        if ((GetCharaTeam(_id) == _team) &&
            _cs.chkUseChara() &&
            _cs.chkAliveChara() &&
            (!_cs.chkDeadChara()) &&
            (!_cs.chkLeaveChara()) &&
            (!_cs.chkSummonsChara()))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// True only for a COM-side character at 0 HP or below that is not isLBoss. An LBoss at 0 HP
    /// still returns false.
    /// </summary>
    public bool isDownDead(int _id)
    {
        ChrStatus _cs = GetChrStatus(_id);
        if (ChkCharaCom(_id) && (_cs.getHitpoint() <= 0) && (!_cs.isLBoss))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Freezing is blocked only while a skill is in use and the phase has not reached TURNEND. It
    /// reads the static G_instance, so a battle instance must exist.
    /// </summary>
    public static bool isPossibleFreeze()
    {
        if (SeqBattle.G_instance.G_SkillUseFlag && (SeqBattle.G_instance.G_PhaseSts != SeqBattle.PHASE_STS.TURNEND))
        {
            return false;
        }
        return true;
    }

    // コンボ攻撃のダメージ計算
    public int GetComboAtkDamage(int _atkId, bool _obFlg)
    {
        // The cached combo rate is cut to an int before scaling, so 1200.7 becomes 1200 before it
        // is multiplied by the character's combo attack rate.
        float _acr = G_Ring.ChrList[_atkId].getComboAtkRate();
        float _cc = RingCashManager.GetCharaComboAtackRate(_atkId, _obFlg);
        int _r = (int)NikuMath.MulIntFloat((int)_cc, _acr);
        return _r;
    }

    /// <summary>
    /// A character on the currently attacking team gets one extra turn added, for example 2 becomes
    /// 3. Other characters keep the value unchanged.
    /// </summary>
    public static int chkRopeDmageEffectTurn(int _chrId, int _turn)
    {
        if (GetCharaTeam(_chrId) == GetTeamAtack())
        {
            _turn++;
        }
        return _turn;
    }

    /// <summary>
    /// Starts from isTargetChr, then drops characters running a counter. When the check is enabled,
    /// it also drops characters set for knockback.
    /// </summary>
    public static bool isComboTargetChr(int _id, bool _isKnockBackCheckExecute = true)
    {
        if (!isTargetChr(_id))
        {
            return false;
        }
        if (GetChrStatus(_id).isInCounterExe)
        {
            return false;
        }
        if (_isKnockBackCheckExecute)
        {
            // 吹き飛ばし設定状態なら、コンボヒット対象からはずす。
            if (GetChrBall(_id).IsConfKnockBack())
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Rejects the -1 "no bullet" id, bullets BulletManager no longer reports active, and any hit
    /// id and target pair for which HitManager.chkHit already returns true.
    /// </summary>
    public static bool isValidHitBullet(int _bulletId, int _hitId, int _targetChrId)
    {
        if (_bulletId == -1)
        {
            return false;
        }
        if (!BulletManager.ChkActiveBullet(_bulletId))
        {
            return false;
        }
        if (HitManager.chkHit(_hitId, _targetChrId))
        {
            return false;
        }
        return true;
    }

    // コンボステータスの特殊ターン加速を発動
    private void _SpecialTurnFast(int _slotno)
    {
        // Nothing happens during a COM phase, or when the slot's skill count is already 0 or less.
        if (ChkCharaCom(G_Ring.G_PhaseID))
        {
            return;
        }
        if (G_Ring.ChrList[_slotno].getSkillCnt(false) <= 0)
        {
            return;
        }
        // The flag is set before the coroutine starts, so flag checks made in the same frame
        // already see it.
        G_Ring.ChrList[_slotno].setStatusFlag(262144ul);
        StartCoroutine(_setSpecialTurnFastEffect(_slotno));
    }

    // 特殊ターン加速値シールド
    private IEnumerator _setSpecialTurnFastEffect(int _slotno)
    {
        // Waits one fixed update, then pauses the slot with a combo-status hit stop and passes a
        // deduction of 1 to the skill count.
        yield return YieldInstructionCache.WaitForFixedUpdate;
        shielded_int _deduction = 1;
        HitStop.Instance.SetHitStop(_slotno, NIKU_ENUMS.HITTYPE.COMBO_STS, true, 0f);
        G_Ring.ChrList[_slotno].updateSkillCntValue(_deduction);
        // The count is read back after the update, so the skill charge list shows the new value
        // before the charge effect starts 0.03 s later.
        int _skillCnt = G_Ring.ChrList[_slotno].getSkillCnt(false);
        G_ChrInfo[_slotno].SetSkillChargeCntList(_skillCnt);
        yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.03f);
        StartCoroutine(G_ChrBall[_slotno].SetSkillChargeEffect());
    }

    // 持ち主の全体攻撃時回復発動
    private void _Recovery(int _slotno, int _ability_recovery_num)
    {
        // Skipped during a COM phase. The flag set here is what _howManyRecoveryTimes counts.
        // Because the coroutine waits a fixed update before that count, every slot flagged in the
        // same frame is included.
        if (ChkCharaCom(G_Ring.G_PhaseID))
        {
            return;
        }

        G_Ring.ChrList[_slotno].setStatusFlag(68719476736ul);
        StartCoroutine(_setRecoveryEffect(_slotno, _ability_recovery_num));
    }

    // 全体回復エフェクト
    private IEnumerator _setRecoveryEffect(int _slotno, int _ability_recovery_num)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        bool _exef = false;
        int _paramVal = 0;
        // The first trigger, while G_AbilityRecoveryNum is 0 or below, stores the passed amount.
        // Each later trigger doubles the stored value and ignores the argument, for example 100,
        // then 200, then 400. The stored value is the amount healed.
        if ((int)G_AbilityRecoveryNum <= 0)
        {
            _paramVal = _ability_recovery_num; G_AbilityRecoveryNum = _paramVal;
        }
        else
        {
            _paramVal = (int)(((int)G_AbilityRecoveryNum) + ((int)G_AbilityRecoveryNum)); G_AbilityRecoveryNum = _paramVal;
        }
        HitStop.Instance.SetHitStop(_slotno, NIKU_ENUMS.HITTYPE.COMBO_STS, true, 0f);
        // In PvP, a slot on the team other than the local client's heals the enemy life pool;
        // otherwise the player life pool heals. Life is added only while it is below the max, and
        // _exef records whether that happened.
        if (isPvpMode && GetCharaTeam(_slotno) != GetMyClientTeam())
        {
            int _NowHp = (int)RingStatus.GetLifeValPvPEN();
            if (RingStatus.GetLifeMaxPvPEN() > _NowHp)
            {
                // ライフ加算　上限は超えない
                UpdateEnemyLifePvP(_paramVal, true);
                _exef = true;
            }
        }
        else
        {
            int _NowHp = (int)RingStatus.GetLifeVal();
            if (RingStatus.GetLifeMax() > _NowHp)
            {
                // ライフ加算　上限は超えない
                UpdatePlayerLife(_paramVal, _slotno, SeqBattle_LogConst.RecoverType.Ability, true);
                _exef = true;
            }
        }
        if (_exef)
        {
            yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.03f);

            NIKU_ENUMS.CHRBUFFTYPE _buffType = NIKU_ENUMS.CHRBUFFTYPE.HEAL_S;
            // Maps 1, 2 or 3 flagged slots to small, medium or large heal visuals. Any other
            // count, such as 0 or more than 3, keeps the small default.
            switch (_howManyRecoveryTimes())
            {
                case 1:
                    _buffType = NIKU_ENUMS.CHRBUFFTYPE.HEAL_S;
                    break;
                case 2:
                    _buffType = NIKU_ENUMS.CHRBUFFTYPE.HEAL_M;
                    break;
                case 3:
                    _buffType = NIKU_ENUMS.CHRBUFFTYPE.HEAL_L;
                    break;
            }
            StartCoroutine(G_ChrBall[_slotno].HealEffectKick(_buffType));
        }
    }

    private int _howManyRecoveryTimes()
    {
        int _r = 0;
        // Scans a fixed 20 slots, so ChrList must hold at least 20 entries.
        for (int _i = 0; _i < 20; _i++)
        {
            if (G_Ring.ChrList[_i].chkStatusFlag(68719476736ul))
            {
                _r++;
            }
        }
        return _r;
    }

    // 防御力アップ状態の腕輪にエフェクトかける
    private void ControlArmorEffect(int _slotno)
    {
        G_ChrBall[_slotno].ControlNikuNoCutainEffect();
    }

    // 防御状態を解除するエフェクトを発動
    // ターン終了時、防御力アップエフェクトを解除するコールチン
    private void ClrArmorEffect(int _slotno)
    {
        StartCoroutine(G_ChrBall[_slotno].ClrNikuNoCutainEffect());
    }

    // 防御状態のエフェクト表示・非表示
    private void DispArmorEffect(int _slotno, bool _b)
    {
        G_ChrBall[_slotno].DispNikuNoCutainEffect(_b);
    }

    // 防御状態のエフェクト表示・非表示
    private void _spDispArmorEffect(bool _b)
    {
        // -1 means there is no phase character. Only characters with armor above 0 are shown or
        // hidden; in a skill tag the tag partner is included when G_TagRunID is set.
        if (G_Ring.G_PhaseID == -1)
        {
            return;
        }
        if (!G_SkillTagFlag)
        {
            if (G_Ring.ChrList[G_Ring.G_PhaseID].getArmor() > 0)
            {
                DispArmorEffect(G_Ring.G_PhaseID, _b);
            }
        }
        else
        {
            if (G_Ring.ChrList[G_Ring.G_PhaseID].getArmor() > 0)
            {
                DispArmorEffect(G_Ring.G_PhaseID, _b);
            }
            if ((G_TagRunID > -1) && (G_Ring.ChrList[G_TagRunID].getArmor() > 0))
            {
                DispArmorEffect(G_TagRunID, _b);
            }
        }
    }

    public IEnumerator ShowTurnStartHealEffect()
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        // Shows the heal status effect on the phase character for one second. G_PhaseID is read
        // again after the wait to pick the slot to clear.
        G_ChrBall[G_Ring.G_PhaseID].SetStatusEffect(NIKU_ENUMS.CHR_STS_EFECT_TYPE.HEAL, 0f);

        yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 1f);
        G_ChrBall[G_Ring.G_PhaseID].ClrStatusEffect(NIKU_ENUMS.CHR_STS_EFECT_TYPE.HEAL);
    }

    private void _TurnStartHealUpdateLife()
    {
        // Heals the phase character's side by the cached turn-start amount, using the same PvP
        // team routing as the ability heal, and only while life is below the max.
        int _paramVal = RingCashManager.GetTurnStartHeal(G_Ring.G_PhaseID);
        if (isPvpMode && GetCharaTeam(G_Ring.G_PhaseID) != GetMyClientTeam())
        {
            int _NowHp = (int)RingStatus.GetLifeValPvPEN();
            if (RingStatus.GetLifeMaxPvPEN() > _NowHp)
            {
                // ライフ加算　上限は超えない
                UpdateEnemyLifePvP(_paramVal, true);
            }
        }
        else
        {
            int _NowHp = (int)RingStatus.GetLifeVal();
            if (RingStatus.GetLifeMax() > _NowHp)
            {
                // ライフ加算　上限は超えない
                UpdatePlayerLife(_paramVal, G_Ring.G_PhaseID, SeqBattle_LogConst.RecoverType.Ability, true);
            }
        }
    }

    private IEnumerator _DispPyramidPowerEffect()
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        int _slotno = G_Ring.G_PhaseID;
        // Runs only for a player-side phase character with turn-start healing pending. Dead
        // characters get no effect and no heal.
        if (ChkCharaPlayer(_slotno) && _checkTurnStartDamaged())
        {
            if (!G_Ring.ChrList[_slotno].IsConsideredDead)
            {
                Vector2 _efecpos = G_Ring.ChrList[_slotno].nowpos2;

                List<AbilityData> listAbilityData = StageDataManager.Instance.GetBattleCharacterData(_slotno).abilityDataList;
                // Plays the effect for the first of ReverseBodyClock, PrismComeBack or
                // PyramidPower found in the ability list order, then stops looking. A list with
                // none of them plays nothing, but the heal still follows.
                for (int i = 0; i < listAbilityData.Count; ++i)
                {
                    AbilityData data = listAbilityData[i];
                    if (data.abilityType == AbilityData.Type.ReverseBodyClock)
                    {
                        HitEffectManager.Instance.SetHitEffectPos(HitEffectManager.HIT_TYPE_STS.REVERSE_BODY_CLOCK, _efecpos.x, _efecpos.y, 2f, 0f, 0f, 1f, 1f, HitEffect.HIT_REGIST_MODE.COMMON);
                        break;
                    }
                    else if (data.abilityType == AbilityData.Type.PrismComeBack)
                    {
                        HitEffectManager.Instance.SetHitEffectPos(HitEffectManager.HIT_TYPE_STS.PRISM_COME_BACK, _efecpos.x, _efecpos.y, 2f, 0f, 0f, 1f, 1f, HitEffect.HIT_REGIST_MODE.COMMON);
                        break;
                    }
                    else if (data.abilityType == AbilityData.Type.PyramidPower)
                    {
                        HitEffectManager.Instance.SetHitEffectPos(HitEffectManager.HIT_TYPE_STS.PYRAMID_POWER, _efecpos.x, _efecpos.y, 2f, 0f, 0f, 1f, 1f, HitEffect.HIT_REGIST_MODE.COMMON);
                        break;
                    }
                }

                // ピラミッドエフェクトが0.5秒で消えるため
                yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.5f);
                // The heal lands after the effect, then HP bars animate 1 s later with the PvE or
                // PvP variant.
                _TurnStartHealUpdateLife();
                yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 1f);

                if (isNotPvpMode)
                {
                    _KickAllHpBarAnm();
                }
                else
                {
                    _KickAllHpBarAnmPvP();
                }
                yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.2f);
            }
        }
    }


    private bool _checkTurnStartDamaged()
    {
        // Pending means the heal value is positive and the relevant life pool (the enemy's for the
        // opposing PvP team, otherwise the player's) is below its max. A zero heal or full life
        // returns false.
        int _healVal = (int)_GetTurnStartHeal(G_Ring.G_PhaseID);
        if (_healVal <= 0)
        {
            return false;
        }
        if (isPvpMode && GetCharaTeam(G_Ring.G_PhaseID) != GetMyClientTeam())
        {
            int _NowHp = (int)RingStatus.GetLifeValPvPEN();
            if (RingStatus.GetLifeMaxPvPEN() > _NowHp)
            {
                // ライフ加算　上限は超えない
                return true;
            }
        }
        else
        {
            int _NowHp = (int)RingStatus.GetLifeVal();
            if (RingStatus.GetLifeMax() > _NowHp)
            {
                // ライフ加算　上限は超えない
                return true;
            }
        }
        return false;
    }

    public void ResetAllDamageAttackUpEffect(int _slotno)
    {
        G_ChrBall[_slotno].ResetGoukanoKusodikaraEffect();
    }

    // ダメージアップ士状態のエフェクト表示・非表示
    private void DispDamageAttackUpEffect(int _slotno, bool _b)
    {
        G_ChrBall[_slotno].DispGoukanoKusodikaraEffect(_b);
    }

    // ダメージアップ状態のエフェクト表示・非表示
    private void _spDamageAttackUpEffect(bool _b)
    {
        // Shows or hides the effect only on characters with a damage-up level above 0, following
        // the same phase and tag rules as the armor toggle.
        if (G_Ring.G_PhaseID == -1)
        {
            return;
        }
        if (!G_SkillTagFlag)
        {
            if (_GetDamageAttackUpLevel(G_Ring.ChrList[G_Ring.G_PhaseID]) > 0)
            {
                DispDamageAttackUpEffect(G_Ring.G_PhaseID, _b);
            }
        }
        else
        {
            if (_GetDamageAttackUpLevel(G_Ring.ChrList[G_Ring.G_PhaseID]) > 0)
            {
                DispDamageAttackUpEffect(G_Ring.G_PhaseID, _b);
            }
            if (G_TagRunID > -1 && _GetDamageAttackUpLevel(G_Ring.ChrList[G_TagRunID]) > 0)
            {
                DispDamageAttackUpEffect(G_TagRunID, _b);
            }
        }
    }

    // ダメージアップ剣のアタックレベルを取得
    private int _GetDamageAttackUpLevel(ChrStatus _chkchr_sts)
    {
        // The level counts how many thresholds the accumulated damage reaches: damageUp, then each
        // further +10000, capped at 4. Example: damageUp 5000 and 26000 damage reach 5000, 15000
        // and 25000 but not 35000, giving level 3. A damageUp of 0 or below always gives level 0.
        int _r = 0;
        int hitDamage = _chkchr_sts.getMyDamageAll();
        int damageUp = _chkchr_sts.getDamageAttackUp();

        if (damageUp > 0)
        {
            while (_r < 4)
            {
                if (hitDamage >= damageUp)
                {
                    _r++;
                    damageUp += 10000;
                }
                else
                {
                    break;
                }
            }
        }
        return _r;
    }

    private void _SetDamageAttackUp(int _slotno)
    {
        ChrStatus _dausCs = G_Ring.ChrList[_slotno];
        // The bracelet effect is driven with the current level and is left untouched at level 0.
        int _dausLevel = _GetDamageAttackUpLevel(_dausCs);
        if (_dausLevel > 0)
        {
            G_ChrBall[_slotno].ControlGoukanoKusodikaraEffect(_dausLevel);
        }
    }

    private float _GetNowDamageAttackUpRate(int _slotno)
    {
        ChrStatus _dausCs = G_Ring.ChrList[_slotno];
        float _rate = 1.0f;
        int _dausLevel = _GetDamageAttackUpLevel(_dausCs);
        if (_dausLevel > 0)
        {
            // Each level above 1 adds 0.1 to the character's base rate; for example, base 1.2 at
            // level 3 gives 1.4. Level 0 keeps 1.0.
            _rate = _dausCs.getDamageAttackUpRate() + 0.1f * (_dausLevel - 1);
        }
        return _rate;
    }

    private IEnumerator _StartDamageAttackUp(int _slotno)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        float _attack_up_rate = 1.0f;
        _attack_up_rate = _GetNowDamageAttackUpRate(_slotno);
        // Applies only when the rate exceeds 1.0, so a base rate of 1.0 or below at level 1 gives
        // no buff. The buff is stored with a count of 1, and the coroutine waits for the power-up
        // effect.
        if (_attack_up_rate > 1.0f)
        {
            G_Ring.ChrList[_slotno].buff_power_ability_coef = _attack_up_rate;
            G_Ring.ChrList[_slotno].buff_power_ability_count = 1;
            yield return StartCoroutine(G_ChrBall[_slotno].PowerUpEffectOn(false, false, true, RingCashManager.GetCharaSize(_slotno)));
        }
    }

    private void _EndDamageAttackUp(int _slotno)
    {
        // 倍率系ステータスをゼロクリア
        G_Ring.ChrList[_slotno].setMyDamageAll(0);
        G_ChrBall[_slotno].ResetGoukanoKusodikaraEffect();
    }

    private void _RecoveryStatus(int _slotno)
    {
        // Skipped during a COM phase and when the slot has no bad status or debuff. Otherwise it
        // flags the slot and plays the recovery effect.
        if (ChkCharaCom(G_Ring.G_PhaseID))
        {
            return;
        }
        if (!_CheckBadStatus(_slotno)) { return; }
        G_Ring.ChrList[_slotno].setStatusFlag(137438953472ul);
        StartCoroutine(G_ChrBall[_slotno].RecoveryStatusEffectOn(true));
    }

    private bool _CheckBadStatus(int _slotno)
    {
        // Walks every icon status type from 0 through DARKNESS, relying on the enum order, then
        // checks debuff counts.
        for (int _i = 0; _i < ((int)NIKU_ENUMS.CHR_STS_ICON_EFECT_TYPE.DARKNESS + 1); _i++)
        {
            if (GetChrStatus(_slotno).CheckBatStatusCnt((NIKU_ENUMS.CHR_STS_ICON_EFECT_TYPE)_i))
            {
                return true;
            }
        }
        if (GetChrStatus(_slotno).CheckDebuffCnt())
        {
            return true;
        }
        return false;
    }

    private bool _CounterAttack(int _atkid, int _hitid, float _rate, AbilityData.Type _ability_type)
    {
        HitEffectManager.HIT_TYPE_STS _hitTypeSts;

        // Only AbyssGuardian, JunkSpike and HumanFacePlanet have a counter effect; any other
        // ability type returns false with no damage.
        if ((_hitTypeSts = _getHitTypeSts(_ability_type)) == HitEffectManager.HIT_TYPE_STS.NONE)
        {
            return false;
        }

        // A counter computed at 0 or below does nothing and returns false.
        int _damage = (int)_GetCounterAttackDamage(_atkid, _hitid, _rate);
        if (_damage <= 0)
        {
            return false;
        }

        // The effect plays at the hit character's position, while the damage goes to the attacker.
        Vector2 _efecpos = G_Ring.ChrList[_hitid].nowpos2;
        HitEffectManager.Instance.SetHitEffectPos(_hitTypeSts, _efecpos.x, _efecpos.y, 2f, 0f, 0f, 1f, 1f, HitEffect.HIT_REGIST_MODE.COMMON);
        SetCharaExDmage(_atkid, _damage, _hitid, false);
        // Returns true when the counter leaves the attacker no longer alive.
        return !isChrAlive(_atkid);
    }

    private HitEffectManager.HIT_TYPE_STS _getHitTypeSts(AbilityData.Type _ability_type)
    {
        if (_ability_type == AbilityData.Type.AbyssGuardian)
        {
            return HitEffectManager.HIT_TYPE_STS.ABYSS_GUARDIAN;
        }
        else if (_ability_type == AbilityData.Type.JunkSpike)
        {
            return HitEffectManager.HIT_TYPE_STS.JUNK_SPIKE;
        }
        else if (_ability_type == AbilityData.Type.HumanFacePlanet)
        {
            return HitEffectManager.HIT_TYPE_STS.HUMAN_FACE_PLANET;
        }
        return HitEffectManager.HIT_TYPE_STS.NONE;
    }

    private shielded_int _GetCounterAttackDamage(int _atkid, int _rcvid, float _rate)
    {
        bool _isCritical = false;
        // The critical flag filled in by the counter damage call is discarded. The damage goes
        // through _getAttackDamage with both sides' break states, then is scaled by _rate.
        int _cad = (int)GetAttackCounterDamageAccess(_atkid, _rcvid, ref _isCritical);
        int _damage = (int)_getAttackDamage(_cad, _atkid, _rcvid, G_Ring.ChrList[_atkid].isBreakOn, G_Ring.ChrList[_rcvid].isBreakOn);

        return NikuMath.MulIntFloat(_damage, _rate);
    }
    // 攻撃に対する回避処理
    private void _Evasion_Evade(int hitId, int atkId)
    {
        // The evade is registered against this specific attacker, and _Evasion_Return clears it
        // for the same pair.
        G_Ring.ChrList[hitId].SetEvade(atkId);
    }
    // 攻撃に対する回避処理の戻し
    private void _Evasion_Return(int hitId, int atkId)
    {
        G_Ring.ChrList[hitId].ClearEvade(atkId);
    }
    // 回避状態の腕輪にエフェクトかける
    private void ControlEvasionEffect(int _slotno)
    {
        G_ChrBall[_slotno].ControlEvasionEffect();
    }
    // 回避状態を解除するエフェクトを発動
    private void ClrEvasionEffect(int _slotno)
    {
        StartCoroutine(G_ChrBall[_slotno].ClearEvasionEffect());
    }
    // 回避状態のエフェクト表示・非表示
    private void DispEvasionEffect(int _slotno, bool _b)
    {
        G_ChrBall[_slotno].DispEvasionEffect(_b);
    }
    // 回避状態のエフェクト表示・非表示
    private void _spDispEvasionEffect(bool _b)
    {
        // Toggles the evasion effect only for characters that pass ChkEvasionLimit, following the
        // same phase and tag rules as the armor toggle.
        if (G_Ring.G_PhaseID == -1)
        {
            return;
        }
        if (!G_SkillTagFlag)
        {
            if (G_Ring.ChrList[G_Ring.G_PhaseID].ChkEvasionLimit())
            {
                DispEvasionEffect(G_Ring.G_PhaseID, _b);
            }
        }
        else
        {
            if (G_Ring.ChrList[G_Ring.G_PhaseID].ChkEvasionLimit())
            {
                DispEvasionEffect(G_Ring.G_PhaseID, _b);
            }
            if ((G_TagRunID > -1) && (G_Ring.ChrList[G_TagRunID].ChkEvasionLimit()))
            {
                DispEvasionEffect(G_TagRunID, _b);
            }
        }
    }

    // 行動阻害（技）状態の腕輪にエフェクトかける
    private void ControlStopAbilityEffect(int _slotno)
    {
        G_ChrBall[_slotno].ControlStopAbilityEffect();
    }
    // 行動阻害（技）状態を解除するエフェクトを発動
    // ダメージ効果完了時、行動阻害（技）エフェクトを解除するコールチン
    private void ClrStopAbilityEffect(int _slotno)
    {
        StartCoroutine(G_ChrBall[_slotno].ClrStopAbilityEffect());
    }
    // 行動阻害（技）状態のエフェクト表示・非表示
    private void DispStopAbilityEffect(int _slotno, bool _b)
    {
        G_ChrBall[_slotno].DispStopAbilityEffect(_b);
    }
    // 行動阻害（技）状態のエフェクト表示・非表示
    private void _spDispStopEffect(bool _b)
    {
        // Toggles the stop effect only for characters with isStopAbility set, on the phase
        // character and, in a skill tag, the tag partner.
        if (G_Ring.G_PhaseID == -1)
        {
            return;
        }
        if (!G_SkillTagFlag)
        {
            if (G_Ring.ChrList[G_Ring.G_PhaseID].isStopAbility)
            {
                DispStopAbilityEffect(G_Ring.G_PhaseID, _b);
            }
        }
        else
        {
            if (G_Ring.ChrList[G_Ring.G_PhaseID].isStopAbility)
            {
                DispStopAbilityEffect(G_Ring.G_PhaseID, _b);
            }
            if ((G_TagRunID > -1) && (G_Ring.ChrList[G_TagRunID].isStopAbility))
            {
                DispStopAbilityEffect(G_TagRunID, _b);
            }
        }
    }

    // act中に回避とかで効果が無かった時
    public void ActionStopEffect(int _slotno)
    {
        G_ChrBall[_slotno].ActionClearStopAbilityObject();
    }

    // 初撃UP-Attackバフ状態の腕輪にエフェクトかける
    private void ControlInitialAttackBuffEffect(int _slotno, bool isAtRoundStart = false)
    {
        // isAtRoundStart is passed straight to the bracelet, which decides how the effect starts.
        G_ChrBall[_slotno].ControlInitialAttackBuffEffect(isAtRoundStart);
    }
    // 初撃UP-Attackバフ状態を解除するエフェクトを発動
    private void ClrInitialAttackBuffEffect(int _slotno)
    {
        StartCoroutine(G_ChrBall[_slotno].ClearInitialAttackBuffEffect());
    }
    // 初撃UP-Attackバフ状態のエフェクト表示・非表示
    private void DispInitialAttackBuffEffect(int _slotno, bool _b)
    {
        G_ChrBall[_slotno].DispInitialAttackBuffEffect(_b);
    }
    // 初撃UP-Attackバフ状態のエフェクト表示・非表示
    private void _spDispInitialAttackBuffEffect(bool _b)
    {
        // Toggles the initial attack buff effect only for characters that pass
        // ChkInitialAttackBuffLimit.
        if (G_Ring.G_PhaseID == -1)
        {
            return;
        }
        if (!G_SkillTagFlag)
        {
            if (G_Ring.ChrList[G_Ring.G_PhaseID].ChkInitialAttackBuffLimit())
            {
                DispInitialAttackBuffEffect(G_Ring.G_PhaseID, _b);
            }
        }
        else
        {
            if (G_Ring.ChrList[G_Ring.G_PhaseID].ChkInitialAttackBuffLimit())
            {
                DispInitialAttackBuffEffect(G_Ring.G_PhaseID, _b);
            }
            if ((G_TagRunID > -1) && (G_Ring.ChrList[G_TagRunID].ChkInitialAttackBuffLimit()))
            {
                DispInitialAttackBuffEffect(G_TagRunID, _b);
            }
        }
    }

    // ラクライ効果発動
    private IEnumerator RakuraiBoostEffect(int _slotno, float _rate)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        // ブースト値設定
        global::RingStatus.Instance.ChrList[_slotno].buff_power_rakurai_coef = _rate;
        global::RingStatus.Instance.ChrList[_slotno].buff_power_rakurai_count = 4;
        yield return StartCoroutine(G_ChrBall[_slotno].PowerUpEffectOn(ChrBall.IcnStsType.RAKURAI_ATK_UP, RingCashManager.GetCharaSize(_slotno)));
    }

    // 隠密状態を一時的に解除
    private IEnumerator _RemoveInvisibilityTemporarily()
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        // 解除中は透過しない
        List<Coroutine> coList = new List<Coroutine>();

        // Starts a visibility update on every character not considered dead, passing whether it is
        // on the attacking team, then waits for all of them together. It looks up the list by
        // chrid, so chrid must match the list position.
        G_Ring.ChrList.ForEach((_cs) =>
        {
            if (G_Ring.ChrList[_cs.chrid].IsConsideredDead == false)
            {
                coList.Add(StartCoroutine(_cs.TurnStartUpdateVisible(ChkTeamAtack(_cs.chrid))));
            }
        });
        yield return MonoBehaviourExtensions.WaitForCoroutineGroup(this, coList);
    }

    private IEnumerator UpdateGankyouWithAnimIfNeeded()
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        Debug.Log("UpdateGankyouWithAnimIfNeeded");
        // SE 再生
        if (G_Ring.ChrList.Exists(aChrStatus => aChrStatus.chrBall.willGankyouEnable == true))
        {
            Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_137, 1.0f);
        }

        List<Coroutine> coList = new List<Coroutine>();
        // Animations for living characters run in parallel, and the coroutine ends when all have
        // finished.
        G_Ring.ChrList.ForEach((chrStatus) =>
        {
            if (!chrStatus.IsConsideredDead)
            {
                coList.Add(StartCoroutine(chrStatus.UpdateGankyouAnimIfNeeded()));
            }
        });
        yield return MonoBehaviourExtensions.WaitForCoroutineGroup(this, coList);
    }

    private void UpdateGankyouIfNeeded()
    {
        Debug.Log("UpdateGankyouIfNeeded");
        // Non-animated counterpart of UpdateGankyouWithAnimIfNeeded for every living character; it
        // plays no sound and does not wait.
        G_Ring.ChrList.ForEach((chrStatus) =>
        {
            if (!chrStatus.IsConsideredDead)
            {
                chrStatus.UpdateGankyouIfNeeded();
            }
        });
    }

    private IEnumerator UpdateMadnessMaskIfNeeded()
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        Debug.Log("UpdateMadnessMaskIfNeeded RingStatus.Instance.G_PhaseID=" + RingStatus.Instance.G_PhaseID);
        // Only the phase character's madness mask is updated, and the coroutine waits for it to
        // finish.
        ChrStatus chrStatus = G_Ring.ChrList[RingStatus.Instance.G_PhaseID];
        yield return StartCoroutine(chrStatus.UpdateMadnessMaskIfNeeded());
    }

    // スタン反撃ステータスの腕輪にエフェクトかける
    private void ControlCounterAbilityEffect(int _slotno)
    {
        G_ChrBall[_slotno].ControlCounterAbilityEffect();
    }
    // 行動阻害（技）状態を解除するエフェクトを発動
    // ダメージ効果完了時、スタン反撃エフェクトを解除するコールチン
    private void ClrCounterAbilityEffect(int _slotno)
    {
        StartCoroutine(G_ChrBall[_slotno].ClrCounterAbilityEffect());
    }
    // スタン反撃状態のエフェクト表示・非表示
    private void DispCounterAbilityEffect(int _slotno, bool _b)
    {
        G_ChrBall[_slotno].DispCounterAbilityEffect(_b);
    }
    // スタン反撃状態のエフェクト表示・非表示
    private void _spDispCounterAbilityEffect(bool _b)
    {
        if (G_Ring.G_PhaseID == -1)
        {
            return;
        }
        if (!G_SkillTagFlag)
        {
            if (G_Ring.ChrList[G_Ring.G_PhaseID].isStopAbility)
            {
                DispCounterAbilityEffect(G_Ring.G_PhaseID, _b);
            }
        }
        else
        {
            if (G_Ring.ChrList[G_Ring.G_PhaseID].isStopAbility)
            {
                DispCounterAbilityEffect(G_Ring.G_PhaseID, _b);
            }
            if ((G_TagRunID > -1) && (G_Ring.ChrList[G_TagRunID].isStopAbility))
            {
                DispCounterAbilityEffect(G_TagRunID, _b);
            }
        }
    }

    private IEnumerator StartGigantificationEffect(int _slotno)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        // Plays the start animation only when IsGigantification holds for the slot after the fixed
        // update.
        if (!IsGigantification(_slotno))
        {
            yield break;
        }
        yield return StartCoroutine(G_ChrBall[_slotno].StartGigantification());
    }

    private IEnumerator EndGigantificationEffect(int _slotno)
    {
        // The waiting flag is raised before the first yield and cleared on both the early exit and
        // the normal end, so other code can wait on it.
        isWaitingForGigantificationAnimation = true;
        yield return YieldInstructionCache.WaitForFixedUpdate;
        if (!CheckGigantificationStatus(_slotno))
        {
            isWaitingForGigantificationAnimation = false;
            yield break;
        }
        yield return StartCoroutine(G_ChrBall[_slotno].EndGigantification());
        isWaitingForGigantificationAnimation = false;
    }

    private IEnumerator SetGigantificationEffect(int _slotno)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        // Resets the animation only when CheckGigantificationStatus holds for the slot.
        if (!CheckGigantificationStatus(_slotno))
        {
            yield break;
        }
        yield return StartCoroutine(G_ChrBall[_slotno].ResetGigantification());
    }

    //バトルアイテムの開始処理を行う
    private IEnumerator _EntryBattleItem()
    {
        //ゲートボールで時間切れで発動した場合、バトルアイテムは出現しない
        //（時間切れの時はアイテム出現判定もしてない）
        if (!K_WasTurnTimeout)
        {
            //アイテムインチェック
            //INしない場合（-1）、DOST：技かハカイセルが引ける
            int itemType = G_Item.CheckItemEntry();

            //ナムナムフロア情報のpopIn情報で出現しない場合は呼ばない
            if (GyudonFloorInfo.isItemPopInThisTurn)
            {
                // When the floor info flag is set, technique, power and destroy-cell results are
                // cancelled to -1, and other item types still enter.
                if (itemType == ((int)NIKU_ENUMS.ITEM_TYPE.TECHNIQUE) ||
                    itemType == ((int)NIKU_ENUMS.ITEM_TYPE.POWER) ||
                    itemType == ((int)NIKU_ENUMS.ITEM_TYPE.DESTROY_CELL))
                {
                    itemType = -1;
                }
            }

            if (itemType != -1)//DOST判定
            {
                // SE再生
                if ((G_Item.G_RiskyHitFlg == true) && (itemType == ((int)NIKU_ENUMS.ITEM_TYPE.DESTROY_CELL)))
                {
                    // A risky hit that draws a destroy cell waits for MeatHelp before the item
                    // enters the ring.
                    yield return StartCoroutine(MeatHelp());
                }
                G_Item.RingInItem(itemType);
            }
        }

        // Runs even after a timeout, so the risky hit flag and the item turn state are reset every
        // turn.
        G_Item.G_RiskyHitFlg = false;
        G_Item.TurnInit();

        //マルチプレイのみ、毎ターン初期化
        if (K_IsMultiplayerMode)
        {
            // The timeout flag is cleared here only in multiplayer; otherwise it keeps its value.
            K_WasTurnTimeout = false;
        }

        yield return YieldInstructionCache.WaitForFixedUpdate;
    }

    //アイテムステータスの更新
    private void _updateItemBuff(int _chrid)
    {
        G_Ring.ChrList[_chrid].UpdateBuffPowerItemCnt();
        // After the count update, a count of 0 or below switches off the item power-up effect.
        if (G_Ring.ChrList[_chrid].buff_power_item_count <= 0)
        {
            G_ChrBall[_chrid].PowerUpEffectOff(false, true, false, false);
        }
    }

    public void ItemResultBranch(NIKU_ENUMS.ITEM_TYPE _type, int _paramVal, int _slotno)
    {
        // Routes the item result to the PvE or PvP handler depending on mode.
        if (isNotPvpMode)
        {
            _ItemResultBranchPvE(_type, _paramVal, _slotno);
        }
        else
        {
            _ItemResultBranchPvP(_type, _paramVal, _slotno);
        }
    }
}
