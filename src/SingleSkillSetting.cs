/// <summary>
/// Defines one settings class per special move, each deriving from SingleSpSetting and answering a
/// fixed set of questions with constants. The questions are its SpecialData type, maximum hit
/// count, boss flinch setting, boss down-or-blow reaction, charge and combo flags, cut-in timing
/// and targeting mode. No class here keeps changing state; the one field most of them hold is a
/// readonly shielded_int hit count that converts to int on return. Control leaves a class in one of
/// two ways. SkillExecBranch forwards to a move-specific method on the SeqBattle.Instance
/// singleton; input-driven moves override InputSkillExecBranch instead, and the TARGET1 ones also
/// override InputSkillArrow, passing its first-call flag straight through. Any member a class does
/// not override falls back to SingleSpSetting.
/// </summary>
public class SpHellTour : SingleSpSetting {

	//スキルの攻撃回数
	private readonly shielded_int _skillHitNum = 10;
	//コンストラクタ
	public SpHellTour()
	{

	}
	//AIが使用する型
	public override Niku.Models.Data.SpecialData.Type type
	{
		// Returns the HellTour member of SpecialData.Type, the key that pairs this class with its
		// move; every other getter in the class describes that same move.
		get { return Niku.Models.Data.SpecialData.Type.HellTour; }
	}
	//スキルの最大攻撃回数
	public override int GetSkillHitNum()
	{
		// The readonly shielded_int is converted implicitly to int here, so callers get 10, and
		// the value cannot be reassigned after construction.
		return _skillHitNum;
	}
	//スキルによるボスの怯みONOFF
	public override SpSetting.BossWeakHit GetSkillBossWeakHit()
	{
		// Decision is what most moves here report; SpTowerBridge, SpRookSkyTwister, SpStealthGene
		// and SpContinualDotouHokakeBune return False instead.
		return  SpSetting.BossWeakHit.Decision;
	}
	//スキルによるボスのダウンor吹っ飛びタイプ
	public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType()
	{
		// DOWN rather than BLOW; the BLOW moves in this file are SpHurricaneCrossDrop,
		// SpRookSkyTwister, SpContinualDotouHokakeBune and SpBullDockingHeadlockAttack.
		return NIKU_ENUMS.BOSS_KO_TYPE.DOWN;
	}
	//溜め動作があるかどうか
	public override bool GetDelayFlg()
	{
		// Every class here that overrides this flag or the combo flag below returns false for
		// both.
		return false;
	}
	//コンボ発動可能かどうか
	public override bool GetComboFlg()
	{
		return false;
	}

	//カットインを出すタイミング
	public override NIKU_ENUMS.SKLCUTTM GetCutinTM()
	{
		// AFT is one of the three timings used across these classes, with MED and TOP; only
		// SpStealthGene uses TOP.
		return NIKU_ENUMS.SKLCUTTM.AFT;
	}
	//スキルの攻撃対象指定
	public override NIKU_ENUMS.SKLTARGET GetTargetType()
	{
		// DIRECTION targeting goes with the SkillExecBranch route below; every TARGET1 class goes
		// through InputSkillExecBranch and InputSkillArrow instead.
		return NIKU_ENUMS.SKLTARGET.DIRECTION;
	}

	//攻撃エフェクト
	public override void SkillExecBranch()
	{
		// Hands control to the HellTour phase on the shared SeqBattle.Instance. Everything the
		// move does beyond reporting these settings happens in that phase, not in this class.
		SeqBattle.Instance.PhaseSPHellTour();
	}

	//デバッグ用
	public override AddStatusType debugAddStatusType { get { return AddStatusType.PowerDown; } }
	/// <summary>
	/// Debug turn count for the PowerDown status declared just above: 2 turns.
	/// </summary>
	public override int debugAddStatusTurn { get { return 2; } }
	/// <summary>
	/// Debug fall flag off; SpIrohaHellTour is the only class here that returns true.
	/// </summary>
	public override bool debugFallFlag { get { return false; } }
	/// <summary>
	/// Debug cut-in effect id, returned as a raw number; SpIrohaHellTour returns 1 for the same
	/// property.
	/// </summary>
	public override int debugCutinEffect { get { return 2; } }
	/// <summary>
	/// Debug onomatopoeia id, returned as a raw number with no mapping inside this class.
	/// </summary>
	public override int debugOnomatopoeiaId { get { return 20; } }
}

/// <summary>
/// Same shape as SpHellTour, but with 20 hits and the boss blown away rather than knocked down.
/// </summary>
public class SpHurricaneCrossDrop : SingleSpSetting {

	//スキルの攻撃回数
	private readonly shielded_int _skillHitNum = 20;
	//コンストラクタ
	public SpHurricaneCrossDrop()
	{

	}
	//AIが使用する型
	public override Niku.Models.Data.SpecialData.Type type
	{
		get { return Niku.Models.Data.SpecialData.Type.HurricaneCrossDrop; }
	}
	//スキルの最大攻撃回数
	public override int GetSkillHitNum()
	{
		// Converts the field to 20 for callers.
		return _skillHitNum;
	}
	//スキルによるボスの怯みONOFF
	public override SpSetting.BossWeakHit GetSkillBossWeakHit()
	{
		return  SpSetting.BossWeakHit.Decision;
	}
	//スキルによるボスのダウンor吹っ飛びタイプ
	public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType()
	{
		// BLOW instead of the DOWN that most classes here return.
		return NIKU_ENUMS.BOSS_KO_TYPE.BLOW;
	}
	//溜め動作があるかどうか
	public override bool GetDelayFlg()
	{
		return false;
	}
	//コンボ発動可能かどうか
	public override bool GetComboFlg()
	{
		return false;
	}

	//カットインを出すタイミング
	public override NIKU_ENUMS.SKLCUTTM GetCutinTM()
	{
		return NIKU_ENUMS.SKLCUTTM.AFT;
	}
	//スキルの攻撃対象指定
	public override NIKU_ENUMS.SKLTARGET GetTargetType()
	{
		return NIKU_ENUMS.SKLTARGET.DIRECTION;
	}

	//攻撃エフェクト
	public override void SkillExecBranch()
	{
		// The SeqBattle method names do not follow one pattern (PhaseSP..., PhaseSP_...,
		// Phase...Start, ...Start), so a new move's target method has to be matched by hand.
		SeqBattle.Instance.PhaseSP_HurricaneCrossDrop();
	}
}

