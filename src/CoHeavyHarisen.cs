/*
 * Holds one combo's fixed values for the battle code: one hit, a hit stun of -1 at every rank, no
 * weak-point boss hit, and a down reaction on KO. Starting it goes through SeqBattle's
 * IronPoleAttack start calls for both the player and an enemy. It also sets debug values for a
 * stun status.
 */
using UnityEngine;
using Niku.Models.Data;

public class CoHeavyHarisen : ComboSetting
{
	readonly shielded_float _HitLen = -1f;      // コンボが当たった時の硬直
	readonly shielded_int _comboHitNum = 1;     // コンボのヒット回数

	/// <summary>
	/// コンボの種類獲得.
	/// </summary>
	public override ComboData.Type type { get { return ComboData.Type.HeavyHarisen; } }
	
	/// <summary>
	/// コンボヒット時の硬直フレーム数取得.
	/// </summary>
	/// <param name="_rank">防御力ランク</param>
	/// <returns>硬直フレーム数</returns>
	public override float GetComboHitLen(int _rank)
	{
	    // The rank is ignored, so every rank gets the same value.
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
		// Shares the IronPoleAttack start routine but passes this combo's own type.
		return SeqBattle.Instance.ComboIronPoleAttackStart(_myid, type);
	}

	public override void isEnemyComboStart(int _enemyId)
	{
		SeqBattle.Instance.EnemyComboIronPoleAttackStart(_enemyId);
	}

	/// <summary>
	/// Debug status settings: a stun that lasts 3 turns.
	/// </summary>
	public override AddStatusType debugAddStatusType { get { return AddStatusType.Stun; } }
	public override int debugAddStatusTurn { get { return 3; } }
	protected override int debugAssetIdCount { get { return 2; } }
}
