using UnityEngine;
using Niku.Models.Data;

/// <summary>
/// Ninja sword combo setting. Its stun frames scale with the defense rank, and it uses the BLOW
/// knockout reaction.
/// </summary>
public class CoNinjaSword : ComboSetting
{
	/// <summary>
	/// Indexed by defense rank 0 to 3, rising by 15 per rank. It must keep 4 entries to match the
	/// clamp.
	/// </summary>
	readonly float[] _HitLenList = {
		70,
		85,
		100,
		115
	};					// コンボが当たった時の硬直
	readonly shielded_int _comboHitNum = 1;     // コンボのヒット回数

	/// <summary>
	/// コンボの種類獲得.
	/// </summary>
	public override ComboData.Type type { get { return ComboData.Type.NinjaSword; } }
	
	/// <summary>
	/// コンボヒット時の硬直フレーム数取得.
	/// </summary>
	/// <param name="_rank">防御力ランク</param>
	/// <returns>硬直フレーム数</returns>
	public override float GetComboHitLen(int _rank)
	{
	    // Out-of-range ranks are clamped. For example, rank 9 gives 115 and a negative rank gives
	    // 70.
	    return _HitLenList[Mathf.Clamp(_rank, 0, 3)];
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
	        // The type is passed because magic bullet also starts through this routine.
	        return SeqBattle.Instance.ComboNinjaSwordStart(_myid, type);
	}

	/// <summary>
	/// コンボ開始.
	/// </summary>
	public override void isEnemyComboStart(int _enemyId)
	{
		// The enemy routine receives no type, so ninja sword and magic bullet enemies start the
		// same way.
		SeqBattle.Instance.EnemyComboNinjaSwordStart(_enemyId);
	}
}
