using Niku.Models.Data;

/// <summary>
/// Describes the PipeChairStrike combo to the battle code: boss weak hit false, boss KO type BLOW,
/// no attack pose, one hit and a hit length of -1. Player and enemy start hooks forward to
/// SeqBattle.
/// </summary>
public class CoPipeChairStrike : ComboSetting
{
	private readonly shielded_float _HitLen = -1f;
	private readonly shielded_int _comboHitNum = 1;

	public override ComboData.Type type
	{
		get
		{
			return ComboData.Type.PipeChairStrike;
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
			return NIKU_ENUMS.BOSS_KO_TYPE.BLOW;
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
	/// <summary>
	/// _hitid is unused; SeqBattle decides.
	/// </summary>
	public override bool isComboStart(int _myid, int _hitid)
	{
		return SeqBattle.Instance.ComboPipeChairStrikeStart(_myid,type);
	}
	public override void isEnemyComboStart(int _enemyId)
	{
		SeqBattle.Instance.EnemyComboPipeChairStrikeStart(_enemyId);
	}
}
