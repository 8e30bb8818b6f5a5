/*
 * Declares one TagSpSetting subclass per tag special move. Each class returns fixed battle
 * parameters: hit count, boss weak-hit mode, boss KO type, delay and combo flags, cut-in timing,
 * and target type and count. Each class also forwards its entry points to the SeqBattle.Instance
 * singleton. The classes keep no mutable state; every override returns a literal or a readonly
 * field, so any shared state lives in SeqBattle. InputSkillExecBranch, or SkillExecBranch in three
 * classes, starts the move's phase, and InputSkillArrow, where overridden, passes the first-arrow
 * flag straight to that move's arrow method. Any member a class does not override falls back to
 * TagSpSetting.
 */
using UnityEngine;
using Niku.Models.Data;

// 聖なるクリスマス砲
public class SpXmaspringBazooka : TagSpSetting
{
    //	毎回 SeqBattle.PhaseXmaspringBazookaMain の _skillHitNum を入れる。
    private readonly shielded_int _skillHitNum = 1 ;

    /// <summary>
    /// Settings for the move whose main phase type is XmaspringBazookaMain: one hit, Decision
    /// weak-hit mode, BLOW KO, no delay or combo, MED cut-in timing, and one DIRECTION target.
    /// SunshineMagnum and TagFormationA return the same hit count, weak-hit mode and KO type, so
    /// these three can be compared when tuning single-hit moves.
    /// </summary>
    public override TagSpecialData.Type mainType { get{return TagSpecialData.Type.XmaspringBazookaMain;} }
    /// <summary>
    /// Returns the readonly _skillHitNum converted to int rather than a literal, so the field is
    /// the single place to change the count for this move.
    /// </summary>
    public override int GetSkillHitNum() { return _skillHitNum; }
    public override SpSetting.BossWeakHit GetSkillBossWeakHit() { return SpSetting.BossWeakHit.Decision; }
    public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType() { return NIKU_ENUMS.BOSS_KO_TYPE.BLOW; }
    public override bool GetDelayFlg() { return false; }
    public override bool GetComboFlg() { return false; }
    public override NIKU_ENUMS.SKLCUTTM GetCutinTM() { return NIKU_ENUMS.SKLCUTTM.MED; }
    /// <summary>
    /// An explicit count of 1 goes with the DIRECTION target type below; some classes in this file
    /// omit this override and take the base value instead.
    /// </summary>
    public override int GetTargetCnt() { return 1; }
    public override NIKU_ENUMS.SKLTARGET GetTargetType () { return NIKU_ENUMS.SKLTARGET.DIRECTION; }

    // スキルタイミングで1段目矢印実行時に
    public override void    InputSkillExecBranch() { SeqBattle.Instance.PhaseXmaspringBazookaStart();}

    // 矢印生成タイミング
    public override void InputSkillArrow(bool _firstFlag) { SeqBattle.Instance.XmaspringBazookaSkillArrow(_firstFlag); }

}

// MBR
public class SpMuscleBandRolling : TagSpSetting
{
    //	毎回 SeqBattle.PhaseMuscleBandRollingMain の _skillHitNum を入れる。
    private readonly shielded_int _skillHitNum = 3;

    /// <summary>
    /// Settings for the move whose main phase type is MuscleBandRollingMain: three hits, Decision
    /// weak-hit mode, BLOW KO and a DIRECTION target. It matches the class above except for the hit
    /// count and for GetTargetCnt, which is not overridden here, so the target count comes from
    /// TagSpSetting.
    /// </summary>
    public override TagSpecialData.Type mainType { get{return TagSpecialData.Type.MuscleBandRollingMain;} }
    public override int GetSkillHitNum() { return _skillHitNum; }
    public override SpSetting.BossWeakHit GetSkillBossWeakHit() { return SpSetting.BossWeakHit.Decision; }
    public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType() { return NIKU_ENUMS.BOSS_KO_TYPE.BLOW; }
    public override bool GetDelayFlg() { return false; }
    public override bool GetComboFlg() { return false; }
    public override NIKU_ENUMS.SKLCUTTM GetCutinTM() { return NIKU_ENUMS.SKLCUTTM.MED; }
    /// <summary>
    /// DIRECTION target type with no GetTargetCnt override in this class; adding one would change
    /// the value the base class otherwise supplies.
    /// </summary>
    public override NIKU_ENUMS.SKLTARGET GetTargetType () { return NIKU_ENUMS.SKLTARGET.DIRECTION; }

    // スキルタイミングで1段目矢印実行時に
    public override void    InputSkillExecBranch() { SeqBattle.Instance.PhaseMuscleBandRollingStart();}

    // 矢印生成タイミング
    public override void InputSkillArrow(bool _firstFlag) { SeqBattle.Instance.MuscleBandRollingSkillArrow(_firstFlag); }

}

// メインキャラのカウンターフェイタルバスター
public class SpAntiChoujinTorpedo : TagSpSetting
{
    //	毎回 SeqBattle.PhaseAntiChoujinTorpedoMain の _skillHitNum を入れる。
    private readonly shielded_int _skillHitNum = 20 ;

