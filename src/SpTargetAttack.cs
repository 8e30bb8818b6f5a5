/*
 * Defines one SingleSpSetting subclass per special move. Each subclass overrides some of the
 * battle code's queries with constants: hit count, boss weak-hit mode, boss knock-out style, delay
 * and combo flags, cut-in timing and targeting. Members a class does not override keep
 * SingleSpSetting's behaviour. To start the move, a class overrides either InputSkillExecBranch
 * (optionally with InputSkillArrow, which forwards its first-call flag) or SkillExecBranch. Each
 * of these hooks only calls a method on the SeqBattle.Instance singleton, so the move's actual
 * sequence and any state it needs live there; these classes hold no state beyond their constants.
 */
using UnityEngine;
using System;
using Niku.Models.Data;

/// <summary>
/// Sp : 勉強会指導
/// </summary>
public class SpEducationalGuidance : SingleSpSetting
{
    /// <summary>
    /// Ten hits per use. The field is a shielded_int built from an int literal and returned from
    /// GetSkillHitNum as int, so the language requires implicit conversions both ways; changing the
    /// count only means editing this initialiser.
    /// </summary>
    private readonly shielded_int _skillHitNum = 10;

    /// <summary>
    /// Identifies which SpecialData.Type this setting answers for; every class here returns a
    /// different constant, so no two settings claim the same move.
    /// </summary>
    public override SpecialData.Type type
    {
        get { return SpecialData.Type.EducationalGuidance; }
    }

    public override int GetSkillHitNum()
    {
        return _skillHitNum;
    }

    /// <summary>
    /// False is the weak-hit mode used by most classes here; the others return Decision or True,
    /// and that value is the only difference the battle code gets between them.
    /// </summary>
    public override SpSetting.BossWeakHit GetSkillBossWeakHit()
    {
        return SpSetting.BossWeakHit.False;
    }

    /// <summary>
    /// DOWN is the knock-out style returned by every class except the four that return BLOW
    /// (JigokuNoHoudan, GiantSwing, BreakDanceShoot, PowerScrewDriver1200).
    /// </summary>
    public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType()
    {
        return NIKU_ENUMS.BOSS_KO_TYPE.DOWN;
    }

    public override bool GetDelayFlg()
    {
        return false;
    }
    public override bool GetComboFlg()
    {
        return false;
    }
    /// <summary>
    /// MED cut-in timing; the other values used in this file are TOP and AFT.
    /// </summary>
    public override NIKU_ENUMS.SKLCUTTM GetCutinTM()
    {
        return NIKU_ENUMS.SKLCUTTM.MED;
    }

    /// <summary>
    /// TARGET1 targeting; every class here that returns TARGET1 also overrides InputSkillArrow,
    /// pairing a single target with an aim arrow.
    /// </summary>
    public override NIKU_ENUMS.SKLTARGET GetTargetType()
    {
        return NIKU_ENUMS.SKLTARGET.TARGET1;
    }

    /// <summary>
    /// Input-driven start: control passes straight to SeqBattle's phase for this move, and nothing
    /// runs here before or after the call.
    /// </summary>
    public override void InputSkillExecBranch()
    {
        SeqBattle.Instance.PhaseEducationalGuidanceStart();
    }
    /// <summary>
    /// The aim-arrow hook passes _firstFlag through unchanged; this class keeps nothing between
    /// calls, so any first-call handling is done entirely inside SeqBattle.
    /// </summary>
    public override void InputSkillArrow(bool _firstFlag)
    {
        SeqBattle.Instance.EducationalGuidanceSkillArrow(_firstFlag);
    }

}


/// <summary>
/// Sp : シャッターチャンス
/// </summary>
public class SpShutterChance : SingleSpSetting
{
    /// <summary>
    /// Three hits per use, the smallest count set by any class here.
    /// </summary>
    private readonly shielded_int _skillHitNum = 3;

    public override SpecialData.Type type
    {
        get { return SpecialData.Type.ShutterChance; }
    }

    public override int GetSkillHitNum()
    {
        return _skillHitNum;
    }

    public override SpSetting.BossWeakHit GetSkillBossWeakHit()
    {
        return SpSetting.BossWeakHit.False;
    }

    public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType()
    {
        return NIKU_ENUMS.BOSS_KO_TYPE.DOWN;
    }

    public override bool GetDelayFlg()
    {
        return false;
    }
    public override bool GetComboFlg()
    {
        return false;
    }
    public override NIKU_ENUMS.SKLCUTTM GetCutinTM()
    {
        return NIKU_ENUMS.SKLCUTTM.MED;
    }

    /// <summary>
    /// TARGET1, so like the other single-target settings this class also supplies an
    /// InputSkillArrow forwarder below.
    /// </summary>
    public override NIKU_ENUMS.SKLTARGET GetTargetType()
    {
        return NIKU_ENUMS.SKLTARGET.TARGET1;
    }

