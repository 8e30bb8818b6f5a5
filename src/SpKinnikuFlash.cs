/*
 * Gives the battle code the fixed parameters of one special move: 5 hits, a DOWN knockout, no
 * delay or combo, the MED cut-in timing and DIRECTION targeting. Each override returns a constant.
 * InputSkillExecBranch starts the move through the SeqBattle singleton.
 */
using System;
using static NIKU_ENUMS;
using Niku.Models.Data;

/// <summary>
/// 筋肉フラッシュ
/// </summary>
[Serializable]
public class SpKinnikuFlash : SingleSpSetting
{
    #region フィールド
    //Hit回数
    readonly shielded_int _skillHitNum = 5;
    #endregion フィールド


    #region プロパティ
    public override SpecialData.Type type
    {
        get
        {
            return SpecialData.Type.KinnikuFlash;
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
        // Returns True; this is the only setting in this group that gives True rather than
        // Decision or False.
        return BossWeakHit.True;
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

    public override void InputSkillExecBranch()
    {
        SeqBattle.Instance.PhaseKinnikuFlashStart();
    }
    #endregion public
}
