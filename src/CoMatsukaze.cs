using System;
using Niku.Models.Data;
using System.Collections.Generic;

/// <summary>
/// Describes the Matsukaze combo to the battle code: boss weak hit false, boss KO type DOWN, no
/// attack pose and one hit. It is the only combo here whose hit length grows with rank, and its
/// start hooks forward to SeqBattle.
/// </summary>
public class CoMatsukaze : ComboSetting
{
	private readonly List<int> _HitLenModifier = new List<int> { 3, 4, 5, 6 };
	private readonly shielded_int _comboHitNum = 1;

	public override ComboData.Type type
	{
		get
		{
			return ComboData.Type.Matsukaze;
		}
	}
	/// <summary>
	/// _rank indexes the list directly, so it must be 0 to 3; any other value throws
	/// ArgumentOutOfRangeException. Example: rank 0 gives 3 × 70 = 210, and rank 3 gives 6 × 70 =
	/// 420.
	/// </summary>
	public override float GetComboHitLen(int _rank)
	{
		return _HitLenModifier[_rank] * 70f;
	}
	public override bool isBossWeakHit
	{
		get
		{
			return false;
		}
	}
	public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType
	{
		get
		{
			return NIKU_ENUMS.BOSS_KO_TYPE.DOWN;
		}
	}
	public override bool isAttackPose
	{
		get
		{
			return false;
		}
	}

	public override int GetComboHitNum
	{
		get
		{
			return _comboHitNum;
		}
	}
	public override bool isComboStart(int _myid, int _hitid)
	{
		return SeqBattle.Instance.ComboMatsukazeStart(_myid,type);
	}
	public override void isEnemyComboStart(int _enemyId)
	{
		SeqBattle.Instance.EnemyComboMatsukazeStart(_enemyId);
	}
}