    public override void InputSkillExecBranch()
    {
        SeqBattle.Instance.PhaseSP_ShutterChance_Start();
    }
    /// <summary>
    /// Forwards the arrow update with the first-call flag untouched.
    /// </summary>
    public override void InputSkillArrow(bool _firstFlag)
    {
        SeqBattle.Instance.ShutterChanceSkillArrow(_firstFlag);
    }

}

/// <summary>
/// Sp : 恋愛自殺
/// </summary>
public class SpLoveSuicida : SingleSpSetting
{
    /// <summary>
    /// Five hits per use.
    /// </summary>
    private readonly shielded_int _skillHitNum = 5;

    public override SpecialData.Type type
    {
        get { return SpecialData.Type.LoveSuicida; }
    }

    public override int GetSkillHitNum()
    {
        return _skillHitNum;
    }

    public override SpSetting.BossWeakHit GetSkillBossWeakHit()
    {
        return SpSetting.BossWeakHit.False;
    }

    public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType()
    {
        return NIKU_ENUMS.BOSS_KO_TYPE.DOWN;
    }

    public override bool GetDelayFlg()
    {
        return false;
    }
    /// <summary>
    /// The only GetComboFlg in this file that returns true; every other class that overrides it
    /// returns false.
    /// </summary>
    public override bool GetComboFlg()
    {
        return true;
    }
    public override NIKU_ENUMS.SKLCUTTM GetCutinTM()
    {
        return NIKU_ENUMS.SKLCUTTM.MED;
    }

    /// <summary>
    /// DIRECTION targeting with no InputSkillArrow override, so arrow handling for this move is
    /// whatever SingleSpSetting provides.
    /// </summary>
    public override NIKU_ENUMS.SKLTARGET GetTargetType()
    {
        return NIKU_ENUMS.SKLTARGET.DIRECTION;
    }

    /// <summary>
    /// Input-driven start, handed straight to SeqBattle's LoveSuicida phase.
    /// </summary>
    public override void InputSkillExecBranch()
    {
        SeqBattle.Instance.PhaseSP_LoveSuicida();
    }

}

/// <summary>
/// Sp : アースユニットコンタクト
/// </summary>
public class SpEarthUnitContact : SingleSpSetting
{
    /// <summary>
    /// No GetSkillHitNum override and no hit-count field, so the hit count for this move comes from
    /// SingleSpSetting.
    /// </summary>
    public override SpecialData.Type type
    {
        get { return SpecialData.Type.EarthUnitContact; }
    }

    public override SpSetting.BossWeakHit GetSkillBossWeakHit()
    {
        return SpSetting.BossWeakHit.False;
    }

    public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType()
    {
        return NIKU_ENUMS.BOSS_KO_TYPE.DOWN;
    }

    public override bool GetDelayFlg()
    {
        return false;
    }
    public override bool GetComboFlg()
    {
        return false;
    }
    public override NIKU_ENUMS.SKLCUTTM GetCutinTM()
    {
        return NIKU_ENUMS.SKLCUTTM.MED;
    }

    public override NIKU_ENUMS.SKLTARGET GetTargetType()
    {
        return NIKU_ENUMS.SKLTARGET.TARGET1;
    }

    /// <summary>
    /// Input-driven start; the matching arrow forwarder follows, as for the other TARGET1 settings.
    /// </summary>
    public override void InputSkillExecBranch()
    {
        SeqBattle.Instance.EarthUnitContactStart();
    }
    public override void InputSkillArrow(bool _firstFlag)
    {
        SeqBattle.Instance.EarthUnitContactSkillArrow(_firstFlag);
    }
}

/// <summary>
/// Sp : ロンゲストサンダーアロー
/// </summary>
public class SpLongestThunderArrow : SingleSpSetting
{
    /// <summary>
    /// Ten hits per use.
    /// </summary>
    private readonly shielded_int _skillHitNum = 10;

    public override SpecialData.Type type
    {
        get { return SpecialData.Type.LongestThunderArrow; }
    }

    public override int GetSkillHitNum()
    {
        return _skillHitNum;
    }

    /// <summary>
    /// Decision weak-hit mode, shared with eight other classes below; only ShootingArrow and
    /// NoseFensing return True.
    /// </summary>
    public override SpSetting.BossWeakHit GetSkillBossWeakHit()
    {
        return SpSetting.BossWeakHit.Decision;
    }

    public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType()
    {
        return NIKU_ENUMS.BOSS_KO_TYPE.DOWN;
    }

    public override bool GetDelayFlg()
    {
        return false;
    }
    public override bool GetComboFlg()
    {
        return false;
    }
    public override NIKU_ENUMS.SKLCUTTM GetCutinTM()
    {
        return NIKU_ENUMS.SKLCUTTM.MED;
    }

    /// <summary>
    /// DIRECTION targeting without an arrow override.
    /// </summary>
    public override NIKU_ENUMS.SKLTARGET GetTargetType()
    {
        return NIKU_ENUMS.SKLTARGET.DIRECTION;
    }

    public override void InputSkillExecBranch()
    {
        SeqBattle.Instance.PhaseLongestThunderArrowStart();
    }


