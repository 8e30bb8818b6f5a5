/*
 * Sets up a two-character tag special move: twenty hits, no boss weak hit, a DOWN knockout, no
 * delay or combo, a MED cut-in, and TARGET2 targeting that needs two command inputs.
 * InputSkillExecBranch starts the battle's PhaseHellCombiStart, and InputSkillArrow passes
 * _firstFlag to JigokuNoCombinationSkillArrow.
 */
using Niku.Models.Data;
using UnityEngine;

public class SpJigokuNoCombinationPart1 : TagSpSetting
{
	//開発検証用.数値を入れて任意の攻撃回数をセッティング出来ます
	private readonly shielded_int _skillHitNum = (shielded_int)20;
	
	#region TagSpSetting
	
	public override TagSpecialData.Type mainType { get { return TagSpecialData.Type.JigokuNoCombinationPart1Main; } }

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
		// MED here, while the other tag moves use AFT.
		return NIKU_ENUMS.SKLCUTTM.MED;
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
		// This move has its own phase, unlike the three docking-style moves that share
		// PhaseDockingStart.
		SeqBattle.Instance.PhaseHellCombiStart();
	}

	//ミニゲームの矢印更新
	public override void InputSkillArrow(bool _firstFlag)
	{
		SeqBattle.Instance.JigokuNoCombinationSkillArrow(_firstFlag);
	}
	#endregion
}
