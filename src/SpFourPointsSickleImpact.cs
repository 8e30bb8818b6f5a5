/*
 * Sets fixed values for a special skill with twenty hits, DOWN knockout and MED cut-in timing. It
 * starts its sequence from SkillExecBranch, not from the input path. No field changes after
 * construction.
 */
using Niku.Models.Data;

public class SpFourPointsSickleImpact : SingleSpSetting
{
    /// <summary>
    /// Kept as a shielded_int and turned into an int when GetSkillHitNum returns it.
    /// </summary>
    readonly shielded_int _skillHitNum = 20;

    public override int debugOnomatopoeiaId { get { return 10; } }
    public override SpecialData.Type type { get { return SpecialData.Type.FourPointsSickleImpact; } }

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
        //シーケンス処理
        SeqBattle.Instance.PhaseSP_FourPointsSickleImpact();
    }
}
