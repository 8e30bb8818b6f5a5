/// <summary>
/// Supplies fixed settings for the battle specials. Each class derives from SingleSpSetting, names
/// one SpecialData.Type through its type property, and answers the base class's queries with
/// constants: hit count, boss weak-hit mode, boss KO type, delay and combo flags, cut-in timing and
/// target type. Each class overrides exactly one entry point, either SkillExecBranch or
/// InputSkillExecBranch, and that override only calls a phase method on the shared
/// SeqBattle.Instance singleton. Nine of the ten InputSkillExecBranch classes also override
/// InputSkillArrow, which passes its flag on unchanged. The classes keep no mutable state, so their
/// getters give the same answers however often and in whatever order they are called.
/// </summary>
public class SpFourPointImpact : SingleSpSetting
{
    /// <summary>
    /// Hit count for this special, ten here. The field is readonly and set from an int literal,
    /// then returned from GetSkillHitNum, which returns int. So shielded_int must convert
    /// implicitly both from and to int. The stored value cannot change after construction.
    /// </summary>
    private readonly shielded_int _skillHitNum = 10;
    public override Niku.Models.Data.SpecialData.Type type
    {
        // No two classes in this file return the same Type value, so this property alone tells the
        // classes apart.
        get { return Niku.Models.Data.SpecialData.Type.FourPointImpact; }
    }
    public override int GetSkillHitNum()
    {
        // Implicit conversion from shielded_int back to int. Ten is the most common count among
        // these classes; the counts used are 1, 3, 5, 10, 15 and 20.
        return _skillHitNum;
    }
    public override SpSetting.BossWeakHit GetSkillBossWeakHit() //ボス弱点扱いにするかどうかを返します
    {
        // False here; nine classes in this file return False and the other fifteen return
        // Decision.
        return SpSetting.BossWeakHit.False;
    }
    public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType() //ボスKO種類を返します
    {
        // DOWN, like eighteen of the twenty-four classes here; the other six return BLOW.
        return NIKU_ENUMS.BOSS_KO_TYPE.DOWN;
    }
    public override bool GetDelayFlg() //延期フラグを返します
    {
        return false;
    }
    public override bool GetComboFlg() //コンボフラグを返します
    {
        return false;
    }
    public override NIKU_ENUMS.SKLCUTTM GetCutinTM() //カットイン位置を返します
    {
        // MED cut-in timing. The other values in use are TOP and AFT, each tied to particular
        // classes noted below.
        return NIKU_ENUMS.SKLCUTTM.MED;
    }
    public override NIKU_ENUMS.SKLTARGET GetTargetType()
    {
        // TARGET1 is returned by only four classes here: this one, SpTexasTwister2,
        // SpTexasCondorKick and SpChronosChangeMixer. All four use the InputSkillExecBranch path,
        // and every other class returns DIRECTION.
        return NIKU_ENUMS.SKLTARGET.TARGET1;
    }
    public override void InputSkillExecBranch()
    {
        // Starts this special's phase on the battle singleton. This class overrides
        // InputSkillExecBranch instead of SkillExecBranch, and it pairs that override with
        // InputSkillArrow below.
        SeqBattle.Instance.PhaseFourPointImpactStart();
    }
    public override void InputSkillArrow(bool _firstFlag)
    {
        // Passes _firstFlag through untouched; whatever the flag means is handled inside
        // SeqBattle.FourPointImpactSkillArrow, not in this class.
        SeqBattle.Instance.FourPointImpactSkillArrow(_firstFlag);
    }
}

public class SpLionFinger : SingleSpSetting
{
    /// <summary>
    /// Five hits, half the common count of ten; SpSceneChanger, SpHurricaneMixerDeathCourse and
    /// SpChronosChangeMixer also use five.
    /// </summary>
    private readonly shielded_int _skillHitNum = 5;
    public override Niku.Models.Data.SpecialData.Type type
    {
        get { return Niku.Models.Data.SpecialData.Type.LionFinger; }
    }
    public override int GetSkillHitNum()
    {
        return _skillHitNum;
    }
    public override SpSetting.BossWeakHit GetSkillBossWeakHit() //ボス弱点扱いにするかどうかを返します
    {
        return SpSetting.BossWeakHit.False;
    }
    public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType() //ボスKO種類を返します
    {
        return NIKU_ENUMS.BOSS_KO_TYPE.DOWN;
    }
    public override bool GetDelayFlg() //延期フラグを返します
    {
        // SpLionFinger is the only class in this file whose delay flag is true.
        return true;
    }
    public override bool GetComboFlg() //コンボフラグを返します
    {
        // This is also the only class returning true for the combo flag, so delay and combo are
        // switched on together for this one special alone.
        return true;
    }
    public override NIKU_ENUMS.SKLCUTTM GetCutinTM() //カットイン位置を返します
    {
        // AFT cut-in timing, shared with SpMadDogTooth, SpChaosSphereBottom, SpTexasCondorKick and
        // SpJudgementPenalty.
        return NIKU_ENUMS.SKLCUTTM.AFT;
    }
    public override NIKU_ENUMS.SKLTARGET GetTargetType()
    {
        return NIKU_ENUMS.SKLTARGET.DIRECTION;
    }
    public override void SkillExecBranch()
    {
        // Starts the phase through SkillExecBranch. It has no InputSkillArrow override, which
        // matches every other SkillExecBranch class here.
        SeqBattle.Instance.PhaseSP_LionFinger();
    }

