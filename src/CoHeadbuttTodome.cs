/*
 * Supplies settings for the FinishingHeadbutt combo type, one hit with a DOWN boss knockout, and
 * forwards player and enemy combo starts to the SeqBattle singleton.
 */
using System;

using UnityEngine;

using Niku.Models.Data;
using static NIKU_ENUMS;


/// <summary>
/// 頭突き乱舞
/// </summary>
public class CoHeadbuttTodome : ComboSetting
{
    // そのうち固定値からの計算になるかもしれないので、子供クラスで設定する形にしておく。
    readonly shielded_float _HitLen = -1;   // デザイナーお任せ
    shielded_int _comboHitNum = 1;


    public override ComboData.Type type { get { return ComboData.Type.FinishingHeadbutt; } }
    /// <summary>
    /// Rank is ignored; the field set to -1 comes back for every rank.
    /// </summary>
    public override float GetComboHitLen(int _rank) { return _HitLen; }
    public override bool isBossWeakHit { get { return false; } }
    public override BOSS_KO_TYPE GetBossKoType { get { return BOSS_KO_TYPE.DOWN; } }
    public override bool isAttackPose { get { return false; } }
    public override int GetComboHitNum { get { return (int)_comboHitNum; } }


    public override bool isComboStart(int _myid, int _hitid)
    {
        // _hitid is unused, and the returned bool comes straight from SeqBattle.
        return SeqBattle.Instance.ComboHeadbuttTodomeStart(_myid, type);
    }

    public override void isEnemyComboStart(int _enemyId)
    {
        SeqBattle.Instance.EnemyComboHeadbuttTodomeStart(_enemyId);
    }
}
