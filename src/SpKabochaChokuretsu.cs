/*
 * Sets fixed values for a penetrating special skill on the input path. It reports the Syzygy
 * penetration type and starts its phase from InputSkillExecBranch. It sends arrow drawing to the
 * shared PenetratSkillArrow method, not to one named after the skill.
 */
using Niku.Models.Data;

public class SpKabochaChokuretsu : SingleSpSetting
{
	readonly shielded_int _skillHitNum = 3;

	public override SpecialData.Type type { get { return SpecialData.Type.KabochaChokuretsu; } }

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
		SeqBattle.Instance.PhaseKabochaChokuretsuStart();
	}

	public override NIKU_ENUMS.PENE_SP_TYPE GetPenetratSpType
	{
		get
		{
			return NIKU_ENUMS.PENE_SP_TYPE.Syzygy;
		}
	}

	public override void InputSkillArrow(bool _firstFlag)
	{
		// Uses the general penetration arrow method on SeqBattle and passes the first-call flag on
		// as it is.
		SeqBattle.Instance.PenetratSkillArrow(_firstFlag);
	}
}
