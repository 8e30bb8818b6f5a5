/*
 * Describes the HeartMakibishi combo to the battle code: boss weak hit false, boss KO type DOWN,
 * no attack pose, one hit and a hit length of -1 at every rank, plus a player start hook.
 */
using Niku.Models.Data;

public class CoHeartMakibishi : ComboSetting
{
	private readonly shielded_float _HitLen = -1f;
	private readonly shielded_int _comboHitNum = 1;

	public override ComboData.Type type
	{
		get
		{
			return ComboData.Type.HeartMakibishi;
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
	/// _hitid is unused; SeqBattle decides the result.
	/// </summary>
	public override bool isComboStart(int _myid, int _hitid)
	{
		return SeqBattle.Instance.ComboHeartMakibishiStart(_myid,type);
	}
}
