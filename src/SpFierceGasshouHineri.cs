/*
 * Sets fixed values for a special skill whose battle sequence starts from SkillExecBranch. It uses
 * the TOP cut-in timing and targets by direction. A debug hook returns the fixed onomatopoeia id
 * 6.
 */
using Niku.Models.Data;

public class SpFierceGasshouHineri : SingleSpSetting
{
	/// <summary>
	/// Ten hits, returned as an int through the shielded_int conversion.
	/// </summary>
	readonly shielded_int _skillHitNum = 10;

	public override SpecialData.Type type { get { return SpecialData.Type.FierceGasshouHineri; } }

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
		return NIKU_ENUMS.SKLCUTTM.TOP;
	}

	public override NIKU_ENUMS.SKLTARGET GetTargetType()
	{
		return NIKU_ENUMS.SKLTARGET.DIRECTION;
	}

	public override void SkillExecBranch()
	{
		SeqBattle.Instance.PhaseFierceGasshouHineriStart();
	}

    public override int debugOnomatopoeiaId
    {
        get { return 6; }
    }
}
