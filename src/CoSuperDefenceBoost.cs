/*
 * Fixed settings for the SuperDefenceBoost combo, one hit with a DOWN knockout and no boss weak
 * hit; starting it goes to SeqBattle.Instance with both ids.
 */
using UnityEngine;

public class CoSuperDefenceBoost : ComboSetting
{
    private readonly shielded_float _HitLen = -1.0f;

    #region override

    public override Niku.Models.Data.ComboData.Type type
    {
        get { return Niku.Models.Data.ComboData.Type.SuperDefenceBoost ; }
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
    /// Unlike the other combo starts in these classes, this one passes _hitid on to SeqBattle along
    /// with _myid and type, and returns SeqBattle's answer.
    /// </summary>
    public override bool isComboStart(int _myid, int _hitid)
    {
        // base phase
        return SeqBattle.Instance.ComboSuperDefenceBoostStart(_myid, _hitid, type);
    }

    #endregion
};
