/*
 * Defines one SingleSpSetting subclass per special move, each reporting fixed battle parameters
 * through overrides: hit count, boss weak-hit mode, KO type, delay and combo flags, cut-in timing
 * and target type. Each class ties its move to a distinct SpecialData.Type value and starts it in
 * the SeqBattle singleton. It does so through either SkillExecBranch or InputSkillExecBranch, and
 * the input-driven classes often add InputSkillArrow, which forwards a first-call flag to a
 * matching SeqBattle arrow handler. Several moves share one SeqBattle phase and differ only in
 * Type or in a parameter such as GetPenetratSpType or debugMaxEffectName. The constructors take no
 * arguments and do nothing, so instances need no setup.
 */
using UnityEngine;
using System;
using UnityEngine.SceneManagement;
using At.Pkgs.Logging;
using Niku.Models;
using Niku.Models.Data;
using Type = Niku.Models.Data.SpecialData.Type;
///////////////////////////////////////////////////////////////
// マウンテンドロップ
///////////////////////////////////////////////////////////////
//山立て
public class SpMountainDrop : SingleSpSetting
{
    /// <summary>
    /// Hit count for this move, fixed at 3 when the instance is constructed; because the field is
    /// readonly, GetSkillHitNum returns the same value for the object's whole life.
    /// </summary>
    readonly shielded_int _skillHitNum = 3;
    /// <summary>
    /// Each class in this file returns a different SpecialData.Type value here, so this value
    /// identifies which move the setting describes.
    /// </summary>
    public override Type type { get { return Type.MountainDrop; } }
    public SpMountainDrop() { }

    public override int GetSkillHitNum()
    {
        // The shielded_int field is converted to the int return type by a conversion defined on
        // shielded_int, not in this class.
        return _skillHitNum;
    }

    /// <summary>
    /// True weak-hit mode; other moves in this file report Decision or False instead.
    /// </summary>
    public override BossWeakHit GetSkillBossWeakHit()
    {
        return BossWeakHit.True;
    }

    public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType()
    {
        return NIKU_ENUMS.BOSS_KO_TYPE.DOWN;
    }

    /// <summary>
    /// Delay and combo flags are false here, as in every class in this file except SpLegLariat.
    /// </summary>
    public override bool GetDelayFlg()
    {
        return false;
    }

    public override bool GetComboFlg()
    {
        return false;
    }

    /// <summary>
    /// MED cut-in timing; across this file the values TOP, MED and AFT are each chosen per move.
    /// </summary>
    public override NIKU_ENUMS.SKLCUTTM GetCutinTM()
    {
        return NIKU_ENUMS.SKLCUTTM.MED;
    }

    public override NIKU_ENUMS.SKLTARGET GetTargetType()
    {
        return NIKU_ENUMS.SKLTARGET.DIRECTION;
    }

    /// <summary>
    /// Overrides the input-driven hook rather than SkillExecBranch and starts SeqBattle's mountain
    /// phase; InputSkillArrow below supplies the arrow handler that goes with it.
    /// </summary>
    public override void InputSkillExecBranch()
    {
        SeqBattle.Instance.PhaseMountainStart();
    }

    /// <summary>
    /// Passes the caller's first-call flag through unchanged to SeqBattle.MountainSkillArrow; this
    /// class adds no logic of its own, so SeqBattle decides what the flag means.
    /// </summary>
    public override void InputSkillArrow(bool _firstFlag)
    {
        SeqBattle.Instance.MountainSkillArrow(_firstFlag);
    }
}
///////////////////////////////////////////////////////////////
// キャメルクラッチ
///////////////////////////////////////////////////////////////
public class SpCamelClutch : SingleSpSetting
{
    /// <summary>
    /// Ten hits, against three for SpMountainDrop; SpOlapKai shares both this count and the phase
    /// this class starts.
    /// </summary>
    readonly shielded_int _skillHitNum = 10;
    public override Type type { get { return Type.CamelClutch; } }
    public SpCamelClutch() { }

