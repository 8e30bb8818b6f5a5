/*
 * Configures one special move with constant values: 20 hits, weak-hit Decision, a DOWN knockout,
 * no delay or combo, the MED cut-in timing and DIRECTION targeting. SkillExecBranch delegates the
 * move to the SeqBattle singleton. The debug members give a three-turn Stun, the SPLASH_1
 * onomatopoeia and the SPMid cut-in, with each enum converted to int where the property type is
 * int.
 */
using UnityEngine;
using static NIKU_ENUMS;
using Niku.Models.Data;

/// <summary>
/// 猛牛2式
/// </summary>
[System.Serializable]
public class SpRagingOx2 : SingleSpSetting
{
    #region フィールド
    //Hit回数
    readonly shielded_int _skillHitNum = 20;
    #endregion フィールド


    #region プロパティ
    public override Niku.Models.Data.SpecialData.Type type {
        get {
            return Niku.Models.Data.SpecialData.Type.RagingOx2;
        }
    }
    #endregion プロパティ

    /////////////////////////////////////////////////////////////////
    #region public

    /// <summary>
    /// 各スキルのヒット数を取得
    /// </summary>
    public override int GetSkillHitNum()
    {
        // Returns 20 through the readonly field's conversion to int.
        return _skillHitNum;
    }
    public override BossWeakHit GetSkillBossWeakHit()
    {
        return BossWeakHit.Decision;
    }
    public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType()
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
        SeqBattle.Instance.PhaseSP_RagingOx2();
    }
    #region デバッグ用

    /// <summary>
    /// テキスト表示用のカットイン演出
    /// </summary>
    public override int debugCutinEffect
    {
        get
        {
            // Returns SPMid, not the SPNormal kind used by the other debug cut-ins in this group.
            return (int)CutInInfo.EffectDataKind.SPMid;
        }
    }
    public override int debugOnomatopoeiaId
    {
        get
        {
            return (int)ONOMATOPOEIA_ID.SPLASH_1;
        }
    }
    /// <summary>
    /// デバッグ用のステータス変更
    /// </summary>
    public override AddStatusType debugAddStatusType
    {
        get
        {
            return AddStatusType.Stun;
        }
    }
    /// <summary>
    /// デバッグ用のステータス変更ターン数
    /// </summary>
    public override int debugAddStatusTurn
    {
        get
        {
            // A turn count of 3 for the Stun status above.
            return 3;
        }
    }

    #endregion デバッグ用

    #endregion
}
