/*
 * Supplies the TatsumakiJugoku combo's fixed settings, one hit with a DOWN boss knockout, and
 * forwards player and enemy combo starts to the SeqBattle singleton.
 */
using System;

using UnityEngine;

using Niku.Models.Data;
using static NIKU_ENUMS;


/// <summary>
/// 竜巻地獄
/// </summary>
public class CoTatsumakiJugoku : ComboSetting
{
    // そのうち固定値からの計算になるかもしれないので、子供クラスで設定する形にしておく。
    readonly shielded_float _HitLen = -1;   // デザイナーお任せ
    shielded_int _comboHitNum = 1;


    public override ComboData.Type type { get { return ComboData.Type.TatsumakiJugoku; } }
    /// <summary>
    /// Every rank returns the field set to -1.
    /// </summary>
    public override float GetComboHitLen(int _rank) { return _HitLen; }
    public override bool isBossWeakHit { get { return false; } }
    public override BOSS_KO_TYPE GetBossKoType { get { return BOSS_KO_TYPE.DOWN; } }
    public override bool isAttackPose { get { return false; } }
    public override int GetComboHitNum { get { return (int)_comboHitNum; } }


    public override bool isComboStart(int _myid, int _hitid)
    {
        // type here is TatsumakiJugoku, so SeqBattle receives this combo's own type; _hitid is
        // unused.
        return SeqBattle.Instance.ComboLongHornBoomerangStart(_myid, type);
    }

    public override void isEnemyComboStart(int _enemyId)
    {
        SeqBattle.Instance.EnemyComboLongHornBoomerangStart(_enemyId);
    }
}
