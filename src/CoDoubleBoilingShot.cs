/// <summary>
/// Fixed settings for the DoubleBoilingShot combo: a single hit that is a boss weak hit, with a
/// DOWN knockout and no attack pose; player and enemy combo starts go to SeqBattle.Instance.
/// </summary>
public class CoDoubleBoilingShot : ComboSetting
{
    #region override

    public override Niku.Models.Data.ComboData.Type type
    {
        get { return Niku.Models.Data.ComboData.Type.DoubleBoilingShot; }
    }

    private readonly shielded_int _comboHitNum = 1;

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
    /// Passes _myid and type to SeqBattle, and its boolean is the result; _hitid is not used.
    /// </summary>
    public override bool isComboStart(int _myid, int _hitid)
    {
        // base phase 
        return SeqBattle.Instance.ComboDoubleBoilingShotStart(_myid, type);
    }

    public override void isEnemyComboStart(int _enemyId)
    {
        SeqBattle.Instance.EnemyComboDoubleBoilingShotStart(_enemyId);
    }

    #endregion
}