/// <summary>
/// A minimal setting that overrides only the type, cut-in timing and InputSkillExecBranch. Hit
/// count, flinch, KO type, flags and target all come from SingleSpSetting, and the class holds no
/// hit-count field.
/// </summary>
public class SpFightSettlement : SingleSpSetting {

	//コンストラクタ
	public SpFightSettlement()
	{

	}
	//AIが使用する型
	public override Niku.Models.Data.SpecialData.Type type
	{
		get { return Niku.Models.Data.SpecialData.Type.FightSettlement; }
	}
	//カットインを出すタイミング
	public override NIKU_ENUMS.SKLCUTTM GetCutinTM()
	{
		// MED timing, the same as SpDinosaurBackBreaker and most TARGET1 moves.
		return NIKU_ENUMS.SKLCUTTM.MED;
	}

	//技選択して矢印
	public override void InputSkillExecBranch()
	{
		// Starts the move through the input route rather than SkillExecBranch. InputSkillArrow is
		// not overridden, so arrow handling is whatever SingleSpSetting provides.
		SeqBattle.Instance.FightSettlementStart();
	}
}

/// <summary>
/// 20 hits with DOWN and MED cut-in; otherwise the same shape as SpHellTour.
/// </summary>
public class SpDinosaurBackBreaker : SingleSpSetting {

	//スキルの攻撃回数
	private readonly shielded_int _skillHitNum = 20;
	//コンストラクタ
	public SpDinosaurBackBreaker()
	{

	}
	//AIが使用する型
	public override Niku.Models.Data.SpecialData.Type type
	{
		get { return Niku.Models.Data.SpecialData.Type.DinosaurBackBreaker; }
	}
	//スキルの最大攻撃回数
	public override int GetSkillHitNum()
	{
		return _skillHitNum;
	}
	//スキルによるボスの怯みONOFF
	public override SpSetting.BossWeakHit GetSkillBossWeakHit()
	{
		return  SpSetting.BossWeakHit.Decision;
	}
	//スキルによるボスのダウンor吹っ飛びタイプ
	public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType()
	{
		return NIKU_ENUMS.BOSS_KO_TYPE.DOWN;
	}
	//溜め動作があるかどうか
	public override bool GetDelayFlg()
	{
		return false;
	}
	//コンボ発動可能かどうか
	public override bool GetComboFlg()
	{
		return false;
	}

	//カットインを出すタイミング
	public override NIKU_ENUMS.SKLCUTTM GetCutinTM()
	{
		return NIKU_ENUMS.SKLCUTTM.MED;
	}
	//スキルの攻撃対象指定
	public override NIKU_ENUMS.SKLTARGET GetTargetType()
	{
		return NIKU_ENUMS.SKLTARGET.DIRECTION;
	}

	//攻撃エフェクト
	public override void SkillExecBranch()
	{
		// The PhaseSP_ form of the SeqBattle entry point, used by several 20-hit moves.
		SeqBattle.Instance.PhaseSP_DinosaurBackBreaker();
	}
}
/// <summary>
/// 10 hits, DOWN and AFT cut-in; its only debug override is the fall flag.
/// </summary>
public class SpLegLariat2 : SingleSpSetting {

	//スキルの攻撃回数
	private readonly shielded_int _skillHitNum = 10;
	//コンストラクタ
	public SpLegLariat2()
	{

	}
	//AIが使用する型
	public override Niku.Models.Data.SpecialData.Type type
	{
		get { return Niku.Models.Data.SpecialData.Type.LegLariat2; }
	}
	//スキルの最大攻撃回数
	public override int GetSkillHitNum()
	{
		return _skillHitNum;
	}
	//スキルによるボスの怯みONOFF
	public override SpSetting.BossWeakHit GetSkillBossWeakHit()
	{
		return  SpSetting.BossWeakHit.Decision;
	}
	//スキルによるボスのダウンor吹っ飛びタイプ
	public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType()
	{
		return NIKU_ENUMS.BOSS_KO_TYPE.DOWN;
	}
	//溜め動作があるかどうか
	public override bool GetDelayFlg()
	{
		return false;
	}
	//コンボ発動可能かどうか
	public override bool GetComboFlg()
	{
		return false;
	}

	//カットインを出すタイミング
	public override NIKU_ENUMS.SKLCUTTM GetCutinTM()
	{
		return NIKU_ENUMS.SKLCUTTM.AFT;
	}
	//スキルの攻撃対象指定
	public override NIKU_ENUMS.SKLTARGET GetTargetType()
	{
		return NIKU_ENUMS.SKLTARGET.DIRECTION;
	}

	//攻撃エフェクト
	public override void SkillExecBranch()
	{
		// Uses the Phase...Start naming form rather than PhaseSP_, so the entry point cannot be
		// derived from the class name.
		SeqBattle.Instance.PhaseLegLariat2Start();
	}
	//デバッグ用
	public override bool debugFallFlag { get { return false; } }
}

/// <summary>
/// 20 hits with DOWN and MED cut-in, routed through SkillExecBranch.
/// </summary>
public class SpPALOSpecial : SingleSpSetting {

	//スキルの攻撃回数
	private readonly shielded_int _skillHitNum = 20;
	//コンストラクタ
	public SpPALOSpecial()
	{

	}
	//AIが使用する型
	public override Niku.Models.Data.SpecialData.Type type
	{
		get { return Niku.Models.Data.SpecialData.Type.PALOSpecial; }
	}
	//スキルの最大攻撃回数
	public override int GetSkillHitNum()
	{
		return _skillHitNum;
	}
	//スキルによるボスの怯みONOFF
	public override SpSetting.BossWeakHit GetSkillBossWeakHit()
	{
		return  SpSetting.BossWeakHit.Decision;
	}
	//スキルによるボスのダウンor吹っ飛びタイプ
	public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType()
	{
		return NIKU_ENUMS.BOSS_KO_TYPE.DOWN;
	}
	//溜め動作があるかどうか
	public override bool GetDelayFlg()
	{
		return false;
	}
	//コンボ発動可能かどうか
	public override bool GetComboFlg()
	{
		return false;
	}

