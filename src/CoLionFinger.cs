
/*
 * Fixed settings for the LionFinger combo type: hit length -1 at every rank, one hit, weak hit on
 * bosses, a down knock-out, no attack pose and a trail aura. The three auto-debug overrides
 * together describe a PowerDown status held for two turns with a value of 50. Starts for player
 * and enemy go to SeqBattle.
 */
using Niku;
using Niku.Models.Data;

/// <summary>
/// ライオンパネポチャコンボ
/// </summary>
public class CoLionFinger : ComboSetting
{
	private readonly shielded_float	_HitLen	    = (shielded_float)(-1);
	private readonly shielded_int	_comboHitNum = (shielded_int)1;

	public override Niku.Models.Data.ComboData.Type type {
		get { return Niku.Models.Data.ComboData.Type.LionFinger; }
	}
	
	// 個別ロジック
	public override float GetComboHitLen(int _rank)
	{
		return _HitLen;
	}
	
	public override bool isBossWeakHit
	{
		get { return true; }
	}

	public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType
	{
		get { return NIKU_ENUMS.BOSS_KO_TYPE.DOWN; }
	}

  public override bool isAttackPose
  {
    get{ return false; }
  }

  public override int GetComboHitNum
  {
    get{ return _comboHitNum; }
  }

	public override bool isComboStart(int _myid, int _hitid)
	{
		// Returns SeqBattle's result for the player start; the hit id is not passed on.
		return SeqBattle.Instance.ComboLionFingerStart(_myid, type);
	}

	public override void isEnemyComboStart(int _enemyId)
	{
		SeqBattle.Instance.EnemyComboLionFingerStart(_enemyId);
	}

	/// <summary>
	/// 攻撃中のオーラの種類を取得する.
	/// </summary>	
	public override BackAuraEffectType GetBackAuraEffectType
	{
		get{ return BackAuraEffectType.Trail; }
	}

	/// <summary>
	/// オートデバッグ用の状態異常タイプ.
	/// </summary>
	public override AddStatusType debugAddStatusType
	{
		get{ return AddStatusType.PowerDown; }
	}

	/// <summary>
	/// オートデバッグ用の状態異常の持続ターン数.
	/// </summary>
	public override int debugAddStatusTurn
	{
		get{ return 2; }
	}
	
	/// <summary>
	/// オートデバッグ用の状態異常の数値.
	/// </summary>
	public override int debugAddStatusValue
	{
		// Read together with the PowerDown type and two-turn duration above.
		get{ return 50; }
	}
}
