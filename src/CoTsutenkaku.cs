using UnityEngine;

/// <summary>
/// Tsutenkaku combo setting. Its stun frames grow with the defense rank, and it hits weak points.
/// </summary>
public class CoTsutenkaku : ComboSetting
{
	/// <summary>
	/// Stun frames indexed by defense rank 0 to 3. They rise by 18 per rank. The table must keep
	/// exactly 4 entries to match the clamp.
	/// </summary>
	readonly float[] _HitLenList = {
		18,
		36,
		54,
		72
	};

	readonly shielded_int _comboHitNum = 1;     // コンボのヒット回数

	/// <summary>
	/// コンボの種類獲得.
	/// </summary>
	public override Niku.Models.Data.ComboData.Type type { get { return Niku.Models.Data.ComboData.Type.Tsutenkaku; } }
	
	/// <summary>
	/// コンボヒット時の硬直フレーム数取得.
	/// </summary>
	/// <param name="_rank">防御力ランク</param>
	/// <returns>硬直フレーム数</returns>
	public override float GetComboHitLen(int _rank)
	{
	    // Out-of-range ranks are clamped instead of throwing. For example, rank -2 gives 18 and
	    // rank 7 gives 72.
	    return _HitLenList[Mathf.Clamp(_rank, 0, 3)];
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
	    // Starts Tsutenkaku's own player routine.
	    return SeqBattle.Instance.ComboTsutenkakuStart(_myid, type);
	}

	/// <summary>
	/// コンボ開始.
	/// </summary>
	public override void isEnemyComboStart(int _enemyId)
	{
		// Starts Tsutenkaku's own enemy routine, which is given no type.
		SeqBattle.Instance.EnemyComboTsutenkakuStart(_enemyId);
	}
}