    /// <summary>
    /// Settings for the move whose main phase type is AntiChoujinTorpedoMain: twenty hits,
    /// BossWeakHit.False rather than Decision, BLOW KO, and a single TARGET1 target with the count
    /// stated explicitly.
    /// </summary>
    public override TagSpecialData.Type mainType { get{return TagSpecialData.Type.AntiChoujinTorpedoMain;} }
    public override int GetSkillHitNum() { return _skillHitNum; }
    public override SpSetting.BossWeakHit GetSkillBossWeakHit() { return SpSetting.BossWeakHit.False; }
    public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType() { return NIKU_ENUMS.BOSS_KO_TYPE.BLOW; }
    public override bool GetDelayFlg() { return false; }
    public override bool GetComboFlg() { return false; }
    public override NIKU_ENUMS.SKLCUTTM GetCutinTM() { return NIKU_ENUMS.SKLCUTTM.MED; }
    public override int GetTargetCnt() { return 1; }
    /// <summary>
    /// TARGET1 is paired with GetTargetCnt returning 1 just above; the two values are kept together
    /// so the target type and count agree.
    /// </summary>
    public override NIKU_ENUMS.SKLTARGET GetTargetType () { return NIKU_ENUMS.SKLTARGET.TARGET1; }

    // スキルタイミングで1段目矢印実行時に
    public override void    InputSkillExecBranch() { SeqBattle.Instance.PhaseAntiChoujinTorpedoStart();}

    // 矢印生成タイミング
    public override void InputSkillArrow(bool _firstFlag) { SeqBattle.Instance.AntiChoujinTorpedoSkillArrow(_firstFlag); }
    
}
//==========================================

// ファイナリシング・デスクロス
public class SpFinishingDeathCross : TagSpSetting
{
    //	毎回 SeqBattle.PhaseFinishingDeathCross の _skillHitNum を入れる。
    private readonly shielded_int _skillHitNum = 20 ;

    /// <summary>
    /// Settings for the move whose main phase type is FinishingDeathCrossMain: twenty hits,
    /// Decision weak-hit mode and DOWN KO with a TARGET1 target. GetTargetCnt is not overridden
    /// here. This is the only class in the file that overrides debugFallFlag, which it fixes to
    /// false.
    /// </summary>
    public override TagSpecialData.Type mainType { get{return TagSpecialData.Type.FinishingDeathCrossMain;} }
    public override int GetSkillHitNum() { return _skillHitNum; }
    public override SpSetting.BossWeakHit GetSkillBossWeakHit() { return SpSetting.BossWeakHit.Decision; }
    public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType() { return NIKU_ENUMS.BOSS_KO_TYPE.DOWN; }
    public override bool GetDelayFlg() { return false; }
    public override bool GetComboFlg() { return false; }
    public override NIKU_ENUMS.SKLCUTTM GetCutinTM() { return NIKU_ENUMS.SKLCUTTM.MED; }
    public override NIKU_ENUMS.SKLTARGET GetTargetType () { return NIKU_ENUMS.SKLTARGET.TARGET1; }

    // スキルタイミングで1段目矢印実行時に
    public override void    InputSkillExecBranch() { SeqBattle.Instance.PhaseFinishingDeathCrossStart();}

    // 矢印生成タイミング
    public override void InputSkillArrow(bool _firstFlag) { SeqBattle.Instance.FinishingDeathCrossSkillArrow(_firstFlag); }

    // カット遷移設定
    public override bool debugFallFlag
    {
        // FALL飛ばす設定をやめる
        get { return false; }
    }

}
//==========================================

// マッスル・キングダム
public class SpMuscleKingdom : TagSpSetting
{
    //	毎回 SeqBattle.PhaseMuscleKingdomMain の _skillHitNum を入れる。
    private readonly shielded_int _skillHitNum = 20 ;

    /// <summary>
    /// Settings for the move whose main phase type is MuscleKingdomMain: twenty hits,
    /// BossWeakHit.False, DOWN KO and a two-target TARGET2 selection. It also overrides
    /// debugOnomatopoeiaId with a fixed id.
    /// </summary>
    public override TagSpecialData.Type mainType { get{return TagSpecialData.Type.MuscleKingdomMain;} }
    public override int GetSkillHitNum() { return _skillHitNum; }
    public override SpSetting.BossWeakHit GetSkillBossWeakHit() { return SpSetting.BossWeakHit.False; }
    public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType() { return NIKU_ENUMS.BOSS_KO_TYPE.DOWN; }
    public override bool GetDelayFlg() { return false; }
    public override bool GetComboFlg() { return false; }
    public override NIKU_ENUMS.SKLCUTTM GetCutinTM() { return NIKU_ENUMS.SKLCUTTM.MED; }
    public override NIKU_ENUMS.SKLTARGET GetTargetType () { return NIKU_ENUMS.SKLTARGET.TARGET2; }
    /// <summary>
    /// Returns 2 to match TARGET2. Every TARGET2 class in this file (MuscleKingdom, TagFormationB,
    /// Bonnouharaiturigane, BochanzColabolate) returns 2 here.
    /// </summary>
    public override int GetTargetCnt() { return 2; }

    // スキルタイミングで1段目矢印実行時に
    public override void    InputSkillExecBranch() { SeqBattle.Instance.PhaseMuscleKingdomStart();}

    // 矢印生成タイミング
    public override void InputSkillArrow(bool _firstFlag) { SeqBattle.Instance.MuscleKingdomSkillArrow(_firstFlag);}

