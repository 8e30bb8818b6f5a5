/*
 * Sets fixed values for a single-target special skill on the input path. InputSkillExecBranch
 * starts the death-penalty phase on SeqBattle, and InputSkillArrow passes on arrow drawing with
 * its first-call flag.
 */
using Niku.Models.Data;

public class SpDeathPenaltyEnforcement : SingleSpSetting
{
	/// <summary>
	/// Ten hits. The value is read back as an int through GetSkillHitNum.
	/// </summary>
	readonly shielded_int _skillHitNum = 10;

	public override SpecialData.Type type { get { return SpecialData.Type.DeathPenaltyEnforcement; } }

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
		return NIKU_ENUMS.SKLTARGET.TARGET1;
	}

	public override void InputSkillExecBranch()
	{
		SeqBattle.Instance.PhaseDeathPenaltyStart();
	}

	public override void InputSkillArrow(bool _firstFlag)
	{
		SeqBattle.Instance.DeathPenaltySkillArrow(_firstFlag);
	}
}
