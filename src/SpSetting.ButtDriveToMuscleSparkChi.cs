/*
 * Defines special-skill setting classes, each deriving from SingleSpSetting and tied to one
 * SpecialData.Type. Each class answers the base class's queries with constants: hit count, boss
 * weak-hit mode, boss KO type, delay and combo flags, cut-in timing and target type. No class
 * holds mutable state, since every answer is a literal or a readonly field set once at
 * construction. Execution goes through the object reached by SeqBattle.Instance in one of two
 * shapes. Input-path classes override InputSkillExecBranch and mostly also InputSkillArrow, and
 * here all of them answer BossWeakHit.False. Classes that override SkillExecBranch instead answer
 * BossWeakHit.Decision with SKLTARGET.DIRECTION.
 */
using UnityEngine;
using Niku.Models.Data;

/// <summary>
/// Input-path skill with 20 hits, MED cut-in and TARGET1 targeting. It is one of only two classes
/// here whose GetBossKoType answers BLOW rather than DOWN; the other is SpInvincibleLeg.
/// </summary>
public class SpButtDrive : SingleSpSetting {
    /// <summary>
    /// The field is set from an int literal, so shielded_int must accept an implicit conversion
    /// from int. GetSkillHitNum reads it back with an explicit (int) cast. Being readonly, the 20
    /// can change only by editing this initialiser, and the same holds for the matching field in
    /// every class below.
    /// </summary>
    readonly shielded_int _skillHitNum = 20;

    public override SpecialData.Type type { get { return SpecialData.Type.ButtDrive; } }

    public override int GetSkillHitNum()
    {
        return (int)_skillHitNum;
    }

    public override SpSetting.BossWeakHit GetSkillBossWeakHit()
    {
        return SpSetting.BossWeakHit.False;
    }

    public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType()
    {
        return NIKU_ENUMS.BOSS_KO_TYPE.BLOW;
    }

    /// <summary>
    /// GetDelayFlg and GetComboFlg return false in every class of this file. A change meant for one
    /// skill therefore belongs in that class's own override only, and nothing here branches on
    /// either flag.
    /// </summary>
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
    /// Reads SeqBattle.Instance when the call is made, not when this object is built, so the battle
    /// sequencer must already exist by the time skill input starts. A null Instance would throw a
    /// NullReferenceException here, and the same is true of every branch and arrow method below.
    /// </summary>
    public override void InputSkillExecBranch()
    {
        SeqBattle.Instance.PhaseButtDriveStart();
    }

    /// <summary>
    /// _firstFlag is handed straight to ButtDriveSkillArrow. This class neither stores nor tests
    /// it, so any first-call handling lives entirely on the SeqBattle side.
    /// </summary>
    public override void InputSkillArrow(bool _firstFlag)
    {
        SeqBattle.Instance.ButtDriveSkillArrow(_firstFlag);
    }
}// class SpButtDrive

/// <summary>
/// Same shape as SpButtDrive: 20 hits, TARGET1, input start plus arrow relay. The differences are
/// that the boss is knocked DOWN instead of BLOW and the cut-in timing is TOP instead of MED.
/// </summary>
public class SpFinishingScrewdriver : SingleSpSetting {
    readonly shielded_int _skillHitNum = 20;

    public override SpecialData.Type type { get { return SpecialData.Type.FinishingScrewdriver; } }

    public override int GetSkillHitNum()
    {
        return (int)_skillHitNum;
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
        return NIKU_ENUMS.SKLCUTTM.TOP;
    }

    public override NIKU_ENUMS.SKLTARGET GetTargetType()
    {
        return NIKU_ENUMS.SKLTARGET.TARGET1;
    }

    /// <summary>
    /// Unlike PhaseButtDriveStart, this start method carries no Phase prefix. The paired arrow call
    /// below goes to FinishingScrewdriverSkillArrow, and both names must match members of
    /// SeqBattle.
    /// </summary>
    public override void InputSkillExecBranch()
    {
        SeqBattle.Instance.FinishingScrewdriverStart();
    }

    public override void InputSkillArrow(bool _firstFlag)
    {
        SeqBattle.Instance.FinishingScrewdriverSkillArrow(_firstFlag);
    }
}//class SpFinishingScrewdriver