    public override int GetSkillHitNum()
    {
        return _skillHitNum;
    }

    public override BossWeakHit GetSkillBossWeakHit()
    {
        // Decision rather than True or False; whatever reads this value makes that choice, not
        // this class.
        return BossWeakHit.Decision;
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
        return NIKU_ENUMS.SKLCUTTM.AFT;
    }

    public override NIKU_ENUMS.SKLTARGET GetTargetType()
    {
        return NIKU_ENUMS.SKLTARGET.DIRECTION;
    }

    /// <summary>
    /// Uses the direct SkillExecBranch hook rather than the input-driven one and has no
    /// InputSkillArrow override, so arrow input for this move falls to the base class member.
    /// </summary>
    public override void SkillExecBranch()
    {
        SeqBattle.Instance.PhaseSP_Camel();
    }
}
///////////////////////////////////////////////////////////////
// オラプ会
///////////////////////////////////////////////////////////////
public class SpOlapKai : SingleSpSetting
{
    /// <summary>
    /// Every value this class reports matches SpCamelClutch apart from its Type, including the
    /// cut-in timing and the SeqBattle phase.
    /// </summary>
    readonly shielded_int _skillHitNum = 10;
    public override Type type { get { return Type.OlapKai; } }
    public SpOlapKai() { }

    public override int GetSkillHitNum()
    {
        return _skillHitNum;
    }

    public override BossWeakHit GetSkillBossWeakHit()
    {
        return BossWeakHit.Decision;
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
        return NIKU_ENUMS.SKLCUTTM.AFT;
    }

    public override NIKU_ENUMS.SKLTARGET GetTargetType()
    {
        return NIKU_ENUMS.SKLTARGET.DIRECTION;
    }

    /// <summary>
    /// Calls PhaseSP_Camel, the same phase SpCamelClutch starts; giving this move its own phase
    /// means changing this one call.
    /// </summary>
    public override void SkillExecBranch()
    {
        SeqBattle.Instance.PhaseSP_Camel();
    }
}
///////////////////////////////////////////////////////////////
// マッスルミレニアム
///////////////////////////////////////////////////////////////
public class SpMuscleMillennium : SingleSpSetting
{
    /// <summary>
    /// Same hit count and weak-hit mode as SpCamelClutch, but the cut-in timing is MED instead of
    /// AFT and execution goes to its own SeqBattle phase.
    /// </summary>
    readonly shielded_int _skillHitNum = 10;
    public override Type type { get { return Type.MuscleMillennium; } }
    public SpMuscleMillennium() { }

    public override int GetSkillHitNum()
    {
        return _skillHitNum;
    }

    public override BossWeakHit GetSkillBossWeakHit()
    {
        return BossWeakHit.Decision;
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
    /// Direct execution hook; only this class in this file calls PhaseSP_MM.
    /// </summary>
    public override void SkillExecBranch()
    {
        SeqBattle.Instance.PhaseSP_MM();
    }
}
///////////////////////////////////////////////////////////////
// トランプアタック
///////////////////////////////////////////////////////////////
public class SpTrumpAttack : SingleSpSetting
{
    /// <summary>
    /// Five hits; SpPowerUpRainbowShower shares this count and the same start phase, and differs
    /// only in Type and debugMaxEffectName.
    /// </summary>
    readonly shielded_int _skillHitNum = 5;
    public override Type type { get { return Type.TrumpAttack; } }
    public SpTrumpAttack() { }

    public override int GetSkillHitNum()
    {
        return _skillHitNum;
    }

