/*
 * Gives the battle code the fixed settings for one special move by overriding SingleSpSetting
 * members with constants: 3 hits, a Decision boss weak hit, a BLOW knockout, MED cut-in timing and
 * DIRECTION targeting, with delay and combo both off. Running the move is handed to the SeqBattle
 * singleton through SkillExecBranch, not the input branch.
 */
using UnityEngine;

public class SpChoujinBall : SingleSpSetting
{
    /// <summary>
    /// Stored as shielded_int and read only by GetSkillHitNum, which casts it to int; 3 is the
    /// lowest hit count any of these Sp classes sets.
    /// </summary>
    private readonly shielded_int _skillHitNum = 3;

    public override Niku.Models.Data.SpecialData.Type type
    {
        get
        {
            return Niku.Models.Data.SpecialData.Type.ChoujinBall;
        }
    }

    public override int GetSkillHitNum()
    {
        return (int)_skillHitNum;
    }

    public override BossWeakHit GetSkillBossWeakHit()
    {
        return BossWeakHit.Decision;
    }

    public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType()
    {
        return NIKU_ENUMS.BOSS_KO_TYPE.BLOW;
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
        return NIKU_ENUMS.SKLCUTTM.MED;
    }

    public override NIKU_ENUMS.SKLTARGET GetTargetType()
    {
        return NIKU_ENUMS.SKLTARGET.DIRECTION;
    }

    public override void SkillExecBranch()
    {
        SeqBattle.Instance.PhaseChoujinBallStart();
    }

	// Debug
    public override bool debugFallFlag{ get { return false; } }     // 吹っ飛びフラグ
}