    /// <summary>
    /// This is the only override of multiTargetMaxCount in the file, fixed at 20. Every other class
    /// keeps whatever the base class returns.
    /// </summary>
    public override int multiTargetMaxCount
    {
        get
        {
            return 20;
        }
    }

    /// <summary>
    /// The only override of isReturnToHitTargetOnDelay in this file, returning false. It belongs to
    /// the single class whose delay flag is true, so changing one of these two settings likely
    /// calls for checking the other.
    /// </summary>
    public override bool isReturnToHitTargetOnDelay
    {
        get
        {
            return false;
        }
    }
}

public class SpSpinningToeHold : SingleSpSetting
{
    /// <summary>
    /// Ten hits, the same as SpSpinningToeHoldAshura, which copies every setting of this class.
    /// </summary>
    private readonly shielded_int _skillHitNum = 10;
    public override Niku.Models.Data.SpecialData.Type type
    {
        get { return Niku.Models.Data.SpecialData.Type.SpinningToeHold; }
    }
    public override int GetSkillHitNum()
    {
        return _skillHitNum;
    }
    public override SpSetting.BossWeakHit GetSkillBossWeakHit() //ボス弱点扱いにするかどうかを返します
    {
        // Decision instead of False. Most classes here, fifteen of twenty-four, return Decision.
        return SpSetting.BossWeakHit.Decision;
    }
    public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType() //ボスKO種類を返します
    {
        return NIKU_ENUMS.BOSS_KO_TYPE.DOWN;
    }
    public override bool GetDelayFlg() //延期フラグを返します
    {
        return false;
    }
    public override bool GetComboFlg() //コンボフラグを返します
    {
        return false;
    }
    public override NIKU_ENUMS.SKLCUTTM GetCutinTM() //カットイン位置を返します
    {
        return NIKU_ENUMS.SKLCUTTM.MED;
    }
    public override NIKU_ENUMS.SKLTARGET GetTargetType()
    {
        return NIKU_ENUMS.SKLTARGET.DIRECTION;
    }
    public override void SkillExecBranch()
    {
        // Calls the same phase-start method as SpSpinningToeHoldAshura, so both specials run one
        // battle phase.
        SeqBattle.Instance.PhaseSpinningToeHoldStart();
    }

}

/// <summary>
/// Every setting here matches SpSpinningToeHold, including the phase method it starts. The two
/// differ only in the Type value, so a change meant for both has to be made in both classes.
/// </summary>
public class SpSpinningToeHoldAshura : SingleSpSetting
{
    private readonly shielded_int _skillHitNum = 10;
    public override Niku.Models.Data.SpecialData.Type type
    {
        // This distinct Type value is the only thing that separates this class from
        // SpSpinningToeHold.
        get { return Niku.Models.Data.SpecialData.Type.SpinningToeHoldAshura; }
    }
    public override int GetSkillHitNum()
    {
        return _skillHitNum;
    }
    public override SpSetting.BossWeakHit GetSkillBossWeakHit() //ボス弱点扱いにするかどうかを返します
    {
        return SpSetting.BossWeakHit.Decision;
    }
    public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType() //ボスKO種類を返します
    {
        return NIKU_ENUMS.BOSS_KO_TYPE.DOWN;
    }
    public override bool GetDelayFlg() //延期フラグを返します
    {
        return false;
    }
    public override bool GetComboFlg() //コンボフラグを返します
    {
        return false;
    }
    public override NIKU_ENUMS.SKLCUTTM GetCutinTM() //カットイン位置を返します
    {
        return NIKU_ENUMS.SKLCUTTM.MED;
    }
    public override NIKU_ENUMS.SKLTARGET GetTargetType()
    {
        return NIKU_ENUMS.SKLTARGET.DIRECTION;
    }
    public override void SkillExecBranch()
    {
        // Same phase start as SpSpinningToeHold.
        SeqBattle.Instance.PhaseSpinningToeHoldStart();
    }
}

public class SpKawaraShigure : SingleSpSetting
{
    /// <summary>
    /// One hit, the smallest count in this file.
    /// </summary>
    private readonly shielded_int _skillHitNum = 1;
    public override Niku.Models.Data.SpecialData.Type type
    {
        get { return Niku.Models.Data.SpecialData.Type.KawaraShigure; }
    }
    public override int GetSkillHitNum()
    {
        return _skillHitNum;
    }
    public override SpSetting.BossWeakHit GetSkillBossWeakHit() //ボス弱点扱いにするかどうかを返します
    {
        return SpSetting.BossWeakHit.False;
    }
    public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType() //ボスKO種類を返します
    {
        // BLOW KO type. The six BLOW classes are this one, SpHenshinSappou,
        // SpHurricaneMixerDeathCourse, SpTexasTwister2, SpTsumujikazeKeri and SpTurtleKillShell.
        return NIKU_ENUMS.BOSS_KO_TYPE.BLOW;
    }
    public override bool GetDelayFlg() //延期フラグを返します
    {
        return false;
    }
    public override bool GetComboFlg() //コンボフラグを返します
    {
        return false;
    }
    public override NIKU_ENUMS.SKLCUTTM GetCutinTM() //カットイン位置を返します
    {
        return NIKU_ENUMS.SKLCUTTM.MED;
    }
    public override NIKU_ENUMS.SKLTARGET GetTargetType()
    {
        return NIKU_ENUMS.SKLTARGET.DIRECTION;
    }
    public override void InputSkillExecBranch()
    {
        // The phase method is called without the Start suffix that most of the other
        // InputSkillExecBranch classes use; the name is kept exactly as SeqBattle declares it.
        SeqBattle.Instance.PhaseKawaraShigure();
    }
    public override void InputSkillArrow(bool _firstFlag)
    {
        // Forwards _firstFlag unchanged to the matching SeqBattle method, the same pattern as the
        // other arrow overrides.
        SeqBattle.Instance.KawaraShigureSkillArrow(_firstFlag);
    }
}

