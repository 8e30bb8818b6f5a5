using Niku.Models.Data;

/// <summary>
/// Describes the SuicideDrop combo to the battle code: boss weak hit false, boss KO type DOWN, no
/// attack pose, one hit and a hit length of -1. It picks the Trail back aura, and start hooks go to
/// SeqBattle.
/// </summary>
public class CoSuicideDrop : ComboSetting
{
	private readonly shielded_float _HitLen = -1f;
	private readonly shielded_int _comboHitNum = 1;

	public override ComboData.Type type
	{
		get
		{
			return ComboData.Type.SuicideDrop;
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
	/// <summary>
	/// Trail here, where Garlic returns None.
	/// </summary>
	public override BackAuraEffectType GetBackAuraEffectType
	{
		get
		{
			return BackAuraEffectType.Trail;
		}
	}
	/// <summary>
	/// _hitid is unused; SeqBattle decides.
	/// </summary>
	public override bool isComboStart(int _myid, int _hitid)
	{
		return SeqBattle.Instance.ComboSuicideDropStart(_myid,type);
	}
	public override void isEnemyComboStart(int _enemyId)
	{
		SeqBattle.Instance.EnemyComboSuicideDropStart(_enemyId);
	}
}
