/*
 * Supplies the ThunderSpear combo's settings: three hits, a BLOW boss knockout and a Trail back
 * aura. It forwards player and enemy combo starts to the SeqBattle singleton.
 */
using System;

using UnityEngine;

using Niku.Models.Data;
using static NIKU_ENUMS;


/// <summary>
/// サンダースピア
/// </summary>
public class CoThunderSpear : ComboSetting
{
    // そのうち固定値からの計算になるかもしれないので、子供クラスで設定する形にしておく。
    readonly shielded_float _HitLen = -1;   // デザイナーお任せ
    shielded_int _comboHitNum = 3;


    public override ComboData.Type type { get { return ComboData.Type.ThunderSpear; } }
    /// <summary>
    /// Rank has no effect; the field set to -1 is always returned.
    /// </summary>
    public override float GetComboHitLen(int _rank) { return _HitLen; }
    public override bool isBossWeakHit { get { return false; } }
    public override BOSS_KO_TYPE GetBossKoType { get { return BOSS_KO_TYPE.BLOW; } }
    public override bool isAttackPose { get { return false; } }
    public override int GetComboHitNum { get { return (int)_comboHitNum; } }
    public override ComboSetting.BackAuraEffectType GetBackAuraEffectType { get { return ComboSetting.BackAuraEffectType.Trail; } }


    public override bool isComboStart(int _myid, int _hitid)
    {
        // _hitid is not passed on; the bool comes straight from SeqBattle.
        return SeqBattle.Instance.ComboThunderSpearStart(_myid, type);
    }

    public override void isEnemyComboStart(int _enemyId)
    {
        // Enemy starts pass only the enemy id and return nothing.
        SeqBattle.Instance.EnemyComboThunderSpearStart(_enemyId);
    }
}
