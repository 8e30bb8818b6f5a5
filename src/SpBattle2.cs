/*
 * Defines one settings class per special move, each subclassing SingleSpSetting and overriding
 * fixed answers: the special's type id, hit count, boss weak-hit rule, boss knockdown type, delay
 * and combo flags, cut-in timing and targeting mode. Each class keeps no mutable state; every
 * override returns a constant or forwards one call to the SeqBattle.Instance singleton. The
 * classes take one of two entry paths. Some override SkillExecBranch, a single call into a battle
 * phase. Others override InputSkillExecBranch and mostly also InputSkillArrow, which passes the
 * caller's first-call flag to a matching arrow method on SeqBattle. Members a class does not
 * override fall back to SingleSpSetting.
 */
using System;
using Niku.Models.Data;

/// <summary>
/// ミラクルスープレックス
/// </summary>
public class SpMiracleSuplex : SingleSpSetting
{
    /// <summary>
    /// Hit count for this special, read through GetSkillHitNum. It is readonly and set in the
    /// initializer, so it stays 15 for the life of the instance. Changing this number changes only
    /// what GetSkillHitNum reports; the phase method called from SkillExecBranch does not receive
    /// it here.
    /// </summary>
    readonly shielded_int _skillHitNum = 15;	//<%=SKILL_HIT_NUM%>

    public override SpecialData.Type type { get { return SpecialData.Type.MiracleSuplex; } }
    /// <summary>
    /// The explicit cast converts the shielded_int field to a plain int for the base-class
    /// signature. Every class with a _skillHitNum field reads it this same way.
    /// </summary>
    public override int GetSkillHitNum() { return (int)_skillHitNum;	}
    /// <summary>
    /// Decision and False are the two BossWeakHit values used in this file. Keep this value
    /// consistent with the phase the special runs, since this class only reports the rule and does
    /// not apply it.
    /// </summary>
    public override SpSetting.BossWeakHit GetSkillBossWeakHit() { return SpSetting.BossWeakHit.Decision; }
    public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType(){	return NIKU_ENUMS.BOSS_KO_TYPE.DOWN;	}
    public override bool GetDelayFlg()  {	return false; }
    public override bool GetComboFlg()  {	return false; }
    public override NIKU_ENUMS.SKLCUTTM GetCutinTM(){	return NIKU_ENUMS.SKLCUTTM.MED;	}
    /// <summary>
    /// DIRECTION targeting pairs with the direct SkillExecBranch entry here. There is no
    /// InputSkillArrow override, so this special sets up no per-skill arrow handling of its own.
    /// </summary>
    public override NIKU_ENUMS.SKLTARGET GetTargetType(){	return NIKU_ENUMS.SKLTARGET.DIRECTION;	}
    /// <summary>
    /// Runs the special by calling one named phase on the SeqBattle singleton. The call happens as
    /// soon as the branch is taken, with no arguments, so all per-hit logic lives in that phase.
    /// </summary>
    public override void SkillExecBranch(){	SeqBattle.Instance.PhaseSP_MiracleSuplex();	}
}
/// <summary>
/// 魔神闘法
/// </summary>
public class SpDemonicFight : SingleSpSetting
{
    /// <summary>
    /// Hit count of 25, the highest in this file, tied with SpKingGermanSuplex.
    /// </summary>
    readonly shielded_int _skillHitNum = 25;	//<%=SKILL_HIT_NUM%>

    public override SpecialData.Type type { get { return SpecialData.Type.DemonicFight; } }
    public override int GetSkillHitNum() { return (int)_skillHitNum;	}
    public override SpSetting.BossWeakHit GetSkillBossWeakHit() { return SpSetting.BossWeakHit.Decision; }
    public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType(){	return NIKU_ENUMS.BOSS_KO_TYPE.DOWN;	}
    public override bool GetDelayFlg()  {	return false; }
    public override bool GetComboFlg()  {	return false; }
    public override NIKU_ENUMS.SKLCUTTM GetCutinTM(){	return NIKU_ENUMS.SKLCUTTM.MED;	}
    public override NIKU_ENUMS.SKLTARGET GetTargetType(){	return NIKU_ENUMS.SKLTARGET.DIRECTION;	}
    public override void SkillExecBranch(){	SeqBattle.Instance.PhaseSP_DemonicFight();	}
    /// <summary>
    /// The debug-prefixed overrides below supply fixed extra data for this special: PowerDown as
    /// the added status, lasting 3 turns, onomatopoeia id 6 and cut-in effect 2. Specials that do
    /// not override these get the base-class values.
    /// </summary>
    public override AddStatusType debugAddStatusType { get { return AddStatusType.PowerDown; } }
    public override int debugAddStatusTurn { get { return 3;  } }
    public override int debugOnomatopoeiaId { get { return 6; } }
    public override int debugCutinEffect { get { return 2; } }
}

