using UnityEngine;

/// <summary>
/// Vital rioto genetic combo setting. Its stun frames scale by rank, it does not hit weak points,
/// and it uses the BLOW reaction.
/// </summary>
public class CoVitalRiotoGenetic : ComboSetting
{
	/// <summary>
	/// Indexed by defense rank 0 to 3, rising by 15 per rank from 170. It must keep 4 entries to
	/// match the clamp.
	/// </summary>
	readonly float[] _HitLenList = {
		170,
		185,
		200,
		215
	};

	readonly shielded_int _comboHitNum = 1;     // コンボのヒット回数

	/// <summary>
	/// コンボの種類獲得.
	/// </summary>
	public override Niku.Models.Data.ComboData.Type type { get { return Niku.Models.Data.ComboData.Type.VitalRiotoGenetic; } }
	
	/// <summary>
	/// コンボヒット時の硬直フレーム数取得.
	/// </summary>
	/// <param name="_rank">防御力ランク</param>
	/// <returns>硬直フレーム数</returns>
	public override float GetComboHitLen(int _rank)
	{
	    // Out-of-range ranks are clamped. For example, rank 4 gives 215 and rank -1 gives 170.
	    return _HitLenList[Mathf.Clamp(_rank, 0, 3)];
	}
	
	/// <summary>
	/// 弱点付き敵かどうか.
	/// </summary>
	public override bool isBossWeakHit { get { return false; } }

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
		return SeqBattle.Instance.ComboVitalRiotoGeneticStart(_myid, type);
	}

	/// <summary>
	/// コンボ開始.
	/// </summary>
	public override void isEnemyComboStart(int _enemyId)
	{
		// Starts this move's own enemy routine, passing only the enemy id.
		SeqBattle.Instance.EnemyComboVitalRiotoGeneticStart(_enemyId);
	}
}
