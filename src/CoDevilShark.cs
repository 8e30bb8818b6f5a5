/*
 * Supplies the DevilShark combo's fixed settings to ComboSetting callers and hands combo starts,
 * for the player or for an enemy, to the SeqBattle singleton. Hit length comes from a four-entry
 * table picked by rank.
 */
using System;

using UnityEngine;

using Niku.Models.Data;
using static NIKU_ENUMS;


/// <summary>
/// デビルシャーク
/// </summary>
public class CoDevilShark : ComboSetting
{
    readonly float[] _HitLenList =
    {
        76.8f,  // アクション大
        92.4f,
        108.0f,
        122.4f  // アクション小
    };
    shielded_int _comboHitNum = 1;


    public override ComboData.Type type { get { return ComboData.Type.DevilShark; } }
    /// <summary>
    /// Rank is clamped to 0..3 before the lookup, so rank 7 reads 122.4 and rank -1 reads 76.8
    /// instead of throwing.
    /// </summary>
    public override float GetComboHitLen(int _rank) { return _HitLenList[Mathf.Clamp(_rank, 0, 3)]; }
    public override bool isBossWeakHit { get { return true; } }
    public override BOSS_KO_TYPE GetBossKoType { get { return BOSS_KO_TYPE.DOWN; } }
    public override bool isAttackPose { get { return false; } }
    public override int GetComboHitNum { get { return _comboHitNum; } }
    protected override int debugAssetIdCount { get { return 3; } }


    public override bool isComboStart(int _myid, int _hitid)
    {
        // _hitid is not passed on; the bool comes straight from SeqBattle.
        return SeqBattle.Instance.ComboDevilSharkStart(_myid, type);
    }

    public override void isEnemyComboStart(int _enemyId)
    {
        SeqBattle.Instance.EnemyComboDevilSharkStart(_enemyId);
    }
}
