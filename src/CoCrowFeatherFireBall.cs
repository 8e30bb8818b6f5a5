/*
 * Describes the CrowFeatherFireball combo to the battle code through constant overrides: boss weak
 * hit true, boss KO type DOWN, no attack pose, one hit and a hit length of -1.
 */
using Niku.Models.Data;

public class CoCrowFeatherFireBall : ComboSetting
{
	private readonly shielded_float _HitLen = -1f;
	private readonly shielded_int _comboHitNum = 1;

	public override ComboData.Type type
	{
		get
		{
			return ComboData.Type.CrowFeatherFireball;
		}
	}
	/// <summary>
	/// The same -1 comes back for any _rank.
	/// </summary>
	public override float GetComboHitLen(int _rank)
	{
		return _HitLen ;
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
	/// _hitid is unused; only the player id and type reach SeqBattle.
	/// </summary>
	public override bool isComboStart(int _myid, int _hitid)
	{
		return SeqBattle.Instance.ComboCrowFeatherFireballStart(_myid,type);
	}
	/// <summary>
	/// Returns nothing; it only forwards the enemy id.
	/// </summary>
	public override void isEnemyComboStart(int _enemyId)
	{
		SeqBattle.Instance.EnemyComboCrowFeatherFireballlStart(_enemyId);
	}
}