public class SpGreyBladeOfSolingen : SingleSpSetting
{
    /// <summary>
    /// Twenty hits, the largest count here, shared only with SpBusterCrash.
    /// </summary>
    private readonly shielded_int _skillHitNum = 20;
    public override Niku.Models.Data.SpecialData.Type type
    {
        get { return Niku.Models.Data.SpecialData.Type.GreyBladeOfSolingen; }
    }
    public override int GetSkillHitNum()
    {
        return _skillHitNum;
    }
    public override SpSetting.BossWeakHit GetSkillBossWeakHit() //ボス弱点扱いにするかどうかを返します
    {
        return SpSetting.BossWeakHit.Decision;
    }
    public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType() //ボスKO種類を返します
    {
        return NIKU_ENUMS.BOSS_KO_TYPE.DOWN;
    }
    public override bool GetDelayFlg() //延期フラグを返します
    {
        return false;
    }
    public override bool GetComboFlg() //コンボフラグを返します
    {
        return false;
    }
    public override NIKU_ENUMS.SKLCUTTM GetCutinTM() //カットイン位置を返します
    {
        return NIKU_ENUMS.SKLCUTTM.MED;
    }
    public override NIKU_ENUMS.SKLTARGET GetTargetType()
    {
        return NIKU_ENUMS.SKLTARGET.DIRECTION;
    }
    public override void SkillExecBranch()
    {
        // Uses a PhaseSP_-prefixed method, as do several other SkillExecBranch classes. The rest
        // call methods ending in Start.
        SeqBattle.Instance.PhaseSP_GreyBladeOfSolingen();
    }

    /// <summary>
    /// Gives Stun for 3 through the debug-prefixed status members. Only this class and
    /// SpBusterCrash override these two members.
    /// </summary>
    public override AddStatusType debugAddStatusType { get { return AddStatusType.Stun; } }
    public override int debugAddStatusTurn { get { return 3; } }
}

public class SpBusterCrash : SingleSpSetting
{
    /// <summary>
    /// Twenty hits, matching SpGreyBladeOfSolingen; the two classes differ only in their type,
    /// phase method and debug status values.
    /// </summary>
    private readonly shielded_int _skillHitNum = 20;
    public override Niku.Models.Data.SpecialData.Type type
    {
        get { return Niku.Models.Data.SpecialData.Type.BusterCrash; }
    }
    public override int GetSkillHitNum()
    {
        return _skillHitNum;
    }
    public override SpSetting.BossWeakHit GetSkillBossWeakHit() //ボス弱点扱いにするかどうかを返します
    {
        return SpSetting.BossWeakHit.Decision;
    }
    public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType() //ボスKO種類を返します
    {
        return NIKU_ENUMS.BOSS_KO_TYPE.DOWN;
    }
    public override bool GetDelayFlg() //延期フラグを返します
    {
        return false;
    }
    public override bool GetComboFlg() //コンボフラグを返します
    {
        return false;
    }
    public override NIKU_ENUMS.SKLCUTTM GetCutinTM() //カットイン位置を返します
    {
        return NIKU_ENUMS.SKLCUTTM.MED;
    }
    public override NIKU_ENUMS.SKLTARGET GetTargetType()
    {
        return NIKU_ENUMS.SKLTARGET.DIRECTION;
    }
    public override void SkillExecBranch()
    {
        SeqBattle.Instance.PhaseSP_BusterCrash();
    }

    /// <summary>
    /// Gives PowerDown for 2 through the debug-prefixed status members. SpGreyBladeOfSolingen uses
    /// the same pair with Stun for 3.
    /// </summary>
    public override AddStatusType debugAddStatusType { get { return AddStatusType.PowerDown; } }
    public override int debugAddStatusTurn { get { return 2; } }
}

public class SpMozuNoHayaniezashi : SingleSpSetting
{
    /// <summary>
    /// Ten hits, with the common combination of Decision, DOWN, MED and DIRECTION.
    /// </summary>
    private readonly shielded_int _skillHitNum = 10;
    public override Niku.Models.Data.SpecialData.Type type
    {
        get { return Niku.Models.Data.SpecialData.Type.MozuNoHayaniezashi; }
    }
    public override int GetSkillHitNum()
    {
        return _skillHitNum;
    }
    public override SpSetting.BossWeakHit GetSkillBossWeakHit() //ボス弱点扱いにするかどうかを返します
    {
        return SpSetting.BossWeakHit.Decision;
    }
    public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType() //ボスKO種類を返します
    {
        return NIKU_ENUMS.BOSS_KO_TYPE.DOWN;
    }
    public override bool GetDelayFlg() //延期フラグを返します
    {
        return false;
    }
    public override bool GetComboFlg() //コンボフラグを返します
    {
        return false;
    }
    public override NIKU_ENUMS.SKLCUTTM GetCutinTM() //カットイン位置を返します
    {
        return NIKU_ENUMS.SKLCUTTM.MED;
    }
    public override NIKU_ENUMS.SKLTARGET GetTargetType()
    {
        return NIKU_ENUMS.SKLTARGET.DIRECTION;
    }
    public override void SkillExecBranch()
    {
        // Phase-start call on the battle singleton. The default settings above are the same as
        // those of SpAtomicDrop, SpDoubleDragonClutch and SpGreenwichTimeCrash.
        SeqBattle.Instance.PhaseMozuNoHayaniezashiStart();
    }

}

