using UnityEngine;

/// <summary>
/// Mantarou air combo setting. It has no stun field and returns a literal value from GetComboHitLen
/// instead.
/// </summary>
public class CoMantarouAir : ComboSetting
{
	readonly shielded_int _comboHitNum = 1;     // コンボのヒット回数

	/// <summary>
	/// コンボの種類獲得.
	/// </summary>
	public override Niku.Models.Data.ComboData.Type type { get { return Niku.Models.Data.ComboData.Type.MantarouAir; } }
	
	/// <summary>
	/// コンボヒット時の硬直フレーム数取得.
	/// </summary>
	/// <param name="_rank">防御力ランク</param>
	/// <returns>硬直フレーム数</returns>
	public override float GetComboHitLen(int _rank)
	{
	    // The literal -1 matches the stored value the other single-value moves return, and it is
	    // the same for every rank.
	    return -1f;
	}
	
	/// <summary>
	/// 弱点付き敵かどうか.
	/// </summary>
	public override bool isBossWeakHit { get { return false; } }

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
		return SeqBattle.Instance.ComboMantarouAirStart(_myid, type);
	}

	/// <summary>
	/// コンボ開始.
	/// </summary>
	public override void isEnemyComboStart(int _enemyId)
	{
		// Starts this move's own enemy routine, passing only the enemy id.
		SeqBattle.Instance.EnemyComboMantarouAirStart(_enemyId);
	}
}
