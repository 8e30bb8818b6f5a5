
/*
 * Settings for the TornadoScrewdriver combo type: one hit, weak hit on bosses, a down knock-out
 * and no attack pose. No hit length is defined here, so GetComboHitLen comes from ComboSetting,
 * and starts go to SeqBattle.
 */
using Niku;
using Niku.Models.Data;

/// <summary>
/// 竜巻ドライブポチャコンボ
/// </summary>
public class CoTornadoScrewdriver : ComboSetting
{
	private readonly shielded_int _comboHitNum = (shielded_int)1;

	public override Niku.Models.Data.ComboData.Type type {
		get { return Niku.Models.Data.ComboData.Type.TornadoScrewdriver; }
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
		// The hit id is not forwarded.
		return SeqBattle.Instance.ComboTornadoScrewdriverStart(_myid, type);
	}

	public override void isEnemyComboStart(int _enemyId)
	{
		SeqBattle.Instance.EnemyComboTornadoScrewdriverStart(_enemyId);
	}
}
