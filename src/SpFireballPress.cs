/*
 * Sets fixed values for a special skill that starts from InputSkillExecBranch. It does not
 * override InputSkillArrow or the penetration type, so SingleSpSetting decides both.
 */
using Niku.Models.Data;

public class SpFireballPress : SingleSpSetting
{
	/// <summary>
	/// Ten hits, turned into an int when GetSkillHitNum returns it.
	/// </summary>
	readonly shielded_int _skillHitNum = 10;

	public override SpecialData.Type type { get { return SpecialData.Type.FireballPress; } }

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

	public override void InputSkillExecBranch()
	{
		//シーケンス処理
		SeqBattle.Instance.PhaseFireballPressStart();
	}
}
