/*
 * Supplies the ShieldAttack combo's settings: one hit, a BLOW boss knockout and a Trail back aura.
 * It forwards player and enemy combo starts to the SeqBattle singleton, and debugAssetIdCount is
 * overridden to 4.
 */
using System;

using UnityEngine;

using Niku.Models.Data;
using static NIKU_ENUMS;


/// <summary>
/// シールドアタック
/// </summary>
public class CoShieldAttack : ComboSetting
{
    // そのうち固定値からの計算になるかもしれないので、子供クラスで設定する形にしておく。
    readonly shielded_float _HitLen = -1;   // デザイナーお任せ
    shielded_int _comboHitNum = 1;


    public override ComboData.Type type { get { return ComboData.Type.ShieldAttack; } }
    /// <summary>
    /// Returns the field set to -1, whatever _rank is.
    /// </summary>
    public override float GetComboHitLen(int _rank) { return _HitLen; }
    public override bool isBossWeakHit { get { return false; } }
    public override BOSS_KO_TYPE GetBossKoType { get { return BOSS_KO_TYPE.BLOW; } }
    public override bool isAttackPose { get { return false; } }
    public override int GetComboHitNum { get { return (int)_comboHitNum; } }
    protected override int debugAssetIdCount { get { return 4; } }
    public override BackAuraEffectType GetBackAuraEffectType { get { return BackAuraEffectType.Trail; } }


    public override bool isComboStart(int _myid, int _hitid)
    {
        // Only _myid and this combo's type reach SeqBattle; its bool is returned unchanged.
        return SeqBattle.Instance.ComboShieldAttackStart(_myid, type);
    }

    public override void isEnemyComboStart(int _enemyId)
    {
        SeqBattle.Instance.EnemyComboShieldAttackStart(_enemyId);
    }
}