    public override BossWeakHit GetSkillBossWeakHit()
    {
        return BossWeakHit.True;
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
    /// Input-driven start with no InputSkillArrow override, unlike SpMountainDrop, so this class
    /// customises only the phase start.
    /// </summary>
    public override void InputSkillExecBranch()
    {
        SeqBattle.Instance.PhaseTrumpStart();
    }

    /// <summary>
    /// Debug-only override returning 8 for this move; SpPowerUpRainbowShower returns 2 and
    /// SpTatsumakiJigoku 3, and no other class in this file overrides it.
    /// </summary>
    public override int debugMaxEffectName { get { return 8; } }
}
///////////////////////////////////////////////////////////////
// パワーアップレインボーシャワー
///////////////////////////////////////////////////////////////
public class SpPowerUpRainbowShower : SingleSpSetting
{
    readonly shielded_int _skillHitNum = 5;
    public override Type type { get { return Type.PowerUpRainbowShower; } }
    public SpPowerUpRainbowShower() { }

    public override int GetSkillHitNum()
    {
        return _skillHitNum;
    }

    public override BossWeakHit GetSkillBossWeakHit()
    {
        return BossWeakHit.True;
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
    /// Reuses PhaseTrumpStart, so any change to that phase in SeqBattle affects both this move and
    /// SpTrumpAttack.
    /// </summary>
    public override void InputSkillExecBranch()
    {
        SeqBattle.Instance.PhaseTrumpStart();
    }

    /// <summary>
    /// Returns 2 where SpTrumpAttack returns 8; apart from type, this property is the only member
    /// that tells the two classes apart.
    /// </summary>
    public override int debugMaxEffectName { get { return 2; } }
}
///////////////////////////////////////////////////////////////
// 阿鼻叫喚の雄叫び
///////////////////////////////////////////////////////////////
public class SpApatchNoOtakebi : SingleSpSetting
{
    /// <summary>
    /// Three hits with a True weak-hit mode, the same pair as SpMountainDrop, though execution goes
    /// through a different SeqBattle phase.
    /// </summary>
    readonly shielded_int _skillHitNum = 3;
    public override Type type { get { return Type.ApatchNoOtakebi; } }
    public SpApatchNoOtakebi() { }

    public override int GetSkillHitNum()
    {
        return _skillHitNum;
    }

    public override BossWeakHit GetSkillBossWeakHit()
    {
        return BossWeakHit.True;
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
    /// Starts PhaseSkill03Start, which no other class in this file calls; InputSkillArrow below
    /// pairs it with the matching arrow handler.
    /// </summary>
    public override void InputSkillExecBranch()
    {
        SeqBattle.Instance.PhaseSkill03Start();
    }

    /// <summary>
    /// Forwards the flag unchanged to ApatchSkillArrow, the arrow handler named for this move,
    /// although the phase it starts has a generic name.
    /// </summary>
    public override void InputSkillArrow(bool _firstFlag)
    {
        SeqBattle.Instance.ApatchSkillArrow(_firstFlag);
    }
}
///////////////////////////////////////////////////////////////
// 竜巻地獄
///////////////////////////////////////////////////////////////
public class SpTatsumakiJigoku : SingleSpSetting
{
    /// <summary>
    /// Three hits with weak-hit mode False; this is the only three-hit move here whose weak-hit
    /// mode is False, as the others use True or Decision.
    /// </summary>
    readonly shielded_int _skillHitNum = 3;
    public override Type type { get { return Type.TatsumakiJigoku; } }
    public SpTatsumakiJigoku() { }

    public override int GetSkillHitNum()
    {
        return _skillHitNum;
    }