/// <summary>
/// 反則裏拳垂直
/// </summary>
public class SpReversalPileDriver : SingleSpSetting
{
    /// <summary>
    /// Same hit count as SpMiracleSuplex, and the rest of the class matches it apart from the type
    /// id and the phase that is called.
    /// </summary>
    readonly shielded_int _skillHitNum = 15;

    public override SpecialData.Type type { get { return SpecialData.Type.ReversalPileDriver; } }
    public override int GetSkillHitNum() { return (int)_skillHitNum; }
    public override SpSetting.BossWeakHit GetSkillBossWeakHit() { return SpSetting.BossWeakHit.Decision; }
    public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType() { return NIKU_ENUMS.BOSS_KO_TYPE.DOWN; }
    public override bool GetDelayFlg() { return false; }
    public override bool GetComboFlg() { return false; }
    public override NIKU_ENUMS.SKLCUTTM GetCutinTM() { return NIKU_ENUMS.SKLCUTTM.MED; }
    public override NIKU_ENUMS.SKLTARGET GetTargetType() { return NIKU_ENUMS.SKLTARGET.DIRECTION; }
    public override void SkillExecBranch() { SeqBattle.Instance.PhaseSP_ReversalPileDriver(); }
}

/// <summary>
/// 煮え滾るラリアット
/// </summary>
public class SpBoilingLariat : SingleSpSetting
{
    public override SpecialData.Type type { get { return SpecialData.Type.BoilingLariat; } }
    /// <summary>
    /// Returns a literal 0 and declares no _skillHitNum field. SpGarlicCologne gives the same
    /// result through a field holding 0.
    /// </summary>
    public override int GetSkillHitNum() { return 0;	}
    /// <summary>
    /// False means this special reports no boss weak-hit handling, unlike the Decision specials
    /// above.
    /// </summary>
    public override SpSetting.BossWeakHit GetSkillBossWeakHit() { return SpSetting.BossWeakHit.False; }
    public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType(){	return NIKU_ENUMS.BOSS_KO_TYPE.DOWN;	}
    public override bool GetDelayFlg()  {	return false; }
    public override bool GetComboFlg()  {	return false; }
    /// <summary>
    /// TOP cut-in timing, as opposed to MED, which most specials in this file use.
    /// </summary>
    public override NIKU_ENUMS.SKLCUTTM GetCutinTM(){	return NIKU_ENUMS.SKLCUTTM.TOP;	}
    public override NIKU_ENUMS.SKLTARGET GetTargetType(){	return NIKU_ENUMS.SKLTARGET.TARGET1;	}
    /// <summary>
    /// Input-driven entry: starts the Boiling Lariat phase through the input path instead of
    /// SkillExecBranch. Every TARGET1 special in this file uses this path.
    /// </summary>
    public override void InputSkillExecBranch(){	SeqBattle.Instance.PhaseBoilingLariatStart();	}
    /// <summary>
    /// Passes _firstFlag unchanged to this special's own arrow method on SeqBattle, so that method
    /// alone decides what differs between the first call and later ones.
    /// </summary>
    public override void InputSkillArrow( bool _firstFlag ) { SeqBattle.Instance.BoilingLariatSkillArrow(_firstFlag);}
}

/// <summary>
/// 生き埋め肩車から飛びつき腕ひしぎ
/// </summary>
public class SpDoubleBurial : SingleSpSetting
{
    /// <summary>
    /// Hit count of 20. Any change appears only through GetSkillHitNum.
    /// </summary>
    readonly shielded_int _skillHitNum = 20;	//<%=SKILL_HIT_NUM%>

    public override SpecialData.Type type { get { return SpecialData.Type.DoubleBurial; } }
    public override int GetSkillHitNum() { return (int)_skillHitNum;	}
    public override SpSetting.BossWeakHit GetSkillBossWeakHit() { return SpSetting.BossWeakHit.False; }
    public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType(){	return NIKU_ENUMS.BOSS_KO_TYPE.DOWN;	}
    public override bool GetDelayFlg()  {	return false; }
    public override bool GetComboFlg()  {	return false; }
    public override NIKU_ENUMS.SKLCUTTM GetCutinTM(){	return NIKU_ENUMS.SKLCUTTM.MED;	}
    public override NIKU_ENUMS.SKLTARGET GetTargetType(){	return NIKU_ENUMS.SKLTARGET.TARGET1;	}
    /// <summary>
    /// Unlike most input-driven specials, the phase name has no Start suffix, but it is called
    /// through the same InputSkillExecBranch hook.
    /// </summary>
    public override void InputSkillExecBranch(){	SeqBattle.Instance.PhaseSP_DoubleBurial();	}
    public override void InputSkillArrow( bool _firstFlag ) { SeqBattle.Instance.DoubleBurialSkillArrow(_firstFlag);}
    /// <summary>
    /// Extra data for this special: PowerDown status for 3 turns, cut-in effect 2 and onomatopoeia
    /// id 27.
    /// </summary>
    public override AddStatusType debugAddStatusType { get { return AddStatusType.PowerDown; } }
    public override int debugAddStatusTurn { get { return 3; } }
    public override int debugCutinEffect { get { return 2; } }
    public override int debugOnomatopoeiaId { get { return 27; } }
}