/// <summary>
/// The only single-hit skill in this file: _skillHitNum is 1, against 8, 10 or 20 elsewhere. It
/// takes the SkillExecBranch path with no arrow handler and pairs BossWeakHit.Decision with
/// DIRECTION targeting and MED cut-in timing.
/// </summary>
public class SpHellBulletExpress : SingleSpSetting {
	readonly shielded_int _skillHitNum = 1;

    public override SpecialData.Type type { get { return SpecialData.Type.HellBulletExpress; } }

    public override int GetSkillHitNum()
    {
		return (int)_skillHitNum;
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
    /// Overrides SkillExecBranch rather than InputSkillExecBranch, so the phase starts only from
    /// the base class's SkillExecBranch call site. InputSkillExecBranch and InputSkillArrow keep
    /// whatever SingleSpSetting defines for them.
    /// </summary>
    public override void SkillExecBranch()
    {
        SeqBattle.Instance.PhaseSP_HellBulletExpress();
    }
}//class SpHellBulletExpress

/// <summary>
/// An 8-hit skill on the SkillExecBranch path. It is the only class here that combines BLOW
/// knock-out with that path; the other BLOW skill, SpButtDrive, is input-driven.
/// </summary>
public class SpInvincibleLeg : SingleSpSetting {
    readonly shielded_int _skillHitNum = 8;

    public override SpecialData.Type type { get { return SpecialData.Type.InvincibleLeg; } }

    public override int GetSkillHitNum()
    {
        return (int)_skillHitNum;
    }

	public override SpSetting.BossWeakHit GetSkillBossWeakHit()
	{
		return SpSetting.BossWeakHit.Decision;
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
        return NIKU_ENUMS.SKLCUTTM.MED;
    }

    public override NIKU_ENUMS.SKLTARGET GetTargetType()
    {
        return NIKU_ENUMS.SKLTARGET.DIRECTION;
    }

    public override void SkillExecBranch()
    {
        SeqBattle.Instance.PhaseSP_InvincibleLeg();
    }
}//class SpInvincibleLeg

/// <summary>
/// Input-path skill with 10 hits, DOWN knock-out, MED cut-in and TARGET1 targeting. Beyond the
/// shared queries it overrides debugOnomatopoeiaId.
/// </summary>
public class SpSunMuscle : SingleSpSetting {
    readonly shielded_int _skillHitNum = 10;

    public override SpecialData.Type type { get { return SpecialData.Type.SunMuscle; } }

    public override int GetSkillHitNum()
    {
        return (int)_skillHitNum;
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

    public override void InputSkillExecBranch()
    {
        SeqBattle.Instance.PhaseSunMuscleStart();
    }

    public override void InputSkillArrow(bool _firstFlag)
    {
        SeqBattle.Instance.SunMuscleSkillArrow(_firstFlag);
    }

    /// <summary>
    /// Returns the fixed id 22. Classes that do not override debugOnomatopoeiaId inherit
    /// SingleSpSetting's value instead, so this override changes the id for this skill alone.
    /// </summary>
    public override int debugOnomatopoeiaId { get { return 22; } }
}//class SpSunMuscle

/// <summary>
/// Input-path skill with TOP cut-in and DIRECTION targeting. It overrides InputSkillExecBranch but
/// not InputSkillArrow, so arrow calls for this skill take SingleSpSetting's behaviour rather than
/// reaching a SeqBattle method.
/// </summary>
public class SpLoveKakizomeAttack : SingleSpSetting {
    readonly shielded_int _skillHitNum = 10;

    public override SpecialData.Type type { get { return SpecialData.Type.LoveKakizomeAttack; } }

    public override int GetSkillHitNum()
    {
        return (int)_skillHitNum;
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
        return NIKU_ENUMS.SKLCUTTM.TOP;
    }

    public override NIKU_ENUMS.SKLTARGET GetTargetType()
    {
        return NIKU_ENUMS.SKLTARGET.DIRECTION;
    }