    /// <summary>
    /// Debug values reported through the base class's debug properties: an Electric status lasting
    /// 3 turns. They don't affect the constants above.
    /// </summary>
    public override AddStatusType debugAddStatusType { get { return AddStatusType.Electric; } }
    public override int debugAddStatusTurn { get { return 3; } }

}

/// <summary>
/// Sp : パワフルノーズ
/// </summary>
public class SpPowerfulNose : SingleSpSetting
{
    /// <summary>
    /// Ten hits per use.
    /// </summary>
    private readonly shielded_int _skillHitNum = 10;

    public override SpecialData.Type type
    {
        get { return SpecialData.Type.PowerfulNose; }
    }

    public override int GetSkillHitNum()
    {
        return _skillHitNum;
    }

    public override SpSetting.BossWeakHit GetSkillBossWeakHit()
    {
        return SpSetting.BossWeakHit.False;
    }

    public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType()
    {
        return NIKU_ENUMS.BOSS_KO_TYPE.DOWN;
    }

    public override bool GetDelayFlg()
    {
        return false;
    }
    public override bool GetComboFlg()
    {
        return false;
    }
    public override NIKU_ENUMS.SKLCUTTM GetCutinTM()
    {
        return NIKU_ENUMS.SKLCUTTM.MED;
    }

    /// <summary>
    /// DIRECTION targeting; there is no arrow forwarder, and the start goes through
    /// InputSkillExecBranch.
    /// </summary>
    public override NIKU_ENUMS.SKLTARGET GetTargetType()
    {
        return NIKU_ENUMS.SKLTARGET.DIRECTION;
    }

    public override void InputSkillExecBranch()
    {
        SeqBattle.Instance.PhaseSP_PowerfulNoseStart();
    }

}

/// <summary>
/// Sp : せこいけり
/// </summary>
public class SpSekoiKeri : SingleSpSetting
{
    /// <summary>
    /// Twenty hits, the highest count here, matched only by RopeWorkTowerBridge and Teslacoil.
    /// </summary>
    private readonly shielded_int _skillHitNum = 20;

    public override SpecialData.Type type
    {
        get { return SpecialData.Type.SekoiKeri; }
    }

    public override int GetSkillHitNum()
    {
        return _skillHitNum;
    }

    /// <summary>
    /// Decision weak-hit mode.
    /// </summary>
    public override SpSetting.BossWeakHit GetSkillBossWeakHit()
    {
        return SpSetting.BossWeakHit.Decision;
    }

    public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType()
    {
        return NIKU_ENUMS.BOSS_KO_TYPE.DOWN;
    }

    public override bool GetDelayFlg()
    {
        return false;
    }
    public override bool GetComboFlg()
    {
        return false;
    }
    public override NIKU_ENUMS.SKLCUTTM GetCutinTM()
    {
        return NIKU_ENUMS.SKLCUTTM.MED;
    }

    public override NIKU_ENUMS.SKLTARGET GetTargetType()
    {
        return NIKU_ENUMS.SKLTARGET.DIRECTION;
    }

    /// <summary>
    /// Overrides SkillExecBranch rather than InputSkillExecBranch, like every other DIRECTION
    /// setting from here on except ShootingArrow and NoseFensing. The phase is entered through that
    /// hook instead of the input one.
    /// </summary>
    public override void SkillExecBranch()
    {
        SeqBattle.Instance.PhaseSPSekoiKeri();
    }

    /// <summary>
    /// Debug overrides returning fixed constants: PowerDown status for 2 turns with value 50, fall
    /// flag off, cut-in effect 2 and onomatopoeia id 26. This is the largest set of debug values
    /// any class here supplies.
    /// </summary>
    public override AddStatusType debugAddStatusType { get { return AddStatusType.PowerDown; } }
    public override int debugAddStatusTurn { get { return 2; } }
    public override int debugAddStatusValue { get { return 50; } }
    public override bool debugFallFlag { get { return false; } }
    public override int debugCutinEffect { get { return 2; } }
    public override int debugOnomatopoeiaId { get { return 26; } }
}

/// <summary>
/// Sp : 血の誓い戦隊
/// </summary>
public class SpBloodOathArmyFormation : SingleSpSetting
{
    /// <summary>
    /// Ten hits per use.
    /// </summary>
    private readonly shielded_int _skillHitNum = 10;

    public override SpecialData.Type type
    {
        get { return SpecialData.Type.BloodOathArmyFormation; }
    }

    public override int GetSkillHitNum()
    {
        return _skillHitNum;
    }

    public override SpSetting.BossWeakHit GetSkillBossWeakHit()
    {
        return SpSetting.BossWeakHit.False;
    }

    public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType()
    {
        return NIKU_ENUMS.BOSS_KO_TYPE.DOWN;
    }

    public override bool GetDelayFlg()
    {
        return false;
    }
    public override bool GetComboFlg()
    {
        return false;
    }
    /// <summary>
    /// TOP cut-in timing; seven classes in this file return TOP.
    /// </summary>
    public override NIKU_ENUMS.SKLCUTTM GetCutinTM()
    {
        return NIKU_ENUMS.SKLCUTTM.TOP;
    }

