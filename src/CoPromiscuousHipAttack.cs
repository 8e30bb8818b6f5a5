/*
 * Fixed settings for the PromiscuousHipAttack combo: one hit, no boss weak hit, a DOWN knockout
 * and no attack pose; player and enemy combo starts are forwarded to SeqBattle.Instance.
 */
using UnityEngine;

public class CoPromiscuousHipAttack : ComboSetting
{
    #region override

    public override Niku.Models.Data.ComboData.Type type
    {
        get { return Niku.Models.Data.ComboData.Type.PromiscuousHipAttack; }
    }
    /// <summary>
    /// Single hit, returned by GetComboHitNum.
    /// </summary>
    private readonly shielded_int _comboHitNum = 1;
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
    /// Passes only _myid and type; SeqBattle's boolean is returned.
    /// </summary>
    public override bool isComboStart(int _myid, int _hitid)
    {
        // base phase 
        return SeqBattle.Instance.ComboPromiscuousHipAttackStart(_myid, type);
    }

    public override void isEnemyComboStart(int _enemyId)
    {
        SeqBattle.Instance.EnemyComboPromiscuousHipAttackStart(_enemyId);
    }
#endregion
};