    // オノマトペ
	public override int debugOnomatopoeiaId {
		// Returned as a bare literal; MuscleKingdom and TagFormationB are the only two classes
		// here that override debugOnomatopoeiaId, each with its own value.
		get	{ return 41;}
	}

}
//==========================================

// タッグフォーメーションB
public class SpTagFormationB : TagSpSetting
{
    /// <summary>
    /// Settings for the move whose main phase type is TagFormationBMain. It has no _skillHitNum
    /// field and no GetSkillHitNum override, so its hit count comes from TagSpSetting. Its exec
    /// hook calls TagFormationBStart, a name without the Phase prefix most other classes use.
    /// </summary>
    public override TagSpecialData.Type mainType { get{return TagSpecialData.Type.TagFormationBMain;} }
    public override SpSetting.BossWeakHit GetSkillBossWeakHit() { return SpSetting.BossWeakHit.False; }
    public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType() { return NIKU_ENUMS.BOSS_KO_TYPE.DOWN; }
    public override bool GetDelayFlg() { return false; }
    public override bool GetComboFlg() { return false; }
    public override NIKU_ENUMS.SKLCUTTM GetCutinTM() { return NIKU_ENUMS.SKLCUTTM.MED; }
    public override NIKU_ENUMS.SKLTARGET GetTargetType () { return NIKU_ENUMS.SKLTARGET.TARGET2; }
    /// <summary>
    /// Count of 2 to match the TARGET2 type on the line above.
    /// </summary>
    public override int GetTargetCnt() { return 2; }

    // スキルキャンセル不可には触れないので、スキル選択後で
    public override void InputSkillExecBranch() { SeqBattle.Instance.TagFormationBStart();}

    // 矢印生成タイミング
    public override void InputSkillArrow(bool _firstFlag) { SeqBattle.Instance.TagFormationBSkillArrow(_firstFlag);}

    // オノマトペ
	public override int debugOnomatopoeiaId {
		// Fixed onomatopoeia id for this move, passed through unchanged; it differs from the value
		// MuscleKingdom returns.
		get	{ return 10;}
	}

}
//==========================================

// ハリケーン！ボンバー
public class SpHurricaneBomber : TagSpSetting
{
    //	毎回 SeqBattle.PhaseHurricaneBomber の _skillHitNum を入れる。
    private readonly shielded_int _skillHitNum = 10 ;

    /// <summary>
    /// Settings for the move whose main phase type is HurricaneBomberMain: ten hits, Decision
    /// weak-hit mode and DOWN KO with a DIRECTION target. GetDelayFlg, GetComboFlg, GetTargetCnt
    /// and InputSkillArrow are not overridden, so all four come from TagSpSetting.
    /// </summary>
    public override TagSpecialData.Type mainType { get{return TagSpecialData.Type.HurricaneBomberMain;} }
    public override int GetSkillHitNum() { return _skillHitNum; }
    public override SpSetting.BossWeakHit GetSkillBossWeakHit() { return SpSetting.BossWeakHit.Decision; }
    public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType() { return NIKU_ENUMS.BOSS_KO_TYPE.DOWN; }
    public override NIKU_ENUMS.SKLCUTTM GetCutinTM() { return NIKU_ENUMS.SKLCUTTM.MED; }
    /// <summary>
    /// Only class in this file overriding multiTargetMaxCount. Its 20 is separate from
    /// GetSkillHitNum, which is 10 here, and from GetTargetCnt, which is left to the base class.
    /// </summary>
    public override int multiTargetMaxCount	{
		get{ return     20 ;}
	}
    public override NIKU_ENUMS.SKLTARGET GetTargetType () { return NIKU_ENUMS.SKLTARGET.DIRECTION; }

    // スキルキャンセル不可には触れないので、トグルから
    public override void InputSkillExecBranch() { SeqBattle.Instance.PhaseHurricaneBomberStart();}

}
//==========================================

// ダブルスピアドレス
public class SpDoubleSpearDress : TagSpSetting
{
    /// <summary>
    /// Settings for the move whose main phase type is DoubleSpearDressMain. It overrides the fewest
    /// members of any class here; hit count, delay flag, combo flag and target count all come from
    /// TagSpSetting. Its exec hook calls PhaseDoubleSpearDress, which has no Start suffix.
    /// </summary>
    public override TagSpecialData.Type mainType { get{return TagSpecialData.Type.DoubleSpearDressMain;} }
    public override SpSetting.BossWeakHit GetSkillBossWeakHit() { return SpSetting.BossWeakHit.False; }
    public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType() { return NIKU_ENUMS.BOSS_KO_TYPE.DOWN; }
    public override NIKU_ENUMS.SKLCUTTM GetCutinTM() { return NIKU_ENUMS.SKLCUTTM.MED; }
    /// <summary>
    /// TARGET1 without a GetTargetCnt override, so the number of targets chosen is whatever the
    /// base class returns.
    /// </summary>
    public override NIKU_ENUMS.SKLTARGET GetTargetType () { return NIKU_ENUMS.SKLTARGET.TARGET1; }

