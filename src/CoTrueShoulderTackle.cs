/*
 * Fixed settings for the TrueShoulderTackle combo, one hit with a DOWN knockout and no boss weak
 * hit, plus debug status overrides; player and enemy combo starts are forwarded to
 * SeqBattle.Instance.
 */
using UnityEngine;

public class CoTrueShoulderTackle : ComboSetting
{
    private readonly shielded_float _HitLen = -1.0f;

    #region override

    public override Niku.Models.Data.ComboData.Type type
    {
        get { return Niku.Models.Data.ComboData.Type.TrueShoulderTackle; }
    }

    private readonly shielded_int _comboHitNum = 1;

    /// <summary>
    /// Returns -1 for every rank.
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
    /// _hitid is unused; SeqBattle's flag is returned.
    /// </summary>
    public override bool isComboStart(int _myid, int _hitid)
    {
        // base phase 
        return SeqBattle.Instance.ComboTrueShoulderTackleStart(_myid, type);
    }

    /// <summary>
    /// Passes the enemy id on and returns nothing.
    /// </summary>
    public override void isEnemyComboStart(int _enemyId)
    {
        SeqBattle.Instance.EnemyComboTrueShoulderTackleStart(_enemyId);
    }

    #region DEBUG ADDSTATUS

    /// <summary>
    /// Debug overrides give Stun as the status type, 2 from debugAddStatusTurn and 75 from
    /// debugAddStatusValue.
    /// </summary>
    public override AddStatusType debugAddStatusType
    {
        get { return AddStatusType.Stun; }
    }

    public override int debugAddStatusTurn
    {
        get { return 2; }
    }

    public override int debugAddStatusValue
    {
        get { return 75; }
    }

    #endregion

    #endregion
};