    public override BossWeakHit GetSkillBossWeakHit()
    {
        return BossWeakHit.False;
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
    /// Input-driven start with no arrow override, like SpTrumpAttack.
    /// </summary>
    public override void InputSkillExecBranch()
    {
        SeqBattle.Instance.PhaseTatsumakiStart();
    }

    /// <summary>
    /// Debug-only value 3; SpTrumpAttack and SpPowerUpRainbowShower are the other two classes that
    /// override this property.
    /// </summary>
    public override int debugMaxEffectName { get { return 3; } }
}
///////////////////////////////////////////////////////////////
// レッグラリアート
///////////////////////////////////////////////////////////////
public class SpLegLariat : SingleSpSetting
{
    /// <summary>
    /// Ten hits with KO type BLOW, which it shares with SpJigokunomerrygoround; every other ten-hit
    /// move here uses DOWN.
    /// </summary>
    readonly shielded_int _skillHitNum = 10;
    public override Type type { get { return Type.LegLariat; } }
    public SpLegLariat() { }

    public override int GetSkillHitNum()
    {
        return _skillHitNum;
    }

    public override BossWeakHit GetSkillBossWeakHit()
    {
        return BossWeakHit.False;
    }

    public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType()
    {
        return NIKU_ENUMS.BOSS_KO_TYPE.BLOW;
    }

    /// <summary>
    /// The only class in this file whose GetDelayFlg returns true.
    /// </summary>
    public override bool GetDelayFlg()
    {
        return true;
    }

    /// <summary>
    /// Likewise the only true GetComboFlg in this file, so among these classes only this move can
    /// show the effect of a change to combo handling.
    /// </summary>
    public override bool GetComboFlg()
    {
        return true;
    }

    public override NIKU_ENUMS.SKLCUTTM GetCutinTM()
    {
        return NIKU_ENUMS.SKLCUTTM.AFT;
    }

    public override NIKU_ENUMS.SKLTARGET GetTargetType()
    {
        return NIKU_ENUMS.SKLTARGET.DIRECTION;
    }

    /// <summary>
    /// Direct execution hook into a phase that no other class here calls.
    /// </summary>
    public override void SkillExecBranch()
    {
        SeqBattle.Instance.PhaseSP_LegRariat();
    }

    /// <summary>
    /// Debug values for a Stun status lasting 3 turns; no other class in this file overrides
    /// debugAddStatusType or debugAddStatusTurn, and the two together describe one status.
    /// </summary>
    public override AddStatusType debugAddStatusType { get { return AddStatusType.Stun; } }
    public override int debugAddStatusTurn { get { return 3; } }

}
///////////////////////////////////////////////////////////////
// クァレルボンバー
///////////////////////////////////////////////////////////////
public class SpQuarrelBomber : SingleSpSetting
{

    /// <summary>
    /// A single hit, the lowest non-zero count in this file; only SpStopTheTime and SpActionStop go
    /// lower, at 0.
    /// </summary>
    readonly shielded_int _skillHitNum = 1;
    public override Type type { get { return Type.QuarrelBomber; } }
    public SpQuarrelBomber() { }

    public override int GetSkillHitNum()
    {
        return _skillHitNum;
    }

    public override BossWeakHit GetSkillBossWeakHit()
    {
        return BossWeakHit.False;
    }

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
        return NIKU_ENUMS.SKLTARGET.DIRECTION;
    }

    /// <summary>
    /// Direct execution hook, with no arrow override and no extra debug values.
    /// </summary>
    public override void SkillExecBranch()
    {
        SeqBattle.Instance.PhaseSP_QuarrelBomber();
    }
}
///////////////////////////////////////////////////////////////
// スクリュドライバー
///////////////////////////////////////////////////////////////
public class SpScrewDriver : SingleSpSetting
{
    /// <summary>
    /// First of four moves, with SpJigokunomerrygoround, SpWakuseityokuretsu and SpDefendBuzzSaw,
    /// that share PhaseSkill02Start and PenetratSkillArrow; GetPenetratSpType is the value among
    /// them that differs besides Type and hit count.
    /// </summary>
    readonly shielded_int _skillHitNum = 3;
    public override Type type { get { return Type.ScrewDriver; } }
    public SpScrewDriver() { }

    public override int GetSkillHitNum()
    {
        return _skillHitNum;
    }

