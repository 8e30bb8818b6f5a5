
/*
 * Fixed settings for the RapidFire combo type: hit length -1 for every rank, one hit, no boss weak
 * hit, a down knock-out and no attack pose.
 */
using Niku;
using Niku.Models.Data;

/// <summary>
/// 完璧パネポチャコンボ
/// </summary>
public class CoRapidFire : ComboSetting
{
	private readonly shielded_float	_HitLen	    = (shielded_float)(-1);
	private readonly shielded_int	_comboHitNum = (shielded_int)1;

	public override Niku.Models.Data.ComboData.Type type {
		get { return Niku.Models.Data.ComboData.Type.RapidFire; }
	}
	
	// 個別ロジック
	public override float GetComboHitLen(int _rank)
	{
		return _HitLen;
	}
	
	public override bool isBossWeakHit
	{
		get { return false; }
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
		// Returns SeqBattle's verdict on starting the player's combo; _hitid is not used.
		return SeqBattle.Instance.ComboRapidFireStart(_myid, type);
	}

	public override void isEnemyComboStart(int _enemyId)
	{
		// Enemy starts return nothing to the caller.
		SeqBattle.Instance.EnemyComboRapidFireStart(_enemyId);
	}
}
