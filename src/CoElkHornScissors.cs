/*
 * Supplies one combo's fixed settings to the battle code: hit stun that grows with the defender's
 * rank, a single hit, a weak-point boss hit, and a down reaction on KO. Starting the combo, for
 * the player or for an enemy, is passed on to the matching SeqBattle calls.
 */
using UnityEngine;

public class CoElkHornScissors : ComboSetting
{
	/// <summary>
	/// Base length that every rank entry below multiplies.
	/// </summary>
	private static readonly shielded_float DefaultCharSize = 78.4f;

	/// <summary>
	/// Ranks 0 to 3 give 78.4, 117.6, 156.8 and 196 frames.
	/// </summary>
	readonly shielded_float[] HitLenByRank = {
        DefaultCharSize,
        DefaultCharSize * 1.5f,
        DefaultCharSize * 2,
        DefaultCharSize * 2.5f
    };

	readonly shielded_int _comboHitNum = 1;     // コンボのヒット回数

	/// <summary>
	/// コンボの種類獲得.
	/// </summary>
	public override Niku.Models.Data.ComboData.Type type { get { return Niku.Models.Data.ComboData.Type.ElkhornScissors; } }
	
	/// <summary>
	/// コンボヒット時の硬直フレーム数取得.
	/// </summary>
	/// <param name="_rank">防御力ランク</param>
	/// <returns>硬直フレーム数</returns>
	public override float GetComboHitLen(int _rank)
	{
	    // Clamping keeps any rank inside the table: -2 reads entry 0 (78.4) and 7 reads entry 3
	    // (196).
	    return HitLenByRank[Mathf.Clamp(_rank, 0, 3)];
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
		// Passes the caller's id and this combo's type, and returns SeqBattle's bool unchanged.
		return SeqBattle.Instance.ComboElkHornScissorsStart(_myid, type);
	}

	/// <summary>
	/// コンボ開始.
	/// </summary>
	public override void isEnemyComboStart(int _enemyId)
	{
		SeqBattle.Instance.EnemyComboElkHornScissorsStart(_enemyId);
	}
}
