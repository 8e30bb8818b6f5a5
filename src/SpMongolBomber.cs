/*
 * Describes one single-hit special move with constant overrides: weak-hit Decision, a BLOW
 * knockout, a delay, no combo, the TOP cut-in timing and DIRECTION targeting. No execution method
 * is overridden, so starting the move relies on the SingleSpSetting version.
 */
using System;
using static NIKU_ENUMS;
using Niku.Models.Data;

/// <summary>
/// モンゴル・ボンバー
/// </summary>
[Serializable]
public class SpMongolBomber : SingleSpSetting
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
            return SpecialData.Type.MongolBomber;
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
        return BossWeakHit.Decision;
    }
    public override BOSS_KO_TYPE GetBossKoType()
    {
        return BOSS_KO_TYPE.BLOW;
    }
    public override bool GetDelayFlg()
    {
        // Returns true; SpCurseRoller is the only other setting in this group with a delay.
        return true;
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

    #endregion public
}