/// <summary>
/// 極・筋肉ドライバー
/// </summary>
public class SpGodKinnikuDriver : SingleSpSetting
{
    readonly shielded_int _skillHitNum = 20;	//<%=SKILL_HIT_NUM%>

    public override SpecialData.Type type { get { return SpecialData.Type.GodKinnikuDriver; } }
    public override int GetSkillHitNum() { return (int)_skillHitNum;	}
    public override SpSetting.BossWeakHit GetSkillBossWeakHit() { return SpSetting.BossWeakHit.False; }
    public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType(){	return NIKU_ENUMS.BOSS_KO_TYPE.DOWN;	}
    public override bool GetDelayFlg()  {	return false; }
    public override bool GetComboFlg()  {	return false; }
    public override NIKU_ENUMS.SKLCUTTM GetCutinTM(){	return NIKU_ENUMS.SKLCUTTM.MED;	}
    public override NIKU_ENUMS.SKLTARGET GetTargetType(){	return NIKU_ENUMS.SKLTARGET.TARGET1;	}
    /// <summary>
    /// Calls the _Start phase for this special. Its arrow handler below is a separate SeqBattle
    /// method, called through InputSkillArrow.
    /// </summary>
    public override void InputSkillExecBranch(){	SeqBattle.Instance.PhaseSP_GodKinnikuDriver_Start();	}
    public override void InputSkillArrow( bool _firstFlag ) { SeqBattle.Instance.GodKinnikuDriverSkillArrow( _firstFlag );}
}

/// <summary>
/// 魔界ガーリックコロン
/// </summary>
public class SpGarlicCologne : SingleSpSetting
{
    /// <summary>
    /// Set to 0, so GetSkillHitNum reports zero hits for this special.
    /// </summary>
    readonly shielded_int _skillHitNum = 0;	//<%=SKILL_HIT_NUM%>

    public override SpecialData.Type type { get { return SpecialData.Type.GarlicCologne; } }
    public override int GetSkillHitNum() { return (int)_skillHitNum;	}
    public override SpSetting.BossWeakHit GetSkillBossWeakHit() { return SpSetting.BossWeakHit.False; }
    public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType(){	return NIKU_ENUMS.BOSS_KO_TYPE.DOWN;	}
    public override bool GetDelayFlg()  {	return false; }
    public override bool GetComboFlg()  {	return false; }
    public override NIKU_ENUMS.SKLCUTTM GetCutinTM(){	return NIKU_ENUMS.SKLCUTTM.MED;	}
    public override NIKU_ENUMS.SKLTARGET GetTargetType(){	return NIKU_ENUMS.SKLTARGET.TARGET1;	}
    /// <summary>
    /// Starts the input-driven phase, and InputSkillArrow routes arrows to the special's own
    /// handler. The two calls are split across the base-class hooks, so the base class decides
    /// their order.
    /// </summary>
    public override void InputSkillExecBranch(){	SeqBattle.Instance.PhaseGarlicCologneStart();	}
    public override void InputSkillArrow(bool _firstFlag) { SeqBattle.Instance.GarlicCologneSkillArrow(_firstFlag); }
}

/// <summary>
/// 聖猛牛
/// </summary>
public class SpSaintRagingOx : SingleSpSetting
{
    readonly shielded_int _skillHitNum = 20;	//<%=SKILL_HIT_NUM%>

