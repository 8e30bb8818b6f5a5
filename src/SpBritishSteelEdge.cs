/*
 * Supplies the fixed parameters of one special move to the battle code: 20 hits, weak-hit
 * Decision, a DOWN knockout, no delay or combo, the MED cut-in timing and DIRECTION targeting.
 * Each member returns a constant, so results do not depend on call order. The move is started
 * through SkillExecBranch rather than InputSkillExecBranch. The debug properties describe a
 * three-turn Stun with the fall flag set to true.
 */
using System;
using static NIKU_ENUMS;
using Niku.Models.Data;

/// <summary>
/// ブリティッシュ・スチールエッジ
/// </summary>
[Serializable]
public class SpBritishSteelEdge : SingleSpSetting
{
    #region フィールド
    //Hit回数
    readonly shielded_int _skillHitNum = 20;
    #endregion フィールド


    #region プロパティ
    public override SpecialData.Type type
    {
        get
        {
            return SpecialData.Type.BritishSteelEdge;
        }
    }
    #endregion


    #region public
    /// <summary>
    /// 各スキルのヒット数を取得
    /// </summary>
    public override int GetSkillHitNum()
    {
        // Converts the readonly field to int, yielding 20 on every call.
        return _skillHitNum;
    }
    public override BossWeakHit GetSkillBossWeakHit()
    {
        return BossWeakHit.Decision;
    }

    public override BOSS_KO_TYPE GetBossKoType()
    {
        return BOSS_KO_TYPE.DOWN;
    }

    public override bool GetDelayFlg()
    {
        return false;
    }

    public override bool GetComboFlg()
    {
        return false;
    }
    public override SKLCUTTM GetCutinTM()
    {
        return SKLCUTTM.MED;
    }
    public override SKLTARGET GetTargetType()
    {
        return SKLTARGET.DIRECTION;
    }

    public override void SkillExecBranch()
    {
        // Delegates the whole phase to the SeqBattle singleton; nothing is returned or stored
        // here.
        SeqBattle.Instance.PhaseSPBritishSteelEdge();
    }

    public override AddStatusType debugAddStatusType
    {
        get
        {
            return AddStatusType.Stun;
        }
    }
    public override int debugAddStatusTurn
    {
        get
        {
            return 3;
        }
    }
    public override bool debugFallFlag
    {
        get
        {
            return true;
        }
    }
    public override int debugCutinEffect
    {
        get
        {
            return (int)CutInInfo.EffectDataKind.SPNormal;
        }
    }
    public override int debugOnomatopoeiaId
    {
        get
        {
            return (int)ONOMATOPOEIA_ID.SPLASH_1;
        }
    }
    #endregion public
}
