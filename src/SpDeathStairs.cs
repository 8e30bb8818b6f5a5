/*
 * Holds the fixed battle parameters of one special move: 3 hits, weak-hit Decision, a DOWN
 * knockout, no delay or combo, the MED cut-in timing and DIRECTION targeting. The values come from
 * constant overrides, so the object carries nothing beyond its readonly hit count. SkillExecBranch
 * hands the move to the SeqBattle singleton. The debug members describe a PowerDown status of
 * value 50 lasting 3 turns, plus the SPLASH_1 onomatopoeia and SPNormal cut-in, each enum
 * converted to int.
 */
using UnityEngine;
using static NIKU_ENUMS;
using Niku.Models.Data;

/// <summary>
/// デス・ステアーズ
/// </summary>
[System.Serializable]
public class SpDeathStairs : SingleSpSetting
{
    #region フィールド
    //Hit回数
    readonly shielded_int _skillHitNum = 3;
    #endregion フィールド


    #region プロパティ
    public override Niku.Models.Data.SpecialData.Type type {
        get {
            return Niku.Models.Data.SpecialData.Type.DeathStairs;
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
        // Converted from the readonly field to int, giving 3 on every call.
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
        SeqBattle.Instance.PhaseSP_DeathStairs();
    }
    #region デバッグ用
    /// <summary>
    /// デバッグ用のステータス変更
    /// </summary>
    public override AddStatusType debugAddStatusType
    {
        get
        {
            return AddStatusType.PowerDown;
        }
    }
    /// <summary>
    /// デバッグ用のステータス変更ターン数
    /// </summary>
    public override int debugAddStatusTurn
    {
        get
        {
            return 3;
        }
    }
    /// <summary>
    /// The value 50 accompanies the PowerDown type and 3-turn count above; the class gives no scale
    /// for it.
    /// </summary>
    public override int debugAddStatusValue
    {
        get
        {
            return 50;
        }
    }
    /// <summary>
    /// デバッグ用のオノマトペ
    /// </summary>
    public override int debugOnomatopoeiaId
    {
        get
        {
            return (int)ONOMATOPOEIA_ID.SPLASH_1;
        }
    }
    /// <summary>
    /// テキスト表示用のカットイン演出
    /// </summary>
    public override int debugCutinEffect
    {
        get
        {
            return (int)CutInInfo.EffectDataKind.SPNormal;
        }
    }

    #endregion デバッグ用
    #endregion
}
