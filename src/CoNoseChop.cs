using System;
using System.Collections.Generic;

using UnityEngine;

using Niku.Models.Data;
using static NIKU_ENUMS;


/// <summary>
/// 鼻裂き
/// </summary>
public class CoNoseChop : ComboSetting
{
    // (PlayerMovement.MaxMovingSpeed * 3.6)倍になるような数値を与える
    readonly List<int> _HitLenModifier = new List<int>()
    {
        3,  // Speed3
        4,  // Speed3.5
        5,  // Speed4
        6   // Speed4.5
    };
    shielded_int _comboHitNum = 1;


    public override ComboData.Type type { get { return ComboData.Type.NoseChop; } }
    /// <summary>
    /// The int product is converted to float: rank 1 gives 4 * 70 = 280, and rank 3 gives 420. Rank
    /// is not clamped; values outside 0..3 make the List indexer throw ArgumentOutOfRangeException.
    /// </summary>
    public override float GetComboHitLen(int _rank) { return _HitLenModifier[_rank] * 70; }
    public override bool isBossWeakHit { get { return false; } }
    public override BOSS_KO_TYPE GetBossKoType { get { return BOSS_KO_TYPE.DOWN; } }
    public override bool isAttackPose { get { return false; } }
    public override int GetComboHitNum { get { return (int)_comboHitNum; } }


    public override bool isComboStart(int _myid, int _hitid)
    {
        // _hitid is unused; the result is SeqBattle's bool.
        return SeqBattle.Instance.ComboNoseChopStart(_myid, type);
    }

    public override void isEnemyComboStart(int _enemyId)
    {
        SeqBattle.Instance.EnemyComboNoseChopStart(_enemyId);
    }
}
