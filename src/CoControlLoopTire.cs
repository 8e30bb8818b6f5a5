/*
 * Describes the ControlLoopTire combo, whose hit length grows with rank from a four-entry table,
 * and forwards player and enemy combo starts to SeqBattle.Instance.
 */
using UnityEngine;

public class CoControlLoopTire : ComboSetting
{
    /// <summary>
    /// Indexed by rank 0 to 3; GetComboHitLen clamps to that range, so the table must keep four
    /// entries.
    /// </summary>
    private readonly float[] _HitLenList = new float[] { 160f, 175f, 200f, 230f };
    #region override

    public override Niku.Models.Data.ComboData.Type type
    {
        get { return Niku.Models.Data.ComboData.Type.ControlLoopTire; }
    }

    private readonly shielded_int _comboHitNum = 1;

    public override float GetComboHitLen(int _rank)
    {
        // Clamp keeps the index in range: rank 2 gives 200, rank 7 gives 230, and rank -1 gives
        // 160.
        return _HitLenList[Mathf.Clamp(_rank, 0, 3)];
    }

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

    public override bool isComboStart(int _myid, int _hitid)
    {
        // base phase
        return SeqBattle.Instance.ComboControlLoopTireStart(_myid, type);
    }

    public override void isEnemyComboStart(int _enemyId)
    {
        SeqBattle.Instance.EnemyComboControlLoopTireStart(_enemyId);
    }

    #endregion
};
