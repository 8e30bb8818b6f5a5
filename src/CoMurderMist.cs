/*
 * Supplies the MurderMist combo's fixed settings and forwards combo starts to the SeqBattle
 * singleton. Hit length comes from a four-entry list indexed directly by rank.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using Niku.Models.Data;
using static NIKU_ENUMS;


/// <summary>
/// マーダーミスト
/// </summary>
public class CoMurderMist : ComboSetting
{
    /// <summary>
    /// The entries rise in steps of 70.
    /// </summary>
    readonly List<float> _HitLen = new List<float>()
    {
        210,
        280,
        350,
        420
    };
    shielded_int _comboHitNum = 1;


    public override ComboData.Type type { get { return ComboData.Type.MurderMist; } }
    /// <summary>
    /// The index is not clamped, so _rank must be 0 to 3. Any other value makes the List indexer
    /// throw ArgumentOutOfRangeException. Rank 2 gives 350.
    /// </summary>
    public override float GetComboHitLen(int _rank) { return _HitLen[_rank]; }
    public override bool isBossWeakHit { get { return false; } }
    public override BOSS_KO_TYPE GetBossKoType { get { return BOSS_KO_TYPE.DOWN; } }
    public override bool isAttackPose { get { return false; } }
    public override int GetComboHitNum { get { return (int)_comboHitNum; } }


    public override bool isComboStart(int _myid, int _hitid)
    {
        // _hitid is not passed on; the bool comes from SeqBattle.
        return SeqBattle.Instance.ComboMurderMistStart(_myid, type);
    }

    public override void isEnemyComboStart(int _enemyId)
    {
        SeqBattle.Instance.EnemyComboMurderMistStart(_enemyId);
    }
}