	//カットインを出すタイミング
	public override NIKU_ENUMS.SKLCUTTM GetCutinTM()
	{
		return NIKU_ENUMS.SKLCUTTM.MED;
	}
	//スキルの攻撃対象指定
	public override NIKU_ENUMS.SKLTARGET GetTargetType()
	{
		return NIKU_ENUMS.SKLTARGET.DIRECTION;
	}

	//攻撃エフェクト
	public override void SkillExecBranch()
	{
		SeqBattle.Instance.PhaseSP_PALOSpecial();
	}
}

/// <summary>
/// The fewest hits of the multi-hit moves, 5. It is an input-driven TARGET1 move, so it overrides
/// InputSkillExecBranch and InputSkillArrow instead of SkillExecBranch.
/// </summary>
public class SpTowerBridge : SingleSpSetting {

	//スキルの攻撃回数
	private readonly shielded_int _skillHitNum = 5;
	//コンストラクタ
	public SpTowerBridge()
	{

	}
	//AIが使用する型
	public override Niku.Models.Data.SpecialData.Type type
	{
		get { return Niku.Models.Data.SpecialData.Type.TowerBridge; }
	}
	//スキルの最大攻撃回数
	public override int GetSkillHitNum()
	{
		// Converts the field to 5 for callers.
		return _skillHitNum;
	}
	//スキルによるボスの怯みONOFF
	public override SpSetting.BossWeakHit GetSkillBossWeakHit()
	{
		// False, so this move reports no boss flinch even though it knocks down.
		return  SpSetting.BossWeakHit.False;
	}
	//スキルによるボスのダウンor吹っ飛びタイプ
	public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType()
	{
		return NIKU_ENUMS.BOSS_KO_TYPE.DOWN;
	}
	//溜め動作があるかどうか
	public override bool GetDelayFlg()
	{
		return false;
	}
	//コンボ発動可能かどうか
	public override bool GetComboFlg()
	{
		return false;
	}

	//カットインを出すタイミング
	public override NIKU_ENUMS.SKLCUTTM GetCutinTM()
	{
		return NIKU_ENUMS.SKLCUTTM.MED;
	}
	//スキルの攻撃対象指定
	public override NIKU_ENUMS.SKLTARGET GetTargetType()
	{
		// TARGET1 rather than DIRECTION is what pairs with the arrow override below.
		return NIKU_ENUMS.SKLTARGET.TARGET1;
	}

	//技選択して矢印
	public override void InputSkillExecBranch()
	{
		// Starts the move through the input route even though the target name carries the PhaseSP_
		// prefix used by the SkillExecBranch moves.
		SeqBattle.Instance.PhaseSP_TowerBridge();
	}
	//スキル矢印
	public override void InputSkillArrow(bool _firstFlag)
	{
		// Forwards _firstFlag unchanged to TowerBridgeSkillArrow. This class keeps no record of
		// earlier calls, so the caller must say which call is the first.
		SeqBattle.Instance.TowerBridgeSkillArrow(_firstFlag);
	}
}

/// <summary>
/// 20 hits with DOWN and MED cut-in; its only debug override is the onomatopoeia id, 6, the same
/// value SpIrohaHellTour returns.
/// </summary>
public class SpAchuraIjunaOtochi : SingleSpSetting {

	//スキルの攻撃回数
	private readonly shielded_int _skillHitNum = 20;
	//コンストラクタ
	public SpAchuraIjunaOtochi()
	{

	}
	//AIが使用する型
	public override Niku.Models.Data.SpecialData.Type type
	{
		get { return Niku.Models.Data.SpecialData.Type.AchuraIjunaOtochi; }
	}
	//スキルの最大攻撃回数
	public override int GetSkillHitNum()
	{
		return _skillHitNum;
	}
	//スキルによるボスの怯みONOFF
	public override SpSetting.BossWeakHit GetSkillBossWeakHit()
	{
		return  SpSetting.BossWeakHit.Decision;
	}
	//スキルによるボスのダウンor吹っ飛びタイプ
	public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType()
	{
		return NIKU_ENUMS.BOSS_KO_TYPE.DOWN;
	}
	//溜め動作があるかどうか
	public override bool GetDelayFlg()
	{
		return false;
	}
	//コンボ発動可能かどうか
	public override bool GetComboFlg()
	{
		return false;
	}

	//カットインを出すタイミング
	public override NIKU_ENUMS.SKLCUTTM GetCutinTM()
	{
		return NIKU_ENUMS.SKLCUTTM.MED;
	}
	//スキルの攻撃対象指定
	public override NIKU_ENUMS.SKLTARGET GetTargetType()
	{
		return NIKU_ENUMS.SKLTARGET.DIRECTION;
	}

	//攻撃エフェクト
	public override void SkillExecBranch()
	{
		// Entry point uses the Phase...Start form.
		SeqBattle.Instance.PhaseAchuraIjunaOtochiStart();
	}

	//デバッグ用
	public override int debugOnomatopoeiaId { get { return 6; } }
}

/// <summary>
/// 10 hits with DOWN and MED cut-in. It also overrides GetPenetratSpType, which simply returns the
/// SingleSpSetting value.
/// </summary>
public class SpMuscleSpark2 : SingleSpSetting {

	//スキルの攻撃回数
	private readonly shielded_int _skillHitNum = 10;
	//コンストラクタ
	public SpMuscleSpark2()
	{

	}
	//AIが使用する型
	public override Niku.Models.Data.SpecialData.Type type
	{
		get { return Niku.Models.Data.SpecialData.Type.MuscleSpark2; }
	}
	//スキルの最大攻撃回数
	public override int GetSkillHitNum()
	{
		return _skillHitNum;
	}
	//スキルによるボスの怯みONOFF
	public override SpSetting.BossWeakHit GetSkillBossWeakHit()
	{
		return  SpSetting.BossWeakHit.Decision;
	}
	//スキルによるボスのダウンor吹っ飛びタイプ
	public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType()
	{
		return NIKU_ENUMS.BOSS_KO_TYPE.DOWN;
	}
	//溜め動作があるかどうか
	public override bool GetDelayFlg()
	{
		return false;
	}
	//コンボ発動可能かどうか
	public override bool GetComboFlg()
	{
		return false;
	}

