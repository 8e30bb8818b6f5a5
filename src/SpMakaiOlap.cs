/*
 * Gives fixed settings for one special move: 10 hits, Decision boss weak hit, DOWN knockout, delay
 * and combo flags false, AFT cut-in and DIRECTION targeting, run through
 * SeqBattle.Instance.PhaseSP_MakaiOlap.
 */
using UnityEngine;

public class SpMakaiOlap : SingleSpSetting
{

    private readonly shielded_int _skillHitNum = 10;

    public SpMakaiOlap()
    {
    }

    public override Niku.Models.Data.SpecialData.Type type
    {
        get { return Niku.Models.Data.SpecialData.Type.MakaiOlap; }
    }

    public override int GetSkillHitNum()
    {
        return _skillHitNum;
    }

    public override SpSetting.BossWeakHit GetSkillBossWeakHit()
    {
        return BossWeakHit.Decision;
    }
    public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType()
    {
        return NIKU_ENUMS.BOSS_KO_TYPE.DOWN;
    }

    public override bool GetDelayFlg()
    {
        return false;
    }

    public override bool GetComboFlg()
    {
        return false;
    }

    public override NIKU_ENUMS.SKLCUTTM GetCutinTM()
    {
        // AFT is shared only with SpBroncoFist and SpNapalmStretchKai; the other moves here return
        // MED or TOP.
        return NIKU_ENUMS.SKLCUTTM.AFT;
    }

    public override NIKU_ENUMS.SKLTARGET GetTargetType()
    {
        return NIKU_ENUMS.SKLTARGET.DIRECTION;
    }

    public override void SkillExecBranch()
    {
        SeqBattle.Instance.PhaseSP_MakaiOlap();
    }

    public override int debugOnomatopoeiaId
    {
        get
        {
            // Debug onomatopoeia id fixed at 6.
            return 6;
        }
    }

}
