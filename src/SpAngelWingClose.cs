//エンジェルウィング
public class SpAngelWingClose : SingleSpSetting
{
    //ヒットする回数
    private readonly shielded_int _skillHitNum = (shielded_int)10;

    public override Niku.Models.Data.SpecialData.Type type
    {
        get
        {
            // Ties this setting to the AngelWingClose value of SpecialData.Type; each class in
            // this set returns a different value, so the key identifies the class.
            return Niku.Models.Data.SpecialData.Type.AngelWingClose;
        }
    }

    //ヒットする回数
    public override int GetSkillHitNum()
    {
        // The readonly shielded_int field is converted to a plain int on return, so callers always
        // get 10.
        return _skillHitNum;
    }

    //ボスへのクリティカル基準
    public override SpSetting.BossWeakHit GetSkillBossWeakHit()
    {
        return BossWeakHit.False;
    }

    //ボスの状態（ふとんふっとびor気絶）
    public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType()
    {
        return NIKU_ENUMS.BOSS_KO_TYPE.BLOW;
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
        return NIKU_ENUMS.SKLCUTTM.TOP;
    }

    //技の向き
    public override NIKU_ENUMS.SKLTARGET GetTargetType()
    {
        return NIKU_ENUMS.SKLTARGET.DIRECTION;
    }

    /// <summary>
    /// Only the input variant of the branch is overridden here, not SkillExecBranch; it starts the
    /// AngelWing phase on the shared SeqBattle instance.
    /// </summary>
    public override void InputSkillExecBranch()
    {
        SeqBattle.Instance.PhaseAngelWingStart();
    }

    //効果矢印
    public override void InputSkillArrow(bool _firstFlag)
    {
        // Passes _firstFlag through unchanged to the SeqBattle routine for this special's effect
        // arrow.
        SeqBattle.Instance.AngelWingCloseSkillArrow(_firstFlag);
    }

}