	//カットインを出すタイミング
	public override NIKU_ENUMS.SKLCUTTM GetCutinTM()
	{
		return NIKU_ENUMS.SKLCUTTM.MED;
	}
	//スキルの攻撃対象指定
	public override NIKU_ENUMS.SKLTARGET GetTargetType()
	{
		return NIKU_ENUMS.SKLTARGET.DIRECTION;
	}

	//必殺を無視するか
	public override NIKU_ENUMS.PENE_SP_TYPE GetPenetratSpType { get {return base.GetPenetratSpType;}}

	//攻撃エフェクト
	public override void SkillExecBranch()
	{
		// Hands control to the MuscleSpark2 start phase on SeqBattle.Instance.
		SeqBattle.Instance.PhaseMuscleSpark2Start();
	}

	//デバッグ用
	public override int debugOnomatopoeiaId { get { return 10; } }
	//スタン付与時
	public override AddStatusType debugAddStatusType { get {return AddStatusType.Stun; } }
	/// <summary>
	/// 3 turns of the Stun status declared above; SpAshuraMultistagedLariat uses Stun for 2.
	/// </summary>
	public override int debugAddStatusTurn { get { return 3; } }
}

/// <summary>
/// 10 hits with DOWN and AFT cut-in, routed through SkillExecBranch with no debug overrides.
/// </summary>
public class SpThunderBeat : SingleSpSetting {

	//スキルの攻撃回数
	private readonly shielded_int _skillHitNum = 10;
	//コンストラクタ
	public SpThunderBeat()
	{

	}
	//AIが使用する型
	public override Niku.Models.Data.SpecialData.Type type
	{
		get { return Niku.Models.Data.SpecialData.Type.ThunderBeat; }
	}
	//スキルの最大攻撃回数
	public override int GetSkillHitNum()
	{
		return _skillHitNum;
	}
	//スキルによるボスの怯みONOFF
	public override SpSetting.BossWeakHit GetSkillBossWeakHit()
	{
		return  SpSetting.BossWeakHit.Decision;
	}
	//スキルによるボスのダウンor吹っ飛びタイプ
	public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType()
	{
		return NIKU_ENUMS.BOSS_KO_TYPE.DOWN;
	}
	//溜め動作があるかどうか
	public override bool GetDelayFlg()
	{
		return false;
	}
	//コンボ発動可能かどうか
	public override bool GetComboFlg()
	{
		return false;
	}

	//カットインを出すタイミング
	public override NIKU_ENUMS.SKLCUTTM GetCutinTM()
	{
		return NIKU_ENUMS.SKLCUTTM.AFT;
	}
	//スキルの攻撃対象指定
	public override NIKU_ENUMS.SKLTARGET GetTargetType()
	{
		return NIKU_ENUMS.SKLTARGET.DIRECTION;
	}

	//攻撃エフェクト
	public override void SkillExecBranch()
	{
		SeqBattle.Instance.PhaseThunderBeatStart();
	}
}

/// <summary>
/// 20 hits with DOWN and MED cut-in, routed through SkillExecBranch.
/// </summary>
public class SpDeathWatchBranding : SingleSpSetting {

	//スキルの攻撃回数
	private readonly shielded_int _skillHitNum = 20;
	//コンストラクタ
	public SpDeathWatchBranding()
	{

	}
	//AIが使用する型
	public override Niku.Models.Data.SpecialData.Type type
	{
		get { return Niku.Models.Data.SpecialData.Type.DeathWatchBranding; }
	}
	//スキルの最大攻撃回数
	public override int GetSkillHitNum()
	{
		return _skillHitNum;
	}
	//スキルによるボスの怯みONOFF
	public override SpSetting.BossWeakHit GetSkillBossWeakHit()
	{
		return  SpSetting.BossWeakHit.Decision;
	}
	//スキルによるボスのダウンor吹っ飛びタイプ
	public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType()
	{
		return NIKU_ENUMS.BOSS_KO_TYPE.DOWN;
	}
	//溜め動作があるかどうか
	public override bool GetDelayFlg()
	{
		return false;
	}
	//コンボ発動可能かどうか
	public override bool GetComboFlg()
	{
		return false;
	}

	//カットインを出すタイミング
	public override NIKU_ENUMS.SKLCUTTM GetCutinTM()
	{
		return NIKU_ENUMS.SKLCUTTM.MED;
	}
	//スキルの攻撃対象指定
	public override NIKU_ENUMS.SKLTARGET GetTargetType()
	{
		return NIKU_ENUMS.SKLTARGET.DIRECTION;
	}

	//攻撃エフェクト
	public override void SkillExecBranch()
	{
		SeqBattle.Instance.PhaseSP_DeathWatchBranding();
	}
}

/// <summary>
/// 20 hits with DOWN and AFT cut-in, routed through SkillExecBranch.
/// </summary>
public class SpRageHammer : SingleSpSetting {

	//スキルの攻撃回数
	private readonly shielded_int _skillHitNum = 20;
	//コンストラクタ
	public SpRageHammer()
	{

	}
	//AIが使用する型
	public override Niku.Models.Data.SpecialData.Type type
	{
		get { return Niku.Models.Data.SpecialData.Type.RageHammer; }
	}
	//スキルの最大攻撃回数
	public override int GetSkillHitNum()
	{
		return _skillHitNum;
	}
	//スキルによるボスの怯みONOFF
	public override SpSetting.BossWeakHit GetSkillBossWeakHit()
	{
		return  SpSetting.BossWeakHit.Decision;
	}
	//スキルによるボスのダウンor吹っ飛びタイプ
	public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType()
	{
		return NIKU_ENUMS.BOSS_KO_TYPE.DOWN;
	}
	//溜め動作があるかどうか
	public override bool GetDelayFlg()
	{
		return false;
	}
	//コンボ発動可能かどうか
	public override bool GetComboFlg()
	{
		return false;
	}

	//カットインを出すタイミング
	public override NIKU_ENUMS.SKLCUTTM GetCutinTM()
	{
		return NIKU_ENUMS.SKLCUTTM.AFT;
	}
	//スキルの攻撃対象指定
	public override NIKU_ENUMS.SKLTARGET GetTargetType()
	{
		return NIKU_ENUMS.SKLTARGET.DIRECTION;
	}

	//攻撃エフェクト
	public override void SkillExecBranch()
	{
		SeqBattle.Instance.PhaseSP_RageHammer();
	}
}

