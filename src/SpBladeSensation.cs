/*
 * Sets fixed values for a special skill whose battle sequence starts from SkillExecBranch. The
 * penetration type and the arrow handler are overridden only to call the base class. Two debug
 * hooks return fixed values.
 */
using Niku.Models.Data;

public class SpBladeSensation : SingleSpSetting
{
    readonly shielded_int _skillHitNum = 20;

    public override SpecialData.Type type { get { return SpecialData.Type.BladeSensation; } }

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

	public override NIKU_ENUMS.PENE_SP_TYPE GetPenetratSpType
	{
		get
		{
			// Returns the base value as it is, so it acts the same as not overriding the property.
			return base.GetPenetratSpType;
		}
	}

    public override void SkillExecBranch()
    {
        //シーケンス処理
        SeqBattle.Instance.PhaseBladeSensationStart();
    }

    public override void InputSkillArrow(bool _firstFlag)
    {
        // Calls the base implementation with the same flag and adds nothing.
        base.InputSkillArrow(_firstFlag);
    }

    public override bool debugFallFlag
    {
        get { return false; }
    }

    public override int debugOnomatopoeiaId
    {
        get { return 9; }
    }
}