public class SpMadDogTooth : SingleSpSetting
{
    private readonly shielded_int _skillHitNum = 10;
    public override Niku.Models.Data.SpecialData.Type type
    {
        get { return Niku.Models.Data.SpecialData.Type.MadDogTooth; }
    }
    public override int GetSkillHitNum()
    {
        return _skillHitNum;
    }
    public override SpSetting.BossWeakHit GetSkillBossWeakHit() //ボス弱点扱いにするかどうかを返します
    {
        return SpSetting.BossWeakHit.Decision;
    }
    public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType() //ボスKO種類を返します
    {
        return NIKU_ENUMS.BOSS_KO_TYPE.DOWN;
    }
    public override bool GetDelayFlg() //延期フラグを返します
    {
        return false;
    }
    public override bool GetComboFlg() //コンボフラグを返します
    {
        return false;
    }
    public override NIKU_ENUMS.SKLCUTTM GetCutinTM() //カットイン位置を返します
    {
        // AFT cut-in with the SkillExecBranch path. Apart from the hit count, this is the same
        // combination as SpChaosSphereBottom and SpJudgementPenalty.
        return NIKU_ENUMS.SKLCUTTM.AFT;
    }
    public override NIKU_ENUMS.SKLTARGET GetTargetType()
    {
        return NIKU_ENUMS.SKLTARGET.DIRECTION;
    }
    public override void SkillExecBranch()
    {
        SeqBattle.Instance.PhaseSP_MadDogTooth();
    }
}

public class SpSceneChanger : SingleSpSetting
{
    /// <summary>
    /// Five hits.
    /// </summary>
    private readonly shielded_int _skillHitNum = 5;
    public override Niku.Models.Data.SpecialData.Type type
    {
        get { return Niku.Models.Data.SpecialData.Type.SceneChanger; }
    }
    public override int GetSkillHitNum()
    {
        return _skillHitNum;
    }
    public override SpSetting.BossWeakHit GetSkillBossWeakHit() //ボス弱点扱いにするかどうかを返します
    {
        return SpSetting.BossWeakHit.False;
    }
    public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType() //ボスKO種類を返します
    {
        return NIKU_ENUMS.BOSS_KO_TYPE.DOWN;
    }
    public override bool GetDelayFlg() //延期フラグを返します
    {
        return false;
    }
    public override bool GetComboFlg() //コンボフラグを返します
    {
        return false;
    }
    public override NIKU_ENUMS.SKLCUTTM GetCutinTM() //カットイン位置を返します
    {
        // TOP cut-in timing, used by this class, SpHenshinSappou, SpHurricaneMixerDeathCourse,
        // SpTexasTwister2 and SpChronosChangeMixer. Every TOP class goes through
        // InputSkillExecBranch.
        return NIKU_ENUMS.SKLCUTTM.TOP;
    }
    public override NIKU_ENUMS.SKLTARGET GetTargetType()
    {
        return NIKU_ENUMS.SKLTARGET.DIRECTION;
    }
    public override void InputSkillExecBranch()
    {
        // The only entry point here that calls a Branch-prefixed SeqBattle method. The others call
        // Phase-prefixed methods.
        SeqBattle.Instance.BranchPhaseSceneChangerStart();
    }
    public override void InputSkillArrow(bool _firstFlag)
    {
        // Forwards _firstFlag unchanged to SceneChangerSkillArrow.
        SeqBattle.Instance.SceneChangerSkillArrow(_firstFlag);
    }
}

public class SpHenshinSappou : SingleSpSetting
{
    private readonly shielded_int _skillHitNum = 10;
    public override Niku.Models.Data.SpecialData.Type type
    {
        get { return Niku.Models.Data.SpecialData.Type.HenshinSappou; }
    }
    public override int GetSkillHitNum()
    {
        return _skillHitNum;
    }
    public override SpSetting.BossWeakHit GetSkillBossWeakHit() //ボス弱点扱いにするかどうかを返します
    {
        return SpSetting.BossWeakHit.Decision;
    }
    public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType() //ボスKO種類を返します
    {
        // BLOW together with Decision. SpHurricaneMixerDeathCourse and SpTsumujikazeKeri also
        // combine these two values.
        return NIKU_ENUMS.BOSS_KO_TYPE.BLOW;
    }
    public override bool GetDelayFlg() //延期フラグを返します
    {
        return false;
    }
    public override bool GetComboFlg() //コンボフラグを返します
    {
        return false;
    }
    public override NIKU_ENUMS.SKLCUTTM GetCutinTM() //カットイン位置を返します
    {
        return NIKU_ENUMS.SKLCUTTM.TOP;
    }
    public override NIKU_ENUMS.SKLTARGET GetTargetType()
    {
        return NIKU_ENUMS.SKLTARGET.DIRECTION;
    }
    public override void InputSkillExecBranch()
    {
        // Starts the phase; the arrow call below completes the pair of input overrides this class
        // provides.
        SeqBattle.Instance.PhaseHenshinSappouStart();
    }
    public override void InputSkillArrow(bool _firstFlag)
    {
        // Hands _firstFlag straight to HenshinSappouSkillArrow.
        SeqBattle.Instance.HenshinSappouSkillArrow(_firstFlag);
    }
}

