/*
 * Supplies the GroundImpact combo's fixed settings and forwards combo starts to the SeqBattle
 * singleton. Its hit length rises in steps of 18 across a four-entry table chosen by rank.
 */
using System;

using UnityEngine;

using Niku.Models.Data;
using static NIKU_ENUMS;


/// <summary>
/// グランドインパクト
/// </summary>
public class CoGroundImpact : ComboSetting
{
    readonly float[] _HitLenList =
    {
        18.0f,  // アクション大
        36.0f,
        54.0f,
        72.0f   // アクション小
    };
    shielded_int _comboHitNum = 1;


    public override ComboData.Type type { get { return ComboData.Type.GroundImpact; } }
    /// <summary>
    /// Ranks are clamped to 0..3 before the lookup: rank 1 gives 36.0, and rank 10 gives 72.0.
    /// </summary>
    public override float GetComboHitLen(int _rank) { return _HitLenList[Mathf.Clamp(_rank, 0, 3)]; }
    public override bool isBossWeakHit { get { return false; } }
    public override BOSS_KO_TYPE GetBossKoType { get { return BOSS_KO_TYPE.DOWN; } }
    public override bool isAttackPose { get { return false; } }
    public override int GetComboHitNum { get { return _comboHitNum; } }


    public override bool isComboStart(int _myid, int _hitid)
    {
        // The result is SeqBattle's bool; _hitid is not forwarded.
        return SeqBattle.Instance.ComboGroundImpactStart(_myid, type);
    }

    public override void isEnemyComboStart(int _enemyId)
    {
        SeqBattle.Instance.EnemyComboGroundImpactStart(_enemyId);
    }
}
