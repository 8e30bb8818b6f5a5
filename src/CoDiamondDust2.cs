/*
 * Supplies the DiamondDust2 combo's fixed settings to ComboSetting callers and forwards player and
 * enemy combo starts to the SeqBattle singleton. Hit length grows with rank from a four-entry
 * table.
 */
using System;

using UnityEngine;

using Niku.Models.Data;
using static NIKU_ENUMS;


/// <summary>
/// ダイヤモンドダスト2
/// </summary>
public class CoDiamondDust2 : ComboSetting
{
    readonly float[] _HitLenList =
    {
        64.0f,
        77.0f,
        90.0f,
        102.0f
    };


    shielded_int _comboHitNum = 1;


    public override ComboData.Type type { get { return ComboData.Type.DiamondDust2; } }
    /// <summary>
    /// Clamping keeps any rank inside the table: rank 2 gives 90.0, and rank 9 gives 102.0.
    /// </summary>
    public override float GetComboHitLen(int _rank) { return _HitLenList[Mathf.Clamp(_rank, 0, 3)]; }
    public override bool isBossWeakHit { get { return true; } }
    public override BOSS_KO_TYPE GetBossKoType { get { return BOSS_KO_TYPE.DOWN; } }
    public override bool isAttackPose { get { return false; } }
    public override int GetComboHitNum { get { return _comboHitNum; } }


    public override bool isComboStart(int _myid, int _hitid)
    {
        // _hitid is not used; only the caller's id and this combo's type reach SeqBattle.
        return SeqBattle.Instance.ComboDiamondDust2Start(_myid, type);
    }

    public override void isEnemyComboStart(int _enemyId)
    {
        SeqBattle.Instance.EnemyComboDiamondDust2Start(_enemyId);
    }
}
