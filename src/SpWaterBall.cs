/*
 * Sets fixed values for a three-hit special skill with BLOW knockout on the input path.
 * InputSkillExecBranch starts its phase on SeqBattle, and InputSkillArrow passes arrow drawing on
 * with the first-call flag.
 */
using Niku.Models.Data;

public class SpWaterBall : SingleSpSetting
{
	/// <summary>
	/// Returned as an int through the shielded_int conversion.
	/// </summary>
	readonly shielded_int _skillHitNum = 3;

	public override SpecialData.Type type { get { return SpecialData.Type.WaterBall; } }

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

	public override void InputSkillExecBranch()
	{
		SeqBattle.Instance.PhaseWaterBallStart();
	}

	public override void InputSkillArrow(bool _firstFlag)
	{
		SeqBattle.Instance.WaterBallSkillArrow(_firstFlag);
	}
}
