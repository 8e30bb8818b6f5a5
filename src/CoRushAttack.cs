/*
 * Supplies fixed combo answers for the rush attack: weak hits count on bosses, bosses are knocked
 * out with the blow effect, no attack pose is shown and the combo counts one hit. Starting the
 * combo for a player or for an enemy is handed to the matching SeqBattle method.
 */
using System;
using UnityEngine;
using Niku.Models.Data;

public class CoRushAttack : ComboSetting
{
    /// <summary>
    /// The same -1.0 is returned as the hit length for every rank, since GetComboHitLen ignores its
    /// argument.
    /// </summary>
    readonly shielded_float _HitLen = -1.0f;
    readonly shielded_int _comboHitNum = 1;

    // 種類を選択
    public override ComboData.Type type { get { return ComboData.Type.RushAttack; } }

    // ヒットのボールの半径取得
    public override float GetComboHitLen(int _rank) { return _HitLen; }

    // ボスにウイーク攻撃を当てたかどうか
    public override bool isBossWeakHit { get { return true; } }

    // ボスを倒す際の演出
    public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType { get { return NIKU_ENUMS.BOSS_KO_TYPE.BLOW; } }

    // 攻撃演出をたまに入れる
    public override bool isAttackPose
    {
        get
        {
            // Unlike the two tackle settings, this combo asks for no attack pose.
            return false;
        }
    }

    public override int GetComboHitNum
    {
        get
        {
            return _comboHitNum;
        }
    }

    // コンボ開始
    public override bool isComboStart(int _myid, int _hitid) { return SeqBattle.Instance.ComboRushAttackStart(_myid, type); }


    // 敵がコンボを発動時の処理
    public override void isEnemyComboStart(int _enemyId) { SeqBattle.Instance.EnemyComboRushAttackStart(_enemyId); }
}