    public override BossWeakHit GetSkillBossWeakHit()
    {
        return BossWeakHit.Decision;
    }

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
        return NIKU_ENUMS.SKLTARGET.DIRECTION;
    }

    /// <summary>
    /// Starts the shared PhaseSkill02Start, whose name carries no move identity, so the
    /// PENE_SP_TYPE below is what sets this move apart inside that phase.
    /// </summary>
    public override void InputSkillExecBranch()
    {
        SeqBattle.Instance.PhaseSkill02Start();
    }

    /// <summary>
    /// Only the four moves that use PhaseSkill02Start override this property, and each returns a
    /// different PENE_SP_TYPE member.
    /// </summary>
    public override NIKU_ENUMS.PENE_SP_TYPE GetPenetratSpType { get { return NIKU_ENUMS.PENE_SP_TYPE.ScrewDriver; } }

    /// <summary>
    /// Uses the same arrow handler as the other three penetrate moves, so the first-call flag from
    /// all four reaches one shared method.
    /// </summary>
    public override void InputSkillArrow(bool _firstFlag)
    {
        SeqBattle.Instance.PenetratSkillArrow(_firstFlag);
    }
}
///////////////////////////////////////////////////////////////
// 地獄のメリーゴーランド
///////////////////////////////////////////////////////////////
public class SpJigokunomerrygoround : SingleSpSetting
{
    /// <summary>
    /// Ten hits, unlike the three of the other PhaseSkill02Start moves, so changing the count here
    /// does not carry over to them.
    /// </summary>
    readonly shielded_int _skillHitNum = 10;
    public override Type type { get { return Type.Jigokunomerrygoround; } }
    public SpJigokunomerrygoround() { }

    public override int GetSkillHitNum()
    {
        return _skillHitNum;
    }

    public override BossWeakHit GetSkillBossWeakHit()
    {
        return BossWeakHit.Decision;
    }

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
        return NIKU_ENUMS.SKLTARGET.DIRECTION;
    }

    public override void InputSkillExecBranch()
    {
        SeqBattle.Instance.PhaseSkill02Start();
    }

    /// <summary>
    /// Besides the hit count and Type, this member is the only value that differs from
    /// SpScrewDriver.
    /// </summary>
    public override NIKU_ENUMS.PENE_SP_TYPE GetPenetratSpType { get { return NIKU_ENUMS.PENE_SP_TYPE.HellMerryGoRound; } }
    
    public override void InputSkillArrow(bool _firstFlag)
    {
        SeqBattle.Instance.PenetratSkillArrow(_firstFlag);
    }
}
///////////////////////////////////////////////////////////////
// 惑星直列
///////////////////////////////////////////////////////////////
public class SpWakuseityokuretsu : SingleSpSetting
{
    /// <summary>
    /// Reports the same values as SpScrewDriver and SpDefendBuzzSaw except for Type and
    /// GetPenetratSpType.
    /// </summary>
    readonly shielded_int _skillHitNum = 3;
    public override Type type { get { return Type.Wakuseityokuretsu; } }
    public SpWakuseityokuretsu() { }

    public override int GetSkillHitNum()
    {
        return _skillHitNum;
    }

    public override BossWeakHit GetSkillBossWeakHit()
    {
        return BossWeakHit.Decision;
    }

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
        return NIKU_ENUMS.SKLTARGET.DIRECTION;
    }

    public override void InputSkillExecBranch()
    {
        SeqBattle.Instance.PhaseSkill02Start();
    }

    public override NIKU_ENUMS.PENE_SP_TYPE GetPenetratSpType { get { return NIKU_ENUMS.PENE_SP_TYPE.Syzygy; } }

