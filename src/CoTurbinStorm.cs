using UnityEngine;

/// <summary>
/// Turbin storm combo setting. It hits 3 times, its stun frames scale by rank, and it uses the BLOW
/// reaction.
/// </summary>
public class CoTurbinStorm : ComboSetting
{
	/// <summary>
	/// Indexed by defense rank 0 to 3, rising by 12.5 per rank. It must keep 4 entries to match the
	/// clamp.
	/// </summary>
	readonly shielded_float[] HitLenByRank = {
        50, 
        62.5f, 
        75, 
        87.5f
    };

	/// <summary>
	/// 3 hits per combo.
	/// </summary>
	readonly shielded_int _comboHitNum = 3;     // コンボのヒット回数

	/// <summary>
	/// コンボの種類獲得.
	/// </summary>
	public override Niku.Models.Data.ComboData.Type type { get { return Niku.Models.Data.ComboData.Type.TurbinStorm; } }
	
	/// <summary>
	/// コンボヒット時の硬直フレーム数取得.
	/// </summary>
	/// <param name="_rank">防御力ランク</param>
	/// <returns>硬直フレーム数</returns>
	public override float GetComboHitLen(int _rank)
	{
	    // Out-of-range ranks are clamped. For example, rank 10 gives 87.5 and rank -3 gives 50.
	    return HitLenByRank[Mathf.Clamp(_rank, 0, 3)];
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
	        // Starts this move's own player routine, passing the type.
	        return SeqBattle.Instance.ComboTurbinStormStart(_myid, type);
	}

	/// <summary>
	/// コンボ開始.
	/// </summary>
	public override void isEnemyComboStart(int _enemyId)
	{
		// Starts this move's own enemy routine, passing only the enemy id.
		SeqBattle.Instance.EnemyComboTurbinStormStart(_enemyId);
	}
}