    // 矢印が１段目だけなので、トグルから
    public override void InputSkillExecBranch() { SeqBattle.Instance.PhaseDoubleSpearDress(); }
    // 矢印生成タイミング
    public override void InputSkillArrow(bool _firstFlag) { SeqBattle.Instance.DoubleSpearDressSkillArrow(_firstFlag); }

}
//==========================================

// ダブルドロップキック
public class SpDoubleDropKick : TagSpSetting
{
    //	毎回 SeqBattle.PhaseXrossLine の _skillHitNum を入れる。
    private readonly shielded_int _skillHitNum = 10 ;

    /// <summary>
    /// Settings for the move whose main phase type is DoubleDropKickMain: ten hits,
    /// BossWeakHit.False, BLOW KO and one DIRECTION target. The exec hook calls PhaseXrossLineStart
    /// rather than a method named after this move, so any change to that SeqBattle phase also
    /// reaches this move. No arrow override.
    /// </summary>
    public override TagSpecialData.Type mainType { get{return TagSpecialData.Type.DoubleDropKickMain;} }
    public override int GetSkillHitNum() { return _skillHitNum; }
    public override SpSetting.BossWeakHit GetSkillBossWeakHit() { return SpSetting.BossWeakHit.False; }
    public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType() { return NIKU_ENUMS.BOSS_KO_TYPE.BLOW; }
    public override bool GetDelayFlg() { return false; }
    public override bool GetComboFlg() { return false; }
    public override NIKU_ENUMS.SKLCUTTM GetCutinTM() { return NIKU_ENUMS.SKLCUTTM.MED; }
    public override NIKU_ENUMS.SKLTARGET GetTargetType () { return NIKU_ENUMS.SKLTARGET.DIRECTION; }
    public override int GetTargetCnt() { return 1; }

    // スキルキャンセル不可には触れないので、トグルから
    public override void InputSkillExecBranch() { SeqBattle.Instance.PhaseXrossLineStart(); }

}
//==========================================

// ツープラトンアトミックドロップ
public class SpTwoPlatoonsAtomicDrop : TagSpSetting
{
    //	毎回 SeqBattle.PhaseTPADMain の _skillHitNum を入れる。
    private readonly shielded_int _skillHitNum = 10 ;

    /// <summary>
    /// Settings for the move whose main phase type is TwoPlatoonsAtomicDropMain: ten hits, Decision
    /// weak-hit mode, DOWN KO and one DIRECTION target. Its start call sits in SkillExecBranch
    /// rather than InputSkillExecBranch. Moving it to the other hook changes which base-class path
    /// reaches PhaseTPADStart.
    /// </summary>
    public override TagSpecialData.Type mainType { get{return TagSpecialData.Type.TwoPlatoonsAtomicDropMain;} }
    public override int GetSkillHitNum() { return _skillHitNum; }
    public override SpSetting.BossWeakHit GetSkillBossWeakHit() { return SpSetting.BossWeakHit.Decision; }
    public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType() { return NIKU_ENUMS.BOSS_KO_TYPE.DOWN; }
    public override bool GetDelayFlg() { return false; }
    public override bool GetComboFlg() { return false; }
    public override NIKU_ENUMS.SKLCUTTM GetCutinTM() { return NIKU_ENUMS.SKLCUTTM.MED; }
    public override NIKU_ENUMS.SKLTARGET GetTargetType () { return NIKU_ENUMS.SKLTARGET.DIRECTION; }
    public override int GetTargetCnt() { return 1; }

    // スキルキャンセル不可には触れないので、トグルから
    public override void SkillExecBranch() { SeqBattle.Instance.PhaseTPADStart();}

}
//==========================================

// サンシャインマグナム
public class SpSunshineMagnum : TagSpSetting
{
    //	毎回 SeqBattle.PhaseSunshineMagnumStart の _skillHitNum を入れる。
    private readonly shielded_int _skillHitNum = 1 ;

    /// <summary>
    /// Settings for the move whose main phase type is SunshineMagnumMain: one hit, Decision
    /// weak-hit mode, BLOW KO and one DIRECTION target. It is the first class here with AFT cut-in
    /// timing instead of MED, and it has no arrow override.
    /// </summary>
    public override TagSpecialData.Type mainType { get{return TagSpecialData.Type.SunshineMagnumMain;} }
    public override int GetSkillHitNum() { return _skillHitNum; }
    public override SpSetting.BossWeakHit GetSkillBossWeakHit() { return SpSetting.BossWeakHit.Decision; }
    public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType() { return NIKU_ENUMS.BOSS_KO_TYPE.BLOW; }
    public override bool GetDelayFlg() { return false; }
    public override bool GetComboFlg() { return false; }
    /// <summary>
    /// AFT is also returned by Bonnouharaiturigane, DemorisionGerman and BochanzColabolate; every
    /// other class that overrides GetCutinTM returns MED.
    /// </summary>
    public override NIKU_ENUMS.SKLCUTTM GetCutinTM() { return NIKU_ENUMS.SKLCUTTM.AFT; }
    public override NIKU_ENUMS.SKLTARGET GetTargetType () { return NIKU_ENUMS.SKLTARGET.DIRECTION; }
    public override int GetTargetCnt() { return 1; }

    // スキルキャンセル不可には触れないので、トグルから
    public override void InputSkillExecBranch() { SeqBattle.Instance.PhaseSunshineMagnumStart();}
}
//==========================================

