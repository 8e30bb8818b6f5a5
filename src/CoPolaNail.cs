using UnityEngine;

/// <summary>
/// Pola nail combo setting. It hits weak points, and its enemy start also passes the type.
/// </summary>
public class CoPolaNail : ComboSetting
{
	/// <summary>
	/// The same value is returned for every defense rank.
	/// </summary>
	readonly shielded_float _HitLen = -1f;      // コンボが当たった時の硬直
	readonly shielded_int _comboHitNum = 1;     // コンボのヒット回数

	/// <summary>
	/// コンボの種類獲得.
	/// </summary>
	public override Niku.Models.Data.ComboData.Type type { get { return Niku.Models.Data.ComboData.Type.PolaNail; } }
	
	/// <summary>
	/// コンボヒット時の硬直フレーム数取得.
	/// </summary>
	/// <param name="_rank">防御力ランク</param>
	/// <returns>硬直フレーム数</returns>
	public override float GetComboHitLen(int _rank)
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
	        // Starts this move's own player routine, passing the type.
	        return SeqBattle.Instance.ComboPolaNailStart(_myid, type);
	}

	/// <summary>
	/// コンボ開始.
	/// </summary>
	public override void isEnemyComboStart(int _enemyId)
	{
		// Unlike most moves here, the enemy start passes the type as well as the enemy id.
		SeqBattle.Instance.EnemyComboPolaNailStart(_enemyId, type);
	}
}