    public override NIKU_ENUMS.SKLTARGET GetTargetType()
    {
        return NIKU_ENUMS.SKLTARGET.DIRECTION;
    }

    /// <summary>
    /// Input-driven start into SeqBattle's BloodOathArmyFormation phase; this DIRECTION setting has
    /// no arrow forwarder.
    /// </summary>
    public override void InputSkillExecBranch()
    {
        SeqBattle.Instance.PhaseBloodOathArmyFormationStart();
    }

}

/// <summary>
/// Sp : 6本脚極寒
/// </summary>
public class SpAbsoluteZero : SingleSpSetting
{
    /// <summary>
    /// Unlike the other classes, this is a plain mutable int rather than a readonly shielded_int.
    /// Nothing in this class assigns it, so GetSkillHitNum keeps returning 10.
    /// </summary>
    int skillHitNum = 10;

    public override SpecialData.Type type
    {
        get { return SpecialData.Type.AbsoluteZero; }
    }

    public override SpSetting.BossWeakHit GetSkillBossWeakHit()
    {
        return SpSetting.BossWeakHit.False;
    }

    public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType()
    {
        return NIKU_ENUMS.BOSS_KO_TYPE.DOWN;
    }

    public override bool GetDelayFlg()
    {
        return false;
    }

    public override bool GetComboFlg()
    {
        return false;
    }

    /// <summary>
    /// TOP cut-in timing.
    /// </summary>
    public override NIKU_ENUMS.SKLCUTTM GetCutinTM()
    {
        return NIKU_ENUMS.SKLCUTTM.TOP;
    }

    /// <summary>
    /// TARGET1 targeting, paired with the InputSkillArrow forwarder below.
    /// </summary>
    public override NIKU_ENUMS.SKLTARGET GetTargetType()
    {
        return NIKU_ENUMS.SKLTARGET.TARGET1;
    }

    public override void InputSkillExecBranch()
    {
        SeqBattle.Instance.AbsoluteZeroStart();
    }

    /// <summary>
    /// Passes the first-call flag through to SeqBattle unchanged.
    /// </summary>
    public override void InputSkillArrow(bool _firstFlag)
    {
        SeqBattle.Instance.AbsoluteZeroSkillArrow(_firstFlag);
    }

    /// <summary>
    /// The (int) cast is an int-to-int conversion, so the field's value is returned as is.
    /// </summary>
    public override int GetSkillHitNum()
    {
        return (int)skillHitNum;
    }
}

/// <summary>
/// The only class with DIRECTION targeting that still overrides InputSkillArrow; every other arrow
/// forwarder belongs to a TARGET1 setting.
/// </summary>
public class SpSkullClear : SingleSpSetting
{
    /// <summary>
    /// Five hits per use.
    /// </summary>
    private readonly shielded_int _skillHitNum = 5;

    public override SpecialData.Type type
    {
        get { return SpecialData.Type.SkullClear; }
    }
    public override int GetSkillHitNum()
    {
        return _skillHitNum;
    }

    public override SpSetting.BossWeakHit GetSkillBossWeakHit()
    {
        return SpSetting.BossWeakHit.False;
    }

    public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType()
    {
        return NIKU_ENUMS.BOSS_KO_TYPE.DOWN;
    }

    public override bool GetDelayFlg()
    {
        return false;
    }
    public override bool GetComboFlg()
    {
        return false;
    }
    public override NIKU_ENUMS.SKLCUTTM GetCutinTM()
    {
        return NIKU_ENUMS.SKLCUTTM.MED;
    }

    public override NIKU_ENUMS.SKLTARGET GetTargetType()
    {
        return NIKU_ENUMS.SKLTARGET.DIRECTION;
    }

    public override void InputSkillExecBranch()
    {
        SeqBattle.Instance.PhaseSP_SkullClear_Start();
    }
    /// <summary>
    /// The arrow forwarder is kept even though targeting is DIRECTION; it passes the flag through
    /// unchanged.
    /// </summary>
    public override void InputSkillArrow(bool _firstFlag)
    {
        SeqBattle.Instance.SkullClearSkillArrow(_firstFlag);
    }

    /// <summary>
    /// Debug values: a SelfInvisible status lasting 4 turns.
    /// </summary>
    public override AddStatusType debugAddStatusType { get { return AddStatusType.SelfInvisible; } }
    public override int debugAddStatusTurn { get { return 4; } }

}

/// <summary>
/// Overrides neither GetDelayFlg nor GetComboFlg, so both flags come from SingleSpSetting rather
/// than the false constants the neighbouring classes return.
/// </summary>
public class SpJudgementLockUp : SingleSpSetting
{
    /// <summary>
    /// Ten hits per use.
    /// </summary>
    private readonly shielded_int _skillHitNum = 10;

    public override SpecialData.Type type
    {
        get { return SpecialData.Type.JudgementLockUp; }
    }

    public override int GetSkillHitNum()
    {
        return _skillHitNum;
    }

    public override SpSetting.BossWeakHit GetSkillBossWeakHit()
    {
        return SpSetting.BossWeakHit.False;
    }

