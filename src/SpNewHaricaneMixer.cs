/*
 * Sets up a single-character special move with five hits, no boss weak hit, a BLOW knockout, no
 * delay or combo, a TOP cut-in and TARGET1 targeting. InputSkillExecBranch starts the battle's
 * PhaseNewHurricaneStart, and InputSkillArrow passes _firstFlag to NewHaricaneMixerSkillArrow.
 */
using Niku.Models.Data;
using UnityEngine;

public class SpNewHaricaneMixer : SingleSpSetting
{
	//開発検証用.数値を入れて任意の攻撃回数をセッティング出来ます
	private readonly shielded_int _skillHitNum = (shielded_int)5;
	
	#region SpSetting
	
	public override SpecialData.Type type { get { return SpecialData.Type.NewHaricaneMixer; } }

	public override int GetSkillHitNum()
	{
		// Five hits, the fewest of these moves apart from SpNoPainOpe's zero.
		return _skillHitNum;
	}

	public override BossWeakHit GetSkillBossWeakHit()
	{
		return BossWeakHit.False;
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
	
	//カットインのタイミング
	public override NIKU_ENUMS.SKLCUTTM GetCutinTM()
	{
		return NIKU_ENUMS.SKLCUTTM.TOP;
	}
	
	//技演出の演出タイプ
	public override NIKU_ENUMS.SKLTARGET GetTargetType()
	{
		//スキルの形式　何もないなら NONE
		return NIKU_ENUMS.SKLTARGET.TARGET1;
	}
	
	#endregion

	#region SpAttackTarget1
	
	//スキル演技
	public override void InputSkillExecBranch()
	{
		SeqBattle.Instance.PhaseNewHurricaneStart();
	}
	
	//ミニゲームの矢印更新
	public override void InputSkillArrow(bool _firstFlag)
	{
		SeqBattle.Instance.NewHaricaneMixerSkillArrow(_firstFlag);
	}
	#endregion
}
