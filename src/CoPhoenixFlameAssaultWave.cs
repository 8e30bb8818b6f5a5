using Niku.Models.Data;

/// <summary>
/// Describes the PhoenixFlameAssaultWave combo to the battle code: boss weak hit true, boss KO type
/// BLOW, no attack pose, one hit and a hit length of -1 at every rank. Start hooks forward to
/// SeqBattle.
/// </summary>
public class CoPhoenixFlameAssaultWave : ComboSetting
{
	private readonly shielded_float _HitLen = -1f;
	private readonly shielded_int _comboHitNum = 1;

	public override ComboData.Type type
	{
		get
		{
			return ComboData.Type.PhoenixFlameAssaultWave;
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
			return NIKU_ENUMS.BOSS_KO_TYPE.BLOW;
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
	/// _hitid is unused; the player id and this type reach SeqBattle.
	/// </summary>
	public override bool isComboStart(int _myid, int _hitid)
	{
		return SeqBattle.Instance.ComboPhoenixFlameAssaultWaveStart(_myid,type);
	}
	public override void isEnemyComboStart(int _enemyId)
	{
		SeqBattle.Instance.EnemyComboPhoenixFlameAssaultWaveStart(_enemyId);
	}
}
