using UnityEngine;
using Niku.Models.Data;

/// <summary>
/// Ring stone combo setting. It reuses the assault rifle routines for both the player and the
/// enemy, told apart by type.
/// </summary>
public class CoRingStone : ComboSetting
{
	/// <summary>
	/// The same value is returned for every defense rank.
	/// </summary>
	readonly shielded_float _HitLen			= -1f;		// コンボが当たった時の硬直
	readonly shielded_int				_comboHitNum	= 1;		// コンボのヒット数

	/// <summary>
	/// コンボの種類獲得.
	/// </summary>
	public override ComboData.Type type { get { return ComboData.Type.RingStone; } }
	
	/// <summary>
	/// コンボヒット時の硬直フレーム数取得.
	/// </summary>
	/// <param name="_rank">防御力ランク</param>
	/// <returns>硬直フレーム数</returns>
	public override float GetComboHitLen (int _rank)
	{
		// The rank is ignored, so every rank gets the stored value.
		return _HitLen;
	}
	
	/// <summary>
	/// 弱点付き敵かどうか.
	/// </summary>
	public override bool isBossWeakHit { get { return true; } }
	
	/// <summary>
	/// 宿主KO時のリアクション取得.
	/// </summary>
	public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType { get { return NIKU_ENUMS.BOSS_KO_TYPE.DOWN; } }
	
	/// <summary>
	/// 攻撃モーション設定.
	/// </summary>
	public override bool isAttackPose { get { return false; } }
	
	/// <summary>
	/// コンボのヒット回数取得.
	/// </summary>
	public override int GetComboHitNum { get { return _comboHitNum; } }

	/// <summary>
	/// コンボ開始.
	/// </summary>
	public override bool isComboStart(int _myid, int _hitid)
	{
		// The assault rifle routine is shared, so the type passed here is what marks the move as
		// ring stone.
		return SeqBattle.Instance.ComboAssaultRifleStart(_myid, type);
	}

	/// <summary>
	/// コンボ開始.
	/// </summary>
	public override void isEnemyComboStart(int _enemyId)
	{
		// The enemy start also passes the type to the shared assault rifle routine so the move can
		// be told apart.
		SeqBattle.Instance.EnemyComboAssaultRifleStart(_enemyId, type);
	}
}
