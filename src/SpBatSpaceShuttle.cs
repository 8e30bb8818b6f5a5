/*
 * Sets fixed values for a single-target special skill that runs through the input path.
 * InputSkillExecBranch starts its phase on SeqBattle, and InputSkillArrow passes arrow drawing on
 * to SeqBattle.
 */
using Niku.Models.Data;

public class SpBatSpaceShuttle : SingleSpSetting
{
    readonly shielded_int _skillHitNum = 20;

	public override SpecialData.Type type { get { return SpecialData.Type.BatSpaceShuttle; } }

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
		return NIKU_ENUMS.SKLTARGET.TARGET1;
	}

	public override void InputSkillExecBranch()
	{
		//シーケンス処理
		SeqBattle.Instance.PhaseBatSpaceShuttleStart();
	}

	/// <summary>
	/// Passes _firstFlag on to SeqBattle as it is, so this class does not track which call came
	/// first.
	/// </summary>
	public override void InputSkillArrow(bool _firstFlag)
	{
		SeqBattle.Instance.BatSpaceShuttleSkillArrow(_firstFlag);
	}
}
