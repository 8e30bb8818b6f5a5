using Niku.Models.Data;

/// <summary>
/// Describes the Warsman combo to the battle code: boss weak hit false, boss KO type DOWN, no
/// attack pose, one hit and a hit length of -1. Start hooks forward to SeqBattle.
/// </summary>
public class CoWarsman : ComboSetting
{
	private readonly shielded_float _HitLen = -1f;
	private readonly shielded_int _comboHitNum = 1;

	public override ComboData.Type type
	{
		get
		{
			return ComboData.Type.Warsman;
		}
	}
	public override float GetComboHitLen(int _rank)
	{
		return _HitLen ;
	}
	public override bool isBossWeakHit
	{
		get
		{
			return false;
		}
	}
	public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType
	{
		get
		{
			return NIKU_ENUMS.BOSS_KO_TYPE.DOWN;
		}
	}
	public override bool isAttackPose
	{
		get
		{
			return false;
		}
	}

	public override int GetComboHitNum
	{
		get
		{
			return _comboHitNum;
		}
	}
	public override bool isComboStart(int _myid, int _hitid)
	{
		return SeqBattle.Instance.ComboWarsmanStart(_myid,type);
	}
	/// <summary>
	/// This enemy hook, alone among the combos here, passes the combo type along with the enemy id.
	/// </summary>
	public override void isEnemyComboStart(int _enemyId)
	{
		SeqBattle.Instance.EnemyComboWarsmanStart(_enemyId,type);
	}
}
