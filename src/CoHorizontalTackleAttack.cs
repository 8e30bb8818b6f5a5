/*
 * Supplies fixed combo answers for the horizontal tackle attack: weak hits count on bosses, bosses
 * are knocked out with the blow effect, the attack pose is shown and the combo counts one hit. It
 * also picks a hit length from a four-step table by rank, and starting the combo is handed to
 * SeqBattle.
 */
using System;
using UnityEngine;
using Niku.Models.Data;

public class CoHorizontalTackleAttack : ComboSetting
{
    readonly float[] _HitLenList = new float[] { 64.0f, 77.0f, 90.0f, 102.0f };
    readonly shielded_int _comboHitNum = 1;

    public override ComboData.Type type { get { return ComboData.Type.HorizontalTackleAttack; } }

    public override float GetComboHitLen(int _rank)
    {
        // The rank is clamped to 0..3 before indexing, so rank -2 gives 64, rank 2 gives 90 and
        // rank 9 gives 102. No rank can index outside the four entries.
        return _HitLenList[Mathf.Clamp(_rank, 0, 3)];
    }

    // ボスにウイーク攻撃を当てたかどうか
    public override bool isBossWeakHit { get { return true; } }

    // ボスを倒す際の演出
    public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType { get { return NIKU_ENUMS.BOSS_KO_TYPE.BLOW; } }

    // 攻撃演出をたまに入れる
    public override bool isAttackPose
    {
        get
        {
            return true;
        }
    }

    public override int GetComboHitNum
    {
        get
        {
            return _comboHitNum;
        }
    }

    public override bool isComboStart(int _myid, int _hitid) { return SeqBattle.Instance.ComboVerticalTackleAttackStart(_myid, type); }
}
