/*
 * Fixed settings for the WashAssShower combo: a single boss-weak hit with a DOWN knockout and a
 * positive hit length; player and enemy combo starts are forwarded to SeqBattle.Instance.
 */
using UnityEngine;

public class CoWashAssShower : ComboSetting
{
    /// <summary>
    /// 30, returned for every rank, where most combos here use -1.
    /// </summary>
    private readonly shielded_float _HitLen = 30.0f;
#region override

    public override Niku.Models.Data.ComboData.Type type
    {
        get { return Niku.Models.Data.ComboData.Type.WashAssShower; }
    }

    private readonly shielded_int _comboHitNum = 1;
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

    public override int GetComboHitNum
    {
        get { return _comboHitNum; }
    }

    /// <summary>
    /// _hitid is unused; SeqBattle's flag is returned.
    /// </summary>
    public override bool isComboStart(int _myid, int _hitid)
    {
        // base phase 
        return SeqBattle.Instance.ComboWashAssShowerStart(_myid, type);
    }

    public override void isEnemyComboStart(int _enemyId)
    {
        SeqBattle.Instance.EnemyComboWashAssShowerStart(_enemyId);
    }


#endregion
}