    /// <summary>
    /// Forwards to the shared PenetratSkillArrow, as the other three penetrate moves do.
    /// </summary>
    public override void InputSkillArrow(bool _firstFlag)
    {
        SeqBattle.Instance.PenetratSkillArrow(_firstFlag);
    }
}
///////////////////////////////////////////////////////////////
// ディフェンドバズソー
///////////////////////////////////////////////////////////////
public class SpDefendBuzzSaw : SingleSpSetting
{
    /// <summary>
    /// Three hits, Decision and BLOW, matching SpWakuseityokuretsu and SpScrewDriver.
    /// </summary>
    readonly shielded_int _skillHitNum = 3;
    public override Type type { get { return Type.DefendBuzzSaw; } }
    public SpDefendBuzzSaw() { }

    public override int GetSkillHitNum()
    {
        return _skillHitNum;
    }

    public override BossWeakHit GetSkillBossWeakHit()
    {
        return BossWeakHit.Decision;
    }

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
        return NIKU_ENUMS.SKLTARGET.DIRECTION;
    }

    public override void InputSkillExecBranch()
    {
        SeqBattle.Instance.PhaseSkill02Start();
    }

    public override NIKU_ENUMS.PENE_SP_TYPE GetPenetratSpType { get { return NIKU_ENUMS.PENE_SP_TYPE.DefendBuzzSaw; } }

    public override void InputSkillArrow(bool _firstFlag)
    {
        SeqBattle.Instance.PenetratSkillArrow(_firstFlag);
    }


}
///////////////////////////////////////////////////////////////
// ダイビングヘッドバット
///////////////////////////////////////////////////////////////
public class SpDivingHeadbutt : SingleSpSetting
{
    /// <summary>
    /// Ten hits with weak-hit mode False; this class and SpMeatKidsTorpedo are identical apart from
    /// Type.
    /// </summary>
    readonly shielded_int _skillHitNum = 10;
    public override Type type { get { return Type.DivingHeadbutt; } }
    public SpDivingHeadbutt() { }

    public override int GetSkillHitNum()
    {
        return _skillHitNum;
    }

    public override BossWeakHit GetSkillBossWeakHit()
    {
        return BossWeakHit.False;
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

    /// <summary>
    /// TARGET1 instead of DIRECTION; only this class and SpMeatKidsTorpedo choose a different
    /// target type in this file.
    /// </summary>
    public override NIKU_ENUMS.SKLTARGET GetTargetType()
    {
        return NIKU_ENUMS.SKLTARGET.TARGET1;
    }

    /// <summary>
    /// Starts the pyramid phase, which SpMeatKidsTorpedo also starts, and pairs with
    /// PyramidSkillArrow below.
    /// </summary>
    public override void InputSkillExecBranch()
    {
        SeqBattle.Instance.PhasePyramidStart();
    }

    public override void InputSkillArrow(bool _firstFlag)
    {
        SeqBattle.Instance.PyramidSkillArrow(_firstFlag);
    }
}
///////////////////////////////////////////////////////////////
// ミートキッズトルペード
///////////////////////////////////////////////////////////////
public class SpMeatKidsTorpedo : SingleSpSetting
{
    /// <summary>
    /// Same values as SpDivingHeadbutt; a change meant for both moves must be made in both classes.
    /// </summary>
    readonly shielded_int _skillHitNum = 10;
    public override Type type { get { return Type.MeatKidsTorpedo; } }
    public SpMeatKidsTorpedo() { }

    public override int GetSkillHitNum()
    {
        return _skillHitNum;
    }

    public override BossWeakHit GetSkillBossWeakHit()
    {
        return BossWeakHit.False;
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
        return NIKU_ENUMS.SKLTARGET.TARGET1;
    }

    public override void InputSkillExecBranch()
    {
        SeqBattle.Instance.PhasePyramidStart();
    }