// レッドレインテール
public class SpRedRainTail : TagSpSetting
{
    //	毎回 SeqBattle.PhaseRedRainTailMain の _skillHitNum を入れる。
    private readonly shielded_int _skillHitNum = 10 ;

    /// <summary>
    /// Settings for the move whose main phase type is RedRainTailMain: ten hits, BossWeakHit.False,
    /// DOWN KO and one TARGET1 target. The exec hook calls PhaseRainTailStart while the arrow hook
    /// calls RedRainTailSkillArrow, so both names must be searched when tracing this move in
    /// SeqBattle.
    /// </summary>
    public override TagSpecialData.Type mainType { get{return TagSpecialData.Type.RedRainTailMain;} }
    public override int GetSkillHitNum() { return _skillHitNum; }
    public override SpSetting.BossWeakHit GetSkillBossWeakHit() { return SpSetting.BossWeakHit.False; }
    public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType() { return NIKU_ENUMS.BOSS_KO_TYPE.DOWN; }
    public override bool GetDelayFlg() { return false; }
    public override bool GetComboFlg() { return false; }
    public override NIKU_ENUMS.SKLCUTTM GetCutinTM() { return NIKU_ENUMS.SKLCUTTM.MED; }
    public override NIKU_ENUMS.SKLTARGET GetTargetType () { return NIKU_ENUMS.SKLTARGET.TARGET1; }
    public override int GetTargetCnt() { return 1; }

    // スキルキャンセル不可には触れないので、トグルから
    public override void InputSkillExecBranch() { SeqBattle.Instance.PhaseRainTailStart();}

    // 矢印生成タイミング
    public override void InputSkillArrow(bool _firstFlag) { SeqBattle.Instance.RedRainTailSkillArrow(_firstFlag); }

}
//==========================================

// タッグフォーメーションA
public class SpTagFormationA : TagSpSetting
{
    //	毎回 SeqBattle.PhaseTagFormationA の _skillHitNum を入れる。
    private readonly shielded_int _skillHitNum = 1 ;

    /// <summary>
    /// Settings for the move whose main phase type is TagFormationAMain: one hit, Decision weak-hit
    /// mode, BLOW KO and one DIRECTION target. The exec hook calls PhaseFormationAStart, whose name
    /// drops the Tag prefix used by the arrow method TagFormationASkillArrow.
    /// </summary>
    public override TagSpecialData.Type mainType { get{return TagSpecialData.Type.TagFormationAMain;} }
    public override int GetSkillHitNum() { return _skillHitNum; }
    public override SpSetting.BossWeakHit GetSkillBossWeakHit() { return SpSetting.BossWeakHit.Decision; }
    public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType() { return NIKU_ENUMS.BOSS_KO_TYPE.BLOW; }
    public override bool GetDelayFlg() { return false; }
    public override bool GetComboFlg() { return false; }
    public override NIKU_ENUMS.SKLCUTTM GetCutinTM() { return NIKU_ENUMS.SKLCUTTM.MED; }
    public override NIKU_ENUMS.SKLTARGET GetTargetType () { return NIKU_ENUMS.SKLTARGET.DIRECTION; }
    public override int GetTargetCnt() { return 1; }

    // スキルキャンセル不可には触れないので、トグルから
    public override void InputSkillExecBranch() { SeqBattle.Instance.PhaseFormationAStart();}

    // 矢印生成タイミング
    public override void InputSkillArrow(bool _firstFlag) { SeqBattle.Instance.TagFormationASkillArrow(_firstFlag); }

}
//==========================================

// 梵悠也鉈捲
public class SpBonnouharaiturigane : TagSpSetting
{
    //	毎回 SeqBattle.PhaseBonnouharaiurigane の _skillHitNum を入れる。
    private readonly shielded_int _skillHitNum = 20 ;

    /// <summary>
    /// Settings for the move whose main phase type is BonnouharaituriganeMain: twenty hits,
    /// BossWeakHit.False, DOWN KO, AFT cut-in and a two-target TARGET2 selection. The exec hook
    /// calls the shorter PhaseBonnouharaiStart, while the arrow hook uses the full name.
    /// </summary>
    public override TagSpecialData.Type mainType { get{return TagSpecialData.Type.BonnouharaituriganeMain;} }
    public override int GetSkillHitNum() { return _skillHitNum; }
    public override SpSetting.BossWeakHit GetSkillBossWeakHit() { return SpSetting.BossWeakHit.False; }
    public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType() { return NIKU_ENUMS.BOSS_KO_TYPE.DOWN; }
    public override bool GetDelayFlg() { return false; }
    public override bool GetComboFlg() { return false; }
    public override NIKU_ENUMS.SKLCUTTM GetCutinTM() { return NIKU_ENUMS.SKLCUTTM.AFT; }
    public override NIKU_ENUMS.SKLTARGET GetTargetType () { return NIKU_ENUMS.SKLTARGET.TARGET2; }
    /// <summary>
    /// Count of 2 to match the TARGET2 type on the line above.
    /// </summary>
    public override int GetTargetCnt() { return 2; }

    // スキルキャンセル不可には触れないので、トグルから
    public override void InputSkillExecBranch() { SeqBattle.Instance.PhaseBonnouharaiStart();}