/// <summary>
/// 3 hits, fewer than every other class here except SpContinualDotouHokakeBune with 1. It carries
/// four debug overrides.
/// </summary>
public class SpAshuraMultistagedLariat : SingleSpSetting {

	//スキルの攻撃回数
	private readonly shielded_int _skillHitNum = 3;
	//コンストラクタ
	public SpAshuraMultistagedLariat()
	{

	}
	//AIが使用する型
	public override Niku.Models.Data.SpecialData.Type type
	{
		get { return Niku.Models.Data.SpecialData.Type.AshuraMultistagedLariat; }
	}
	//スキルの最大攻撃回数
	public override int GetSkillHitNum()
	{
		// Converts the field to 3 for callers.
		return _skillHitNum;
	}
	//スキルによるボスの怯みONOFF
	public override SpSetting.BossWeakHit GetSkillBossWeakHit()
	{
		return  SpSetting.BossWeakHit.Decision;
	}
	//スキルによるボスのダウンor吹っ飛びタイプ
	public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType()
	{
		return NIKU_ENUMS.BOSS_KO_TYPE.DOWN;
	}
	//溜め動作があるかどうか
	public override bool GetDelayFlg()
	{
		return false;
	}
	//コンボ発動可能かどうか
	public override bool GetComboFlg()
	{
		return false;
	}

	//カットインを出すタイミング
	public override NIKU_ENUMS.SKLCUTTM GetCutinTM()
	{
		return NIKU_ENUMS.SKLCUTTM.MED;
	}
	//スキルの攻撃対象指定
	public override NIKU_ENUMS.SKLTARGET GetTargetType()
	{
		return NIKU_ENUMS.SKLTARGET.DIRECTION;
	}

	//攻撃エフェクト
	public override void SkillExecBranch()
	{
		SeqBattle.Instance.PhaseAshuraMultistagedLariatStart();
	}

	//デバッグ用
	public override bool debugFallFlag { get { return false; } }
	/// <summary>
	/// Debug onomatopoeia id, a raw number with no mapping here.
	/// </summary>
	public override int debugOnomatopoeiaId { get { return 9; } }
	//スタン付与時
	public override AddStatusType debugAddStatusType { get {return AddStatusType.Stun; } }
	/// <summary>
	/// 2 turns of the Stun status declared above.
	/// </summary>
	public override int debugAddStatusTurn { get { return 2; } }
}

/// <summary>
/// 20 hits with DOWN and AFT cut-in, routed through SkillExecBranch.
/// </summary>
public class SpContinualDragonSupplex : SingleSpSetting {

	//スキルの攻撃回数
	private readonly shielded_int _skillHitNum = 20;
	//コンストラクタ
	public SpContinualDragonSupplex()
	{

	}
	//AIが使用する型
	public override Niku.Models.Data.SpecialData.Type type
	{
		get { return Niku.Models.Data.SpecialData.Type.ContinualDragonSupplex; }
	}
	//スキルの最大攻撃回数
	public override int GetSkillHitNum()
	{
		return _skillHitNum;
	}
	//スキルによるボスの怯みONOFF
	public override SpSetting.BossWeakHit GetSkillBossWeakHit()
	{
		return  SpSetting.BossWeakHit.Decision;
	}
	//スキルによるボスのダウンor吹っ飛びタイプ
	public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType()
	{
		return NIKU_ENUMS.BOSS_KO_TYPE.DOWN;
	}
	//溜め動作があるかどうか
	public override bool GetDelayFlg()
	{
		return false;
	}
	//コンボ発動可能かどうか
	public override bool GetComboFlg()
	{
		return false;
	}

	//カットインを出すタイミング
	public override NIKU_ENUMS.SKLCUTTM GetCutinTM()
	{
		return NIKU_ENUMS.SKLCUTTM.AFT;
	}
	//スキルの攻撃対象指定
	public override NIKU_ENUMS.SKLTARGET GetTargetType()
	{
		return NIKU_ENUMS.SKLTARGET.DIRECTION;
	}

	//攻撃エフェクト
	public override void SkillExecBranch()
	{
		SeqBattle.Instance.PhaseSP_ContinualDragonSupplex();
	}
}

/// <summary>
/// 20 hits with DOWN and MED cut-in, routed through SkillExecBranch.
/// </summary>
public class SpPerfectionBuster : SingleSpSetting {

	//スキルの攻撃回数
	private readonly shielded_int _skillHitNum = 20;
	//コンストラクタ
	public SpPerfectionBuster()
	{

	}
	//AIが使用する型
	public override Niku.Models.Data.SpecialData.Type type
	{
		get { return Niku.Models.Data.SpecialData.Type.PerfectionBuster; }
	}
	//スキルの最大攻撃回数
	public override int GetSkillHitNum()
	{
		return _skillHitNum;
	}
	//スキルによるボスの怯みONOFF
	public override SpSetting.BossWeakHit GetSkillBossWeakHit()
	{
		return  SpSetting.BossWeakHit.Decision;
	}
	//スキルによるボスのダウンor吹っ飛びタイプ
	public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType()
	{
		return NIKU_ENUMS.BOSS_KO_TYPE.DOWN;
	}
	//溜め動作があるかどうか
	public override bool GetDelayFlg()
	{
		return false;
	}
	//コンボ発動可能かどうか
	public override bool GetComboFlg()
	{
		return false;
	}

	//カットインを出すタイミング
	public override NIKU_ENUMS.SKLCUTTM GetCutinTM()
	{
		return NIKU_ENUMS.SKLCUTTM.MED;
	}
	//スキルの攻撃対象指定
	public override NIKU_ENUMS.SKLTARGET GetTargetType()
	{
		return NIKU_ENUMS.SKLTARGET.DIRECTION;
	}

	//攻撃エフェクト
	public override void SkillExecBranch()
	{
		SeqBattle.Instance.PhaseSP_PerfectionBuster();
	}
}
/// <summary>
/// An input-driven TARGET1 move with 20 hits that combines False flinch with BLOW. No other class
/// here pairs those two with TARGET1.
/// </summary>
public class SpRookSkyTwister : SingleSpSetting {

