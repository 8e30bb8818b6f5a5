/*
 * Fixed settings for the SmokeDischarger combo, a five-hit move with a DOWN knockout and no boss
 * weak hit, plus debug status overrides; player and enemy starts are forwarded to
 * SeqBattle.Instance.
 */
using UnityEngine;

public class CoSmokeDischarger : ComboSetting
{
    private readonly shielded_float _HitLen = -1.0f;

    #region override

    public override Niku.Models.Data.ComboData.Type type
    {
        get { return Niku.Models.Data.ComboData.Type.SmokeDischarger; }
    }

    /// <summary>
    /// Five hits, reported through GetComboHitNum.
    /// </summary>
    private readonly shielded_int _comboHitNum = 5;

    /// <summary>
    /// Returns -1 at any rank.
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
    /// _hitid is unused; SeqBattle decides the result.
    /// </summary>
    public override bool isComboStart(int _myid, int _hitid)
    {
        // base phase 
        return SeqBattle.Instance.ComboSmokeDischagerStart(_myid, type);
    }

    public override void isEnemyComboStart(int _enemyId)
    {
        SeqBattle.Instance.EnemyComboSmokeDischagerStart(_enemyId);
    }

    #region DEBUG addstatus
    /// <summary>
    /// Debug overrides give SpeedDown as the status type, 3 from debugAddStatusTurn and 50 from
    /// debugAddStatusValue.
    /// </summary>
    public override AddStatusType debugAddStatusType
    {
        get { return AddStatusType.SpeedDown; }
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
    #endregion
};
