/*
 * Fixed settings for the MaskHunting combo, one hit with a DOWN knockout and no boss weak hit,
 * plus two debug overrides; player and enemy combo starts are forwarded to SeqBattle.Instance.
 */
using UnityEngine;

public class CoMaskHunting : ComboSetting
{
    private readonly shielded_float _HitLen = -1.0f;

    #region override

    public override Niku.Models.Data.ComboData.Type type
    {
        get { return Niku.Models.Data.ComboData.Type.MaskHunting; }
    }

    private readonly shielded_int _comboHitNum = 1;

    /// <summary>
    /// Returns -1 for any rank.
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
    /// _hitid is unused; the result is SeqBattle's.
    /// </summary>
    public override bool isComboStart(int _myid, int _hitid)
    {
        // base phase 
        return SeqBattle.Instance.ComboMaskHuntingStart(_myid, type);
    }

    public override void isEnemyComboStart(int _enemyId)
    {
        SeqBattle.Instance.EnemyComboMaskHuntingStart(_enemyId);
    }

    /// <summary>
    /// Debug overrides return 1000 from debugAddStatusValue and an asset id count of 2.
    /// </summary>
    public override int debugAddStatusValue
    {
        get { return 1000; }
    }
    /// <summary>
    /// Protected, so only ComboSetting code and its subclasses can read this count of 2.
    /// </summary>
    protected override int debugAssetIdCount
    {
        get
        {
            return 2;
        }
    }

    #endregion
};