	//スキルの攻撃回数
	private readonly shielded_int _skillHitNum = 20;
	//コンストラクタ
	public SpRookSkyTwister()
	{

	}
	//AIが使用する型
	public override Niku.Models.Data.SpecialData.Type type
	{
		get { return Niku.Models.Data.SpecialData.Type.RookSkyTwister; }
	}
	//スキルの最大攻撃回数
	public override int GetSkillHitNum()
	{
		return _skillHitNum;
	}
	//スキルによるボスの怯みONOFF
	public override SpSetting.BossWeakHit GetSkillBossWeakHit()
	{
		// False flinch despite the 20 hits.
		return  SpSetting.BossWeakHit.False;
	}
	//スキルによるボスのダウンor吹っ飛びタイプ
	public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType()
	{
		return NIKU_ENUMS.BOSS_KO_TYPE.BLOW;
	}
	//溜め動作があるかどうか
	public override bool GetDelayFlg()
	{
		return false;
	}
	//コンボ発動可能かどうか
	public override bool GetComboFlg()
	{
		return false;
	}

	//カットインを出すタイミング
	public override NIKU_ENUMS.SKLCUTTM GetCutinTM()
	{
		return NIKU_ENUMS.SKLCUTTM.MED;
	}
	//スキルの攻撃対象指定
	public override NIKU_ENUMS.SKLTARGET GetTargetType()
	{
		return NIKU_ENUMS.SKLTARGET.TARGET1;
	}

	//技選択して矢印
	public override void InputSkillExecBranch()
	{
		// Input route entry with the ...Start form and no Phase prefix.
		SeqBattle.Instance.RookSkyTwisterStart();
	}
	//スキル矢印
	public override void InputSkillArrow(bool _firstFlag)
	{
		// Passes _firstFlag straight through to RookSkyTwisterSkillArrow; this class adds no state
		// between calls.
		SeqBattle.Instance.RookSkyTwisterSkillArrow(_firstFlag);
	}
}
/// <summary>
/// An input-driven TARGET1 move with 10 hits, False flinch and the only TOP cut-in timing in this
/// file. Its debug status targets the user rather than the opponent.
/// </summary>
public class SpStealthGene : SingleSpSetting {

	//スキルの攻撃回数
	private readonly shielded_int _skillHitNum = 10;
	//コンストラクタ
	public SpStealthGene()
	{

	}
	//AIが使用する型
	public override Niku.Models.Data.SpecialData.Type type
	{
		get { return Niku.Models.Data.SpecialData.Type.StealthGene; }
	}
	//スキルの最大攻撃回数
	public override int GetSkillHitNum()
	{
		return _skillHitNum;
	}
	//スキルによるボスの怯みONOFF
	public override SpSetting.BossWeakHit GetSkillBossWeakHit()
	{
		return  SpSetting.BossWeakHit.False;
	}
	//スキルによるボスのダウンor吹っ飛びタイプ
	public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType()
	{
		return NIKU_ENUMS.BOSS_KO_TYPE.DOWN;
	}
	//溜め動作があるかどうか
	public override bool GetDelayFlg()
	{
		return false;
	}
	//コンボ発動可能かどうか
	public override bool GetComboFlg()
	{
		return false;
	}

	//カットインを出すタイミング
	public override NIKU_ENUMS.SKLCUTTM GetCutinTM()
	{
		// TOP is returned by no other class here.
		return NIKU_ENUMS.SKLCUTTM.TOP;
	}
	//スキルの攻撃対象指定
	public override NIKU_ENUMS.SKLTARGET GetTargetType()
	{
		return NIKU_ENUMS.SKLTARGET.TARGET1;
	}

	//技選択して矢印
	public override void InputSkillExecBranch()
	{
		SeqBattle.Instance.PhaseStealthGeneStart();
	}
	//スキル矢印
	public override void InputSkillArrow(bool _firstFlag)
	{
		// Passes _firstFlag unchanged to StealthGeneSkillArrow.
		SeqBattle.Instance.StealthGeneSkillArrow(_firstFlag);
	}
	//デバッグ用
	public override AddStatusType debugAddStatusType { get { return AddStatusType.SelfInvisible; } }
	/// <summary>
	/// 4 turns of the SelfInvisible debug status, the longest debug status duration in this file.
	/// </summary>
	public override int debugAddStatusTurn { get { return 4; } }
}
/// <summary>
/// 20 hits with DOWN and MED cut-in. It has the most debug overrides here and is the only class
/// that sets a debug status value.
/// </summary>
public class SpIguasuLock : SingleSpSetting {

	//スキルの攻撃回数
	private readonly shielded_int _skillHitNum = 20;
	//コンストラクタ
	public SpIguasuLock()
	{

	}
	//AIが使用する型
	public override Niku.Models.Data.SpecialData.Type type
	{
		get { return Niku.Models.Data.SpecialData.Type.IguasuLock; }
	}
	//スキルの最大攻撃回数
	public override int GetSkillHitNum()
	{
		return _skillHitNum;
	}
	//スキルによるボスの怯みONOFF
	public override SpSetting.BossWeakHit GetSkillBossWeakHit()
	{
		return  SpSetting.BossWeakHit.Decision;
	}
	//スキルによるボスのダウンor吹っ飛びタイプ
	public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType()
	{
		return NIKU_ENUMS.BOSS_KO_TYPE.DOWN;
	}
	//溜め動作があるかどうか
	public override bool GetDelayFlg()
	{
		return false;
	}
	//コンボ発動可能かどうか
	public override bool GetComboFlg()
	{
		return false;
	}

	//カットインを出すタイミング
	public override NIKU_ENUMS.SKLCUTTM GetCutinTM()
	{
		return NIKU_ENUMS.SKLCUTTM.MED;
	}
	//スキルの攻撃対象指定
	public override NIKU_ENUMS.SKLTARGET GetTargetType()
	{
		return NIKU_ENUMS.SKLTARGET.DIRECTION;
	}

	//攻撃エフェクト
	public override void SkillExecBranch()
	{
		SeqBattle.Instance.PhaseIguasuLockStart();
	}

	//デバッグ用
	public override AddStatusType debugAddStatusType { get { return AddStatusType.SpeedDown; } }
	/// <summary>
	/// 2 turns of the SpeedDown debug status declared above.
	/// </summary>
	public override int debugAddStatusTurn { get { return 2; } }
	/// <summary>
	/// Debug status value, returned as a raw number; no other class overrides this property.
	/// </summary>
	public override int debugAddStatusValue { get { return 20; } }

