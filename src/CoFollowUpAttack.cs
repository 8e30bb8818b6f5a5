/*
 * Describes the FollowUpAttack combo to the battle code: boss weak hit true, boss KO type DOWN,
 * one hit, a hit length of -1 at every rank, and a player start hook routed to SeqBattle.
 */
using Niku.Models.Data;

public class CoFollowUpAttack : ComboSetting
{
	private readonly shielded_float _HitLen = -1f;
	private readonly shielded_int _comboHitNum = 1;

	public override ComboData.Type type
	{
		get
		{
			return ComboData.Type.FollowUpAttack;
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
	/// True here, where most combos in this set return false.
	/// </summary>
	public override bool isAttackPose
	{
		get
		{
			return true;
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
		return SeqBattle.Instance.ComboFollowUpAttackStart(_myid,type);
	}
}
