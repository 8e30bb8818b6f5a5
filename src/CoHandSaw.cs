/*
 * Supplies the HandSaw combo's fixed settings and forwards combo starts to the SeqBattle
 * singleton. Hit length comes from a public static four-entry list indexed by the clamped rank.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using Niku.Models.Data;
using static NIKU_ENUMS;


/// <summary>
/// ハンドソー
/// </summary>
public class CoHandSaw : ComboSetting
{
    /// <summary>
    /// Because this list is static, every CoHandSaw instance and any outside reader share it. Its
    /// entries rise in steps of 35.
    /// </summary>
    public static readonly List<float> HitLen = new List<float>()
    {
        105,  // Speed3
        140,  // Speed3.5
        175,  // Speed4
        210   // Speed4.5
    };

    shielded_int _comboHitNum = 1;


    public override ComboData.Type type { get { return ComboData.Type.HandSaw; } }
    /// <summary>
    /// Rank 2 gives 175; rank 6 is clamped to 3 and gives 210.
    /// </summary>
    public override float GetComboHitLen(int _rank) { return HitLen[Mathf.Clamp(_rank, 0, 3)]; }
    public override bool isBossWeakHit { get { return true; } }
    public override BOSS_KO_TYPE GetBossKoType { get { return BOSS_KO_TYPE.BLOW; } }
    public override bool isAttackPose { get { return false; } }
    public override int GetComboHitNum { get { return _comboHitNum; } }


    public override bool isComboStart(int _myid, int _hitid)
    {
        return SeqBattle.Instance.ComboHandSawStart(_myid, type);
    }

    public override void isEnemyComboStart(int _enemyId)
    {
        SeqBattle.Instance.EnemyComboHandSawStart(_enemyId);
    }
}
