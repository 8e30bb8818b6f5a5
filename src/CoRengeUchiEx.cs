
/*
 * Settings for the RengeUchiEx combo type: a hit length computed from 178 scaled by 0.9 at every
 * rank, one hit, weak hit on bosses, a blow knock-out and no attack pose.
 */
using Niku;
using Niku.Models.Data;

/// <summary>
/// タルカスアーリー拳ポチャコンボ
/// </summary>
public class CoRengeUchiEx : ComboSetting
{
	private readonly shielded_int _comboHitNum = (shielded_int)1;

	public override Niku.Models.Data.ComboData.Type type {
		get { return Niku.Models.Data.ComboData.Type.RengeUchiEx; }
	}
	
	// 個別ロジック
	public static float HitLen {
		// The result of NikuMath.MulIntFloat is cast to int, so any fraction is dropped before the
		// float is returned; a product of 160.2 would come back as 160. Being static, it can be
		// read without an instance.
		get { return (int)NikuMath.MulIntFloat(178, 0.9f); }
	}
	
	public override float GetComboHitLen(int _rank)
	{
		return HitLen;
	}
	
	public override bool isBossWeakHit
	{
		get { return true; }
	}

	public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType
	{
		get { return NIKU_ENUMS.BOSS_KO_TYPE.BLOW; }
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
		return SeqBattle.Instance.ComboRengeUchiExStart(_myid, type);
	}

	public override void isEnemyComboStart(int _enemyId)
	{
		SeqBattle.Instance.EnemyComboRengeUchiExStart(_enemyId);
	}
}
