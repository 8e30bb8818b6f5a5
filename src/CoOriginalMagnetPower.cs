using Niku.Models.Data;

/// <summary>
/// Describes the OriginalMagnetPower combo to the battle code: boss weak hit true, boss KO type
/// DOWN, attack pose true and one hit. The player start hook forwards to SeqBattle.
/// </summary>
public class CoOriginalMagnetPower : ComboSetting
{
	private readonly shielded_int _comboHitNum=1;

	public override ComboData.Type type
	{
		get
		{
			return ComboData.Type.OriginalMagnetPower;
		}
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
	/// _hitid is unused; SeqBattle decides the bool.
	/// </summary>
	public override bool isComboStart(int _myid, int _hitid)
	{
		return SeqBattle.Instance.ComboOriginalMagnetPowerStart(_myid,type);
	}
	
}