public class SpAtomicDrop : SingleSpSetting
{
    private readonly shielded_int _skillHitNum = 10;
    public override Niku.Models.Data.SpecialData.Type type
    {
        get { return Niku.Models.Data.SpecialData.Type.AtomicDrop; }
    }
    public override int GetSkillHitNum()
    {
        return _skillHitNum;
    }
    public override SpSetting.BossWeakHit GetSkillBossWeakHit() //ボス弱点扱いにするかどうかを返します
    {
        // Decision with DOWN and MED, the most common set of values in this file.
        return SpSetting.BossWeakHit.Decision;
    }
    public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType() //ボスKO種類を返します
    {
        return NIKU_ENUMS.BOSS_KO_TYPE.DOWN;
    }
    public override bool GetDelayFlg() //延期フラグを返します
    {
        return false;
    }
    public override bool GetComboFlg() //コンボフラグを返します
    {
        return false;
    }
    public override NIKU_ENUMS.SKLCUTTM GetCutinTM() //カットイン位置を返します
    {
        return NIKU_ENUMS.SKLCUTTM.MED;
    }
    public override NIKU_ENUMS.SKLTARGET GetTargetType()
    {
        return NIKU_ENUMS.SKLTARGET.DIRECTION;
    }
    public override void SkillExecBranch()
    {
        // Phase-start call with no further overrides; every other query answer comes from the
        // constants above.
        SeqBattle.Instance.PhaseAtomicDropStart();
    }

}

public class SpShinkansenTobashi : SingleSpSetting
{
    private readonly shielded_int _skillHitNum = 10;
    public override Niku.Models.Data.SpecialData.Type type
    {
        get { return Niku.Models.Data.SpecialData.Type.ShinkansenTobashi; }
    }
    public override int GetSkillHitNum()
    {
        return _skillHitNum;
    }
    public override SpSetting.BossWeakHit GetSkillBossWeakHit() //ボス弱点扱いにするかどうかを返します
    {
        // False, although this class uses MED and DIRECTION like most Decision classes.
        return SpSetting.BossWeakHit.False;
    }
    public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType() //ボスKO種類を返します
    {
        return NIKU_ENUMS.BOSS_KO_TYPE.DOWN;
    }
    public override bool GetDelayFlg() //延期フラグを返します
    {
        return false;
    }
    public override bool GetComboFlg() //コンボフラグを返します
    {
        return false;
    }
    public override NIKU_ENUMS.SKLCUTTM GetCutinTM() //カットイン位置を返します
    {
        return NIKU_ENUMS.SKLCUTTM.MED;
    }
    public override NIKU_ENUMS.SKLTARGET GetTargetType()
    {
        return NIKU_ENUMS.SKLTARGET.DIRECTION;
    }

    public override void InputSkillExecBranch()
    {
        // The SeqBattle method name is used exactly as declared, including its spelling.
        SeqBattle.Instance.PhaseShinkansenTobashilStart();
    }

    public override void InputSkillArrow(bool _firstFlag)
    {
        // Forwards _firstFlag unchanged to ShinkansenTobashiSkillArrow.
        SeqBattle.Instance.ShinkansenTobashiSkillArrow(_firstFlag);
    }

    /// <summary>
    /// debugMaxEffectName returns 2. Only this class and SpTurtleKillShell override it.
    /// </summary>
    public override int debugMaxEffectName { get { return 2; } }
}

public class SpHurricaneMixerDeathCourse : SingleSpSetting
{
    /// <summary>
    /// Five hits.
    /// </summary>
    private readonly shielded_int _skillHitNum = 5;
    public override Niku.Models.Data.SpecialData.Type type
    {
        get { return Niku.Models.Data.SpecialData.Type.HurricaneMixerDeathCourse; }
    }
    public override int GetSkillHitNum()
    {
        return _skillHitNum;
    }
    public override SpSetting.BossWeakHit GetSkillBossWeakHit() //ボス弱点扱いにするかどうかを返します
    {
        return SpSetting.BossWeakHit.Decision;
    }
    public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType() //ボスKO種類を返します
    {
        // BLOW with TOP cut-in timing, the same pairing as SpHenshinSappou and SpTexasTwister2.
        return NIKU_ENUMS.BOSS_KO_TYPE.BLOW;
    }
    public override bool GetDelayFlg() //延期フラグを返します
    {
        return false;
    }
    public override bool GetComboFlg() //コンボフラグを返します
    {
        return false;
    }
    public override NIKU_ENUMS.SKLCUTTM GetCutinTM() //カットイン位置を返します
    {
        return NIKU_ENUMS.SKLCUTTM.TOP;
    }
    public override NIKU_ENUMS.SKLTARGET GetTargetType()
    {
        return NIKU_ENUMS.SKLTARGET.DIRECTION;
    }
    /// <summary>
    /// The only InputSkillExecBranch class here without an InputSkillArrow override, so any arrow
    /// call on it falls back to the base class member.
    /// </summary>
    public override void InputSkillExecBranch()
    {
        SeqBattle.Instance.PhaseHurricaneMixerDeathCourseStart();
    }

}

