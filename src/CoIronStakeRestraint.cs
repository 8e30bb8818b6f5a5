/*
 * Describes the IronStakeRestraint combo to the battle code: boss weak hit true, boss KO type
 * DOWN, no attack pose and one hit. Its hit length is a positive 11 instead of -1, and start hooks
 * go to SeqBattle.
 */
using Niku.Models.Data;

public class CoIronStakeRestraint : ComboSetting
{
	private readonly shielded_float _HitLen = 11.00f;
	private readonly shielded_int _comboHitNum = 1;

	public override ComboData.Type type
	{
		get
		{
			return ComboData.Type.IronStakeRestraint;
		}
	}
	/// <summary>
	/// Returns 11 for every rank, since _rank is ignored.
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
	/// _hitid is unused; SeqBattle decides.
	/// </summary>
	public override bool isComboStart(int _myid, int _hitid)
	{
		return SeqBattle.Instance.ComboIronStakeRestraintStart(_myid,type);
	}
	public override void isEnemyComboStart(int _enemyId)
	{
		SeqBattle.Instance.EnemyComboIronStakeRestraintStart(_enemyId);
	}
}
