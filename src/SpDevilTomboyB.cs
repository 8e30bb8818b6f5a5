//デビル トンボB
public class SpDevilTomboyB : SingleSpSetting
{
    //ヒットする回数
    private readonly shielded_int _skillHitNum = (shielded_int)10;

    public override Niku.Models.Data.SpecialData.Type type
    {
        get
        {
            // Fixed DevilTomboyB key; the B suffix is part of the enum name.
            return Niku.Models.Data.SpecialData.Type.DevilTomboyB;
        }
    }

    //ヒットする回数
    public override int GetSkillHitNum()
    {
        // Returns 10 after conversion from the readonly shielded_int field.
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
        return NIKU_ENUMS.SKLCUTTM.TOP;
    }

    //技の向き
    public override NIKU_ENUMS.SKLTARGET GetTargetType()
    {
        // TARGET1 is returned instead of DIRECTION; SpPhantomCanon is the only other setting here
        // that does this.
        return NIKU_ENUMS.SKLTARGET.TARGET1;
    }

    //スキル使用分岐
    public override void InputSkillExecBranch()
    {
        // Starts the DevilTomboyB phase through the input branch rather than SkillExecBranch.
        SeqBattle.Instance.PhaseDeviltomBStart();
    }

    //効果矢印
    public override void InputSkillArrow(bool _firstFlag)
    {
        // Forwards _firstFlag unchanged to the DevilTomboyB arrow routine on SeqBattle.
        SeqBattle.Instance.DevilTomboyBSkillArrow(_firstFlag);
    }

}
