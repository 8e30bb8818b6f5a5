/*
 * Supplies the HenshinPlacard combo's settings and forwards combo starts to the SeqBattle
 * singleton. Hit length is computed from rank using the two proportion constants rather than read
 * from a table.
 */
using System;

using UnityEngine;

using Niku.Models.Data;
using static NIKU_ENUMS;


/// <summary>
/// 変身看板
/// </summary>
public class CoHenshinPlacard : ComboSetting
{
    // 実測値：Length=70 duration=0.1，40kmhにて
    // 弾数1：3.5倍
    // 弾数2：4.0倍
    // 弾数3：4.5倍
    // 弾数4：5.0倍
    // そのうち固定値からの計算になるかもしれないので、子供クラスで設定する形にしておく。
    const double BulletBaseLengthProportion = 3.5;
    /// <summary>
    /// Each rank above 1 adds this amount to the base proportion.
    /// </summary>
    const double BulletAdditionalLengthProportion = 0.5;
    readonly shielded_float _HitLen = -1;   // デザイナーお任せ
    shielded_int _comboHitNum = 1;


    public override ComboData.Type type { get { return ComboData.Type.HenshinPlacard; } }
    /// <summary>
    /// The proportion is 3.5 plus 0.5 per rank above 1, times 35 (70 / 2). Rank 1 gives 122.5 and
    /// rank 4 gives 175. Rank is not clamped, so rank 0 gives 105.
    /// </summary>
    public override float GetComboHitLen(int _rank) { return (float)((_rank - 1) * BulletAdditionalLengthProportion + BulletBaseLengthProportion) * 70 / 2; }
    public override bool isBossWeakHit { get { return true; } }
    public override BOSS_KO_TYPE GetBossKoType { get { return BOSS_KO_TYPE.DOWN; } }
    public override bool isAttackPose { get { return false; } }
    public override int GetComboHitNum { get { return (int)_comboHitNum; } }


    public override bool isComboStart(int _myid, int _hitid)
    {
        return SeqBattle.Instance.ComboHenshinPlacardStart(_myid, type);
    }

    public override void isEnemyComboStart(int _enemyId)
    {
        SeqBattle.Instance.EnemyComboHenshinPlacardStart(_enemyId);
    }
}
