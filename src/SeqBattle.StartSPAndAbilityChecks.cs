/*
 * Runs the special-move presentation and wraps many battle queries behind static and private
 * helpers on the shared battle instance. StartSP and EndSP are meant as a pair: StartSP turns on
 * the darkness panel, colour fade and SP filter and tags which characters stay visible with
 * SP_TARGET_FLAG, and EndSP clears the flag, the filter and the fade and refreshes the info
 * panels. The ability helpers all follow one shape: they look up a ChrStatus in G_Ring.ChrList and
 * return a neutral value (false, 0 or a rate of 1) unless that character's abilities are
 * available. The rest are thin pass-throughs, test-only getters over skill, combo and trap
 * settings, a debug enemy wipe, and input-area scaling.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using MiniJSON;
using Niku;

using static NIKU_ENUMS;
using Niku.Models.Data;

public partial class SeqBattle : UIBase
{
    /// <summary>
    /// 必殺技演出中のキャラ表示フラグ
    /// </summary>
    private const ulong SP_TARGET_FLAG = 0x2000000ul;
    /// <summary>
    /// 巨大化中フラグ
    /// </summary>
    private const ulong GIGANTIFICATION_FLAG = 0x40000000000ul;
    /// <summary>
    /// リング上のキャラ数
    /// </summary>
    private const int CHARA_MAX = 20;
    /// <summary>
    /// キャラ情報パネル数
    /// </summary>
    private const int CHRINFO_MAX = 4;

    /// <summary>
    /// 必殺技演出開始
    /// </summary>
    public static void StartSP(NIKU_ENUMS.SP_STARTMODE _mode, bool _strongF = false)
    {
        // Starts the darkness-panel toggle as a coroutine for the current ring type, so it
        // finishes over later frames while the flags below are set at once; EndSP starts the
        // matching toggle with false.
        Instance.StartCoroutine(DarknessPanel.instance.ToggleModeIfNeeded(global::RingStatus.Instance.G_RingType, true));

        // markOthers asks the shared loop after the switch to also tag every active character
        // outside the attacking team; useInfo and tagInfo hold info-panel indices, where -1 means
        // the character has no panel.
        bool markOthers = false;
        int useInfo = 0;
        int tagInfo = 0;

        RingSysFade.Instance.SetColorFade();

        // Every loop in this method indexes 0 to CHARA_MAX-1 directly, so ChrList must hold at
        // least 20 entries.
        List<ChrStatus> chrList = G_instance.G_Ring.ChrList;
        for (int i = 0; i < CHARA_MAX; i++)
        {
            // Clears the tag on all 20 slots first so no character stays visible from an earlier
            // special move.
            chrList[i].clrStatusFlag(SP_TARGET_FLAG);
        }

        // Ignores ids outside 0..19, so a -1 hit or tag id (for example no partner) simply marks
        // nobody instead of throwing.
        Action<int> markChara = (int id) =>
        {
            if (id > -1 && id < CHARA_MAX)
            {
                chrList[id].setStatusFlag(SP_TARGET_FLAG);
            }
        };
        // A character counts as active only if the slot is in use, it is alive and it is not dead;
        // the MODEALL, MODETEAM and markOthers loops all use this test.
        Func<ChrStatus, bool> isActive = (ChrStatus chr) =>
        {
            return chr.chkUseChara() && chr.chkAliveChara(false) && !chr.chkDeadChara(false);
        };

        int useId = G_instance.G_SklUseID;
        int tagId = G_instance.G_TagRunID;

        switch (_mode)
        {
            // Both single-user modes tag the user; 1VS1 adds the one hit target, while 1VSALL sets
            // markOthers so every active character outside the attacking team is shown.
            case NIKU_ENUMS.SP_STARTMODE.MODE1VS1:
            case NIKU_ENUMS.SP_STARTMODE.MODE1VSALL:
                markChara(useId);
                if (_mode == NIKU_ENUMS.SP_STARTMODE.MODE1VS1)
                {
                    markChara(G_instance.G_SklHitID);
                }
                else
                {
                    markOthers = true;
                }
                // Only the local player's own character gets its info icon taken out of the colour
                // fade, and only when GetCHR2INFO finds a panel for it.
                if (ChkMyClientPlayer(useId))
                {
                    if ((useInfo = GetCHR2INFO(useId)) != -1)
                    {
                        RingSysFade.Instance.ClrColorFadeIcon(useInfo, ChkCharaStop(useId));
                    }
                }
                break;

            // Two-user modes tag the user and the tag partner; 2VSALL widens to the other team,
            // 2VS1 adds the main hit target, and 2VS2 adds the sub hit target as well.
            case NIKU_ENUMS.SP_STARTMODE.MODE2VS2:
            case NIKU_ENUMS.SP_STARTMODE.MODE2VSALL:
            case NIKU_ENUMS.SP_STARTMODE.MODE2VS1:
                markChara(useId);
                markChara(tagId);
                if (_mode == NIKU_ENUMS.SP_STARTMODE.MODE2VSALL)
                {
                    markOthers = true;
                }
                else
                {
                    markChara(G_instance.G_SklHitID);
                    if (_mode == NIKU_ENUMS.SP_STARTMODE.MODE2VS2)
                    {
                        markChara(G_instance.G_SklHitIDSub);
                    }
                }
                if (ChkMyClientPlayer(useId))
                {
                    useInfo = GetCHR2INFO(useId);
                    tagInfo = GetCHR2INFO(tagId);
                    // Both icons are cleared together or not at all: if either character has no
                    // panel, neither is taken out of the fade.
                    if (useInfo != -1 && tagInfo != -1)
                    {
                        RingSysFade.Instance.ClrColorFadeIcon(useInfo, ChkCharaStop(useId));
                        RingSysFade.Instance.ClrColorFadeIcon(tagInfo, ChkCharaStop(tagId));
                    }
                }
                break;

            // Tags every active character in the ring, whatever its team.
            case NIKU_ENUMS.SP_STARTMODE.MODEALL:
                for (int i = 0; i < CHARA_MAX; i++)
                {
                    if (isActive(chrList[i]))
                    {
                        chrList[i].setStatusFlag(SP_TARGET_FLAG);
                    }
                }
                if (ChkMyClientPlayer(useId))
                {
                    useInfo = GetCHR2INFO(useId);
                    tagInfo = GetCHR2INFO(tagId);
                    RingSysFade.Instance.ClrColorFadeIcon(useInfo, ChkCharaStop(useId));
                    // The partner's icon is cleared only when the tag id maps to a panel.
                    if (tagInfo != -1)
                    {
                        RingSysFade.Instance.ClrColorFadeIcon(tagInfo, ChkCharaStop(tagId));
                    }
                }
                break;

            // Tags active characters for which ChkTeamAtack is true, then sets markOthers so the
            // loop below tags the active characters for which it is false; together every active
            // character ends up visible.
            case NIKU_ENUMS.SP_STARTMODE.MODETEAM:
                for (int i = 0; i < CHARA_MAX; i++)
                {
                    if (isActive(chrList[i]) && ChkTeamAtack(i))
                    {
                        chrList[i].setStatusFlag(SP_TARGET_FLAG);
                    }
                }
                markOthers = true;
                break;
        }

        // 敵チーム側も表示対象にする
        if (markOthers)
        {
            for (int i = 0; i < CHARA_MAX; i++)
            {
                if (isActive(chrList[i]) && !ChkTeamAtack(i))
                {
                    chrList[i].setStatusFlag(SP_TARGET_FLAG);
                }
            }
        }

        // The filter goes on last, after every visible character is flagged; _strongF passes
        // through unchanged.
        SetSpFilterON(_strongF);
    }

    /// <summary>
    /// 必殺技演出終了
    /// </summary>
    public static void EndSP()
    {
        // Mirrors StartSP: the darkness panel is toggled back with false for the same ring type.
        Instance.StartCoroutine(DarknessPanel.instance.ToggleModeIfNeeded(global::RingStatus.Instance.G_RingType, false));

        List<ChrStatus> chrList = G_instance.G_Ring.ChrList;
        for (int i = 0; i < CHARA_MAX; i++)
        {
            // Unlike StartSP, which clears all 20 slots, only in-use slots are cleared here.
            if (chrList[i].chkUseChara())
            {
                chrList[i].clrStatusFlag(SP_TARGET_FLAG);
            }
        }

        // Filter off and colour fade cleared undo what StartSP set up before the info panels are
        // refreshed.
        SetSpFilterOFF();
        RingSysFade.Instance.ClrColorFade();

        // For each of the four info panels, finds the character it shows for the local client's
        // team and re-applies the skill-counter grayout from that character's stop state, which
        // the fade may have covered.
        for (int info = 0; info < CHRINFO_MAX; info++)
        {
            int chrId = GetINFO2CHR(info, GetMyClientTeam());
            GetChrInfo(info).SkillCounterChgGrayout(ChkCharaStop(chrId));
        }
        // The panel whose character matches G_PhaseID gets the turn effect and every other panel
        // has it switched off, so exactly the acting character's panel is highlighted when one
        // matches.
        for (int info = 0; info < CHRINFO_MAX; info++)
        {
            int chrId = GetINFO2CHR(info, GetMyClientTeam());
            if (chrId == G_instance.G_Ring.G_PhaseID)
            {
                G_instance.G_ChrInfo[info].SetPanelTurnEffectOn();
            }
            else
            {
                G_instance.G_ChrInfo[info].SetPanelTurnEffectOFF();
            }
        }
    }

    /// <summary>
    /// True only when the instance currently holds a Pnetmp game object.
    /// </summary>
    public static bool CheckPenetMPObj()
    {
        return G_instance.GetPnetmpGameObject() != null;
    }

    public static void SetPenetMPScale(Vector2 _mpscale)
    {
        G_instance.SetPnetmpObjScale(_mpscale);
    }

    [Obsolete("このメソッドは弱点ヒットを発射キャラ本体の位置を使用して行う、原則、弱点ヒットは玉の位置で行うはずなので、CheckComboNowBulletPosHitを使用してください")]
    public static bool CheckComboBulletHit(int _char_id, int _bullet_id, float _hit_len, float _combo_attack_rate = 1f)
    {
        return G_instance.ComboBulletHitCheck(_char_id, _bullet_id, _hit_len, _combo_attack_rate);
    }

    /// <summary>
    /// Passes the character, bullet and hit length to ComboNowBulletPosHitCheck and returns its
    /// result.
    /// </summary>
    public static bool CheckComboNowBulletPosHit(int _char_id, int _bullet_id, float _hit_len)
    {
        return G_instance.ComboNowBulletPosHitCheck(_char_id, _bullet_id, _hit_len);
    }

    /// <summary>
    /// Returns true as soon as any ChrLife reports a damage animation; with no entries, or none
    /// animating, the answer is false.
    /// </summary>
    public static bool CheckDamageAnimetion()
    {
        foreach (ChrLife life in G_instance.G_ChrLife)
        {
            if (life.CheckDamageAnimation())
            {
                return true;
            }
        }
        return false;
    }

    public static GameObject GetSkillEffect()
    {
        return G_instance._GetSkillEffect();
    }

    public static int GetMBossCount()
    {
        return G_instance.G_Ring.G_BossSlotM.Count;
    }

    /// <summary>
    /// Returns the first entry of G_BossSlotM, or -1 when that list is empty, so callers must check
    /// for -1 before using it as an index.
    /// </summary>
    public static int GetMBossSlot()
    {
        int slot = -1;
        if (G_instance.G_Ring.G_BossSlotM.Count > 0)
        {
            slot = G_instance.G_Ring.G_BossSlotM[0];
        }
        return slot;
    }

    /// <summary>
    /// The trailing true is passed along to GetAtackDmage; _weak is forwarded by ref so the callee
    /// can set it.
    /// </summary>
    public static shielded_int GetAttackCounterDamageAccess(int _atkid, int _defid, ref bool _weak)
    {
        return G_instance.GetAtackDmage(_atkid, _defid, ref _weak, true);
    }

    /// <summary>
    /// Fills the two parameters this wrapper does not expose with ComboData.Type.None and false
    /// before calling SetHitEffect.
    /// </summary>
    public static void SetHitEffectAccess(int defid, int atkid, HitEffectManager.HIT_TYPE_STS _hittype = HitEffectManager.HIT_TYPE_STS.HITEFFECT_01, float _wait = 0.15f, int _setdmage = 100, bool _hitweak = false, int _sklmode = 0, bool _counterFlag = false)
    {
        G_instance.SetHitEffect(defid, atkid, _hittype, _wait, _setdmage, _hitweak, _sklmode, _counterFlag, Niku.Models.Data.ComboData.Type.None, false);
    }

    /// <summary>
    /// In coop mode nothing is saved; otherwise the stage state is packed into a ByteStream and
    /// handed to the battle section data as resume data.
    /// </summary>
    public static void BattleResumeAccess()
    {
        if (Instance.K_WasCoopMode)
        {
            return;
        }
        ByteStream resumeData = G_instance.ComStageResetDataSetup();
        SectionDataManager.instance.battleSectionData.SaveBattleResumeData(resumeData);
    }

    /// <summary>
    /// True only when both G_KKDFixedFlg and KKDSuccessFlag are set.
    /// </summary>
    public static bool ChkResumeKKDFinish()
    {
        return Instance.G_KKDFixedFlg && Instance.KKDSuccessFlag;
    }

    /// <summary>
    /// Lock-on arrows belong to the ChrBall of the starting character _st; _edid or _edpos gives
    /// where the arrow points.
    /// </summary>
    public static void SetLockonArrow(int _st, int _edid)
    {
        GetChrBall(_st).SetLockonArrow(_edid);
    }

    public static void SetLockonArrowPos(int _st, Vector2 _edpos)
    {
        GetChrBall(_st).SetLockonArrowPos(_edpos);
    }

    public static void ClrLockonArrow(int _id)
    {
        GetChrBall(_id).ClrLockonArrow();
    }

    /// <summary>
    /// The weak-point position is written through _weakpos; the return value comes from
    /// _GetHitWeakPos.
    /// </summary>
    public static bool GetHitWeakPos(ref Vector2 _weakpos)
    {
        return G_instance._GetHitWeakPos(ref _weakpos);
    }

    /// <summary>
    /// Returns CanvasData.Type.None when no ring exists yet instead of dereferencing null.
    /// </summary>
    public static Niku.Models.Data.CanvasData.Type GetRingType()
    {
        if (G_instance.G_Ring == null)
        {
            return Niku.Models.Data.CanvasData.Type.None;
        }
        return G_instance.G_Ring.G_RingType;
    }

    #region Ability

    /// <summary>
    /// The receiving character _hitid must have abilities available; a counter attack runs only
    /// when the stage rate is above zero, and abilityType, filled by the same lookup, is passed on
    /// with it.
    /// </summary>
    private bool _AbilityCounterAttack(int _atkid, int _hitid)
    {
        ChrStatus chr = G_Ring.ChrList[_hitid];
        if (!chr.isAbilityAvailable())
        {
            return false;
        }
        Niku.Models.Data.AbilityData.Type abilityType = Niku.Models.Data.AbilityData.Type.None;
        float rate = StageDataManager.Instance.GetCounterAttackRate(_hitid, ref abilityType);
        if (rate > 0f)
        {
            return _CounterAttack(_atkid, _hitid, rate, abilityType);
        }
        return false;
    }

    /// <summary>
    /// Killer bonuses depend on the attacker's abilities; 1 is the multiplicative neutral, so a
    /// character without available abilities leaves damage unchanged.
    /// </summary>
    private shielded_float _GetCategoryKillerDamageRate(int _atkid, int _rcvid)
    {
        ChrStatus chr = G_Ring.ChrList[_atkid];
        if (chr.isAbilityAvailable())
        {
            return (shielded_float)StageDataManager.Instance.GetNCategoryKillerDamageRate(_atkid, _rcvid);
        }
        return (shielded_float)1f;
    }

    private shielded_float _GetNAttributeKillerDamageRate(int _atkid, int _rcvid)
    {
        ChrStatus chr = G_Ring.ChrList[_atkid];
        if (chr.isAbilityAvailable())
        {
            return (shielded_float)StageDataManager.Instance.GetNAttributeKillerDamageRate(_atkid, _rcvid);
        }
        return (shielded_float)1f;
    }

    /// <summary>
    /// Reduction rates depend on the receiver's abilities, not the attacker's; both ids and the two
    /// _ob_f flags are still forwarded for the lookup.
    /// </summary>
    private float _GetNAttributeReductionDamageRate(int _atkid, int _rcvid, bool _atk_ob_f, bool _rcv_ob_f)
    {
        ChrStatus chr = G_Ring.ChrList[_rcvid];
        if (chr.isAbilityAvailable())
        {
            return StageDataManager.Instance.GetNAttributeReductionDamageRate(_atkid, _rcvid, _atk_ob_f, _rcv_ob_f);
        }
        return 1f;
    }

    private float _GetNGroupReductionDamageRate(int _atkid, int _rcvid, bool _atk_ob_f, bool _rcv_ob_f)
    {
        ChrStatus chr = G_Ring.ChrList[_rcvid];
        if (chr.isAbilityAvailable())
        {
            return StageDataManager.Instance.GetNGroupReductionDamageRate(_atkid, _rcvid, _atk_ob_f, _rcv_ob_f);
        }
        return 1f;
    }

    /// <summary>
    /// Recovery, special-turn and anti-gimmick checks all read RingCashManager, keyed by character
    /// id, and only after the ability gate passes.
    /// </summary>
    private bool _isRecoveryStatus(int _atkid)
    {
        ChrStatus chr = G_Ring.ChrList[_atkid];
        if (chr.isAbilityAvailable())
        {
            return RingCashManager.CheckRecoveryStatus(_atkid);
        }
        return false;
    }

    /// <summary>
    /// Additive values such as this heal fall back to 0 rather than 1 when abilities are
    /// unavailable.
    /// </summary>
    private shielded_int _GetRecoveryValue(int _atkid)
    {
        ChrStatus chr = G_Ring.ChrList[_atkid];
        if (chr.isAbilityAvailable())
        {
            return (shielded_int)RingCashManager.GetRecoveryValue(_atkid);
        }
        return (shielded_int)0;
    }

    private bool _isSpecialTurnFast(int _atkid)
    {
        ChrStatus chr = G_Ring.ChrList[_atkid];
        if (chr.isAbilityAvailable())
        {
            return RingCashManager.CheckSpecialTurnFast(_atkid);
        }
        return false;
    }

    /// <summary>
    /// _removeFlag is passed by ref to CheckAntiGimmick, so it is left as the caller set it when
    /// the ability gate fails; chr.isBreakOn is forwarded along with the trap type.
    /// </summary>
    private bool _isAntiGimmick(int _atkid, Niku.Models.Data.EnemyTrapData.Type _trapType, ref bool _removeFlag, bool _isEnemyGimmick = true)
    {
        ChrStatus chr = G_Ring.ChrList[_atkid];
        if (chr.isAbilityAvailable())
        {
            return RingCashManager.CheckAntiGimmick(_atkid, _trapType, ref _removeFlag, chr.isBreakOn, _isEnemyGimmick);
        }
        return false;
    }

    private bool _isCanvasGuard(int _chrid)
    {
        ChrStatus chr = G_Ring.ChrList[_chrid];
        if (chr.isAbilityAvailable())
        {
            return RingCashManager.CheckCanvasGuard(_chrid, chr.isBreakOn);
        }
        return false;
    }

    /// <summary>
    /// The gate checks the receiver, while CheckUkemi also gets the attacker id and G_SkillTagFlag.
    /// </summary>
    private bool _isUkemi(int _atkid, int _rcvid)
    {
        ChrStatus rcvChr = G_Ring.ChrList[_rcvid];
        if (rcvChr.isAbilityAvailable())
        {
            return RingCashManager.CheckUkemi(_atkid, _rcvid, G_SkillTagFlag);
        }
        return false;
    }

    private shielded_float _GetUkemiValueARate(int _rcvid)
    {
        ChrStatus chr = G_Ring.ChrList[_rcvid];
        if (chr.isAbilityAvailable())
        {
            return (shielded_float)StageDataManager.Instance.GetUkemiValueARate(_rcvid);
        }
        return (shielded_float)1f;
    }

    private shielded_int _GetTurnStartHeal(int _atkid)
    {
        ChrStatus chr = G_Ring.ChrList[_atkid];
        if (chr.isAbilityAvailable())
        {
            return (shielded_int)RingCashManager.GetTurnStartHeal(_atkid);
        }
        return (shielded_int)0;
    }

    /// <summary>
    /// Volcano, PniX and stage-side checks use StageDataManager rather than RingCashManager, but
    /// keep the same ability gate.
    /// </summary>
    private bool _isVolcanoGuard(int _chrid)
    {
        ChrStatus chr = G_Ring.ChrList[_chrid];
        if (chr.isAbilityAvailable())
        {
            return StageDataManager.Instance.CheckVolcanoGuard(_chrid);
        }
        return false;
    }

    private int _isVolcanoRecover(int _chrid)
    {
        ChrStatus chr = G_Ring.ChrList[_chrid];
        if (chr.isAbilityAvailable())
        {
            return StageDataManager.Instance.CheckVolcanoRecover(_chrid);
        }
        return 0;
    }

    /// <summary>
    /// Rakurai guard, recover and boost start from false, 0 and 0f and only change when the
    /// character's abilities are available.
    /// </summary>
    private bool _isRakuraiGuard(int _chrid)
    {
        ChrStatus chr = G_Ring.ChrList[_chrid];
        bool guard = false;
        if (chr.isAbilityAvailable())
        {
            guard = ChrStatusExtensions.HasRakuraiGuard(chr);
        }
        return guard;
    }

    private int _isRakuraiRecover(int _chrid)
    {
        ChrStatus chr = G_Ring.ChrList[_chrid];
        int recover = 0;
        if (chr.isAbilityAvailable())
        {
            recover = ChrStatusExtensions.GetRakuraiRecoverValue(chr);
        }
        return recover;
    }

    private float IsRakuraiBoost(int _chrid)
    {
        ChrStatus chr = G_Ring.ChrList[_chrid];
        float boost = 0f;
        if (chr.isAbilityAvailable())
        {
            boost = ChrStatusExtensions.HasRakuraiBoost(chr);
        }
        return boost;
    }

    private bool _isPniXGuard(int _chrid)
    {
        ChrStatus chr = G_Ring.ChrList[_chrid];
        if (chr.isAbilityAvailable())
        {
            return StageDataManager.Instance.CheckPniXGuard(_chrid);
        }
        return false;
    }

    /// <summary>
    /// boostVal is filled by CheckPniXBoost through ref; when the gate fails it keeps the caller's
    /// value and false is returned.
    /// </summary>
    private bool _isPniXBoost(int _chrid, ref int boostVal)
    {
        ChrStatus chr = G_Ring.ChrList[_chrid];
        if (chr.isAbilityAvailable())
        {
            return StageDataManager.Instance.CheckPniXBoost(_chrid, ref boostVal);
        }
        return false;
    }

    private bool _isPniRecover(int _chrid, ref int recoverVal)
    {
        ChrStatus chr = G_Ring.ChrList[_chrid];
        if (chr.isAbilityAvailable())
        {
            return StageDataManager.Instance.CheckPniXRecover(_chrid, ref recoverVal);
        }
        return false;
    }

    /// <summary>
    /// Rope checks take the hit state _hitst and the character's isBreakOn along with the id.
    /// </summary>
    private bool _isRopeGuard(int _chrid, int _hitst)
    {
        ChrStatus chr = G_Ring.ChrList[_chrid];
        bool guard = false;
        if (chr.isAbilityAvailable())
        {
            guard = RingCashManager.CheckRopeGuard(_chrid, _hitst, chr.isBreakOn);
        }
        return guard;
    }

    private bool _isRopeRecover(int _chrid, int _hitst, ref int recover_val)
    {
        ChrStatus chr = G_Ring.ChrList[_chrid];
        if (chr.isAbilityAvailable())
        {
            return RingCashManager.CheckRopeRecover(_chrid, _hitst, ref recover_val, chr.isBreakOn);
        }
        return false;
    }

    private bool _isRopeBoost(int _chrid, int _hitst, ref int boost_val)
    {
        ChrStatus chr = G_Ring.ChrList[_chrid];
        if (chr.isAbilityAvailable())
        {
            return RingCashManager.CheckRopeBoost(_chrid, _hitst, ref boost_val, chr.isBreakOn);
        }
        return false;
    }

    private bool _isCanvasGuardWeb(int _chrid)
    {
        ChrStatus chr = G_Ring.ChrList[_chrid];
        if (chr.isAbilityAvailable())
        {
            return RingCashManager.CheckCanvasGuardWeb(_chrid, chr.isBreakOn);
        }
        return false;
    }

    private bool _isCanvasGuardWax(int _chrid)
    {
        ChrStatus chr = G_Ring.ChrList[_chrid];
        if (chr.isAbilityAvailable())
        {
            return RingCashManager.CheckCanvasGuardWax(_chrid, chr.isBreakOn);
        }
        return false;
    }

    /// <summary>
    /// Armor and damage-attack-up read straight from ChrStatus; 0 is returned when abilities are
    /// unavailable.
    /// </summary>
    private shielded_int _GetArmorValue(int _chrid)
    {
        ChrStatus chr = G_Ring.ChrList[_chrid];
        if (chr.isAbilityAvailable())
        {
            return (shielded_int)chr.getArmor();
        }
        return (shielded_int)0;
    }

    private shielded_int _GetDamageAttackUpValue(int _chrid)
    {
        ChrStatus chr = G_Ring.ChrList[_chrid];
        if (chr.isAbilityAvailable())
        {
            return (shielded_int)chr.getDamageAttackUp();
        }
        return (shielded_int)0;
    }

    public bool _IsAntiPoison(int _chrid)
    {
        ChrStatus chr = G_Ring.ChrList[_chrid];
        if (chr.isAbilityAvailable())
        {
            return RingCashManager.IsAntiPoison(_chrid, chr.isBreakOn);
        }
        return false;
    }

    private bool _isInvalidatedRopeSlow(int _chrid, int _hitst)
    {
        ChrStatus chr = G_Ring.ChrList[_chrid];
        if (chr.isAbilityAvailable())
        {
            return RingCashManager.CanInvalidatedRopeSlow(_chrid, _hitst);
        }
        return false;
    }

    /// <summary>
    /// All three conditions must hold: an evasion ability type was found, ChkEvasionLimit passes,
    /// and a draw from GetRandFLogic(100f, 0f) falls below the rate; because &amp;&amp;
    /// short-circuits, the draw is made only when the first two pass.
    /// </summary>
    private bool _IsNormalAttackEvaded(int _chrid)
    {
        ChrStatus chr = G_Ring.ChrList[_chrid];
        if (chr.isAbilityAvailable())
        {
            Niku.Models.Data.AbilityData.Type abilityType = Niku.Models.Data.AbilityData.Type.None;
            float rate = RingCashManager.GetEvasionRate(_chrid, ref abilityType, chr.isBreakOn);
            if (abilityType != Niku.Models.Data.AbilityData.Type.None && chr.ChkEvasionLimit() && (float)NikuMath.GetRandFLogic(100f, 0f) < rate)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// The stun rate is fetched before the checks; as above, the random draw happens only after
    /// IsStunEvasion and ChkStunEvasionLimit pass.
    /// </summary>
    public bool _IsStunEvaded(int _chrid)
    {
        ChrStatus chr = G_Ring.ChrList[_chrid];
        if (chr.isAbilityAvailable())
        {
            float rate = RingCashManager.GetStunEvasionRate(_chrid, chr.isBreakOn);
            if (RingCashManager.IsStunEvasion(_chrid, chr.isBreakOn) && chr.ChkStunEvasionLimit() && (float)NikuMath.GetRandFLogic(100f, 0f) < rate)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Characters for which ChkCharaCom or ChkActionDisabledStatus is true never roll; unlike the
    /// evasion checks, the draw uses 1f as its first argument, so the rate is compared on that
    /// scale.
    /// </summary>
    private bool IsGigantification(int _chrid)
    {
        ChrStatus chr = G_Ring.ChrList[_chrid];
        if (chr.isAbilityAvailable() && !ChkCharaCom(_chrid) && !ChkActionDisabledStatus(_chrid))
        {
            float rate = HasAbilityExtensions.GigantificationRate(chr);
            return (float)NikuMath.GetRandFLogic(1f, 0f) < rate;
        }
        return false;
    }

    /// <summary>
    /// Reads the stored gigantification flag on the character rather than rolling again, so it
    /// reports a state set elsewhere.
    /// </summary>
    private bool CheckGigantificationStatus(int _chrid)
    {
        return G_Ring.ChrList[_chrid].chkStatusFlag(GIGANTIFICATION_FLAG);
    }

    /// <summary>
    /// True only when abilities are available, ChkCharaCom is false and the character has the
    /// anti-explosion ability.
    /// </summary>
    private bool IsAntiExplosion(int _chrid)
    {
        ChrStatus chr = G_Ring.ChrList[_chrid];
        return chr.isAbilityAvailable() && !ChkCharaCom(_chrid) && HasAbilityExtensions.HasAntiExplosion(chr);
    }

    /// <summary>
    /// Rates at or below 1 are treated as no bonus and return 1; for example 1.5 is returned as
    /// 1.5, while 0.8 becomes 1.
    /// </summary>
    private shielded_float GetWeakPointKillerDamageRate(int _chrid)
    {
        ChrStatus chr = G_Ring.ChrList[_chrid];
        if (!chr.isAbilityAvailable() || HasAbilityExtensions.WeakPointKillerRate(chr) <= 1f)
        {
            return (shielded_float)1f;
        }
        return (shielded_float)HasAbilityExtensions.WeakPointKillerRate(chr);
    }

    /// <summary>
    /// Needs an active weak point on the receiver and the same attacker rate above 1 that
    /// GetWeakPointKillerDamageRate uses, so a true result pairs with a multiplier above 1.
    /// </summary>
    private bool isWeakPointKiller(int _atkId, int _rcvId)
    {
        if (!hasActiveWeakPoint(_rcvId))
        {
            return false;
        }
        ChrStatus chr = G_Ring.ChrList[_atkId];
        if (!chr.isAbilityAvailable() || HasAbilityExtensions.WeakPointKillerRate(chr) <= 1f)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Makibishi boost rate and turn fall back to 0f and 0 when abilities are unavailable.
    /// </summary>
    private float GetMakibishiBoostRate(int _chrid)
    {
        ChrStatus chr = G_Ring.ChrList[_chrid];
        float rate = 0f;
        if (chr.isAbilityAvailable())
        {
            rate = HasAbilityExtensions.GetMakibishiBoostRate(chr);
        }
        return rate;
    }

    private int GetMakibishiBoostTurn(int _chrid)
    {
        ChrStatus chr = G_Ring.ChrList[_chrid];
        int turn = 0;
        if (chr.isAbilityAvailable())
        {
            turn = HasAbilityExtensions.GetMakibishiBoostTurn(chr);
        }
        return turn;
    }

    #endregion

    #region Debug

    private void DebBottonPush(int index)
    {
    }

    private void _DebBottonPushPvE(int index)
    {
    }

    /// <summary>
    /// Targets are in-use, alive, non-summoned PvE enemies, minus bosses when isExcludeBoss is set.
    /// </summary>
    private void EnemyHpDelete(bool isExcludeBoss = false)
    {
        List<ChrStatus> enemies = G_Ring.ChrList.FindAll(chr =>
            chr.isPVEEnemy && chr.chkUseChara() && chr.chkAliveChara(false) && !chr.chkSummonsChara());
        List<ChrStatus> targets = enemies.FindAll(chr => !(isExcludeBoss && chr.isBoss));

        // 全滅させる場合はターンを終了させる
        if (enemies.Count == targets.Count)
        {
            // When every enemy is a target, including the case of no enemies at all where both
            // counts are 0, smash input is stopped and the phase goes to TURNEND before the hits
            // are applied.
            StopCoroutine("_PhaseSmashInput");
            SetPhaseSts(SeqBattle.PHASE_STS.TURNEND);
        }

        targets.ForEach(chr =>
        {
            // Each target takes a killer hit of 10000000 attributed to the current phase character
            // G_PhaseID.
            SetHitEffect(chr.chrid, G_Ring.G_PhaseID, HitEffectManager.HIT_TYPE_STS.HITEFFECT_KILLER, 0.15f, 10000000, false, 0, false, Niku.Models.Data.ComboData.Type.None, false);
        });
    }

    #endregion

    #region Test

    /// <summary>
    /// The single-skill hit count comes from _GetSingleSkillHitNum, while the tag version below
    /// reads GetSkillHitNum from the SpSetting of G_SkillType2.
    /// </summary>
    public shielded_int TestGetSingleSkillHitNum
    {
        get { return _GetSingleSkillHitNum(); }
    }

    /// <summary>
    /// Single-skill getters read the SpSetting of G_SkillType1 and tag-skill getters read that of
    /// G_SkillType2.
    /// </summary>
    public SpSetting.BossWeakHit TestCheckSingleSkillHitWeak
    {
        get { return SpClasses.GetSpSetting(G_SkillType1).GetSkillBossWeakHit(); }
    }

    public NIKU_ENUMS.BOSS_KO_TYPE TestGetSingleSkillBossKoType
    {
        get { return SpClasses.GetSpSetting(G_SkillType1).GetBossKoType(); }
    }

    public bool TestGetSingleSkillDelay
    {
        get { return SpClasses.GetSpSetting(G_SkillType1).GetDelayFlg(); }
    }

    public bool TestGetSingleSkillCombo
    {
        get { return SpClasses.GetSpSetting(G_SkillType1).GetComboFlg(); }
    }

    public NIKU_ENUMS.SKLCUTTM TestGetSingleSkillCutinTiming
    {
        get { return SpClasses.GetSpSetting(G_SkillType1).GetCutinTM(); }
    }

    public NIKU_ENUMS.SKLTARGET TestGetSingleSkillTargetType
    {
        get { return SpClasses.GetSpSetting(G_SkillType1).GetTargetType(); }
    }

    public shielded_int TestGetTagSkillHitNum
    {
        get { return (shielded_int)SpClasses.GetSpSetting(G_SkillType2).GetSkillHitNum(); }
    }

    public SpSetting.BossWeakHit TestCheckTagSkillHitWeak
    {
        get { return SpClasses.GetSpSetting(G_SkillType2).GetSkillBossWeakHit(); }
    }

    public NIKU_ENUMS.BOSS_KO_TYPE TestGetTagSkillBossKoType
    {
        get { return SpClasses.GetSpSetting(G_SkillType2).GetBossKoType(); }
    }

    public bool TestGetTagSkillDelay
    {
        get { return SpClasses.GetSpSetting(G_SkillType2).GetDelayFlg(); }
    }

    public bool TestGetTagSkillCombo
    {
        get { return SpClasses.GetSpSetting(G_SkillType2).GetComboFlg(); }
    }

    public NIKU_ENUMS.SKLCUTTM TestGetTagSkillCutinTiming
    {
        get { return SpClasses.GetSpSetting(G_SkillType2).GetCutinTM(); }
    }

    public NIKU_ENUMS.SKLTARGET TestGetTagSkillTargetType
    {
        get { return SpClasses.GetSpSetting(G_SkillType2).GetTargetType(); }
    }

    public int TestGetTagTargetCnt
    {
        get { return SpClasses.GetSpSetting(G_SkillType2).GetTargetCnt(); }
    }

    public string TestGetComboHitSize
    {
        get
        {
            // When the first hit length is -1, the fixed string "-1.0" is returned without reading
            // the other three.
            if (ComboClasses.GetComboSetting(G_ComboType).GetComboHitLen(0) == -1f)
            {
                return "-1.0";
            }
            // Otherwise the lengths at indices 0 to 3 are collected and serialized by MiniJSON as
            // a JSON array of four numbers.
            float[] hitLens = new float[4];
            for (int i = 0; i < hitLens.Length; i++)
            {
                hitLens[i] = ComboClasses.GetComboSetting(G_ComboType).GetComboHitLen(i);
            }
            return MiniJSON.Json.Serialize(hitLens);
        }
    }

    public bool TestIsHitWeakComboType
    {
        get { return _isHitWeakComboType(G_ComboType); }
    }

    public NIKU_ENUMS.BOSS_KO_TYPE TestGetComboBossKoType
    {
        get { return _GetComboBossKoType(G_ComboType); }
    }

    public bool TestIsComboAttackPose
    {
        get { return ComboClasses.GetComboSetting(G_ComboType).isAttackPose; }
    }

    /// <summary>
    /// Each gimmick getter returns one field of ExtendTrapDataClasses.GetParam for the given trap
    /// type.
    /// </summary>
    public float TestGimmickGetRadious(Niku.Models.Data.EnemyTrapData.Type _type)
    {
        return ExtendTrapDataClasses.GetParam(_type).hitRadius;
    }

    public bool TestGimmickIsBound(Niku.Models.Data.EnemyTrapData.Type _type)
    {
        return ExtendTrapDataClasses.GetParam(_type).isBound;
    }

    public bool TestGimmickIsBreak(Niku.Models.Data.EnemyTrapData.Type _type)
    {
        return ExtendTrapDataClasses.GetParam(_type).canBreak;
    }

    public int TestGimmickGetBreakCount(Niku.Models.Data.EnemyTrapData.Type _type)
    {
        return ExtendTrapDataClasses.GetParam(_type).durability;
    }

    public bool TestGimmickIsFootHit(Niku.Models.Data.EnemyTrapData.Type _type)
    {
        return ExtendTrapDataClasses.GetParam(_type).isHitAreaCenterFoot;
    }

    public RingExObj.EXOBJANMID TestGimmickGetAnimeId(Niku.Models.Data.EnemyTrapData.Type _type)
    {
        return ExtendTrapDataClasses.GetParam(_type).animeId;
    }

    public float TestGimmickGetScale(Niku.Models.Data.EnemyTrapData.Type _type)
    {
        return ExtendTrapDataClasses.GetParam(_type).dispScale;
    }

    public bool TestGimmickIsSort(Niku.Models.Data.EnemyTrapData.Type _type)
    {
        return ExtendTrapDataClasses.GetParam(_type).isSortDisp;
    }

    public bool TestGimmickIsFirstHit(Niku.Models.Data.EnemyTrapData.Type _type)
    {
        return ExtendTrapDataClasses.GetParam(_type).isShotStartHit;
    }

    #endregion

    #region InputArea

    /// <summary>
    /// The first call builds the area with the angle and scale; later calls only update the scale,
    /// so _angle is ignored once _firstF is false.
    /// </summary>
    private void _InputAreaScale(bool _firstF, float _angle, float _scale = 1f)
    {
        if (_firstF)
        {
            _SetupArea(_angle, _scale);
        }
        else
        {
            _UpdateArea(_scale);
        }
    }

    private void _InputAreaRadius(bool _firstF, float _angle, float _size)
    {
        // Converts a size into a scale by dividing by 170; for example a size of 85 gives 0.5 and
        // 340 gives 2.
        float scale = _size / 170f;
        _InputAreaScale(_firstF, _angle, scale);
    }

    #endregion
}
