using Niku.Models.Data;

/// <summary>
/// Describes the MuscleInferno combo to the battle code: boss weak hit true, boss KO type DOWN, no
/// attack pose and one hit. The hit length comes from a static field, and start hooks go to
/// SeqBattle.
/// </summary>
public class CoMuscleInferno : ComboSetting
{
	public const int BulletHitLen = 20;

	private readonly shielded_int _comboHitNum = 1;

	public override ComboData.Type type
	{
		get
		{
			return ComboData.Type.MuscleInferno;
		}
	}
	public static float ExplosionHitLen
	{
		get	//static変数は配置上前方にしないといけないのでカプセルでくるむ
		{
			// The (int) cast drops any fraction of the product, so the length is whole.
			return (int)NikuMath.MulIntFloat(178, 0.9f);
		}
	}
	/// <summary>
	/// Copied from ExplosionHitLen once, when the type initializes. The field is public and not
	/// readonly, so a later assignment changes what every instance's GetComboHitLen returns.
	/// </summary>
	public static float HitLen=ExplosionHitLen;
	/// <summary>
	/// _rank is ignored; the current static HitLen comes back.
	/// </summary>
	public override float GetComboHitLen(int _rank) { return HitLen; }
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
		return SeqBattle.Instance.ComboMuscleInfernoStart(_myid,type);
	}
	public override void isEnemyComboStart(int _enemyId)
	{
		SeqBattle.Instance.EnemyComboMuscleInfernoStart(_enemyId);
	}
}
