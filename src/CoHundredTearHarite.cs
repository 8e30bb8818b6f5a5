/// <summary>
/// Sets the HundredTearHarite combo's type, no boss weak hit and a DOWN knockout, and forwards
/// player and enemy combo starts to SeqBattle.Instance; it defines no fields.
/// </summary>
public class CoHundredTearHarite : ComboSetting
{
    #region override

    public override Niku.Models.Data.ComboData.Type type
    {
        get { return Niku.Models.Data.ComboData.Type.HundredTearHarite; }
    }

    public override bool isBossWeakHit
    {
        get { return false; }
    }

    public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType
    {
        get { return NIKU_ENUMS.BOSS_KO_TYPE.DOWN; }
    }

    /// <summary>
    /// Returns SeqBattle's flag; _hitid is unused.
    /// </summary>
    public override bool isComboStart(int _myid, int _hitid)
    {
        // base phase 
        return SeqBattle.Instance.ComboHundredTearHariteStart(_myid, type);
    }

    public override void isEnemyComboStart(int _enemyId)
    {
        SeqBattle.Instance.EnemyComboHundredTearHariteStart(_enemyId);
    }

    #endregion
}
