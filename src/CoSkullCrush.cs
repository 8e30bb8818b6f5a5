
/*
 * Fixed settings for the SkullCrush combo type: hit length -1 at every rank, one hit, no boss weak
 * hit, a down knock-out, no attack pose and no aura while attacking. Only the player start is
 * overridden here, so an enemy start uses the ComboSetting implementation.
 */
using Niku;
using Niku.Models.Data;

/// <summary>
/// スカルファック紐ポチャコンボ
/// </summary>
public class CoSkullCrush : ComboSetting
{
	private readonly shielded_float	_HitLen	    = (shielded_float)(-1);
	private readonly shielded_int	_comboHitNum = (shielded_int)1;

	public override Niku.Models.Data.ComboData.Type type {
		get { return Niku.Models.Data.ComboData.Type.SkullCrush; }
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
		return SeqBattle.Instance.ComboSkullCrushStart(_myid, type);
	}

	/// <summary>
	/// 攻撃中のオーラの種類を取得する.
	/// </summary>	
	public override BackAuraEffectType GetBackAuraEffectType
	{
		// Explicitly None, overriding the base choice.
		get{ return BackAuraEffectType.None; }
	}
}