    // 矢印生成タイミング
    public override void InputSkillArrow(bool _firstFlag) { SeqBattle.Instance.BonnouharaituriganeSkillArrow(_firstFlag); }

}
//==========================================

// ジャパニーズレッグロールホールド
public class SpJapaneselegrollhold : TagSpSetting
{
    /// <summary>
    /// Read only by GetSkillHitNum below, which returns this value as an int.
    /// </summary>
    private readonly shielded_int _skillHitNum = 20;

    /// <summary>
    /// Settings for the move whose main phase type is JapaneselegrollholdMain: twenty hits,
    /// Decision weak-hit mode, DOWN KO and one DIRECTION target. Like TwoPlatoonsAtomicDrop and
    /// ThunderTriangle, it starts its phase from SkillExecBranch, and it has no arrow override.
    /// </summary>
    public override TagSpecialData.Type mainType { get{return TagSpecialData.Type.JapaneselegrollholdMain;} }
    public override int GetSkillHitNum()                            { return _skillHitNum; }
    public override SpSetting.BossWeakHit GetSkillBossWeakHit()     { return SpSetting.BossWeakHit.Decision; }
    public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType()         { return NIKU_ENUMS.BOSS_KO_TYPE.DOWN; }
    public override bool GetDelayFlg()                              { return false; }
    public override bool GetComboFlg()                              { return false; }
    public override NIKU_ENUMS.SKLCUTTM GetCutinTM()                { return NIKU_ENUMS.SKLCUTTM.MED; }
    public override NIKU_ENUMS.SKLTARGET GetTargetType ()           { return NIKU_ENUMS.SKLTARGET.DIRECTION; }
    public override int GetTargetCnt()                              { return 1; }

    /// <summary>
    /// Starts the phase through SkillExecBranch with the abbreviated SeqBattle name PhaseJLRHStart;
    /// InputSkillExecBranch is left to the base class.
    /// </summary>
    public override void SkillExecBranch()          { SeqBattle.Instance.PhaseJLRHStart();}
}
//==========================================

// デモリション・ゲルマン
public class SpDemorisionGerman : TagSpSetting
{
    /// <summary>
    /// Read only by GetSkillHitNum below; twenty hits for this move.
    /// </summary>
    private readonly shielded_int _skillHitNum = 20;

    /// <summary>
    /// Settings for the move whose main phase type is DemorisionGermanMain: twenty hits,
    /// BossWeakHit.False, DOWN KO, AFT cut-in and one TARGET1 target.
    /// </summary>
    public override TagSpecialData.Type mainType                    { get{return TagSpecialData.Type.DemorisionGermanMain;} }
    public override int GetSkillHitNum()                            { return _skillHitNum; }
    public override SpSetting.BossWeakHit GetSkillBossWeakHit()     { return SpSetting.BossWeakHit.False; }
    public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType()         { return NIKU_ENUMS.BOSS_KO_TYPE.DOWN; }
    public override bool GetDelayFlg()                              { return false; }
    public override bool GetComboFlg()                              { return false; }
    public override NIKU_ENUMS.SKLCUTTM GetCutinTM()                { return NIKU_ENUMS.SKLCUTTM.AFT; }
    public override NIKU_ENUMS.SKLTARGET GetTargetType ()           { return NIKU_ENUMS.SKLTARGET.TARGET1; }
    public override int GetTargetCnt()                              { return 1; }

    /// <summary>
    /// The SeqBattle phase is spelled PhaseDemolitionGermanStart, while the class, the mainType
    /// entry and the arrow method use Demorision; searching for one spelling will not find the
    /// other.
    /// </summary>
    public override void InputSkillExecBranch() { SeqBattle.Instance.PhaseDemolitionGermanStart(); }

    // 矢印生成タイミング
    public override void InputSkillArrow(bool _firstFlag) { SeqBattle.Instance.DemorisionGermanSkillArrow(_firstFlag); }

}
//==========================================

// ボーちゃんコラボレート
public class SpBochanzColabolate : TagSpSetting
{
    /// <summary>
    /// Read only by GetSkillHitNum below; twenty hits for this move.
    /// </summary>
    private readonly shielded_int _skillHitNum = 20;

    /// <summary>
    /// Settings for the move whose main phase type is BochanzColabolateMain: twenty hits,
    /// BossWeakHit.False, DOWN KO, AFT cut-in and a two-target TARGET2 selection. It has the same
    /// values as Bonnouharaiturigane apart from the phase it starts.
    /// </summary>
    public override TagSpecialData.Type mainType { get{return TagSpecialData.Type.BochanzColabolateMain;} }
    public override int GetSkillHitNum() { return _skillHitNum; }
    public override SpSetting.BossWeakHit GetSkillBossWeakHit() { return SpSetting.BossWeakHit.False; }
    public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType() { return NIKU_ENUMS.BOSS_KO_TYPE.DOWN; }
    public override bool GetDelayFlg() { return false; }
    public override bool GetComboFlg() { return false; }
    public override NIKU_ENUMS.SKLCUTTM GetCutinTM() { return NIKU_ENUMS.SKLCUTTM.AFT; }
    public override NIKU_ENUMS.SKLTARGET GetTargetType () { return NIKU_ENUMS.SKLTARGET.TARGET2; }
    public override int GetTargetCnt() { return 2; }