    public override SpecialData.Type type { get { return SpecialData.Type.SaintRagingOx; } }
    public override int GetSkillHitNum() { return (int)_skillHitNum;	}
    /// <summary>
    /// SpSaintRagingOx is the only special in this file with cut-in effect 1 and a Petrified added
    /// status, both set in the debug overrides below.
    /// </summary>
    public override SpSetting.BossWeakHit GetSkillBossWeakHit() { return SpSetting.BossWeakHit.Decision; }
    public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType(){	return NIKU_ENUMS.BOSS_KO_TYPE.DOWN;	}
    public override bool GetDelayFlg()  {	return false; }
    public override bool GetComboFlg()  {	return false; }
    public override NIKU_ENUMS.SKLCUTTM GetCutinTM(){	return NIKU_ENUMS.SKLCUTTM.MED;	}
    public override NIKU_ENUMS.SKLTARGET GetTargetType(){	return NIKU_ENUMS.SKLTARGET.DIRECTION;	}
    public override void SkillExecBranch(){	SeqBattle.Instance.PhaseSP_SaintRagingOx();	}
    public override int debugCutinEffect { get { return 1; } }
    public override int debugOnomatopoeiaId { get { return 22;	} }
    /// <summary>
    /// Petrified status lasting 3 turns, paired with onomatopoeia id 22.
    /// </summary>
    public override AddStatusType debugAddStatusType { get { return AddStatusType.Petrified; } }
    public override int debugAddStatusTurn { get { return 3; } }
}

/// <summary>
/// 愛しの蜘蛛糸ロープ
/// </summary>
public class SpLoveKumoRope : SingleSpSetting
{
    /// <summary>
    /// Hit count of 11, the only odd count besides the 5- and 15-hit specials.
    /// </summary>
    readonly shielded_int _skillHitNum = 11;	//<%=SKILL_HIT_NUM%>

    public override SpecialData.Type type { get { return SpecialData.Type.LoveKumoRope; } }
    public override int GetSkillHitNum() { return (int)_skillHitNum;	}
    public override SpSetting.BossWeakHit GetSkillBossWeakHit() { return SpSetting.BossWeakHit.False; }
    public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType(){	return NIKU_ENUMS.BOSS_KO_TYPE.DOWN;	}
    public override bool GetDelayFlg()  {	return false; }
    public override bool GetComboFlg()  {	return false; }
    public override NIKU_ENUMS.SKLCUTTM GetCutinTM(){	return NIKU_ENUMS.SKLCUTTM.MED;	}
    public override NIKU_ENUMS.SKLTARGET GetTargetType(){	return NIKU_ENUMS.SKLTARGET.TARGET1;	}
    public override void InputSkillExecBranch(){	SeqBattle.Instance.PhaseLoveKumoRopeStart();	}
    public override void InputSkillArrow(bool _firstFlag) { SeqBattle.Instance.LoveKumoRopeSkillArrow(_firstFlag); }
}
/// <summary>
/// キング・ジャーマンスープレックス
/// </summary>
public class SpKingGermanSuplex : SingleSpSetting
{
    /// <summary>
    /// Shares the top hit count of 25 with SpDemonicFight but differs in knockdown type.
    /// </summary>
    readonly shielded_int _skillHitNum = 25; //<%=SKILL_HIT_NUM%>

    public override SpecialData.Type type { get { return SpecialData.Type.KingGermanSuplex; } }
    public override int GetSkillHitNum() { return (int)_skillHitNum; }
    public override SpSetting.BossWeakHit GetSkillBossWeakHit() { return SpSetting.BossWeakHit.Decision; }
    /// <summary>
    /// BLOW is used only here, in SpFlyingSwordfish and in SpPharaohCurseHead; the other specials
    /// that override this return DOWN.
    /// </summary>
    public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType() { return NIKU_ENUMS.BOSS_KO_TYPE.BLOW; }
    public override bool GetDelayFlg() { return false; }
    public override bool GetComboFlg() { return false; }
    public override NIKU_ENUMS.SKLCUTTM GetCutinTM() { return NIKU_ENUMS.SKLCUTTM.MED; }
    public override NIKU_ENUMS.SKLTARGET GetTargetType() { return NIKU_ENUMS.SKLTARGET.DIRECTION; }
    public override void SkillExecBranch() { SeqBattle.Instance.PhaseSP_KingGermanSuplex(); }
    /// <summary>
    /// Stun lasting 1 turn is the shortest added-status duration set in this file; the others are
    /// 3.
    /// </summary>
    public override AddStatusType debugAddStatusType { get { return AddStatusType.Stun; } }
    public override int debugAddStatusTurn { get { return 1; } }
    public override int debugOnomatopoeiaId { get { return 29; } }
    public override int debugCutinEffect { get { return 2; } }
}

/// <summary>
/// 鋼鉄の爪
/// </summary>
public class SpIronClaw : SingleSpSetting
{
    /// <summary>
    /// Hit count of 20. The field is read only by GetSkillHitNum.
    /// </summary>
    readonly shielded_int _skillHitNum = 20;

