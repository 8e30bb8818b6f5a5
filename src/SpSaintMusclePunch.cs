/// <summary>
/// セイント・マッスル・パンチ
/// </summary>
public class SpSaintMusclePunch : SingleSpSetting
{
    //ヒットする回数
    private readonly shielded_int _skillHitNum = (shielded_int)6;

    public override Niku.Models.Data.SpecialData.Type type
    {
        get
        {
            // Constant SaintMusclePunch key for SpecialData.Type.
            return Niku.Models.Data.SpecialData.Type.SaintMusclePunch;
        }
    }

    //ヒットする回数
    public override int GetSkillHitNum()
    {
        // Returns 6, a count used by no other setting here.
        return _skillHitNum;
    }

    //ボスへのクリティカル基準
    public override SpSetting.BossWeakHit GetSkillBossWeakHit()
    {
        // False is returned for the boss critical rule.
        return BossWeakHit.False;
    }

    //ボスの状態（ふとんふっとびor気絶）
    public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType()
    {
        return NIKU_ENUMS.BOSS_KO_TYPE.DOWN;
    }

    //発動画像を遅延させるか
    public override bool GetDelayFlg()
    {
        return false;
    }

    //spロール技判定はonか
    public override bool GetComboFlg()
    {
        return false;
    }

    //カットインのタイミング
    public override NIKU_ENUMS.SKLCUTTM GetCutinTM()
    {
        // TOP timing is used for the cut-in, as in the other settings that override
        // InputSkillExecBranch.
        return NIKU_ENUMS.SKLCUTTM.TOP;
    }

    //技の向き
    public override NIKU_ENUMS.SKLTARGET GetTargetType()
    {
        return NIKU_ENUMS.SKLTARGET.DIRECTION;
    }

    /// <summary>
    /// Only the input branch is overridden; the abbreviated phase name PhaseSMPStart is the one
    /// SeqBattle exposes for this special.
    /// </summary>
    public override void InputSkillExecBranch()
    {
        SeqBattle.Instance.PhaseSMPStart();
    }

    //効果矢印
    public override void InputSkillArrow(bool _firstFlag)
    {
        // Passes _firstFlag unchanged to the SaintMusclePunch arrow routine on SeqBattle.
        SeqBattle.Instance.SaintMusclePunchSkillArrow(_firstFlag);
    }

}
