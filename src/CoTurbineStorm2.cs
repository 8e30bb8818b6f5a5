/*
 * Fixed settings for the TurbineStorm2 combo, one hit with a BLOW knockout and no boss weak hit;
 * player and enemy combo starts are forwarded to SeqBattle.Instance, and a debug override sets an
 * asset id count.
 */
using UnityEngine;

public class CoTurbineStorm2 : ComboSetting
{
    private readonly shielded_float _HitLen = -1.0f;
    #region override

    public override Niku.Models.Data.ComboData.Type type
    {
        get { return Niku.Models.Data.ComboData.Type.TurbineStorm2; }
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
        get { return NIKU_ENUMS.BOSS_KO_TYPE.BLOW; }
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
    /// _hitid is ignored; SeqBattle decides the result.
    /// </summary>
    public override bool isComboStart(int _myid, int _hitid)
    {
        // base phase 
        return SeqBattle.Instance.ComboTurbineStorm2Start(_myid, type);
    }

    public override void isEnemyComboStart(int _enemyId)
    {
        SeqBattle.Instance.EnemyComboTurbineStorm2Start(_enemyId);
    }
    /// <summary>
    /// Protected debug override returning 2, readable only from ComboSetting and its subclasses.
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
