/*
 * Sets fixed values for a special skill on the input path. InputSkillExecBranch starts the phase
 * on SeqBattle, and InputSkillArrow passes arrow drawing on with its first-call flag. It uses ten
 * hits, TOP cut-in timing and direction targeting.
 */
using Niku.Models.Data;

public class SpKaikousen : SingleSpSetting
{
    /// <summary>
    /// Turned into an int when GetSkillHitNum returns it.
    /// </summary>
    readonly shielded_int _skillHitNum = 10;

    public override SpecialData.Type type { get { return SpecialData.Type.Kaikousen; } }

    public override int GetSkillHitNum()
    {
        return _skillHitNum;
    }

    //スパーク受け回数設定
    public override SpSetting.BossWeakHit GetSkillBossWeakHit()
    {
        return SpSetting.BossWeakHit.False;
    }

    public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType()
    {
        return NIKU_ENUMS.BOSS_KO_TYPE.DOWN;
    }

    //スパークに対するディレイ攻撃の可否
    public override bool GetDelayFlg()
    {
        return false;
    }

    //スパーク中のコンボ攻撃
    public override bool GetComboFlg()
    {
        return false;
    }

    //カットイン演出用時間   
    public override NIKU_ENUMS.SKLCUTTM GetCutinTM()
    {
        return NIKU_ENUMS.SKLCUTTM.TOP;
    }

    //演出へ引き渡す敵情報
    public override NIKU_ENUMS.SKLTARGET GetTargetType()
    {
        return NIKU_ENUMS.SKLTARGET.DIRECTION;
    }

    public override void InputSkillExecBranch()
    {
        //シーケンス処理
        SeqBattle.Instance.PhaseKaikousenStart();
    }

    public override void InputSkillArrow(bool _firstFlag)
    {
        // Passes the flag on as it is, and keeps no state here.
        SeqBattle.Instance.KaikousenSkillArrow(_firstFlag);
    }
}