    public override SpecialData.Type type { get { return SpecialData.Type.IronClaw; } }
    public override int GetSkillHitNum() { return (int)_skillHitNum; }
    public override SpSetting.BossWeakHit GetSkillBossWeakHit() { return SpSetting.BossWeakHit.Decision; }
    public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType() { return NIKU_ENUMS.BOSS_KO_TYPE.DOWN; }
    public override bool GetDelayFlg() { return false; }
    public override bool GetComboFlg() { return false; }
    /// <summary>
    /// AFT cut-in timing, shared with SpDogEarCrash and SpChoujinEncyclopedia99.
    /// </summary>
    public override NIKU_ENUMS.SKLCUTTM GetCutinTM() { return NIKU_ENUMS.SKLCUTTM.AFT; }
    public override NIKU_ENUMS.SKLTARGET GetTargetType() { return NIKU_ENUMS.SKLTARGET.DIRECTION; }
    public override void SkillExecBranch() { SeqBattle.Instance.PhaseSP_IronClaw(); }
}


/// <summary>
/// 鍵閉め
/// </summary>
public class SpKillerKeyLock : SingleSpSetting
{
    /// <summary>
    /// Declares no hit-count field and does not override GetSkillHitNum, so the hit count comes
    /// from SingleSpSetting.
    /// </summary>
    public override SpecialData.Type type { get { return SpecialData.Type.KillerKeyLock; } }
    public override SpSetting.BossWeakHit GetSkillBossWeakHit() { return SpSetting.BossWeakHit.False; }
    public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType(){	return NIKU_ENUMS.BOSS_KO_TYPE.DOWN;	}
    public override bool GetDelayFlg()  {	return false; }
    public override bool GetComboFlg()  {	return false; }
    public override NIKU_ENUMS.SKLCUTTM GetCutinTM() { return NIKU_ENUMS.SKLCUTTM.MED; }
    public override NIKU_ENUMS.SKLTARGET GetTargetType(){	return NIKU_ENUMS.SKLTARGET.TARGET1;	}
    /// <summary>
    /// Starts the Killer Key Lock phase. The arrow override below routes input to
    /// KillerKeyLockSkillArrow.
    /// </summary>
    public override void InputSkillExecBranch(){	SeqBattle.Instance.PhaseKillerKeyLockStart();	}
    public override void InputSkillArrow(bool _firstFlag) { SeqBattle.Instance.KillerKeyLockSkillArrow(_firstFlag); }
}

/// <summary>
/// 卍がため
/// </summary>
public class SpManjiKatame : SingleSpSetting
{
    /// <summary>
    /// Hit count of 10. The class also leaves GetDelayFlg and GetComboFlg to the base class,
    /// because it does not override them.
    /// </summary>
    readonly shielded_int _skillHitNum = 10;	//<%=SKILL_HIT_NUM%>

    public override SpecialData.Type type { get { return SpecialData.Type.ManjiKatame; } }
    public override int GetSkillHitNum() { return (int)_skillHitNum; }
    public override SpSetting.BossWeakHit GetSkillBossWeakHit() { return SpSetting.BossWeakHit.False; }
    public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType() { return NIKU_ENUMS.BOSS_KO_TYPE.DOWN; }
    /// <summary>
    /// With no delay or combo overrides in this class, any flag values the base class returns apply
    /// to this special unchanged.
    /// </summary>
    public override NIKU_ENUMS.SKLCUTTM GetCutinTM() { return NIKU_ENUMS.SKLCUTTM.MED; }
    public override NIKU_ENUMS.SKLTARGET GetTargetType() { return NIKU_ENUMS.SKLTARGET.TARGET1; }
    public override void InputSkillExecBranch() { SeqBattle.Instance.PhaseSP_ManjiKatame_Start(); }
    public override void InputSkillArrow(bool _firstFlag) { SeqBattle.Instance.ManjiKatameSkillArrow(_firstFlag); }
}

/// <summary>
/// 引っ掛けつるし上げ攻撃
/// </summary>
public class SpFirstAndLastTowerBridge : SingleSpSetting
{
    /// <summary>
    /// Overrides only type, weak-hit, knockdown, cut-in, targeting and SkillExecBranch. Hit count,
    /// delay and combo flags all come from SingleSpSetting.
    /// </summary>
    public override SpecialData.Type type { get { return SpecialData.Type.FirstAndLastTowerBridge; } }
    public override SpSetting.BossWeakHit GetSkillBossWeakHit() {	return SpSetting.BossWeakHit.Decision; }
    public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType() { return NIKU_ENUMS.BOSS_KO_TYPE.DOWN; }
    public override NIKU_ENUMS.SKLCUTTM GetCutinTM() { return NIKU_ENUMS.SKLCUTTM.MED; }
    public override NIKU_ENUMS.SKLTARGET GetTargetType() { return NIKU_ENUMS.SKLTARGET.DIRECTION; }
    /// <summary>
    /// Calls a phase whose name has no SP_ prefix, but the direct branch works as in the other
    /// DIRECTION specials.
    /// </summary>
    public override void SkillExecBranch() { SeqBattle.Instance.PhaseFirstAndLastTowerBridge(); }
}