    /// <summary>
    /// Forwards the flag unchanged to the shared PyramidSkillArrow.
    /// </summary>
    public override void InputSkillArrow(bool _firstFlag)
    {
        SeqBattle.Instance.PyramidSkillArrow(_firstFlag);
    }
}
///////////////////////////////////////////////////////////////
// 拷問神社のハリケーンミキサー
///////////////////////////////////////////////////////////////
public class SpHurricaneMixer : SingleSpSetting
{
    /// <summary>
    /// Three hits with Decision and BLOW, like the penetrate moves, but it starts its own phase and
    /// overrides neither InputSkillArrow nor GetPenetratSpType.
    /// </summary>
    readonly shielded_int _skillHitNum = 3;
    public override Type type { get { return Type.HurricaneMixer; } }
    public SpHurricaneMixer() { }

    public override int GetSkillHitNum()
    {
        return _skillHitNum;
    }

    public override BossWeakHit GetSkillBossWeakHit()
    {
        return BossWeakHit.Decision;
    }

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
        return NIKU_ENUMS.SKLTARGET.DIRECTION;
    }

    /// <summary>
    /// Input-driven start into PhaseHurricaneStart, which no other class here calls.
    /// </summary>
    public override void InputSkillExecBranch()
    {
        SeqBattle.Instance.PhaseHurricaneStart();
    }
}
///////////////////////////////////////////////////////////////
// ザ・庭園
///////////////////////////////////////////////////////////////
public class SpStopTheTime : SingleSpSetting
{
    /// <summary>
    /// Zero hits; this move and SpActionStop are the only ones here whose GetSkillHitNum returns 0.
    /// </summary>
    readonly shielded_int _skillHitNum = 0;
    public override Type type { get { return Type.StopTheTime; } }
    public SpStopTheTime() { }

    public override int GetSkillHitNum()
    {
        return _skillHitNum;
    }

    /// <summary>
    /// Reports a False weak-hit mode and a DOWN KO type even though the hit count is 0.
    /// </summary>
    public override BossWeakHit GetSkillBossWeakHit()
    {
        return BossWeakHit.False;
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
    /// Starts PhaseTimeStopStart, the phase SpActionStop also starts; the two classes differ only
    /// in Type.
    /// </summary>
    public override void InputSkillExecBranch()
    {
        SeqBattle.Instance.PhaseTimeStopStart();
    }

    /// <summary>
    /// Forwards to StopTheTimeSkillArrow, which SpActionStop also uses.
    /// </summary>
    public override void InputSkillArrow(bool _firstFlag)
    {
        SeqBattle.Instance.StopTheTimeSkillArrow(_firstFlag);
    }
}
///////////////////////////////////////////////////////////////
// 百番勝負への誘い
///////////////////////////////////////////////////////////////
public class SpActionStop : SingleSpSetting
{
    /// <summary>
    /// Zero hits, matching SpStopTheTime in every reported value except Type.
    /// </summary>
    readonly shielded_int _skillHitNum = 0;
    public override Type type { get { return Type.ActionStop; } }
    public SpActionStop() { }

    public override int GetSkillHitNum()
    {
        return _skillHitNum;
    }

    public override BossWeakHit GetSkillBossWeakHit()
    {
        return BossWeakHit.False;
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

    public override void InputSkillExecBranch()
    {
        SeqBattle.Instance.PhaseTimeStopStart();
    }

    /// <summary>
    /// Uses the arrow handler named after SpStopTheTime, since both moves call the same phase and
    /// the same arrow method in SeqBattle.
    /// </summary>
    public override void InputSkillArrow(bool _firstFlag)
    {
        SeqBattle.Instance.StopTheTimeSkillArrow(_firstFlag);
    }
}
///////////////////////////////////////////////////////////////
// 超人締め
///////////////////////////////////////////////////////////////
public class SpChojinStrangulate : SingleSpSetting
{
    /// <summary>
    /// Ten hits, Decision, DOWN and a MED cut-in; SpRoyalStretch reports the same values and starts
    /// the same phase.
    /// </summary>
    readonly shielded_int _skillHitNum = 10;
    public override Type type { get { return Type.ChojinStrangulate; } }
    public SpChojinStrangulate() { }

