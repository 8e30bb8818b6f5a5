/*
 * Supplies the OgeretsuSappou combo's fixed settings and forwards combo starts to the SeqBattle
 * singleton. Hit length comes from a four-entry list indexed directly by rank.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using Niku.Models.Data;
using static NIKU_ENUMS;


/// <summary>
/// オゲレツ殺法
/// </summary>
public class CoOgeretsuSappou : ComboSetting
{
    /// <summary>
    /// The entries rise in steps of 70.
    /// </summary>
    readonly List<float> _HitLen = new List<float>()
    {
        210,  // Size4
        280,  // Size4.5
        350,  // Size5
        420   // Size5.5
    };
    shielded_int _comboHitNum = 1;


    public override ComboData.Type type { get { return ComboData.Type.OgeretsuSappou; } }
    /// <summary>
    /// Rank is not clamped, so only 0 to 3 are valid; other values make the List indexer throw
    /// ArgumentOutOfRangeException. Rank 0 gives 210.
    /// </summary>
    public override float GetComboHitLen(int _rank) { return _HitLen[_rank]; }
    public override bool isBossWeakHit { get { return false; } }
    public override BOSS_KO_TYPE GetBossKoType { get { return BOSS_KO_TYPE.DOWN; } }
    public override bool isAttackPose { get { return false; } }
    public override int GetComboHitNum { get { return (int)_comboHitNum; } }


    public override bool isComboStart(int _myid, int _hitid)
    {
        // _hitid is not forwarded.
        return SeqBattle.Instance.ComboOgeretsuSappouStart(_myid, type);
    }

    public override void isEnemyComboStart(int _enemyId)
    {
        SeqBattle.Instance.EnemyComboOgeretsuSappouStart(_enemyId);
    }
}
