/*
 * Answers the battle code's questions about the ApacheRoar combo with constants: boss weak hit
 * true, boss KO type DOWN, no attack pose and one hit. Both start hooks hand their id to the
 * SeqBattle singleton.
 */
using Niku.Models.Data;

public class CoApacheRoar : ComboSetting
{
	private readonly shielded_float _HitLen = -1f;
	private readonly shielded_int _comboHitNum = 1;

	public override ComboData.Type type
	{
		get
		{
			return ComboData.Type.ApacheRoar;
		}
	}
	/// <summary>
	/// _rank is ignored, so every rank gets the same -1 held in the readonly field.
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
	/// _hitid is unused; the bool comes straight from SeqBattle for this player id and this combo's
	/// type.
	/// </summary>
	public override bool isComboStart(int _myid, int _hitid)
	{
		return SeqBattle.Instance.ComboApacheRoarStart(_myid,type);
	}
	public override void isEnemyComboStart(int _enemyId)
	{
		SeqBattle.Instance.EnemyComboApacheRoarStart(_enemyId);
	}
}