    public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType()
    {
        return NIKU_ENUMS.BOSS_KO_TYPE.DOWN;
    }

    /// <summary>
    /// TOP cut-in timing.
    /// </summary>
    public override NIKU_ENUMS.SKLCUTTM GetCutinTM()
    {
        return NIKU_ENUMS.SKLCUTTM.TOP;
    }

    public override NIKU_ENUMS.SKLTARGET GetTargetType()
    {
        return NIKU_ENUMS.SKLTARGET.TARGET1;
    }

    public override void InputSkillExecBranch()
    {
        SeqBattle.Instance.PhaseSP_JudgementLockUp_Start();
    }
    /// <summary>
    /// Single-target aim arrow forwarder; the flag is passed through unchanged.
    /// </summary>
    public override void InputSkillArrow(bool _firstFlag)
    {
        SeqBattle.Instance.JudgementLockUpSkillArrow(_firstFlag);
    }
}

/// <summary>
/// Twenty hits with Decision weak-hit mode, through the SkillExecBranch start path.
/// </summary>
public class SpRopeWorkTowerBridge : SingleSpSetting
{
    private readonly shielded_int _skillHitNum = 20;

    public override SpecialData.Type type
    {
        get { return SpecialData.Type.RopeWorkTowerBridge; }
    }

    public override int GetSkillHitNum()
    {
        return _skillHitNum;
    }

    public override SpSetting.BossWeakHit GetSkillBossWeakHit()
    {
        return SpSetting.BossWeakHit.Decision;
    }

    public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType()
    {
        return NIKU_ENUMS.BOSS_KO_TYPE.DOWN;
    }

    public override bool GetDelayFlg()
    {
        return false;
    }
    public override bool GetComboFlg()
    {
        return false;
    }
    public override NIKU_ENUMS.SKLCUTTM GetCutinTM()
    {
        return NIKU_ENUMS.SKLCUTTM.MED;
    }

    public override NIKU_ENUMS.SKLTARGET GetTargetType()
    {
        return NIKU_ENUMS.SKLTARGET.DIRECTION;
    }

    /// <summary>
    /// The phase is entered through SkillExecBranch, not the input hook.
    /// </summary>
    public override void SkillExecBranch()
    {
        SeqBattle.Instance.PhaseSP_RopeWorkTowerBridge();
    }

}

/// <summary>
/// One of only two classes returning AFT cut-in timing; the other is DoubleDragon.
/// </summary>
public class SpNapalmStretch : SingleSpSetting
{
    /// <summary>
    /// Ten hits per use.
    /// </summary>
    private readonly shielded_int _skillHitNum = 10;

    public override SpecialData.Type type
    {
        get { return SpecialData.Type.NapalmStretch; }
    }

    public override int GetSkillHitNum()
    {
        return _skillHitNum;
    }

    public override SpSetting.BossWeakHit GetSkillBossWeakHit()
    {
        return SpSetting.BossWeakHit.Decision;
    }

    public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType()
    {
        return NIKU_ENUMS.BOSS_KO_TYPE.DOWN;
    }

    public override bool GetDelayFlg()
    {
        return false;
    }
    public override bool GetComboFlg()
    {
        return false;
    }
    /// <summary>
    /// AFT cut-in timing.
    /// </summary>
    public override NIKU_ENUMS.SKLCUTTM GetCutinTM()
    {
        return NIKU_ENUMS.SKLCUTTM.AFT;
    }

    public override NIKU_ENUMS.SKLTARGET GetTargetType()
    {
        return NIKU_ENUMS.SKLTARGET.DIRECTION;
    }

    /// <summary>
    /// Starts through SkillExecBranch into SeqBattle's NapalmStretch phase.
    /// </summary>
    public override void SkillExecBranch()
    {
        SeqBattle.Instance.PhaseSP_NAPALSTRETCH();
    }

}

/// <summary>
/// Twenty hits, Decision weak-hit mode and MED cut-in timing.
/// </summary>
public class SpTeslacoil : SingleSpSetting
{
    private readonly shielded_int _skillHitNum = 20;

    public override SpecialData.Type type
    {
        get { return SpecialData.Type.teslacoil; }
    }

    public override int GetSkillHitNum()
    {
        return _skillHitNum;
    }

    public override SpSetting.BossWeakHit GetSkillBossWeakHit()
    {
        return SpSetting.BossWeakHit.Decision;
    }

    public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType()
    {
        return NIKU_ENUMS.BOSS_KO_TYPE.DOWN;
    }

    public override bool GetDelayFlg()
    {
        return false;
    }
    public override bool GetComboFlg()
    {
        return false;
    }
    public override NIKU_ENUMS.SKLCUTTM GetCutinTM()
    {
        return NIKU_ENUMS.SKLCUTTM.MED;
    }

    public override NIKU_ENUMS.SKLTARGET GetTargetType()
    {
        return NIKU_ENUMS.SKLTARGET.DIRECTION;
    }

    /// <summary>
    /// SkillExecBranch start path; there is no arrow forwarder.
    /// </summary>
    public override void SkillExecBranch()
    {
        SeqBattle.Instance.PhaseSP_TeslaCoil();
    }

}