    /// <summary>
    /// Starts this move's phase on SeqBattle; the arrow hook below forwards the first-arrow flag to
    /// the matching arrow method.
    /// </summary>
    public override void InputSkillExecBranch() { SeqBattle.Instance.PhaseBochanzColabolateStart(); }

    // 矢印生成タイミング
    public override void InputSkillArrow(bool _firstFlag) { SeqBattle.Instance.BochanzColabolateSkillArrow(_firstFlag); }

}
//==========================================

// キャンバスプレッサー
public class SpCanvasPresser : TagSpSetting
{
    //	毎回 SeqBattle.PhaseCanvasPresserMain の _skillHitNum を入れる。
    private readonly shielded_int _skillHitNum = 5 ;

    /// <summary>
    /// Settings for the move whose main phase type is CanvasPresserMain: five hits,
    /// BossWeakHit.False, DOWN KO and one DIRECTION target. It has no arrow override, so
    /// InputSkillArrow comes from TagSpSetting.
    /// </summary>
    public override TagSpecialData.Type mainType { get{return TagSpecialData.Type.CanvasPresserMain;} }
    public override int GetSkillHitNum() { return _skillHitNum; }
    public override SpSetting.BossWeakHit GetSkillBossWeakHit() { return SpSetting.BossWeakHit.False; }
    public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType() { return NIKU_ENUMS.BOSS_KO_TYPE.DOWN; }
    public override bool GetDelayFlg() { return false; }
    public override bool GetComboFlg() { return false; }
    public override NIKU_ENUMS.SKLCUTTM GetCutinTM() { return NIKU_ENUMS.SKLCUTTM.MED; }
    public override NIKU_ENUMS.SKLTARGET GetTargetType () { return NIKU_ENUMS.SKLTARGET.DIRECTION; }
    public override int GetTargetCnt() { return 1; }

    public override void InputSkillExecBranch() {
        // The phase start is the only statement in this hook.
        SeqBattle.Instance.PhaseCanvasPresserStart();
    }

}
//==========================================

// ジョン・ドゥの矢
public class SpJohnDoesArrow : TagSpSetting
{
    //	毎回 SeqBattle.PhaseJohnDoesArrowMain の _skillHitNum を入れる。
    private readonly shielded_int _skillHitNum = 10 ;

    /// <summary>
    /// Settings for the move whose main phase type is JohnDoesArrowMain: ten hits,
    /// BossWeakHit.False, DOWN KO and one TARGET1 target, with both the exec hook and the arrow
    /// hook forwarded to SeqBattle.
    /// </summary>
    public override TagSpecialData.Type mainType { get{return TagSpecialData.Type.JohnDoesArrowMain;} }
    public override int GetSkillHitNum() { return _skillHitNum; }
    public override SpSetting.BossWeakHit GetSkillBossWeakHit() { return SpSetting.BossWeakHit.False; }
    public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType() { return NIKU_ENUMS.BOSS_KO_TYPE.DOWN; }
    public override bool GetDelayFlg() { return false; }
    public override bool GetComboFlg() { return false; }
    public override NIKU_ENUMS.SKLCUTTM GetCutinTM() { return NIKU_ENUMS.SKLCUTTM.MED; }
    public override NIKU_ENUMS.SKLTARGET GetTargetType () { return NIKU_ENUMS.SKLTARGET.TARGET1; }
    public override int GetTargetCnt() { return 1; }

    public override void InputSkillExecBranch() { SeqBattle.Instance.PhaseJohnDoesArrowStart();}

    // 矢印生成タイミング
    public override void InputSkillArrow(bool _firstFlag) { SeqBattle.Instance.JohnDoesArrowSkillArrow(_firstFlag); }

}
//==========================================

// ドッジボール
public class SpDodgeBall : TagSpSetting
{
    /// <summary>
    /// Read only by GetSkillHitNum below; five hits for this move.
    /// </summary>
    private readonly shielded_int _skillHitNum = 5;

    /// <summary>
    /// Settings for the move whose main phase type is DodgeBallMain: five hits, BossWeakHit.False,
    /// BLOW KO and one TARGET1 target.
    /// </summary>
    public override TagSpecialData.Type mainType { get{return TagSpecialData.Type.DodgeBallMain;} }
    public override int GetSkillHitNum() { return _skillHitNum; }
    public override SpSetting.BossWeakHit GetSkillBossWeakHit() { return SpSetting.BossWeakHit.False; }
    public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType() { return NIKU_ENUMS.BOSS_KO_TYPE.BLOW; }
    public override bool GetDelayFlg() { return false; }
    public override bool GetComboFlg() { return false; }
    public override NIKU_ENUMS.SKLCUTTM GetCutinTM() { return NIKU_ENUMS.SKLCUTTM.MED; }
    public override NIKU_ENUMS.SKLTARGET GetTargetType () { return NIKU_ENUMS.SKLTARGET.TARGET1; }
    public override int GetTargetCnt() { return 1; }

    public override void InputSkillExecBranch() { SeqBattle.Instance.PhaseDodgeBallStart(); }
    /// <summary>
    /// Forwards the flag to DodgeBallArrowSkillArrow, whose name carries an extra Arrow compared
    /// with most other arrow methods here.
    /// </summary>
    public override void InputSkillArrow(bool _firstFlag) { SeqBattle.Instance.DodgeBallArrowSkillArrow(_firstFlag); }

}
//==========================================

