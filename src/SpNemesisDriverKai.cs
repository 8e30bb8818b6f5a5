/*
 * Provides one special move's fixed battle values: 20 hits, weak-hit Decision, a DOWN knockout, no
 * delay or combo, the MED cut-in timing and DIRECTION targeting. SkillExecBranch hands the move to
 * the SeqBattle singleton. One debug property supplies an onomatopoeia id.
 */
using System;
using static NIKU_ENUMS;
using Niku.Models.Data;

/// <summary>
/// ネメシス・ドライバーON
/// </summary>
[Serializable]
public class SpNemesisDriverKai : SingleSpSetting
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
            return SpecialData.Type.NemesisDriverKai;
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
        // Delegates to the SeqBattle singleton; the call returns nothing, and this class keeps no
        // state about it.
        SeqBattle.Instance.PhaseNemesisDriverKaiStart();
    }

    #region デバッグ用
    public override int debugOnomatopoeiaId
    {
        get
        {
            // Returns the literal 9 instead of an ONOMATOPOEIA_ID member cast to int, so
            // renumbering that enum does not update this value.
            return 9;
        }
    }
    #endregion
    #endregion public
}