/// <summary>
/// 飛翔剣舞歯
/// </summary>
public class SpFlyingSwordfish : SingleSpSetting
{
    /// <summary>
    /// Hit count of 10 for a DIRECTION special that still uses the input-driven entry path.
    /// </summary>
    readonly shielded_int _skillHitNum = 10;

    public override SpecialData.Type type { get { return SpecialData.Type.FlyingSwordfish; } }
    public override int GetSkillHitNum() { return (int)_skillHitNum;	}
    public override SpSetting.BossWeakHit GetSkillBossWeakHit() { return SpSetting.BossWeakHit.Decision; }
    public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType() { return NIKU_ENUMS.BOSS_KO_TYPE.BLOW; }
    public override bool GetDelayFlg() { return false; }
    public override bool GetComboFlg() { return false; }
    public override NIKU_ENUMS.SKLCUTTM GetCutinTM() { return NIKU_ENUMS.SKLCUTTM.TOP; }
    public override NIKU_ENUMS.SKLTARGET GetTargetType() { return NIKU_ENUMS.SKLTARGET.DIRECTION; }
    /// <summary>
    /// One of the DIRECTION specials in this file that override InputSkillExecBranch instead of
    /// SkillExecBranch.
    /// </summary>
    public override void InputSkillExecBranch() { SeqBattle.Instance.PhaseSP_FlyingSwordfishStart(); }
    /// <summary>
    /// Reports the Syzygy penetrate-special type. This is the only class here that overrides
    /// GetPenetratSpType.
    /// </summary>
    public override NIKU_ENUMS.PENE_SP_TYPE GetPenetratSpType { get { return NIKU_ENUMS.PENE_SP_TYPE.Syzygy; } }
    /// <summary>
    /// Uses the shared PenetratSkillArrow handler rather than a per-special one, and passes
    /// _firstFlag unchanged. SeqBattle presumably tells penetrate specials apart through the type
    /// returned above.
    /// </summary>
    public override void InputSkillArrow(bool _firstFlag) { SeqBattle.Instance.PenetratSkillArrow(_firstFlag); }
}
/// <summary>
/// 雪崩のダブルアームスープレックス
/// </summary>
public class SpAvalancheDoubleArmSuplex : SingleSpSetting
{
    readonly shielded_int _skillHitNum = 20;	//<%=SKILL_HIT_NUM%>

    public override SpecialData.Type type { get { return SpecialData.Type.AvalancheDoubleArmSuplex; } }
    public override int GetSkillHitNum() { return (int)_skillHitNum;	}
    public override SpSetting.BossWeakHit GetSkillBossWeakHit() { return SpSetting.BossWeakHit.False; }
    public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType(){	return NIKU_ENUMS.BOSS_KO_TYPE.DOWN;	}
    public override bool GetDelayFlg()  {	return false; }
    public override bool GetComboFlg()  {	return false; }
    public override NIKU_ENUMS.SKLCUTTM GetCutinTM(){	return NIKU_ENUMS.SKLCUTTM.MED;	}
    public override NIKU_ENUMS.SKLTARGET GetTargetType(){	return NIKU_ENUMS.SKLTARGET.TARGET1;	}
    public override void InputSkillExecBranch(){	SeqBattle.Instance.PhaseAvalancheDoubleArmSuplexStart();	}
    public override void InputSkillArrow( bool _firstFlag ) { SeqBattle.Instance.AvalancheDoubleArmSuplexSkillArrow(_firstFlag);}
    public override int debugOnomatopoeiaId { get { return 9; } }
}

/// <summary>
/// ファラオカース・ヘッド
/// </summary>
public class SpPharaohCurseHead : SingleSpSetting
{
    /// <summary>
    /// Hit count of 5, tied with SpTragicalValentine as the lowest non-zero count here.
    /// </summary>
    readonly shielded_int _skillHitNum = 5;	//<%=SKILL_HIT_NUM%>

