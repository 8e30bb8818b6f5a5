//モクテスマ
public class SpMokutesumaDefence : SingleSpSetting
{
    //ヒットする回数
    private readonly shielded_int _skillHitNum = (shielded_int)5;

    public override Niku.Models.Data.SpecialData.Type type
    {
        get
        {
            // Constant MokutesumaDefence key for SpecialData.Type.
            return Niku.Models.Data.SpecialData.Type.MokutesumaDefence;
        }
    }

    //ヒットする回数
    public override int GetSkillHitNum()
    {
        // Returns 5 after conversion from the readonly shielded_int field.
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
        // Returns true, the only setting here that asks for the activation image to be delayed;
        // every other class returns false.
        return true;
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

    public override void InputSkillExecBranch()
    {
        // Only the input branch is overridden, with no arrow override, so this call starting the
        // Mokutesuma phase is the class's only link to SeqBattle.
        SeqBattle.Instance.PhaseMokutesumaStart();
    }

}
