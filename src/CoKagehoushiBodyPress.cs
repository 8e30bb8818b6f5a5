/*
 * Supplies settings for the KagehousiBodyPress combo type, one hit with a DOWN boss knockout, and
 * forwards player and enemy combo starts to the SeqBattle singleton.
 */
using System;

using Niku.Models.Data;
using static NIKU_ENUMS;


/// <summary>
/// 影法師ボディプレス
/// </summary>
public class CoKagehoushiBodyPress : ComboSetting
{
    // そのうち固定値からの計算になるかもしれないので、子供クラスで設定する形にしておく。
    readonly shielded_float _HitLen = -1;   // デザイナーお任せ
    shielded_int _comboHitNum = 1;


    public override ComboData.Type type { get { return ComboData.Type.KagehousiBodyPress; } }
    /// <summary>
    /// Returns the field set to -1, whatever _rank is.
    /// </summary>
    public override float GetComboHitLen(int _rank) { return _HitLen; }
    public override bool isBossWeakHit { get { return false; } }
    public override BOSS_KO_TYPE GetBossKoType { get { return BOSS_KO_TYPE.DOWN; } }
    public override bool isAttackPose { get { return false; } }
    public override int GetComboHitNum { get { return (int)_comboHitNum; } }


    public override bool isComboStart(int _myid, int _hitid)
    {
        // _hitid is not used; the result is SeqBattle's bool.
        return SeqBattle.Instance.ComboKagehoushiBodyPressStart(_myid, type);
    }

    public override void isEnemyComboStart(int _enemyId)
    {
        // Enemy starts pass only the enemy id.
        SeqBattle.Instance.EnemyComboKagehoushiBodyPressStart(_enemyId);
    }
}