	/// <summary>
	/// Debug fall flag off, as in every class that overrides it except SpIrohaHellTour.
	/// </summary>
	public override bool debugFallFlag { get { return false; } }
	/// <summary>
	/// Debug onomatopoeia id, a raw number with no mapping here.
	/// </summary>
	public override int debugOnomatopoeiaId { get { return 18; } }
}

/// <summary>
/// A single-hit move with False flinch and BLOW. It uses DIRECTION targeting but starts through
/// InputSkillExecBranch without overriding InputSkillArrow.
/// </summary>
public class SpContinualDotouHokakeBune : SingleSpSetting {

	//スキルの攻撃回数
	private readonly shielded_int _skillHitNum = 1;
	//コンストラクタ
	public SpContinualDotouHokakeBune()
	{

	}
	//AIが使用する型
	public override Niku.Models.Data.SpecialData.Type type
	{
		// The enum member is DotouHokakeBune, without the Continual prefix of the class name, so a
		// search by class name will not find it.
		get { return Niku.Models.Data.SpecialData.Type.DotouHokakeBune; }
	}
	//スキルの最大攻撃回数
	public override int GetSkillHitNum()
	{
		// Converts the field to 1, the lowest hit count in this file.
		return _skillHitNum;
	}
	//スキルによるボスの怯みONOFF
	public override SpSetting.BossWeakHit GetSkillBossWeakHit()
	{
		return  SpSetting.BossWeakHit.False;
	}
	//スキルによるボスのダウンor吹っ飛びタイプ
	public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType()
	{
		return NIKU_ENUMS.BOSS_KO_TYPE.BLOW;
	}
	//溜め動作があるかどうか
	public override bool GetDelayFlg()
	{
		return false;
	}
	//コンボ発動可能かどうか
	public override bool GetComboFlg()
	{
		return false;
	}

	//カットインを出すタイミング
	public override NIKU_ENUMS.SKLCUTTM GetCutinTM()
	{
		return NIKU_ENUMS.SKLCUTTM.AFT;
	}
	//スキルの攻撃対象指定
	public override NIKU_ENUMS.SKLTARGET GetTargetType()
	{
		return NIKU_ENUMS.SKLTARGET.DIRECTION;
	}

	//技選択して矢印
	public override void InputSkillExecBranch()
	{
		// Input route entry using the Phase...Start form.
		SeqBattle.Instance.PhaseDotouHokakeBuneStart();
	}
}

/// <summary>
/// 20 hits with DOWN and AFT cut-in, routed through SkillExecBranch.
/// </summary>
public class SpStrangleholdDrop : SingleSpSetting {

	//スキルの攻撃回数
	private readonly shielded_int _skillHitNum = 20;
	//コンストラクタ
	public SpStrangleholdDrop()
	{

	}
	//AIが使用する型
	public override Niku.Models.Data.SpecialData.Type type
	{
		get { return Niku.Models.Data.SpecialData.Type.StrangleholdDrop; }
	}
	//スキルの最大攻撃回数
	public override int GetSkillHitNum()
	{
		return _skillHitNum;
	}
	//スキルによるボスの怯みONOFF
	public override SpSetting.BossWeakHit GetSkillBossWeakHit()
	{
		return  SpSetting.BossWeakHit.Decision;
	}
	//スキルによるボスのダウンor吹っ飛びタイプ
	public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType()
	{
		return NIKU_ENUMS.BOSS_KO_TYPE.DOWN;
	}
	//溜め動作があるかどうか
	public override bool GetDelayFlg()
	{
		return false;
	}
	//コンボ発動可能かどうか
	public override bool GetComboFlg()
	{
		return false;
	}

	//カットインを出すタイミング
	public override NIKU_ENUMS.SKLCUTTM GetCutinTM()
	{
		return NIKU_ENUMS.SKLCUTTM.AFT;
	}
	//スキルの攻撃対象指定
	public override NIKU_ENUMS.SKLTARGET GetTargetType()
	{
		return NIKU_ENUMS.SKLTARGET.DIRECTION;
	}

	//攻撃エフェクト
	public override void SkillExecBranch()
	{
		SeqBattle.Instance.PhaseSP_StrangleholdDrop();
	}
}

/// <summary>
/// Same move family name as SpHellTour but a separate setting. It has 20 hits instead of 10, MED
/// instead of AFT cut-in, and its own enum member.
/// </summary>
public class SpIrohaHellTour : SingleSpSetting {

	//スキルの攻撃回数
	private readonly shielded_int _skillHitNum = 20;
	//コンストラクタ
	public SpIrohaHellTour()
	{

	}
	//AIが使用する型
	public override Niku.Models.Data.SpecialData.Type type
	{
		// The enum member is spelled IROHAHellTour in upper case, unlike the class name.
		get { return Niku.Models.Data.SpecialData.Type.IROHAHellTour; }
	}
	//スキルの最大攻撃回数
	public override int GetSkillHitNum()
	{
		return _skillHitNum;
	}
	//スキルによるボスの怯みONOFF
	public override SpSetting.BossWeakHit GetSkillBossWeakHit()
	{
		return  SpSetting.BossWeakHit.Decision;
	}
	//スキルによるボスのダウンor吹っ飛びタイプ
	public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType()
	{
		return NIKU_ENUMS.BOSS_KO_TYPE.DOWN;
	}
	//溜め動作があるかどうか
	public override bool GetDelayFlg()
	{
		return false;
	}
	//コンボ発動可能かどうか
	public override bool GetComboFlg()
	{
		return false;
	}

	//カットインを出すタイミング
	public override NIKU_ENUMS.SKLCUTTM GetCutinTM()
	{
		return NIKU_ENUMS.SKLCUTTM.MED;
	}
	//スキルの攻撃対象指定
	public override NIKU_ENUMS.SKLTARGET GetTargetType()
	{
		return NIKU_ENUMS.SKLTARGET.DIRECTION;
	}

