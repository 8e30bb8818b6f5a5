/*
 * Sets fixed values for a special skill on the input path. InputSkillExecBranch calls a
 * Branch-prefixed start method on SeqBattle, and InputSkillArrow passes arrow drawing on. It has
 * five hits, and two debug hooks return fixed values.
 */
using Niku.Models.Data;

public class SpTenshoJizainoZyutsu : SingleSpSetting
{
    readonly shielded_int _skillHitNum = 5;

	public override SpecialData.Type type { get { return SpecialData.Type.TenshoJizaiNoJutsu; } }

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
		return NIKU_ENUMS.SKLTARGET.DIRECTION;
	}

	public override void InputSkillExecBranch()
	{
		// Calls the Branch-prefixed method, not a Phase...Start method like the other input-path
		// skills here.
		SeqBattle.Instance.BranchPhaseTenshoJizainoZyutsuStart();
	}

	public override void InputSkillArrow(bool _firstFlag)
	{
		SeqBattle.Instance.TenshoJizainoZyutsuSkillArrow(_firstFlag);
	}

    public override int debugOnomatopoeiaId
    {
        get { return 29; }
    }

    public override int debugCutinEffect
    {
        get { return 1; }
    }
}
