using UnityEngine;

/// <summary>
/// Diamond stone foot combo setting. It defines a player start only and shares the iron pole
/// routine.
/// </summary>
public class CoDiamondStoneFoot : ComboSetting
{
	readonly shielded_float 	_HitLen				= -1f;		// コンボが当たった時の硬直
	readonly shielded_int				_comboHitNum	= 1;		// コンボのヒット回数

	/// <summary>
	/// コンボの種類獲得.
	/// </summary>
	public override Niku.Models.Data.ComboData.Type type { get { return Niku.Models.Data.ComboData.Type.DiamondStoneFoot; } }
	
	/// <summary>
	/// コンボヒット時の硬直フレーム数取得.
	/// </summary>
	/// <param name="_rank">防御力ランク</param>
	/// <returns>硬直フレーム数</returns>
	public override float GetComboHitLen(int _rank)
	{
		// The rank is ignored. The stored value is returned for every defense rank.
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
		// The shared iron pole routine receives this type, so keep the type property matched to
		// this class.
		return SeqBattle.Instance.ComboIronPoleAttackStart(_myid, type);
	}
}