    public override void InputSkillExecBranch()
    {
        SeqBattle.Instance.PhaseLoveKakizomeAttackStart();
    }

}//class SpLoveKakizomeAttack

/// <summary>
/// A 20-hit SkillExecBranch skill timed AFT. Like every other class on that path here, it answers
/// Decision for the weak hit and DIRECTION for the target.
/// </summary>
public class SpToppokiCoil : SingleSpSetting {
	readonly shielded_int _skillHitNum = 20;

	public override SpecialData.Type type { get { return SpecialData.Type.ToppokiCoil; } }

	public override int GetSkillHitNum()
	{
		return (int)_skillHitNum;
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
		return NIKU_ENUMS.SKLCUTTM.AFT;
	}

	public override NIKU_ENUMS.SKLTARGET GetTargetType()
	{
		return NIKU_ENUMS.SKLTARGET.DIRECTION;
	}

	/// <summary>
	/// Only PhaseSP_ToppokiCoil is called. With no arrow override, all sequencing after the start
	/// belongs to SeqBattle.
	/// </summary>
	public override void SkillExecBranch()
	{
		SeqBattle.Instance.PhaseSP_ToppokiCoil();
	}
}//class SpToppokiCoil

/// <summary>
/// Its query answers match SpFinishingScrewdriver value for value: 20 hits, False, DOWN, TOP and
/// TARGET1. Only the type and the two SeqBattle entry points differ.
/// </summary>
public class SpHumanBulletElbowDrop : SingleSpSetting {
    readonly shielded_int _skillHitNum = 20;

    public override SpecialData.Type type { get { return SpecialData.Type.HumanBulletElbowDrop; } }

    public override int GetSkillHitNum()
    {
        return (int)_skillHitNum;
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
        return NIKU_ENUMS.SKLCUTTM.TOP;
    }

    public override NIKU_ENUMS.SKLTARGET GetTargetType()
    {
        return NIKU_ENUMS.SKLTARGET.TARGET1;
    }

    public override void InputSkillExecBranch()
    {
        SeqBattle.Instance.PhaseSP_HumanBulletElbowDrop_Start();
    }

    /// <summary>
    /// Passes _firstFlag unchanged to HumanBulletElbowDropSkillArrow, mirroring the relay in the
    /// other input-path classes.
    /// </summary>
    public override void InputSkillArrow(bool _firstFlag)
    {
        SeqBattle.Instance.HumanBulletElbowDropSkillArrow(_firstFlag);
    }
}//class SpHumanBulletElbowDrop

/// <summary>
/// Shares every query answer with SpHellSeverePunishmentPartOne: 20 hits, False, DOWN, MED and
/// TARGET1. Both start through InputSkillExecBranch and relay arrows.
/// </summary>
public class SpSubmarineModel : SingleSpSetting {
    readonly shielded_int _skillHitNum = 20;

    public override SpecialData.Type type { get { return SpecialData.Type.SubmarineModel; } }

    public override int GetSkillHitNum()
    {
        return (int)_skillHitNum;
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

    public override void InputSkillExecBranch()
    {
        SeqBattle.Instance.PhaseSubmarineModelStart();
    }

    public override void InputSkillArrow(bool _firstFlag)
    {
        SeqBattle.Instance.SubmarineModelSkillArrow(_firstFlag);
    }
}//class SpSubmarineModel

/// <summary>
/// A 20-hit SkillExecBranch skill with MED cut-in. It carries the widest set of debug overrides in
/// this file: status type, status turn, fall flag, cut-in effect and onomatopoeia id. Each one is a
/// literal, so the gameplay queries above do not depend on them.
/// </summary>
public class SpTripleBeefcake : SingleSpSetting {
    readonly shielded_int _skillHitNum = 20;

    public override SpecialData.Type type { get { return SpecialData.Type.TripleBeefcake; } }

    public override int GetSkillHitNum()
    {
        return (int)_skillHitNum;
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
        SeqBattle.Instance.PhaseSPTripleBeefcake();
    }

    /// <summary>
    /// Pairs AddStatusType.SpeedDown with a turn count of 2. debugAddStatusValue is not overridden
    /// here, so that value comes from SingleSpSetting, whereas SpThoroughbredUpper supplies 30.
    /// </summary>
    public override AddStatusType debugAddStatusType { get { return AddStatusType.SpeedDown; } }

    public override int debugAddStatusTurn { get { return 2; } }