    public override SpecialData.Type type { get { return SpecialData.Type.PharaohCurseHead; } }
    public override int GetSkillHitNum() { return (int)_skillHitNum;	}
    public override SpSetting.BossWeakHit GetSkillBossWeakHit() { return SpSetting.BossWeakHit.Decision; }
    /// <summary>
    /// BLOW knockdown combined with TOP cut-in and TARGET1 targeting is unique to this special in
    /// this file.
    /// </summary>
    public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType(){	return NIKU_ENUMS.BOSS_KO_TYPE.BLOW;	}
    public override bool GetDelayFlg()  {	return false; }
    public override bool GetComboFlg()  {	return false; }
    public override NIKU_ENUMS.SKLCUTTM GetCutinTM(){	return NIKU_ENUMS.SKLCUTTM.TOP;	}
    public override NIKU_ENUMS.SKLTARGET GetTargetType(){	return NIKU_ENUMS.SKLTARGET.TARGET1;	}
	public override void InputSkillExecBranch(){	SeqBattle.Instance.PhaseSP_PharaohCurseHead_Start();	}
    public override void InputSkillArrow( bool _firstFlag ) { SeqBattle.Instance.PharaohCurseHeadSkillArrow(_firstFlag);}
}

/// <summary>
/// 犬食いクラッシュ
/// </summary>
public class SpDogEarCrash : SingleSpSetting
{
    /// <summary>
    /// Declares no hit-count field or override, like SpKillerKeyLock and SpFirstAndLastTowerBridge,
    /// but it keeps explicit false delay and combo flags.
    /// </summary>
    public override SpecialData.Type type { get { return SpecialData.Type.DogEarCrash; } }
    public override SpSetting.BossWeakHit GetSkillBossWeakHit() {	return SpSetting.BossWeakHit.Decision; }
    public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType() { return NIKU_ENUMS.BOSS_KO_TYPE.DOWN; }
    public override bool GetDelayFlg()  {	return false; }
    public override bool GetComboFlg()  {	return false; }
    /// <summary>
    /// AFT cut-in with DIRECTION targeting and the direct SkillExecBranch entry.
    /// </summary>
    public override NIKU_ENUMS.SKLCUTTM GetCutinTM() { return NIKU_ENUMS.SKLCUTTM.AFT; }
    public override NIKU_ENUMS.SKLTARGET GetTargetType() { return NIKU_ENUMS.SKLTARGET.DIRECTION; }
    public override void SkillExecBranch() { SeqBattle.Instance.PhaseSP_DogEarCrash(); }
}

/// <summary>
/// 超人大百科 Vol.99
/// </summary>
public class SpChoujinEncyclopedia99 : SingleSpSetting
{
    /// <summary>
    /// Hit count of 20, reported by GetSkillHitNum.
    /// </summary>
    readonly shielded_int _skillHitNum = 20;	//<%=SKILL_HIT_NUM%>

    /// <summary>
    /// The enum member is ChoujinEncyclopediaVol99 while the class is SpChoujinEncyclopedia99.
    /// Search for both names when tracing uses of this special.
    /// </summary>
    public override SpecialData.Type type { get { return SpecialData.Type.ChoujinEncyclopediaVol99; } }
    public override int GetSkillHitNum() { return (int)_skillHitNum;	}
    public override SpSetting.BossWeakHit GetSkillBossWeakHit() { return SpSetting.BossWeakHit.False; }
    public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType(){	return NIKU_ENUMS.BOSS_KO_TYPE.DOWN;	}
    public override bool GetDelayFlg()  {	return false; }
    public override bool GetComboFlg()  {	return false; }
    public override NIKU_ENUMS.SKLCUTTM GetCutinTM(){	return NIKU_ENUMS.SKLCUTTM.AFT;	}
    public override NIKU_ENUMS.SKLTARGET GetTargetType(){	return NIKU_ENUMS.SKLTARGET.TARGET1;	}
    /// <summary>
    /// The phase name drops the 99, so it is the single link between this class and its battle
    /// phase.
    /// </summary>
    public override void InputSkillExecBranch(){	SeqBattle.Instance.PhaseSP_ChoujinEncyclopedia();	}
    public override void InputSkillArrow( bool _firstFlag ) { SeqBattle.Instance.ChoujinEncyclopediaSkillArrow(_firstFlag);}
    public override int debugOnomatopoeiaId { get { return 6; } }
    /// <summary>
    /// Stun status lasting 3 turns with onomatopoeia id 6, the same onomatopoeia id as
    /// SpDemonicFight.
    /// </summary>
    public override AddStatusType debugAddStatusType { get { return AddStatusType.Stun; } }
    public override int debugAddStatusTurn { get { return 3; } }
}

/// <summary>
/// トラジカル・バレンタイン 
/// </summary>
public class SpTragicalValentine : SingleSpSetting
{
    /// <summary>
    /// Hit count of 5.
    /// </summary>
    readonly shielded_int _skillHitNum = 5;	//<%=SKILL_HIT_NUM%>

