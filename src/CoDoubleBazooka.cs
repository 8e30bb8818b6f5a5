using UnityEngine;

/// <summary>
/// Double bazooka combo setting. It hits weak points and uses the BLOW knockout reaction.
/// </summary>
public class CoDoubleBazooka : ComboSetting
{
	/// <summary>
	/// A fixed 70 stun frames, used for every defense rank.
	/// </summary>
	readonly shielded_float 		_HitLen = 70;	// コンボが当たった時の硬直
	readonly shielded_int 			_comboHitNum = 1;	// コンボのヒット回数

	/// <summary>
	/// コンボの種類獲得.
	/// </summary>
	public override Niku.Models.Data.ComboData.Type type { get { return Niku.Models.Data.ComboData.Type.DoubleBazooka; } }

	/// <summary>
	/// コンボヒット時の硬直フレーム数取得.
	/// </summary>
	/// <param name="_rank">防御力ランク</param>
	/// <returns>硬直フレーム数</returns>
	public override float GetComboHitLen(int _rank)
	{
		// The rank is ignored, so every rank gets 70.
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
		// Starts the double bazooka player routine.
		return SeqBattle.Instance.ComboDoubleBazookaStart(_myid, type);
	}

	/// <summary>
	/// コンボ開始.
	/// </summary>
	public override void isEnemyComboStart(int _enemyId)
	{
		// Starts the double bazooka enemy routine. Only the enemy id is passed.
		SeqBattle.Instance.EnemyComboDoubleBazookaStart(_enemyId);
	}
}
