/*
 * Sets up a single-character special move that reports zero hits, no boss weak hit, a DOWN
 * knockout, delay and combo both on, a TOP cut-in and DIRECTION targeting. When run, it starts the
 * battle's PhaseSP_NoPainOpeStart.
 */
using Niku.Models.Data;
using UnityEngine;

public class SpNoPainOpe : SingleSpSetting
{
	//開発検証用.数値を入れて任意の攻撃回数をセッティング出来ます
	private readonly shielded_int _skillHitNum = (shielded_int)0;
	
	#region SpSetting
	
	public override SpecialData.Type type { get { return SpecialData.Type.NoPainOpe; } }
	
	public override int GetSkillHitNum()
	{
		return _skillHitNum;
	}
	
	public override BossWeakHit GetSkillBossWeakHit()
	{
		return BossWeakHit.False;
	}
	
	public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType()
	{
		return NIKU_ENUMS.BOSS_KO_TYPE.DOWN;
	}
	
	public override bool GetDelayFlg()
	{
		return true;
	}
	
	public override bool GetComboFlg()
	{
		return true;
	}
	
	//カットインのタイミング
	public override NIKU_ENUMS.SKLCUTTM GetCutinTM()
	{
		return NIKU_ENUMS.SKLCUTTM.TOP;
	}
	
	//技演出の演出タイプ
	public override NIKU_ENUMS.SKLTARGET GetTargetType()
	{
		//スキルの形式　何もないなら NONE
		return NIKU_ENUMS.SKLTARGET.DIRECTION;
	}
	
	#endregion

	#region SpAttackDirection
	
	//スキル演技
	public override void InputSkillExecBranch()
	{
		// This move starts through InputSkillExecBranch, whereas the other DIRECTION moves here
		// override SkillExecBranch.
		SeqBattle.Instance.PhaseSP_NoPainOpeStart();
	}

	#endregion
}