    public override SpecialData.Type type { get { return SpecialData.Type.TragicalValentine; } }
    public override int GetSkillHitNum() { return (int)_skillHitNum;	}
    public override SpSetting.BossWeakHit GetSkillBossWeakHit() { return SpSetting.BossWeakHit.False; }
    public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType(){	return NIKU_ENUMS.BOSS_KO_TYPE.DOWN;	}
    public override bool GetDelayFlg()  {	return false; }
    public override bool GetComboFlg()  {	return false; }
    public override NIKU_ENUMS.SKLCUTTM GetCutinTM(){	return NIKU_ENUMS.SKLCUTTM.TOP;	}
    public override NIKU_ENUMS.SKLTARGET GetTargetType(){	return NIKU_ENUMS.SKLTARGET.TARGET1;	}
    public override void InputSkillExecBranch(){	SeqBattle.Instance.PhaseTragicalValentineStart();	}
    public override void InputSkillArrow( bool _firstFlag ) { SeqBattle.Instance.TragicalValentineSkillArrow(_firstFlag);}
    public override int debugOnomatopoeiaId { get { return 38; } }
    public override AddStatusType debugAddStatusType { get { return AddStatusType.PowerDown; } }
    public override int debugAddStatusTurn { get { return 3; } }
    /// <summary>
    /// debugAddStatusValue and debugMaxEffectName are overridden only in this class, returning 50
    /// and 2. Every other special here keeps the base-class values.
    /// </summary>
    public override int debugAddStatusValue { get { return 50; } }
    public override int debugMaxEffectName { get { return 2; } }
}

/// <summary>
/// 超人ボウリング
/// </summary>
public class SpChoujinBowling : SingleSpSetting
{
    /// <summary>
    /// Hit count of 10 for a DIRECTION special that uses the input-driven entry.
    /// </summary>
    readonly shielded_int _skillHitNum = 10;	//<%=SKILL_HIT_NUM%>

    public override SpecialData.Type type { get { return SpecialData.Type.ChoujinBowling; } }
    public override int GetSkillHitNum() { return (int)_skillHitNum;	}
    public override SpSetting.BossWeakHit GetSkillBossWeakHit() { return SpSetting.BossWeakHit.False; }
    public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType(){	return NIKU_ENUMS.BOSS_KO_TYPE.DOWN;	}
    public override bool GetDelayFlg()  {	return false; }
    public override bool GetComboFlg()  {	return false; }
    public override NIKU_ENUMS.SKLCUTTM GetCutinTM(){	return NIKU_ENUMS.SKLCUTTM.MED;	}
    public override NIKU_ENUMS.SKLTARGET GetTargetType(){	return NIKU_ENUMS.SKLTARGET.DIRECTION;	}
    public override void InputSkillExecBranch(){	SeqBattle.Instance.PhaseSP_ChoujinBowling();	}
    /// <summary>
    /// Routes arrow input to DefaultSkillArrow rather than to a per-special handler, and passes
    /// _firstFlag unchanged.
    /// </summary>
    public override void InputSkillArrow( bool _firstFlag ) { SeqBattle.Instance.DefaultSkillArrow(_firstFlag); }
    public override int debugOnomatopoeiaId { get { return 34; } }
}

/// <summary>
/// リターンマッチ・オブ・ブロッケン2
/// </summary>
public class SpReturnOfBrocken2 : SingleSpSetting
{
    /// <summary>
    /// Hit count of 10, reported by GetSkillHitNum.
    /// </summary>
    readonly shielded_int _skillHitNum = 10;	//<%=SKILL_HIT_NUM%>

    public override SpecialData.Type type { get { return SpecialData.Type.ReturnOfBrocken2; } }
    public override int GetSkillHitNum() { return (int)_skillHitNum; }
    public override SpSetting.BossWeakHit GetSkillBossWeakHit() { return SpSetting.BossWeakHit.False; }
    public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType(){	return NIKU_ENUMS.BOSS_KO_TYPE.DOWN;	}
    public override bool GetDelayFlg()  {	return false; }
    public override bool GetComboFlg()  {	return false; }
    public override NIKU_ENUMS.SKLCUTTM GetCutinTM(){	return NIKU_ENUMS.SKLCUTTM.MED;	}
    public override NIKU_ENUMS.SKLTARGET GetTargetType(){	return NIKU_ENUMS.SKLTARGET.DIRECTION;	}
    /// <summary>
    /// Starts the phase through the input path but does not override InputSkillArrow. Arrow
    /// handling for this special therefore falls back to whatever SingleSpSetting provides.
    /// </summary>
    public override void InputSkillExecBranch(){	SeqBattle.Instance.PhaseSP_ReturnOfBrocken2();	}
}
