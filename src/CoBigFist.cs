/// <summary>
/// Holds the fixed settings of the BigFist combo, a single hit that counts as a boss weak hit with
/// a DOWN knockout, and forwards combo start to the matching SeqBattle.Instance methods.
/// </summary>
public class CoBigFist : ComboSetting
{
    private readonly shielded_float _HitLen = -1.0f;
    #region override

    public override Niku.Models.Data.ComboData.Type type
    {
        get { return Niku.Models.Data.ComboData.Type.BigFist; }
    }

    private readonly shielded_int _comboHitNum = 1;

    /// <summary>
    /// Returns the same -1 for any rank, as _rank is ignored.
    /// </summary>
    public override float GetComboHitLen(int _rank)
    {
        return _HitLen;
    }

    public override bool isBossWeakHit
    {
        get { return true; }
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
    /// Returns SeqBattle's result as is, passing this class's own type; _hitid is unused.
    /// </summary>
    public override bool isComboStart(int _myid, int _hitid)
    {
        // base phase 
        return SeqBattle.Instance.ComboBigFistStart(_myid, type);
    }

    public override void isEnemyComboStart(int _enemyId)
    {
        SeqBattle.Instance.EnemyComboBigFistStart(_enemyId);
    }

    #endregion
}