/// <summary>
/// Ten hits with Decision weak-hit mode; it also supplies a debug effect count.
/// </summary>
public class SpIrongrove : SingleSpSetting
{
    private readonly shielded_int _skillHitNum = 10;

    public override SpecialData.Type type
    {
        get { return SpecialData.Type.irongrove; }
    }

    public override int GetSkillHitNum()
    {
        return _skillHitNum;
    }

    public override SpSetting.BossWeakHit GetSkillBossWeakHit()
    {
        return SpSetting.BossWeakHit.Decision;
    }

    public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType()
    {
        return NIKU_ENUMS.BOSS_KO_TYPE.DOWN;
    }

    public override bool GetDelayFlg()
    {
        return false;
    }
    public override bool GetComboFlg()
    {
        return false;
    }
    public override NIKU_ENUMS.SKLCUTTM GetCutinTM()
    {
        return NIKU_ENUMS.SKLCUTTM.MED;
    }

    public override NIKU_ENUMS.SKLTARGET GetTargetType()
    {
        return NIKU_ENUMS.SKLTARGET.DIRECTION;
    }

    /// <summary>
    /// SkillExecBranch start path into SeqBattle's IronGlove phase.
    /// </summary>
    public override void SkillExecBranch()
    {
        SeqBattle.Instance.PhaseSP_IronGlove();
    }

    /// <summary>
    /// Debug effect-name count of 2, the same value JigokuNoHoudan and ShootingArrow return.
    /// </summary>
    public override int debugMaxEffectName { get { return 2; } }
}


/// <summary>
/// Ten hits, Decision weak-hit mode, MED cut-in timing and DIRECTION targeting, through the
/// SkillExecBranch start path.
/// </summary>
public class SpBerlinC : SingleSpSetting
{
    private readonly shielded_int _skillHitNum = 10;

    public override SpecialData.Type type
    {
        get { return SpecialData.Type.berlinC; }
    }

    public override int GetSkillHitNum()
    {
        return _skillHitNum;
    }

    public override SpSetting.BossWeakHit GetSkillBossWeakHit()
    {
        return SpSetting.BossWeakHit.Decision;
    }

    public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType()
    {
        return NIKU_ENUMS.BOSS_KO_TYPE.DOWN;
    }

    public override bool GetDelayFlg()
    {
        return false;
    }
    public override bool GetComboFlg()
    {
        return false;
    }
    public override NIKU_ENUMS.SKLCUTTM GetCutinTM()
    {
        return NIKU_ENUMS.SKLCUTTM.MED;
    }

    public override NIKU_ENUMS.SKLTARGET GetTargetType()
    {
        return NIKU_ENUMS.SKLTARGET.DIRECTION;
    }

    public override void SkillExecBranch()
    {
        SeqBattle.Instance.PhaseSP_BerlinC();
    }

}

/// <summary>
/// Combines BLOW knock-out style, TOP cut-in timing and TARGET1 targeting, with both input hooks
/// overridden.
/// </summary>
public class SpJigokuNoHoudan : SingleSpSetting
{
    private readonly shielded_int _skillHitNum = 10;

    public override SpecialData.Type type
    {
        get { return SpecialData.Type.JigokuNoHoudan; }
    }

    public override int GetSkillHitNum()
    {
        return _skillHitNum;
    }

    public override SpSetting.BossWeakHit GetSkillBossWeakHit()
    {
        return SpSetting.BossWeakHit.False;
    }

    /// <summary>
    /// BLOW knock-out style instead of the usual DOWN.
    /// </summary>
    public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType()
    {
        return NIKU_ENUMS.BOSS_KO_TYPE.BLOW;
    }

    public override bool GetDelayFlg()
    {
        return false;
    }
    public override bool GetComboFlg()
    {
        return false;
    }
    public override NIKU_ENUMS.SKLCUTTM GetCutinTM()
    {
        return NIKU_ENUMS.SKLCUTTM.TOP;
    }

    public override NIKU_ENUMS.SKLTARGET GetTargetType()
    {
        return NIKU_ENUMS.SKLTARGET.TARGET1;
    }

    /// <summary>
    /// Input-driven start; the arrow forwarder below completes the single-target pair.
    /// </summary>
    public override void InputSkillExecBranch()
    {
        SeqBattle.Instance.PhaseSP_HELLCANNONBALL_START();
    }

    /// <summary>
    /// Passes the first-call flag through unchanged.
    /// </summary>
    public override void InputSkillArrow(bool _firstFlag)
    {
        SeqBattle.Instance.JigokuNoHoudanSkillArrow(_firstFlag);
    }
    /// <summary>
    /// Debug effect-name count of 2.
    /// </summary>
    public override int debugMaxEffectName { get { return 2; } }
}

/// <summary>
/// Ten hits with BLOW knock-out style, using the SkillExecBranch start path.
/// </summary>
public class SpGiantSwing : SingleSpSetting
{
    private readonly shielded_int _skillHitNum = 10;

    public override SpecialData.Type type
    {
        get { return SpecialData.Type.GiantSwing; }
    }