public class SpDoubleDragonClutch : SingleSpSetting
{
    /// <summary>
    /// Ten hits.
    /// </summary>
    private readonly shielded_int _skillHitNum = 10;
    public override Niku.Models.Data.SpecialData.Type type
    {
        get { return Niku.Models.Data.SpecialData.Type.DoubleDragonClutch; }
    }
    public override int GetSkillHitNum()
    {
        return _skillHitNum;
    }
    public override SpSetting.BossWeakHit GetSkillBossWeakHit() //ボス弱点扱いにするかどうかを返します
    {
        return SpSetting.BossWeakHit.Decision;
    }
    public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType() //ボスKO種類を返します
    {
        return NIKU_ENUMS.BOSS_KO_TYPE.DOWN;
    }
    public override bool GetDelayFlg() //延期フラグを返します
    {
        return false;
    }
    public override bool GetComboFlg() //コンボフラグを返します
    {
        return false;
    }
    public override NIKU_ENUMS.SKLCUTTM GetCutinTM() //カットイン位置を返します
    {
        return NIKU_ENUMS.SKLCUTTM.MED;
    }
    public override NIKU_ENUMS.SKLTARGET GetTargetType()
    {
        return NIKU_ENUMS.SKLTARGET.DIRECTION;
    }
    public override void SkillExecBranch()
    {
        // PhaseSP_ phase method.
        SeqBattle.Instance.PhaseSP_DoubleDragonClutch();
    }


}

public class SpAlagnaClutch : SingleSpSetting
{
    /// <summary>
    /// Ten hits.
    /// </summary>
    private readonly shielded_int _skillHitNum = 10;
    public override Niku.Models.Data.SpecialData.Type type
    {
        get { return Niku.Models.Data.SpecialData.Type.AlagnaClutch; }
    }
    public override int GetSkillHitNum()
    {
        return _skillHitNum;
    }
    public override SpSetting.BossWeakHit GetSkillBossWeakHit() //ボス弱点扱いにするかどうかを返します
    {
        return SpSetting.BossWeakHit.Decision;
    }
    public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType() //ボスKO種類を返します
    {
        return NIKU_ENUMS.BOSS_KO_TYPE.DOWN;
    }
    public override bool GetDelayFlg() //延期フラグを返します
    {
        return false;
    }
    public override bool GetComboFlg() //コンボフラグを返します
    {
        return false;
    }
    public override NIKU_ENUMS.SKLCUTTM GetCutinTM() //カットイン位置を返します
    {
        return NIKU_ENUMS.SKLCUTTM.MED;
    }
    public override NIKU_ENUMS.SKLTARGET GetTargetType()
    {
        return NIKU_ENUMS.SKLTARGET.DIRECTION;
    }
    /// <summary>
    /// Returns the base class value unchanged, so the result is the same as if this property were
    /// not overridden here. It is the only GetPenetratSpType override in the file.
    /// </summary>
    public override NIKU_ENUMS.PENE_SP_TYPE GetPenetratSpType
    {
        get
        {
            return base.GetPenetratSpType;
        }
    }

    public override void SkillExecBranch()
    {
        // Phase-start call.
        SeqBattle.Instance.PhaseAlagnaClutchStart();
    }
}

public class SpChaosSphereBottom : SingleSpSetting
{
    private readonly shielded_int _skillHitNum = 10;
    public override Niku.Models.Data.SpecialData.Type type
    {
        get { return Niku.Models.Data.SpecialData.Type.ChaosSphereBottom; }
    }
    public override int GetSkillHitNum()
    {
        return _skillHitNum;
    }
    public override SpSetting.BossWeakHit GetSkillBossWeakHit() //ボス弱点扱いにするかどうかを返します
    {
        return SpSetting.BossWeakHit.Decision;
    }
    public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType() //ボスKO種類を返します
    {
        return NIKU_ENUMS.BOSS_KO_TYPE.DOWN;
    }
    public override bool GetDelayFlg() //延期フラグを返します
    {
        return false;
    }
    public override bool GetComboFlg() //コンボフラグを返します
    {
        return false;
    }
    public override NIKU_ENUMS.SKLCUTTM GetCutinTM() //カットイン位置を返します
    {
        // AFT cut-in timing with Decision and DOWN.
        return NIKU_ENUMS.SKLCUTTM.AFT;
    }
    public override NIKU_ENUMS.SKLTARGET GetTargetType()
    {
        return NIKU_ENUMS.SKLTARGET.DIRECTION;
    }
    public override void SkillExecBranch()
    {
        // PhaseSP_ phase method.
        SeqBattle.Instance.PhaseSP_ChaosSphereBottom();
    }

}

public class SpTexasTwister2 : SingleSpSetting
{
    /// <summary>
    /// Ten hits.
    /// </summary>
    private readonly shielded_int _skillHitNum = 10;
    public override Niku.Models.Data.SpecialData.Type type
    {
        get { return Niku.Models.Data.SpecialData.Type.TexasTwister2; }
    }
    public override int GetSkillHitNum()
    {
        return _skillHitNum;
    }
    public override SpSetting.BossWeakHit GetSkillBossWeakHit() //ボス弱点扱いにするかどうかを返します
    {
        return SpSetting.BossWeakHit.False;
    }
    public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType() //ボスKO種類を返します
    {
        // BLOW with TARGET1, the only class here combining those two values.
        return NIKU_ENUMS.BOSS_KO_TYPE.BLOW;
    }
    public override bool GetDelayFlg() //延期フラグを返します
    {
        return false;
    }
    public override bool GetComboFlg() //コンボフラグを返します
    {
        return false;
    }
    public override NIKU_ENUMS.SKLCUTTM GetCutinTM() //カットイン位置を返します
    {
        // TOP cut-in timing.
        return NIKU_ENUMS.SKLCUTTM.TOP;
    }
    public override NIKU_ENUMS.SKLTARGET GetTargetType()
    {
        return NIKU_ENUMS.SKLTARGET.TARGET1;
    }
    public override void InputSkillExecBranch()
    {
        // Starts the phase. The arrow override below forwards its flag the same way as in the
        // other input classes.
        SeqBattle.Instance.PhaseTexasTwister2Start();
    }
    public override void InputSkillArrow(bool _firstFlag)
    {
        SeqBattle.Instance.TexasTwister2SkillArrow(_firstFlag);
    }
}

