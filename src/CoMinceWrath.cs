using Niku.Models.Data;

/// <summary>
/// Describes the MinceWrath combo to the battle code: boss weak hit true, boss KO type DOWN, no
/// attack pose and one hit. Its hit length is a static 100, and start hooks go to SeqBattle.
/// </summary>
public class CoMinceWrath : ComboSetting
{
	private readonly shielded_int _comboHitNum = 1;

	public override ComboData.Type type
	{
		get
		{
			return ComboData.Type.MinceWrath;
		}
	}
	public static float HitLen
	{
		get	//static変数は配置上前方にしないといけないのでカプセルでくるむ
		{
			return 100.00f;
		}
	}
    /// <summary>
    /// Every instance and rank reads the same static 100.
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
	/// <summary>
	/// _hitid is unused; SeqBattle returns the result.
	/// </summary>
	public override bool isComboStart(int _myid, int _hitid)
	{
		return SeqBattle.Instance.ComboMinceWrathStart(_myid,type);
	}
	public override void isEnemyComboStart(int _enemyId)
	{
		SeqBattle.Instance.EnemyComboMinceWrathStart(_enemyId);
	}
}
