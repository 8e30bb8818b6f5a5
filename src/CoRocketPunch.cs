using Niku.Models.Data;

/// <summary>
/// Describes the RocketPunch combo to the battle code with a type, boss weak hit true and boss KO
/// type DOWN. Player and enemy start hooks forward ids to SeqBattle.
/// </summary>
public class CoRocketPunch : ComboSetting
{
	public override ComboData.Type type
	{
		get
		{
			return ComboData.Type.RocketPunch;
		}
	}
	public override bool isBossWeakHit
	{
		get
		{
			return true;
		}
	}
	public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType
	{
		get
		{
			return NIKU_ENUMS.BOSS_KO_TYPE.DOWN;
		}
	}

	/// <summary>
	/// _hitid is unused.
	/// </summary>
	public override bool isComboStart(int _myid, int _hitid)
	{
		return SeqBattle.Instance.ComboRocketPunchStart(_myid,type);
	}
	public override void isEnemyComboStart(int _enemyId)
	{
		SeqBattle.Instance.EnemyComboRocketPunchStart(_enemyId);
	}
}
