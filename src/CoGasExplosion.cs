/*
 * Settings for the GasExplosion combo type: the hit length grows with rank from a four-entry
 * table, while the hit count, boss behaviour and pose stay fixed.
 */
using System.Collections.Generic;

using Niku;
using Niku.Models.Data;

/// <summary>
/// マザーズスプレーポチャコンボ
/// </summary>
public class CoGasExplosion : ComboSetting
{
	/// <summary>
	/// Indexed by rank, so rank 0 gives 210 and rank 3 gives 420, each step adding 70.
	/// </summary>
	private readonly List<float>	_HitLen	    = new List<float>() { 210f, 280f, 350f, 420f };
	private readonly shielded_int	_comboHitNum = (shielded_int)1;

	public override Niku.Models.Data.ComboData.Type type {
		get { return Niku.Models.Data.ComboData.Type.GasExplosion; }
	}
	
	// 個別ロジック
	public override float GetComboHitLen(int _rank)
	{
		// Rank must lie in 0 to 3; any other value makes the List indexer throw
		// ArgumentOutOfRangeException.
		return _HitLen[_rank];
	}
	
	public override bool isBossWeakHit
	{
		get { return false; }
	}

	public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType
	{
		get { return NIKU_ENUMS.BOSS_KO_TYPE.DOWN; }
	}

  public override bool isAttackPose
  {
    get{ return false; }
  }

  public override int GetComboHitNum
  {
    get{ return _comboHitNum; }
  }

	public override bool isComboStart(int _myid, int _hitid)
	{
		return SeqBattle.Instance.ComboGasExplosionStart(_myid, type);
	}

	public override void isEnemyComboStart(int _enemyId)
	{
		SeqBattle.Instance.EnemyComboGasExplosionStart(_enemyId);
	}
}