    public override int GetSkillHitNum()
    {
        return _skillHitNum;
    }

    public override BossWeakHit GetSkillBossWeakHit()
    {
        return BossWeakHit.Decision;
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
    /// Direct execution hook into PhaseSP_ChojinStrangulate.
    /// </summary>
    public override void SkillExecBranch()
    {
        SeqBattle.Instance.PhaseSP_ChojinStrangulate();
    }
}
///////////////////////////////////////////////////////////////
// ロイヤルストレッチ
///////////////////////////////////////////////////////////////
public class SpRoyalStretch : SingleSpSetting
{
    /// <summary>
    /// Identical to SpChojinStrangulate apart from Type, including the phase named after that move.
    /// </summary>
    readonly shielded_int _skillHitNum = 10;
    public override Type type { get { return Type.RoyalStretch; } }
    public SpRoyalStretch() { }

    public override int GetSkillHitNum()
    {
        return _skillHitNum;
    }

    public override BossWeakHit GetSkillBossWeakHit()
    {
        return BossWeakHit.Decision;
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
    /// Calls the phase named for SpChojinStrangulate; giving this move its own staging means
    /// replacing this call.
    /// </summary>
    public override void SkillExecBranch()
    {
        SeqBattle.Instance.PhaseSP_ChojinStrangulate();
    }
}
///////////////////////////////////////////////////////////////
// 熊二フィニッシュ
///////////////////////////////////////////////////////////////
public class SpBearCrowFinish : SingleSpSetting
{
    /// <summary>
    /// Ten hits with Decision, DOWN and an AFT cut-in, like SpCamelClutch, but with its own phase.
    /// </summary>
    readonly shielded_int _skillHitNum = 10;
    public override Type type { get { return Type.BearCrowFinish; } }
    public SpBearCrowFinish() { }

    public override int GetSkillHitNum()
    {
        return _skillHitNum;
    }

    public override BossWeakHit GetSkillBossWeakHit()
    {
        return BossWeakHit.Decision;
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
        return NIKU_ENUMS.SKLCUTTM.AFT;
    }

    public override NIKU_ENUMS.SKLTARGET GetTargetType()
    {
        return NIKU_ENUMS.SKLTARGET.DIRECTION;
    }

    /// <summary>
    /// Direct hook; no other class here calls PhaseSP_BearCrowFinish.
    /// </summary>
    public override void SkillExecBranch()
    {
        SeqBattle.Instance.PhaseSP_BearCrowFinish();
    }
}
///////////////////////////////////////////////////////////////
// キャレイドスコープドリラー
///////////////////////////////////////////////////////////////
public class SpKaleidoscopeDriller : SingleSpSetting
{
    /// <summary>
    /// Ten hits and Decision like the direct-hook ten-hit moves, but this class uses the
    /// input-driven pair of hooks instead.
    /// </summary>
    readonly shielded_int _skillHitNum = 10;
    public override Type type { get { return Type.KaleidoscopeDriller; } }
    public SpKaleidoscopeDriller() { }

    public override int GetSkillHitNum()
    {
        return _skillHitNum;
    }

    public override BossWeakHit GetSkillBossWeakHit()
    {
        return BossWeakHit.Decision;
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
    /// Starts its own input-driven phase; the matching arrow handler follows.
    /// </summary>
    public override void InputSkillExecBranch()
    {
        SeqBattle.Instance.PhaseSP_KaleidoscopeDrillerStart();
    }

    /// <summary>
    /// Forwards the flag unchanged to KaleidoscopeDrillerSkillArrow, completing the same two-hook
    /// pattern that SpMountainDrop and the penetrate moves use.
    /// </summary>
    public override void InputSkillArrow(bool _firstFlag)
    {
        SeqBattle.Instance.KaleidoscopeDrillerSkillArrow(_firstFlag);
    }
}
