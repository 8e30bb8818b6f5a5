using UnityEngine;
using Niku.Models.Data;

/// <summary>
/// Magic bullet combo setting. It reuses the ninja sword routines but with a single stored stun
/// value.
/// </summary>
public class CoMagicBullet : ComboSetting
{
	/// <summary>
	/// The same value is returned for every defense rank, unlike ninja sword's per-rank table.
	/// </summary>
	readonly shielded_float _HitLen			= -1f;		// コンボが当たった時の硬直
	readonly shielded_int _comboHitNum = 1;      // コンボのヒット数

	/// <summary>
	/// コンボの種類獲得.
	/// </summary>
	public override ComboData.Type type { get { return ComboData.Type.MagicBullet; } }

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
	public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType { get { return NIKU_ENUMS.BOSS_KO_TYPE.BLOW; } }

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
		// The shared ninja sword routine sees this move's type, which is how it tells magic bullet
		// apart.
		return SeqBattle.Instance.ComboNinjaSwordStart(_myid, type);
	}

	/// <summary>
	/// コンボ開始.
	/// </summary>
	public override void isEnemyComboStart(int _enemyId)
	{
		// No type is passed here, so the enemy start matches ninja sword's.
		SeqBattle.Instance.EnemyComboNinjaSwordStart(_enemyId);
	}
}
