/*
 * Sets fixed values for a single-target special skill with five hits and the AFT cut-in timing.
 * InputSkillExecBranch starts its phase on SeqBattle, and InputSkillArrow passes arrow drawing on
 * with the first-call flag.
 */
using Niku.Models.Data;

public class SpMeteorSlicer : SingleSpSetting
{
    /// <summary>
    /// Five hits, read back as an int through GetSkillHitNum.
    /// </summary>
    readonly shielded_int _skillHitNum = 5;

	public override SpecialData.Type type { get { return SpecialData.Type.MeteorSlicer; } }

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
		return NIKU_ENUMS.SKLCUTTM.AFT;
	}

	public override NIKU_ENUMS.SKLTARGET GetTargetType()
	{
		return NIKU_ENUMS.SKLTARGET.TARGET1;
	}

	public override void InputSkillExecBranch()
	{
		//シーケンス処理
		SeqBattle.Instance.PhaseMeteorSlicerStart();
	}

	public override void InputSkillArrow(bool _firstFlag)
	{
		SeqBattle.Instance.MeteorSlicerSkillArrow(_firstFlag);
	}
}
