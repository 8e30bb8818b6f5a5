/*
 * Sets up a single-character special move with ten hits, no boss weak hit, a BLOW knockout, no
 * delay or combo, a MED cut-in and TARGET1 targeting. InputSkillExecBranch starts the battle's
 * PhaseIceRockGyro, and InputSkillArrow passes _firstFlag on to update the move's minigame arrows.
 */
using Niku.Models.Data;
using UnityEngine;

public class SpIceRockGyro : SingleSpSetting
{
	//開発検証用.数値を入れて任意の攻撃回数をセッティング出来ます
	private readonly shielded_int _skillHitNum = (shielded_int)10;
	
	#region SpSetting
	
	public override SpecialData.Type type { get { return SpecialData.Type.IceRockGyro; } }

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
		// Uses BLOW instead of the DOWN knockout most of these moves use; SpNewHaricaneMixer uses
		// BLOW as well.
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
		return NIKU_ENUMS.SKLCUTTM.MED;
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
		SeqBattle.Instance.PhaseIceRockGyro();
	}
	
	//ミニゲームの矢印更新
	public override void InputSkillArrow(bool _firstFlag)
	{
		SeqBattle.Instance.IceRockGyroSkillArrow(_firstFlag);
	}
	#endregion
}