    /// <summary>
    /// Answers true here. SpConductiveMagnetPower and SpThoroughbredUpper override the same flag to
    /// false.
    /// </summary>
    public override bool debugFallFlag { get { return true; } }

    public override int debugCutinEffect { get { return 1; } }

    public override int debugOnomatopoeiaId { get { return 18; } }
}//class SpTripleBeefcake

/// <summary>
/// Input-path skill aimed by DIRECTION and timed AFT. Its settings are identical to
/// SpFullThrottleApolonPower's (10 hits, False, DOWN), apart from that class's debug onomatopoeia
/// id.
/// </summary>
public class SpTAMTAMTreeFalling : SingleSpSetting {
	readonly shielded_int _skillHitNum = 10;

	public override SpecialData.Type type { get { return SpecialData.Type.TAMTAMTreeFalling; } }

	public override int GetSkillHitNum()
	{
		return (int)_skillHitNum;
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
		return NIKU_ENUMS.SKLCUTTM.AFT;
	}

	public override NIKU_ENUMS.SKLTARGET GetTargetType()
	{
		return NIKU_ENUMS.SKLTARGET.DIRECTION;
	}

	public override void InputSkillExecBranch()
	{
		SeqBattle.Instance.PhaseTAMTAMTreeFallingStart();
	}

	public override void InputSkillArrow(bool _firstFlag)
	{
		// The SeqBattle method name ends in Arrow rather than SkillArrow. In this file, only
		// FullThrottleApolonPowerArrow shares that naming.
		SeqBattle.Instance.TAMTAMTreeFallingArrow( _firstFlag );
	}

}//class SpTAMTAMTreeFalling

public class SpFullThrottleApolonPower : SingleSpSetting {
	readonly shielded_int _skillHitNum = 10;

	public override SpecialData.Type type { get { return SpecialData.Type.FullThrottleApolonPower; } }

	public override int GetSkillHitNum()
	{
		return (int)_skillHitNum;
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
		return NIKU_ENUMS.SKLCUTTM.AFT;
	}

	public override NIKU_ENUMS.SKLTARGET GetTargetType()
	{
		return NIKU_ENUMS.SKLTARGET.DIRECTION;
	}


	public override void InputSkillExecBranch()
	{
		SeqBattle.Instance.PhaseFullThrottleApolonPowerStart();
	}


	public override void InputSkillArrow(bool _firstFlag)
	{
		SeqBattle.Instance.FullThrottleApolonPowerArrow( _firstFlag);
	}
	/// <summary>
	/// Fixed id 29, the largest debugOnomatopoeiaId value among the overrides in this file.
	/// </summary>
	public override int debugOnomatopoeiaId { get { return  29; } }
}//class SpFullThrottleApolonPower

public class SpHellSeverePunishmentPartOne : SingleSpSetting {
    readonly shielded_int _skillHitNum = 20;

    public override SpecialData.Type type { get { return SpecialData.Type.HellSeverePunishmentPartOne; } }

    public override int GetSkillHitNum()
    {
        return (int)_skillHitNum;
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

    public override void InputSkillExecBranch()
    {
        // Like FinishingScrewdriverStart, this start call has no Phase prefix. Arrows go to
        // HellSeverePunishmentPartOneSkillArrow with the flag unchanged.
        SeqBattle.Instance.HellSeverePunishmentPartOneStart();
    }


    public override void InputSkillArrow(bool _firstFlag)
    {
        SeqBattle.Instance.HellSeverePunishmentPartOneSkillArrow(_firstFlag);
    }
}//class SpHellSeverePunishmentPartOne

/// <summary>
/// A 10-hit version of the SpSubmarineModel profile: DOWN, MED and TARGET1, with an input start
/// plus arrow relay.
/// </summary>
public class SpCharkhaSting : SingleSpSetting{
	readonly shielded_int _skillHitNum = 10;

	public override SpecialData.Type type { get { return SpecialData.Type.CharkhaSting; }}

