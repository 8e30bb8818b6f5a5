/*
 * Sets a 10-hit special move with no boss weak-point hit, DOWN knockout, MED cut-in and direction
 * targeting. Aiming and start-up go through InputSkillArrow and InputSkillExecBranch into
 * SeqBattle.Instance. It also keeps a public static table that maps ranks 1 to 4 to a hit-area
 * radius of 75 per rank, so rank 3 gives 225. The table is shared by every instance and has no
 * entry for any other rank.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Niku.Models.Data;

public class SpDestructionBell : TagSpSetting
{
	/// <summary>
	/// The hit count is independent of the rank table below, so a larger radius does not add hits.
	/// </summary>
	private readonly shielded_int _skillHitNum = 10;	// ヒット数
	// effectHitArea半径を取得するディクショナリ
	public static Dictionary<int, float> rankHitAreaRadiusDict = new Dictionary<int,float> () {
		{ 1, 75 },
		{ 2, 150 },
		{ 3, 225 },
		{ 4, 300 },
	};
	
	public override TagSpecialData.Type mainType { 
		get{ return TagSpecialData.Type.DestructionBellMain ; }
	}
	
	public override int GetSkillHitNum()
	{
		return _skillHitNum;
	}
	
	public override BossWeakHit GetSkillBossWeakHit()
	{
		//----- ボス部位破壊 -----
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
	
	public override NIKU_ENUMS.SKLCUTTM GetCutinTM()
	{
		return NIKU_ENUMS.SKLCUTTM.MED;
	}
	
	public override NIKU_ENUMS.SKLTARGET GetTargetType()
	{
		// Direction targeting with a count of 1 is a separate setting from the rank-based radius
		// table.
		return NIKU_ENUMS.SKLTARGET.DIRECTION;
	}
	
	public override int GetTargetCnt()
	{
		return 1;
	}
	
	public override void InputSkillExecBranch()
	{
		SeqBattle.Instance.PhaseDestructionBellStart();
	}
	
	//-----------------------------------------------------------------
	//	矢印表示SPECIAL FIRSTFLG[T]ONLY
	//-----------------------------------------------------------------
	public override void InputSkillArrow(bool _firstFlag)
	{
		// The flag is passed through as is, and this method name, unlike most here, has no "Arrow"
		// before "SkillArrow".
		SeqBattle.Instance.DestructionBellSkillArrow(_firstFlag);
	}
	//-----------------------------------------------------------------
}
