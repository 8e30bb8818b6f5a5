/// <summary>
/// Fixed settings for the HumanizationRay combo, one hit with a DOWN knockout and no boss weak hit,
/// plus debug status overrides; the player-side start is forwarded to
/// SeqBattle.Instance.ComboHumanizationRayStart.
/// </summary>
public class CoHumanizationRay : ComboSetting
{
    private readonly shielded_float _HitLen = -1.0f;

    #region override

    public override Niku.Models.Data.ComboData.Type type
    {
        get { return Niku.Models.Data.ComboData.Type.HumanizationRay; }
    }

    private readonly shielded_int _comboHitNum = 1;

    /// <summary>
    /// Any rank gives -1.
    /// </summary>
    public override float GetComboHitLen(int _rank)
    {
        return _HitLen;
    }

    public override bool isBossWeakHit
    {
        get { return false; }
    }

    public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType
    {
        get { return NIKU_ENUMS.BOSS_KO_TYPE.DOWN; }
    }

    public override bool isAttackPose
    {
        get { return false; }
    }


    public override int GetComboHitNum
    {
        get { return _comboHitNum; }
    }

    /// <summary>
    /// _hitid is ignored; SeqBattle's flag is returned.
    /// </summary>
    public override bool isComboStart(int _myid, int _hitid)
    {
        // base phase
        return SeqBattle.Instance.ComboHumanizationRayStart(_myid, type);
    }

    /// <summary>
    /// Debug overrides give PowerDown as the status type, 3 from debugAddStatusTurn and 50 from
    /// debugAddStatusValue.
    /// </summary>
    public override AddStatusType debugAddStatusType
    {
        get { return AddStatusType.PowerDown; }
    }

    public override int debugAddStatusTurn
    {
        get { return 3; }
    }

    public override int debugAddStatusValue
    {
        get { return 50; }
    }

    #endregion
};
