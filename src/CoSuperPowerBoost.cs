
/*
 * Fixed settings for the SuperPowerBoost combo type: hit length -1 at every rank, a hit count of
 * zero, no boss weak hit, a down knock-out and no attack pose. Enemy starts are left to
 * ComboSetting.
 */
using Niku;
using Niku.Models.Data;

/// <summary>
/// スーパーパワーチェンジポチャコンボ
/// </summary>
public class CoSuperPowerBoost : ComboSetting
{
	private readonly shielded_float	_HitLen	    = (shielded_float)(-1);
	private readonly shielded_int	_comboHitNum = (shielded_int)0;

	public override Niku.Models.Data.ComboData.Type type {
		get { return Niku.Models.Data.ComboData.Type.SuperPowerBoost; }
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
		// Unlike most combos here, the hit id is passed on to SeqBattle.
		return SeqBattle.Instance.ComboSuperPowerBoostStart(_myid, _hitid, type);
	}
}
