using UnityEngine;

/// <summary>
/// Big tusk drill combo setting. It is the multi-hit move here, hitting 5 times.
/// </summary>
public class CoBigTuskDrill : ComboSetting
{
	/// <summary>
	/// The same value is returned for every defense rank.
	/// </summary>
	readonly shielded_float 	_HitLen				= -1f;		// コンボが当たった時の硬直
	/// <summary>
	/// 5 hits. This is returned by GetComboHitNum, unlike the 1 used by most moves in this set.
	/// </summary>
	readonly shielded_int _comboHitNum = 5;			// コンボのヒット回数

	/// <summary>
	/// コンボの種類獲得.
	/// </summary>
	public override Niku.Models.Data.ComboData.Type type { get { return Niku.Models.Data.ComboData.Type.BigTuskDrill; } }
	
	/// <summary>
	/// コンボヒット時の硬直フレーム数取得.
	/// </summary>
	/// <param name="_rank">防御力ランク</param>
	/// <returns>硬直フレーム数</returns>
	public override float GetComboHitLen(int _rank)
	{
		// The rank is ignored. Every rank gets the stored value.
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
		// Starts the big tusk drill player routine, passing the type.
		return SeqBattle.Instance.ComboBigTuskDrillStart(_myid, type);
	}

	/// <summary>
	/// コンボ開始.
	/// </summary>
	public override void isEnemyComboStart(int _enemyId)
	{
		// Starts the big tusk drill enemy routine, passing only the enemy id.
		SeqBattle.Instance.EnemyComboBigTuskDrillStart(_enemyId);
	}

	/// <summary>
	/// Overrides the debug asset id count to 2.
	/// </summary>
	protected override int debugAssetIdCount { get { return 2; } }
}
