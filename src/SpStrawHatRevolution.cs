/*
 * Defines one single-hit special move through constant overrides: weak-hit False, a DOWN knockout,
 * no delay or combo, the MED cut-in timing and TARGET1 targeting. Its start and skill-arrow
 * overrides forward to the SeqBattle singleton, passing the first-call flag through unchanged. The
 * debug members describe a SpeedDown status of value 80 for 3 turns, the SPLASH_1 onomatopoeia and
 * no down display. The first debug block sits between GetBossKoType and GetDelayFlg, but the order
 * of members has no effect on the overrides.
 */
using System;
using static NIKU_ENUMS;
using Niku.Models.Data;

/// <summary>
/// 麦藁帽子・ハット回り
/// </summary>
[Serializable]
public class SpStrawHatRevolution : SingleSpSetting
{
    #region フィールド
    //Hit回数
    readonly shielded_int _skillHitNum = 1;
    #endregion フィールド


    #region プロパティ
    public override SpecialData.Type type
    {
        get
        {
            return SpecialData.Type.StrawHatRevolution;
        }
    }
    #endregion


    #region public
    /// <summary>
    /// 各スキルのヒット数を取得
    /// </summary>
    public override int GetSkillHitNum()
    {
        return _skillHitNum;
    }
    public override BossWeakHit GetSkillBossWeakHit()
    {
        return BossWeakHit.False;
    }

    public override BOSS_KO_TYPE GetBossKoType()
    {
        return BOSS_KO_TYPE.DOWN;
    }
    #region デバッグ用
    public override AddStatusType debugAddStatusType
    {
        get
        {
            return AddStatusType.SpeedDown;
        }
    }
    public override int debugAddStatusValue
    {
        get
        {
            // The value 80 accompanies SpeedDown and the 3-turn count; the class gives no scale
            // for it.
            return 80;
        }
    }
    public override int debugAddStatusTurn
    {
        get
        {
            return 3;
        }
    }
    #endregion デバッグ用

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
        return SKLTARGET.TARGET1;
    }
    #region デバック用
    public override void InputSkillExecBranch()
    {
        SeqBattle.Instance.PhaseSP_StrawHatRevolution();
    }

    public override void InputSkillArrow(bool _firstFlag)
    {
        // Forwards _firstFlag as received.
        SeqBattle.Instance.StrawHatRevolution_SkillArrow(_firstFlag);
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
    /// デバッグ用ダウン表示有無
    /// </summary>
    public override bool debugFallFlag
    {
        get
        {
            return false;
        }
    }
    #endregion デバック用
    #endregion public
}
