/*
 * Describes the GaramMasalaThumbing combo to the battle code: boss weak hit false, boss KO type
 * DOWN, no attack pose, one hit and a hit length of -1 at any rank. Start hooks go to SeqBattle,
 * and the debug overrides give fixed status values.
 */
using Niku.Models.Data;

public class CoGaramMasalaThumbing : ComboSetting
{
	private readonly shielded_float _HitLen = -1f;
	private readonly shielded_int _comboHitNum = 1;

	public override ComboData.Type type
	{
		get
		{
			return ComboData.Type.GaramMasalaThumbing;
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
	/// _hitid is unused; the player id and this type decide the result inside SeqBattle.
	/// </summary>
	public override bool isComboStart(int _myid, int _hitid)
	{
		return SeqBattle.Instance.ComboGaramMasalaThumbingStart(_myid,type);
	}
	public override void isEnemyComboStart(int _enemyId)
	{
		SeqBattle.Instance.EnemyComboGaramMasalaThumbingStart(_enemyId);
	}

	/// <summary>
	/// The debug pair is PowerDown with a value of 50.
	/// </summary>
	public override AddStatusType debugAddStatusType { get { return AddStatusType.PowerDown; }	}

	public override int debugAddStatusValue { get { return 50; } }
}
