/*
 * Supplies constant battle parameters for one special move: 3 hits, weak-hit False, a DOWN
 * knockout, no delay or combo, the TOP cut-in timing and DIRECTION targeting. Its start and
 * skill-arrow overrides call PhaseTomahawkStart and TomahawkTornadoSkillArrow on the SeqBattle
 * singleton. SpFireTerbin calls the same pair, so editing either method affects both settings.
 */
using System;
using static NIKU_ENUMS;
using Niku.Models.Data;

/// <summary>
/// トマホークトルネード
/// </summary>
[Serializable]
public class SpTomahawkTornado : SingleSpSetting
{
    #region フィールド
    //Hit回数
    readonly shielded_int _skillHitNum = 3;
    #endregion フィールド


    #region プロパティ
    public override SpecialData.Type type
    {
        get
        {
            return SpecialData.Type.TomahawkTornado;
        }
    }
    #endregion


    #region public
    /// <summary>
    /// 各スキルのヒット数を取得
    /// </summary>
    public override int GetSkillHitNum()
    {
        // Returns 3 through the readonly field's conversion to int.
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
        return SKLCUTTM.TOP;
    }
    public override SKLTARGET GetTargetType()
    {
        return SKLTARGET.DIRECTION;
    }
    #region デバッグ用
    public override void InputSkillExecBranch()
    {
        SeqBattle.Instance.PhaseTomahawkStart();
    }

    public override void InputSkillArrow(bool _firstFlag)
    {
        // Passes _firstFlag through unchanged.
        SeqBattle.Instance.TomahawkTornadoSkillArrow(_firstFlag);
    }
    #endregion デバック用
    #endregion public
}