	public override int GetSkillHitNum()
	{
		return (int)_skillHitNum;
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

	public override void InputSkillExecBranch()
	{
		SeqBattle.Instance.PhaseSP_CharkhaSting_Start();
	}


	public override void InputSkillArrow(bool _firstFlag)
	{
		SeqBattle.Instance.CharkhaStingSkillArrow(_firstFlag);
	}
}//class SpCharkhaSting

/// <summary>
/// The only input-path class here that times its cut-in AFT while still targeting TARGET1. It also
/// overrides two debug members.
/// </summary>
public class SpConductiveMagnetPower : SingleSpSetting{
	readonly shielded_int _skillHitNum = 10;

	public override SpecialData.Type type { get { return SpecialData.Type.ConductiveMagnetPower; }}

	public override int GetSkillHitNum()
	{
		return (int)_skillHitNum;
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
		return NIKU_ENUMS.SKLCUTTM.AFT;
	}

	public override NIKU_ENUMS.SKLTARGET GetTargetType()
	{
		return NIKU_ENUMS.SKLTARGET.TARGET1;
	}


	public override void InputSkillExecBranch()
	{
		SeqBattle.Instance.PhaseConductiveMagnetPowerStart();
	}


	public override void InputSkillArrow(bool _firstFlag)
	{
		SeqBattle.Instance.ConductiveMagnetPowerSkillArrow(_firstFlag);
	}

	public override int debugOnomatopoeiaId { get { return 15; }}

	/// <summary>
	/// Returns false explicitly. Whether that differs from the inherited default depends on
	/// SingleSpSetting's own value.
	/// </summary>
	public override bool debugFallFlag { get { return false; }}
}//class SpConductiveMagnetPower

/// <summary>
/// The only SkillExecBranch skill here with TOP cut-in timing. It otherwise keeps that path's
/// Decision and DIRECTION answers, with 20 hits and DOWN.
/// </summary>
public class SpDeathCrossDrop : SingleSpSetting {
    readonly shielded_int _skillHitNum = 20;

    public override SpecialData.Type type { get { return SpecialData.Type.DeathCrossDrop; } }

    public override int GetSkillHitNum()
    {
        return (int)_skillHitNum;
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
        return NIKU_ENUMS.SKLCUTTM.TOP;
    }

    public override NIKU_ENUMS.SKLTARGET GetTargetType()
    {
        return NIKU_ENUMS.SKLTARGET.DIRECTION;
    }

    public override void SkillExecBranch()
    {
        SeqBattle.Instance.PhaseDeathCrossDropStart();
    }

    /// <summary>
    /// A fixed id of 20; any other skill would need its own override to show a different id.
    /// </summary>
    public override int debugOnomatopoeiaId { get { return  20; } }
}//class SpDeathCrossDrop

/// <summary>
/// A plain SkillExecBranch profile with no debug overrides: 20 hits, Decision, DOWN, MED and
/// DIRECTION.
/// </summary>
public class SpRubickCubeHarite : SingleSpSetting {
    readonly shielded_int _skillHitNum = 20;

    public override SpecialData.Type type { get { return SpecialData.Type.RubickCubeHarite; } }

    public override int GetSkillHitNum()
    {
        return (int)_skillHitNum;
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
        SeqBattle.Instance.PhaseSP_RubickCubeHarite();
    }

}//class SpRubickCubeHarite

/// <summary>
/// Its query answers match SpRubickCubeHarite's exactly. Only the phase method and the two debug
/// overrides differ.
/// </summary>
public class SpPursuitWesternLariat : SingleSpSetting{
    readonly shielded_int _skillHitNum = 20;

    public override SpecialData.Type type { get { return SpecialData.Type.PursuitWesternLariat; }}

	public override int GetSkillHitNum()
	{
		return (int)_skillHitNum;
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
		SeqBattle.Instance.PhaseSPPursuitWesternLariat();
	}

	/// <summary>
	/// debugCutinEffect is 2 here, against 1 in SpTripleBeefcake and 4 in SpThoroughbredUpper. The
	/// onomatopoeia id 6 below is shared with SpThoroughbredUpper.
	/// </summary>
	public override int debugCutinEffect { get { return 2; }}

	public override int debugOnomatopoeiaId { get { return 6; }}

}//class SpPursuitWesternLariat

/// <summary>
/// One of two 8-hit skills, with SpInvincibleLeg. It differs from that class only in knocking the
/// boss DOWN instead of BLOW.
/// </summary>
public class SpPlayTogetherWithMe : SingleSpSetting{
    readonly shielded_int _skillHitNum = 8;

