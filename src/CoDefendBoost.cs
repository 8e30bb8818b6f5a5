using UnityEngine;

/// <summary>
/// Defend boost combo setting. It is the only move here that passes the hit id to its start
/// routine, and it defines no enemy start.
/// </summary>
public class CoDefendBoost : ComboSetting
{
	readonly shielded_float 	_HitLen				= -1f;		// コンボが当たった時の硬直
	/// <summary>
	/// The hit count is 0, unlike every other move here.
	/// </summary>
	readonly shielded_int				_comboHitNum	= 0;		// コンボのヒット回数

	/// <summary>
	/// コンボの種類獲得.
	/// </summary>
	public override Niku.Models.Data.ComboData.Type type { get { return Niku.Models.Data.ComboData.Type.DefendBoost; } }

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
		// The hit id is passed along with the player id and the type.
		return SeqBattle.Instance.ComboDefendBoostStart(_myid, _hitid, type);
	}
}