	//攻撃エフェクト
	public override void SkillExecBranch()
	{
		// Calls its own SeqBattle phase rather than the one SpHellTour uses.
		SeqBattle.Instance.PhaseSPIrohaHellTour();
	}
	//デバッグ用
	public override bool debugFallFlag { get { return true; } }
	/// <summary>
	/// Debug cut-in effect id, 1 here versus 2 in SpHellTour.
	/// </summary>
	public override int debugCutinEffect { get { return 1; } }
	/// <summary>
	/// Debug onomatopoeia id, shared with SpAchuraIjunaOtochi.
	/// </summary>
	public override int debugOnomatopoeiaId { get { return 6; } }
}
/// <summary>
/// An input-driven TARGET1 move with 20 hits, Decision flinch and DOWN, unlike the False flinch of
/// SpTowerBridge and SpRookSkyTwister.
/// </summary>
public class SpTortureSlash2 : SingleSpSetting {

	//スキルの攻撃回数
	private readonly shielded_int _skillHitNum = 20;
	//コンストラクタ
	public SpTortureSlash2()
	{

	}
	//AIが使用する型
	public override Niku.Models.Data.SpecialData.Type type
	{
		get { return Niku.Models.Data.SpecialData.Type.TortureSlash2; }
	}
	//スキルの最大攻撃回数
	public override int GetSkillHitNum()
	{
		return _skillHitNum;
	}
	//スキルによるボスの怯みONOFF
	public override SpSetting.BossWeakHit GetSkillBossWeakHit()
	{
		return  SpSetting.BossWeakHit.Decision;
	}
	//スキルによるボスのダウンor吹っ飛びタイプ
	public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType()
	{
		return NIKU_ENUMS.BOSS_KO_TYPE.DOWN;
	}
	//溜め動作があるかどうか
	public override bool GetDelayFlg()
	{
		return false;
	}
	//コンボ発動可能かどうか
	public override bool GetComboFlg()
	{
		return false;
	}

	//カットインを出すタイミング
	public override NIKU_ENUMS.SKLCUTTM GetCutinTM()
	{
		return NIKU_ENUMS.SKLCUTTM.MED;
	}
	//スキルの攻撃対象指定
	public override NIKU_ENUMS.SKLTARGET GetTargetType()
	{
		return NIKU_ENUMS.SKLTARGET.TARGET1;
	}

	//技選択して矢印
	public override void InputSkillExecBranch()
	{
		// Input route entry that carries the PhaseSP_ prefix.
		SeqBattle.Instance.PhaseSP_TortureSlash2();
	}
	//スキル矢印
	public override void InputSkillArrow(bool _firstFlag)
	{
		// Passes _firstFlag unchanged to TortureSlash2SkillArrow.
		SeqBattle.Instance.TortureSlash2SkillArrow(_firstFlag);
	}
}

/// <summary>
/// 20 hits with Decision flinch, BLOW and AFT cut-in, routed through SkillExecBranch.
/// </summary>
public class SpBullDockingHeadlockAttack : SingleSpSetting {

	//スキルの攻撃回数
	private readonly shielded_int _skillHitNum = 20;
	//コンストラクタ
	public SpBullDockingHeadlockAttack()
	{

	}
	//AIが使用する型
	public override Niku.Models.Data.SpecialData.Type type
	{
		get { return Niku.Models.Data.SpecialData.Type.BullDockingHeadlockAttack; }
	}
	//スキルの最大攻撃回数
	public override int GetSkillHitNum()
	{
		return _skillHitNum;
	}
	//スキルによるボスの怯みONOFF
	public override SpSetting.BossWeakHit GetSkillBossWeakHit()
	{
		return  SpSetting.BossWeakHit.Decision;
	}
	//スキルによるボスのダウンor吹っ飛びタイプ
	public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType()
	{
		// BLOW, so the boss is blown away instead of knocked down.
		return NIKU_ENUMS.BOSS_KO_TYPE.BLOW;

	}
	//溜め動作があるかどうか
	public override bool GetDelayFlg()
	{
		return false;
	}
	//コンボ発動可能かどうか
	public override bool GetComboFlg()
	{
		return false;
	}

	//カットインを出すタイミング
	public override NIKU_ENUMS.SKLCUTTM GetCutinTM()
	{
		return NIKU_ENUMS.SKLCUTTM.AFT;
	}
	//スキルの攻撃対象指定
	public override NIKU_ENUMS.SKLTARGET GetTargetType()
	{
		return NIKU_ENUMS.SKLTARGET.DIRECTION;
	}

	//攻撃エフェクト
	public override void SkillExecBranch()
	{
		SeqBattle.Instance.PhaseSP_BullDockingHeadlockAttack();
	}
}
/// <summary>
/// 10 hits with DOWN and MED cut-in, routed through SkillExecBranch with no debug overrides.
/// </summary>
public class SpHellExecutionKai : SingleSpSetting {

	//スキルの攻撃回数
	private readonly shielded_int _skillHitNum = 10;
	//コンストラクタ
	public SpHellExecutionKai()
	{

	}
	//AIが使用する型
	public override Niku.Models.Data.SpecialData.Type type
	{
		get { return Niku.Models.Data.SpecialData.Type.HellExecutionKai; }
	}
	//スキルの最大攻撃回数
	public override int GetSkillHitNum()
	{
		return _skillHitNum;
	}
	//スキルによるボスの怯みONOFF
	public override SpSetting.BossWeakHit GetSkillBossWeakHit()
	{
		return  SpSetting.BossWeakHit.Decision;
	}
	//スキルによるボスのダウンor吹っ飛びタイプ
	public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType()
	{
		return NIKU_ENUMS.BOSS_KO_TYPE.DOWN;
	}
	//溜め動作があるかどうか
	public override bool GetDelayFlg()
	{
		return false;
	}
	//コンボ発動可能かどうか
	public override bool GetComboFlg()
	{
		return false;
	}

	//カットインを出すタイミング
	public override NIKU_ENUMS.SKLCUTTM GetCutinTM()
	{
		return NIKU_ENUMS.SKLCUTTM.MED;
	}
	//スキルの攻撃対象指定
	public override NIKU_ENUMS.SKLTARGET GetTargetType()
	{
		return NIKU_ENUMS.SKLTARGET.DIRECTION;
	}

	//攻撃エフェクト
	public override void SkillExecBranch()
	{
		// Hands control to the HellExecutionKai phase on SeqBattle.Instance; the class reports
		// only constants up to this point.
		SeqBattle.Instance.PhaseSP_HellExecutionKai();
	}
}