    public override SpecialData.Type type { get { return SpecialData.Type.PlayTogetherWithMe; }}

	public override int GetSkillHitNum()
	{
		return (int)_skillHitNum;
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
		SeqBattle.Instance.PhaseSP_PlayTogetherWithMe();
	}
}//class SpPlayTogetherWithMe

/// <summary>
/// A 20-hit SkillExecBranch skill with the standard Decision, DOWN, MED and DIRECTION answers. It
/// carries six debug overrides, more than any other class here.
/// </summary>
public class SpThoroughbredUpper : SingleSpSetting{
	readonly shielded_int _skillHitNum = 20;

	public override SpecialData.Type type { get { return SpecialData.Type.ThoroughbredUpper; }}

	public override int GetSkillHitNum()
	{
		return (int)_skillHitNum;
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
		SeqBattle.Instance.PhaseSPThoroughbredUpper();
	}

	/// <summary>
	/// Paired with the value 30 and 3 turns below, this is the fullest status override in this
	/// file. Only this class supplies debugAddStatusValue.
	/// </summary>
	public override AddStatusType debugAddStatusType { get { return AddStatusType.PowerDown; }}

	public override int debugAddStatusValue { get { return 30; }}

	public override int debugAddStatusTurn { get { return 3; }}

	public override bool debugFallFlag { get { return false; }}

	public override int debugCutinEffect { get { return 4; }}

	public override int debugOnomatopoeiaId { get { return 6; }}
}//class SpThoroughbredUpper

/// <summary>
/// Shares its query answers with SpRubickCubeHarite and adds only a debug onomatopoeia id of 5.
/// </summary>
public class SpConstellationMicroscope : SingleSpSetting{
	readonly shielded_int _skillHitNum = 20;

	public override SpecialData.Type type { get { return SpecialData.Type.ConstellationMicroscope; }}

	public override int GetSkillHitNum()
	{
		return (int)_skillHitNum;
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
		SeqBattle.Instance.PhaseConstellationMicroscopeStart();
	}
	public override int debugOnomatopoeiaId { get { return  5; } }
}//class SpConstellationMicroscope

/// <summary>
/// A second SkillExecBranch skill timed AFT, alongside SpToppokiCoil. It matches that class in
/// every query, so the two differ only in type and phase method.
/// </summary>
public class SpDanmatsuGuillotine : SingleSpSetting {
	readonly shielded_int _skillHitNum = 20;

    public override SpecialData.Type type { get { return SpecialData.Type.DanmatsuGuillotine; } }

    public override int GetSkillHitNum()
    {
		return (int)_skillHitNum;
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
        return NIKU_ENUMS.SKLCUTTM.AFT;
    }

    public override NIKU_ENUMS.SKLTARGET GetTargetType()
    {
        return NIKU_ENUMS.SKLTARGET.DIRECTION;
    }

    public override void SkillExecBranch()
    {
        SeqBattle.Instance.PhaseSP_DanmatsuGuillotine();
    }
}//class SpDanmatsuGuillotine

/// <summary>
/// Standard SkillExecBranch profile with 20 hits. It is the only class here that overrides
/// GetPenetratSpType, and it also sets a debug onomatopoeia id of 10.
/// </summary>
public class SpMuscleSparkChi : SingleSpSetting {
	readonly shielded_int _skillHitNum = 20;

    public override SpecialData.Type type { get { return SpecialData.Type.MuscleSparkChi; } }

    public override int GetSkillHitNum()
    {
        return (int)_skillHitNum;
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
    /// This property override returns base.GetPenetratSpType unchanged, so the result is exactly
    /// SingleSpSetting's value. Because base access cannot target an abstract member, that base
    /// property must be virtual with a body.
    /// </summary>
    public override NIKU_ENUMS.PENE_SP_TYPE GetPenetratSpType
    {
        get
        {
			return base.GetPenetratSpType;
        }
    }

    public override void SkillExecBranch()
    {
        SeqBattle.Instance.PhaseMuscleSparkChiStart();
    }

    public override int debugOnomatopoeiaId { get { return 10; } }

}//class SpMuscleSparkChi