    public override int GetSkillHitNum()
    {
        return _skillHitNum;
    }

    public override SpSetting.BossWeakHit GetSkillBossWeakHit()
    {
        return SpSetting.BossWeakHit.False;
    }

    /// <summary>
    /// BLOW knock-out style.
    /// </summary>
    public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType()
    {
        return NIKU_ENUMS.BOSS_KO_TYPE.BLOW;
    }

    public override bool GetDelayFlg()
    {
        return false;
    }
    public override bool GetComboFlg()
    {
        return false;
    }
    public override NIKU_ENUMS.SKLCUTTM GetCutinTM()
    {
        return NIKU_ENUMS.SKLCUTTM.MED;
    }

    public override NIKU_ENUMS.SKLTARGET GetTargetType()
    {
        return NIKU_ENUMS.SKLTARGET.DIRECTION;
    }

    public override void SkillExecBranch()
    {
        SeqBattle.Instance.PhaseSP_GiantSwing();
    }

}

/// <summary>
/// Ten hits with BLOW knock-out style and MED cut-in timing, using the SkillExecBranch start path.
/// </summary>
public class SpBreakDanceShoot : SingleSpSetting
{
    private readonly shielded_int _skillHitNum = 10;

    public override SpecialData.Type type
    {
        get { return SpecialData.Type.BreakDanceShoot; }
    }

    public override int GetSkillHitNum()
    {
        return _skillHitNum;
    }

    public override SpSetting.BossWeakHit GetSkillBossWeakHit()
    {
        return SpSetting.BossWeakHit.False;
    }

    /// <summary>
    /// BLOW knock-out style.
    /// </summary>
    public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType()
    {
        return NIKU_ENUMS.BOSS_KO_TYPE.BLOW;
    }

    public override bool GetDelayFlg()
    {
        return false;
    }
    public override bool GetComboFlg()
    {
        return false;
    }
    public override NIKU_ENUMS.SKLCUTTM GetCutinTM()
    {
        return NIKU_ENUMS.SKLCUTTM.MED;
    }

    public override NIKU_ENUMS.SKLTARGET GetTargetType()
    {
        return NIKU_ENUMS.SKLTARGET.DIRECTION;
    }

    public override void SkillExecBranch()
    {
        SeqBattle.Instance.PhaseSP_GiantSwing();
    }

}

/// <summary>
/// Ten hits with Decision weak-hit mode and DOWN knock-out style, using the SkillExecBranch start
/// path.
/// </summary>
public class SpRivolverFin : SingleSpSetting
{
    private readonly shielded_int _skillHitNum = 10;

    public override SpecialData.Type type
    {
        get { return SpecialData.Type.RivolverFin; }
    }

    public override int GetSkillHitNum()
    {
        return _skillHitNum;
    }

    /// <summary>
    /// Decision weak-hit mode.
    /// </summary>
    public override SpSetting.BossWeakHit GetSkillBossWeakHit()
    {
        return SpSetting.BossWeakHit.Decision;
    }

    public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType()
    {
        return NIKU_ENUMS.BOSS_KO_TYPE.DOWN;
    }

    public override bool GetDelayFlg()
    {
        return false;
    }
    public override bool GetComboFlg()
    {
        return false;
    }
    public override NIKU_ENUMS.SKLCUTTM GetCutinTM()
    {
        return NIKU_ENUMS.SKLCUTTM.MED;
    }

    public override NIKU_ENUMS.SKLTARGET GetTargetType()
    {
        return NIKU_ENUMS.SKLTARGET.DIRECTION;
    }

    public override void SkillExecBranch()
    {
        SeqBattle.Instance.PhaseSP_RIVOLVER();
    }

}

/// <summary>
/// Ten hits with Decision weak-hit mode and AFT cut-in timing, using the SkillExecBranch start
/// path.
/// </summary>
public class SpDoubleDragon : SingleSpSetting
{
    private readonly shielded_int _skillHitNum = 10;

    public override SpecialData.Type type
    {
        get { return SpecialData.Type.DoubleDragon; }
    }

    public override int GetSkillHitNum()
    {
        return _skillHitNum;
    }

    public override SpSetting.BossWeakHit GetSkillBossWeakHit()
    {
        return SpSetting.BossWeakHit.Decision;
    }

    public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType()
    {
        return NIKU_ENUMS.BOSS_KO_TYPE.DOWN;
    }

    public override bool GetDelayFlg()
    {
        return false;
    }
    public override bool GetComboFlg()
    {
        return false;
    }
    /// <summary>
    /// AFT cut-in timing.
    /// </summary>
    public override NIKU_ENUMS.SKLCUTTM GetCutinTM()
    {
        return NIKU_ENUMS.SKLCUTTM.AFT;
    }

    public override NIKU_ENUMS.SKLTARGET GetTargetType()
    {
        return NIKU_ENUMS.SKLTARGET.DIRECTION;
    }

    public override void SkillExecBranch()
    {
        SeqBattle.Instance.PhaseSP_RIVOLVER();
    }


}

