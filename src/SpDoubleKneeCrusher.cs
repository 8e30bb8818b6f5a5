/*
 * Sets up a single-character special move with ten hits, no boss weak hit, a DOWN knockout, an AFT
 * cut-in and DIRECTION targeting. When run, it starts the battle's PhaseSP_DoubleKneeCrusher.
 */
using Niku.Models.Data;
using UnityEngine;

public class SpDoubleKneeCrusher : SingleSpSetting
{
	//開発検証用.数値を入れて任意の攻撃回数をセッティング出来ます
	private readonly shielded_int _skillHitNum = (shielded_int)10;
	
	#region SpSetting
	
	public override SpecialData.Type type { get { return SpecialData.Type.DoubleKneeCrusher; } }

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
		// Both the delay and combo flags are true here, and SpNoPainOpe is the only other move
		// among these settings that sets them.
		return true;
	}
	
	public override bool GetComboFlg()
	{
		return true;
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
		return NIKU_ENUMS.SKLTARGET.DIRECTION;
	}
	
	#endregion
	
	//効果の仕様...射程分移動して1回攻撃を仕掛ける形式
	#region SpAttackDirection
	
	public override void SkillExecBranch()
	{
		SeqBattle.Instance.PhaseSP_DoubleKneeCrusher();
	}

	#endregion
}