// イグニッション・ドレス
public class SpIgnitionDress : TagSpSetting
{
    /// <summary>
    /// Read only by GetSkillHitNum below; a single hit for this move.
    /// </summary>
    private readonly shielded_int _skillHitNum = 1;

    /// <summary>
    /// Settings for the move whose main phase type is IgnitionDressMain: one hit, Decision weak-hit
    /// mode, DOWN KO and one DIRECTION target. MuscleRolling returns the same values.
    /// </summary>
    public override TagSpecialData.Type mainType { get{return TagSpecialData.Type.IgnitionDressMain;} }
    public override int GetSkillHitNum() { return _skillHitNum; }
    public override SpSetting.BossWeakHit GetSkillBossWeakHit() { return SpSetting.BossWeakHit.Decision; }
    public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType() { return NIKU_ENUMS.BOSS_KO_TYPE.DOWN; }
    public override bool GetDelayFlg() { return false; }
    public override bool GetComboFlg() { return false; }
    public override NIKU_ENUMS.SKLCUTTM GetCutinTM() { return NIKU_ENUMS.SKLCUTTM.MED; }
    public override NIKU_ENUMS.SKLTARGET GetTargetType () { return NIKU_ENUMS.SKLTARGET.DIRECTION; }
    public override int GetTargetCnt() { return 1; }

    public override void InputSkillExecBranch() { SeqBattle.Instance.PhaseIgnitionDressStart(); }
    /// <summary>
    /// Forwards the flag to IgnitionDressArrowSkillArrow, named with the same extra Arrow as
    /// DodgeBall's arrow method.
    /// </summary>
    public override void InputSkillArrow(bool _firstFlag) { SeqBattle.Instance.IgnitionDressArrowSkillArrow(_firstFlag); }

}
//==========================================

// マッスル・ローリング
public class SpMuscleRolling : TagSpSetting
{
    //	毎回 SeqBattle.PhaseMuscleRollingMain の _skillHitNum を入れる。
    private readonly shielded_int _skillHitNum = 1 ;

    /// <summary>
    /// Settings for the move whose main phase type is MuscleRollingMain. Its values match
    /// IgnitionDress: one hit, Decision, DOWN, MED and one DIRECTION target. Only the SeqBattle
    /// methods it calls differ.
    /// </summary>
    public override TagSpecialData.Type mainType { get{return TagSpecialData.Type.MuscleRollingMain;} }
    public override int GetSkillHitNum() { return _skillHitNum; }
    public override SpSetting.BossWeakHit GetSkillBossWeakHit() { return SpSetting.BossWeakHit.Decision; }
    public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType() { return NIKU_ENUMS.BOSS_KO_TYPE.DOWN; }
    public override bool GetDelayFlg() { return false; }
    public override bool GetComboFlg() { return false; }
    public override NIKU_ENUMS.SKLCUTTM GetCutinTM() { return NIKU_ENUMS.SKLCUTTM.MED; }
    public override NIKU_ENUMS.SKLTARGET GetTargetType () { return NIKU_ENUMS.SKLTARGET.DIRECTION; }
    public override int GetTargetCnt() { return 1; }

    // スキルタイミングで1段目矢印実行時に
    public override void    InputSkillExecBranch() { SeqBattle.Instance.PhaseMuscleRollingStart();}

    // 矢印生成タイミング
    public override void InputSkillArrow(bool _firstFlag) { SeqBattle.Instance.MuscleRollingArrowSkillArrow(_firstFlag); }
}
//==========================================

// サンダーストレートトライアングル
public class SpThunderTriangle : TagSpSetting
{
    //	毎回 SeqBattle.PhaseThunderTriangleMain の _skillHitNum を入れる。
    private readonly shielded_int _skillHitNum = 10;

    /// <summary>
    /// Settings for the move whose main phase type is ThunderTriangleMain: ten hits, Decision
    /// weak-hit mode, DOWN KO and one DIRECTION target. It starts its phase from SkillExecBranch
    /// rather than InputSkillExecBranch and has no arrow override.
    /// </summary>
    public override TagSpecialData.Type mainType { get { return TagSpecialData.Type.ThunderTriangleMain; } }
    public override int GetSkillHitNum() { return _skillHitNum; }
    public override SpSetting.BossWeakHit GetSkillBossWeakHit() { return SpSetting.BossWeakHit.Decision; }
    public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType() { return NIKU_ENUMS.BOSS_KO_TYPE.DOWN; }
    public override bool GetDelayFlg() { return false; }
    public override bool GetComboFlg() { return false; }
    public override NIKU_ENUMS.SKLCUTTM GetCutinTM() { return NIKU_ENUMS.SKLCUTTM.MED; }
    public override NIKU_ENUMS.SKLTARGET GetTargetType() { return NIKU_ENUMS.SKLTARGET.DIRECTION; }
    public override int GetTargetCnt() { return 1; }

    // スキルキャンセル可／不可問わず飛んでスキルステータス表示をするとバグるので相手選択後のスキル実行直前に統一する
    public override void SkillExecBranch() { SeqBattle.Instance.PhaseThunderTriangleStart(); }
}
//==========================================
