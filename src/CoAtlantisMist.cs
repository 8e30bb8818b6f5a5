/*
 * Describes the AtlantisMist combo to the battle code: constant boss and pose flags, one hit, and
 * a hit length taken from a static property. Start hooks go through the SeqBattle singleton, and
 * three debug overrides return fixed status values.
 */
using Niku.Models.Data;

public class CoAtlantisMist : ComboSetting
{
	private readonly shielded_int _comboHitNum = 1;

	public override ComboData.Type type
	{
		get
		{
			return ComboData.Type.AtlantisMist;
		}
	}

	/// <summary>
	/// Static, so the length can be read without an instance; the (int) cast drops any fraction of
	/// the product before the value widens back to float.
	/// </summary>
	public static float HitLen
	{
		get
		{
			return (int)NikuMath.MulIntFloat(178, 0.9f);
		}
	}
	/// <summary>
	/// _rank is ignored, so every rank gets the same static length.
	/// </summary>
	public override float GetComboHitLen(int _rank)
	{
		return HitLen;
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
	public override bool isComboStart(int _myid, int _hitid)
	{
		return SeqBattle.Instance.ComboAtlantisMistStart(_myid,type);
	}
	public override void isEnemyComboStart(int _enemyId)
	{
		SeqBattle.Instance.EnemyComboAtlantisMistStart(_enemyId);
	}

	/// <summary>
	/// The three debug overrides together give SpeedDown for 2 turns with a value of 60.
	/// </summary>
	public override AddStatusType debugAddStatusType { get { return AddStatusType.SpeedDown; } }

	public override int debugAddStatusTurn { get { return 2; } }

	public override int debugAddStatusValue { get { return 60; } }
}
