/*
 * Sets fixed values for a single-target special skill on the input path. InputSkillExecBranch
 * starts its phase on SeqBattle, and InputSkillArrow passes on each arrow-drawing call with its
 * first-call flag. Boss weak hits are set to False.
 */
using Niku.Models.Data;

public class SpGrimReincarnation : SingleSpSetting
{
    readonly shielded_int _skillHitNum = 10;

    public override SpecialData.Type type { get { return SpecialData.Type.GrimReincarnation; } }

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
        //シーケンス処理
        SeqBattle.Instance.PhaseGrimReincarnationStart();
	}

    /// <summary>
    /// Keeps no state between the first call and later calls; the flag is the only thing that tells
    /// them apart.
    /// </summary>
    public override void InputSkillArrow(bool _firstFlag)
    {
        SeqBattle.Instance.GrimReincarnationSkillArrow(_firstFlag);
    }
}
