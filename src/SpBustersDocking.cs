/*
 * Sets up a two-character tag special move: fifteen hits, no boss weak hit, a DOWN knockout, no
 * delay or combo, an AFT cut-in, and TARGET2 targeting that asks for two command inputs.
 * InputSkillExecBranch starts the battle's docking phase, and InputSkillArrow passes _firstFlag to
 * the battle sequence to update the minigame arrows.
 */
using Niku.Models.Data;
using UnityEngine;

public class SpBustersDocking : TagSpSetting
{
	//開発検証用.数値を入れて任意の攻撃回数をセッティング出来ます
	private readonly shielded_int _skillHitNum = (shielded_int)15;
	
	#region TagSpSetting
	
	public override TagSpecialData.Type mainType { get { return TagSpecialData.Type.BustersDockingMain; } }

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
		return false;
	}

	public override bool GetComboFlg()
	{
		return false;
	}
	
	//カットインのタイミング
	public override NIKU_ENUMS.SKLCUTTM GetCutinTM()
	{
		return NIKU_ENUMS.SKLCUTTM.AFT;
	}

	//技演出の演出タイプ
	public override NIKU_ENUMS.SKLTARGET GetTargetType()
	{
		//スキルの形式　何もないなら NONE
		return NIKU_ENUMS.SKLTARGET.TARGET2;
	}

	//技演出の演出タイプ
	public override int GetTargetCnt()
	{
		//必要なコマンド入力数
		return 2;
	}
	
	#endregion

	#region SpAttackTarget2
	
	//スキル演技
	public override void InputSkillExecBranch()
	{
		// SpMuscleDocking and SpPressureCooker start this same phase.
		SeqBattle.Instance.PhaseDockingStart();
	}

	//ミニゲームの矢印更新
	public override void InputSkillArrow(bool _firstFlag)
	{
		// The same arrow update is used by SpMuscleDocking and SpPressureCooker.
		SeqBattle.Instance.MuscleDockingSkillArrow(_firstFlag);
	}
	#endregion
}
