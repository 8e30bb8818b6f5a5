/*
 * Fixed settings for the FossilMania combo, one hit with a DOWN knockout, whose hit length is
 * computed from constants rather than stored, and forwarding of player and enemy combo starts to
 * SeqBattle.Instance.
 */
using UnityEngine;

public class CoFossilMania : ComboSetting
{
#region override

    public override Niku.Models.Data.ComboData.Type type
    {
        get { return Niku.Models.Data.ComboData.Type.FossilMania; }
    }

    private readonly shielded_int _comboHitNum = 1;

    /// <summary>
    /// Static, so it is recomputed on every read and shared by all instances; the (int) cast drops
    /// any fractional part before the value widens back to float.
    /// </summary>
    public static float HitLen
    {
        get { return (int)NikuMath.MulIntFloat( 178, 0.9f ); }
    }
    public override float GetComboHitLen(int _rank)
    {
        return HitLen;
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

    public override bool isComboStart(int _myid, int _hitid)
    {
        // base phase 
        return SeqBattle.Instance.ComboFossilManiaStart(_myid, type);
    }

    public override void isEnemyComboStart(int _enemyId)
    {
        SeqBattle.Instance.EnemyComboFossilManiaStart(_enemyId);
    }


#endregion
}
