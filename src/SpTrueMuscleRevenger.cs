//トゥルーマッスル・リベンジャー
public class SpTrueMuscleRevenger : SingleSpSetting
{
    //ヒットする回数
    private readonly shielded_int _skillHitNum = (shielded_int)20;

    public override Niku.Models.Data.SpecialData.Type type
    {
        get
        {
            // Constant TrueMuscleRevenger key for SpecialData.Type.
            return Niku.Models.Data.SpecialData.Type.TrueMuscleRevenger;
        }
    }

    //ヒットする回数
    public override int GetSkillHitNum()
    {
        // Returns 20, one of the highest counts among these settings.
        return _skillHitNum;
    }

    //ボスへのクリティカル基準
    public override SpSetting.BossWeakHit GetSkillBossWeakHit()
    {
        // Uses Decision as the boss critical rule.
        return BossWeakHit.Decision;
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
        // MED timing is used for the cut-in.
        return NIKU_ENUMS.SKLCUTTM.MED;
    }

    //技の向き
    public override NIKU_ENUMS.SKLTARGET GetTargetType()
    {
        return NIKU_ENUMS.SKLTARGET.DIRECTION;
    }


    //スキル使用分岐
    public override void SkillExecBranch()
    {
        // Hands control to PhaseSP_MuscleRevenger through SkillExecBranch; the True prefix of the
        // key does not appear in the phase name.
        SeqBattle.Instance.PhaseSP_MuscleRevenger();
    }

}