public class SpTsumujikazeKeri : SingleSpSetting
{
    /// <summary>
    /// Three hits, the only class with that count.
    /// </summary>
    private readonly shielded_int _skillHitNum = 3;
    public override Niku.Models.Data.SpecialData.Type type
    {
        get { return Niku.Models.Data.SpecialData.Type.TsumujikazeKeri; }
    }
    public override int GetSkillHitNum()
    {
        return _skillHitNum;
    }
    public override SpSetting.BossWeakHit GetSkillBossWeakHit() //ボス弱点扱いにするかどうかを返します
    {
        return SpSetting.BossWeakHit.Decision;
    }
    public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType() //ボスKO種類を返します
    {
        // BLOW with MED cut-in timing, a combination shared with SpKawaraShigure and
        // SpTurtleKillShell.
        return NIKU_ENUMS.BOSS_KO_TYPE.BLOW;
    }
    public override bool GetDelayFlg() //延期フラグを返します
    {
        return false;
    }
    public override bool GetComboFlg() //コンボフラグを返します
    {
        return false;
    }
    public override NIKU_ENUMS.SKLCUTTM GetCutinTM() //カットイン位置を返します
    {
        return NIKU_ENUMS.SKLCUTTM.MED;
    }
    public override NIKU_ENUMS.SKLTARGET GetTargetType()
    {
        return NIKU_ENUMS.SKLTARGET.DIRECTION;
    }
    public override void InputSkillExecBranch()
    {
        SeqBattle.Instance.PhaseTsumujikazeKeriStart();
    }
    public override void InputSkillArrow(bool _firstFlag)
    {
        // Forwards _firstFlag unchanged.
        SeqBattle.Instance.TsumujikazeKeriSkillArrow(_firstFlag);
    }
}

public class SpGreenwichTimeCrash : SingleSpSetting
{
    /// <summary>
    /// Ten hits.
    /// </summary>
    private readonly shielded_int _skillHitNum = 10;
    public override Niku.Models.Data.SpecialData.Type type
    {
        get { return Niku.Models.Data.SpecialData.Type.GreenwichTimeCrash; }
    }
    public override int GetSkillHitNum()
    {
        return _skillHitNum;
    }
    public override SpSetting.BossWeakHit GetSkillBossWeakHit() //ボス弱点扱いにするかどうかを返します
    {
        return SpSetting.BossWeakHit.Decision;
    }
    public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType() //ボスKO種類を返します
    {
        return NIKU_ENUMS.BOSS_KO_TYPE.DOWN;
    }
    public override bool GetDelayFlg() //延期フラグを返します
    {
        return false;
    }
    public override bool GetComboFlg() //コンボフラグを返します
    {
        return false;
    }
    public override NIKU_ENUMS.SKLCUTTM GetCutinTM() //カットイン位置を返します
    {
        return NIKU_ENUMS.SKLCUTTM.MED;
    }
    public override NIKU_ENUMS.SKLTARGET GetTargetType()
    {
        return NIKU_ENUMS.SKLTARGET.DIRECTION;
    }
    public override void SkillExecBranch()
    {
        // PhaseSP_ phase method.
        SeqBattle.Instance.PhaseSP_GreenwichTimeCrash();
    }

}

public class SpTexasCondorKick : SingleSpSetting
{
    /// <summary>
    /// Ten hits.
    /// </summary>
    private readonly shielded_int _skillHitNum = 10;
    public override Niku.Models.Data.SpecialData.Type type
    {
        get { return Niku.Models.Data.SpecialData.Type.TexasCondorKick; }
    }
    public override int GetSkillHitNum()
    {
        return _skillHitNum;
    }
    public override SpSetting.BossWeakHit GetSkillBossWeakHit() //ボス弱点扱いにするかどうかを返します
    {
        return SpSetting.BossWeakHit.False;
    }
    public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType() //ボスKO種類を返します
    {
        return NIKU_ENUMS.BOSS_KO_TYPE.DOWN;
    }
    public override bool GetDelayFlg() //延期フラグを返します
    {
        return false;
    }
    public override bool GetComboFlg() //コンボフラグを返します
    {
        return false;
    }
    public override NIKU_ENUMS.SKLCUTTM GetCutinTM() //カットイン位置を返します
    {
        // AFT cut-in timing. This is the only class with both AFT and TARGET1; every other AFT
        // class targets DIRECTION.
        return NIKU_ENUMS.SKLCUTTM.AFT;
    }
    public override NIKU_ENUMS.SKLTARGET GetTargetType()
    {
        return NIKU_ENUMS.SKLTARGET.TARGET1;
    }
    public override void InputSkillExecBranch()
    {
        // Starts the phase.
        SeqBattle.Instance.PhaseTexasCondorKickStart();
    }
    public override void InputSkillArrow(bool _firstFlag)
    {
        // Forwards _firstFlag unchanged to TexasCondorKickSkillArrow.
        SeqBattle.Instance.TexasCondorKickSkillArrow(_firstFlag);
    }
}

