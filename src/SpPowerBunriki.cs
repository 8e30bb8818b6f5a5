/*
 * Holds the fixed battle parameters of one special move: 10 hits, weak-hit False, a DOWN knockout,
 * no delay or combo, the MED cut-in timing and DIRECTION targeting. Each override returns a
 * constant. SkillExecBranch starts the move through PhaseSP_MIXER on the SeqBattle singleton. That
 * method name differs from this setting's type name, so searching by the type name will not find
 * it.
 */
using System;
using static NIKU_ENUMS;
using Niku.Models.Data;

/// <summary>
/// パワー分離機
/// </summary>
[Serializable]
public class SpPowerBunriki : SingleSpSetting
{
    #region フィールド
    //Hit回数
    readonly shielded_int _skillHitNum = 10;
    #endregion フィールド


    #region プロパティ
    public override SpecialData.Type type
    {
        get
        {
            return SpecialData.Type.PowerBunriki;
        }
    }
    #endregion プロパティ


    #region public
    /// <summary>
    /// 各スキルのヒット数を取得
    /// </summary>
    public override int GetSkillHitNum()
    {
        // Converts the readonly field to int: 10 on every call.
        return _skillHitNum;
    }
    /// <summary>
    /// ボスの弱点状態を取得
    /// </summary>
    public override BossWeakHit GetSkillBossWeakHit()
    {
        return BossWeakHit.False;
    }
    /// <summary>
    /// ボスがノックバックする必要があるか取得
    /// </summary>
    public override BOSS_KO_TYPE GetBossKoType()
    {
        return BOSS_KO_TYPE.DOWN;
    }

    /// <summary>
    /// ディレイの有無
    /// </summary>
    public override bool GetDelayFlg()
    {
        return false;
    }
    /// <summary>
    /// コンボの有無
    /// </summary>
    public override bool GetComboFlg()
    {
        return false;
    }


    /// <summary>
    /// カットイン時間取得
    /// </summary>
    public override SKLCUTTM GetCutinTM()
    {
        return SKLCUTTM.MED;
    }
    /// <summary>
    /// ターゲット取得
    /// </summary>
    public override SKLTARGET GetTargetType()
    {
        return SKLTARGET.DIRECTION;
    }
    /// <summary>
    /// 必殺技の処理分岐
    /// </summary>
    public override void SkillExecBranch()
    {
        // Any change to PhaseSP_MIXER on the SeqBattle singleton changes this move.
        SeqBattle.Instance.PhaseSP_MIXER();
    }
    #endregion public
}