/// <summary>
/// Five hits with weak-hit mode True, a value only this class and NoseFensing return.
/// </summary>
public class SpShootingArrow : SingleSpSetting
{
    private readonly shielded_int _skillHitNum = 5;

    public override SpecialData.Type type
    {
        get { return SpecialData.Type.ShootingArrow; }
    }

    public override int GetSkillHitNum()
    {
        return _skillHitNum;
    }

    /// <summary>
    /// True, rather than False or Decision.
    /// </summary>
    public override SpSetting.BossWeakHit GetSkillBossWeakHit()
    {
        return SpSetting.BossWeakHit.True;
    }

    public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType()
    {
        return NIKU_ENUMS.BOSS_KO_TYPE.DOWN;
    }

    public override bool GetDelayFlg()
    {
        return false;
    }
    public override bool GetComboFlg()
    {
       return false;
    }
    /// <summary>
    /// TOP cut-in timing.
    /// </summary>
    public override NIKU_ENUMS.SKLCUTTM GetCutinTM()
    {
        return NIKU_ENUMS.SKLCUTTM.TOP;
    }

    public override NIKU_ENUMS.SKLTARGET GetTargetType()
    {
        return NIKU_ENUMS.SKLTARGET.DIRECTION;
    }

    /// <summary>
    /// Input-driven start with no arrow forwarder, even though targeting is DIRECTION.
    /// </summary>
    public override void InputSkillExecBranch()
    {
        SeqBattle.Instance.PhaseShootingArrowStart();
    }

    /// <summary>
    /// Debug effect-name count of 2.
    /// </summary>
    public override int debugMaxEffectName { get { return 2; } }
}

/// <summary>
/// Fifteen hits, the only class with that count; it combines BLOW knock-out style, TOP cut-in
/// timing and TARGET1 targeting.
/// </summary>
public class SpPowerScrewDriver1200 : SingleSpSetting
{
    private readonly shielded_int _skillHitNum = 15;

    public override SpecialData.Type type
    {
        get { return SpecialData.Type.PowerScrewDriver1200; }
    }

    public override int GetSkillHitNum()
    {
        return _skillHitNum;
    }

    public override SpSetting.BossWeakHit GetSkillBossWeakHit()
    {
        return SpSetting.BossWeakHit.False;
    }

    /// <summary>
    /// BLOW knock-out style.
    /// </summary>
    public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType()
    {
        return NIKU_ENUMS.BOSS_KO_TYPE.BLOW;
    }

    public override bool GetDelayFlg()
    {
        return false;
    }
    public override bool GetComboFlg()
    {
        return false;
    }
    public override NIKU_ENUMS.SKLCUTTM GetCutinTM()
    {
        return NIKU_ENUMS.SKLCUTTM.TOP;
    }

    /// <summary>
    /// TARGET1 targeting, so the arrow forwarder below is supplied.
    /// </summary>
    public override NIKU_ENUMS.SKLTARGET GetTargetType()
    {
        return NIKU_ENUMS.SKLTARGET.TARGET1;
    }

    public override void InputSkillExecBranch()
    {
        SeqBattle.Instance.Phase1200P_SD_Start();
    }

    /// <summary>
    /// Passes the first-call flag through unchanged.
    /// </summary>
    public override void InputSkillArrow(bool _firstFlag)
    {
        SeqBattle.Instance.PowerScrewDriver1200SkillArrow(_firstFlag);
    }

    /// <summary>
    /// Debug effect-name count of 4, the highest any class here returns.
    /// </summary>
    public override int debugMaxEffectName { get { return 4; } }

}


/// <summary>
/// Five hits, weak-hit mode True, TOP cut-in timing and DIRECTION targeting, started only through
/// the input hook.
/// </summary>
public class SpNoseFensing : SingleSpSetting
{
    private readonly shielded_int _skillHitNum = 5;

    public override SpecialData.Type type
    {
        get { return SpecialData.Type.NoseFensing; }
    }

    public override int GetSkillHitNum()
    {
        return _skillHitNum;
    }

    /// <summary>
    /// True weak-hit mode, shared only with ShootingArrow.
    /// </summary>
    public override SpSetting.BossWeakHit GetSkillBossWeakHit()
    {
        return SpSetting.BossWeakHit.True;
    }

    public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType()
    {
        return NIKU_ENUMS.BOSS_KO_TYPE.DOWN;
    }

    public override bool GetDelayFlg()
    {
        return false;
    }
    public override bool GetComboFlg()
    {
        return false;
    }
    public override NIKU_ENUMS.SKLCUTTM GetCutinTM()
    {
        return NIKU_ENUMS.SKLCUTTM.TOP;
    }

    public override NIKU_ENUMS.SKLTARGET GetTargetType()
    {
        return NIKU_ENUMS.SKLTARGET.DIRECTION;
    }

    /// <summary>
    /// Input-driven start into SeqBattle's NoseFensing phase; with no InputSkillArrow override,
    /// arrow handling stays with SingleSpSetting.
    /// </summary>
    public override void InputSkillExecBranch()
    {
        SeqBattle.Instance.PhaseNoseFensingStart();
    }

}