public class SpJudgementPenalty : SingleSpSetting
{
    /// <summary>
    /// Fifteen hits, the only class with that count.
    /// </summary>
    private readonly shielded_int _skillHitNum = 15;
    public override Niku.Models.Data.SpecialData.Type type
    {
        get { return Niku.Models.Data.SpecialData.Type.JudgementPenalty; }
    }
    public override int GetSkillHitNum()
    {
        return _skillHitNum;
    }
    public override SpSetting.BossWeakHit GetSkillBossWeakHit() //ボス弱点扱いにするかどうかを返します
    {
        return SpSetting.BossWeakHit.Decision;
    }
    public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType() //ボスKO種類を返します
    {
        return NIKU_ENUMS.BOSS_KO_TYPE.DOWN;
    }
    public override bool GetDelayFlg() //延期フラグを返します
    {
        return false;
    }
    public override bool GetComboFlg() //コンボフラグを返します
    {
        return false;
    }
    public override NIKU_ENUMS.SKLCUTTM GetCutinTM() //カットイン位置を返します
    {
        // AFT cut-in timing.
        return NIKU_ENUMS.SKLCUTTM.AFT;
    }
    public override NIKU_ENUMS.SKLTARGET GetTargetType()
    {
        return NIKU_ENUMS.SKLTARGET.DIRECTION;
    }
    public override void SkillExecBranch()
    {
        // PhaseSP_ phase method.
        SeqBattle.Instance.PhaseSP_JudgementPenalty();
    }

}

public class SpTurtleKillShell : SingleSpSetting
{
    /// <summary>
    /// Ten hits.
    /// </summary>
    private readonly shielded_int _skillHitNum = 10;
    public override Niku.Models.Data.SpecialData.Type type
    {
        get { return Niku.Models.Data.SpecialData.Type.TurtleKillShell; }
    }
    public override int GetSkillHitNum()
    {
        return _skillHitNum;
    }
    public override SpSetting.BossWeakHit GetSkillBossWeakHit() //ボス弱点扱いにするかどうかを返します
    {
        return SpSetting.BossWeakHit.False;
    }
    public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType() //ボスKO種類を返します
    {
        // The only SkillExecBranch class here whose KO type is BLOW; every other class on that
        // path returns DOWN.
        return NIKU_ENUMS.BOSS_KO_TYPE.BLOW;
    }
    public override bool GetDelayFlg() //延期フラグを返します
    {
        return false;
    }
    public override bool GetComboFlg() //コンボフラグを返します
    {
        return false;
    }
    public override NIKU_ENUMS.SKLCUTTM GetCutinTM() //カットイン位置を返します
    {
        return NIKU_ENUMS.SKLCUTTM.MED;
    }
    public override NIKU_ENUMS.SKLTARGET GetTargetType()
    {
        return NIKU_ENUMS.SKLTARGET.DIRECTION;
    }
    public override void SkillExecBranch()
    {
        // Phase-start call on the battle singleton.
        SeqBattle.Instance.PhaseTurtleKillShellStart();
    }

    /// <summary>
    /// debugMaxEffectName returns 2, matching SpShinkansenTobashi.
    /// </summary>
    public override int debugMaxEffectName { get { return 2; } }
}

public class SpChronosChangeMixer : SingleSpSetting
{
    /// <summary>
    /// Five hits.
    /// </summary>
    private readonly shielded_int _skillHitNum = 5;
    public override Niku.Models.Data.SpecialData.Type type
    {
        // The Type returned is ChronosChange, not a name that matches the class name. Anything
        // that looks this special up by type uses this value.
        get { return Niku.Models.Data.SpecialData.Type.ChronosChange; }
    }
    public override int GetSkillHitNum()
    {
        return _skillHitNum;
    }
    public override SpSetting.BossWeakHit GetSkillBossWeakHit() //ボス弱点扱いにするかどうかを返します
    {
        return SpSetting.BossWeakHit.False; 
    }
    public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType() //ボスKO種類を返します
    {
        return NIKU_ENUMS.BOSS_KO_TYPE.DOWN;
    }
    public override bool GetDelayFlg() //延期フラグを返します
    {
        return false;
    }
    public override bool GetComboFlg() //コンボフラグを返します
    {
        return false;
    }
    public override NIKU_ENUMS.SKLCUTTM GetCutinTM() //カットイン位置を返します
    {
        // TOP cut-in timing with TARGET1, a pairing shared with SpTexasTwister2.
        return NIKU_ENUMS.SKLCUTTM.TOP;
    }
    public override NIKU_ENUMS.SKLTARGET GetTargetType()
    {
        return NIKU_ENUMS.SKLTARGET.TARGET1;
    }
    public override void InputSkillExecBranch()
    {
        // Starts the phase.
        SeqBattle.Instance.PhaseChronosChangeStart();
    }
    public override void InputSkillArrow(bool _firstFlag)
    {
        // Forwards _firstFlag unchanged to ChronosChangeSkillArrow.
        SeqBattle.Instance.ChronosChangeSkillArrow(_firstFlag);
    }

    /// <summary>
    /// Onomatopoeia id 17 and a false fall flag. This is the only class here that overrides these
    /// two debug members.
    /// </summary>
    public override int debugOnomatopoeiaId { get { return 17; } }
    public override bool debugFallFlag { get { return false; } }
}
