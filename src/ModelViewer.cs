/*
 * Defines one TagSpSetting subclass per special move. Each subclass hard-codes the values its base
 * class exposes through overrides: hit count, boss weak-point rule, boss knockout kind, cut-in
 * weight, targeting mode and target count. Each also names the SeqBattle.Instance method that
 * starts its battle phase. Every class keeps its hit count in a readonly shielded_int field,
 * converts it back to int on each read, and returns false from GetDelayFlg and GetComboFlg. Some
 * classes start their phase directly from SkillExecBranch; the others start it from
 * InputSkillExecBranch, and most of those also override InputSkillArrow to forward a first-call
 * flag to a per-move arrow method. No field changes after construction, and any member a class
 * leaves out falls back to TagSpSetting.
 */
using At.Pkgs.Logging;
#region common using
// 基本
/// log
using UnityEngine;
/// HOTween
using Holoville.HOTween;
/// LCL
//
// net common
using Niku.Models;
using Niku.Models.Data;
/// MessagePanelSystem
#endregion

#region 時渦ドライバー
/// <summary> 時渦ドライバースペシャル固有クラス </summary>
public class SpNikuLap : TagSpSetting
{
    /// <summary>
    /// Hit count of 20, kept as shielded_int and turned back into int by GetSkillHitNum. Because it
    /// is readonly and set from a literal, the only way to change the count is to edit this value.
    /// </summary>
    readonly shielded_int _skillHitNum = (shielded_int)20;          //  スキルヒット回数
    /// <summary>
    /// Ties these settings to the NikuLapMain special. Pairing a class with the wrong
    /// TagSpecialData.Type would attach its hit count, targeting and phase to a different move.
    /// </summary>
    public override TagSpecialData.Type mainType
    {
        get { return TagSpecialData.Type.NikuLapMain; }
    }

    /// <summary>スキルヒット回数を返す</summary>
    public override int GetSkillHitNum()
    {
        // Explicit conversion from shielded_int back to int, so for this class every call returns
        // 20.
        return (int)_skillHitNum;
    }

    /// <summary>スキル発動時のスピードアタック用会心可否を返す</summary>
    public override SpSetting.BossWeakHit GetSkillBossWeakHit() { return SpSetting.BossWeakHit.Decision; }    //会心弱点可

    /// <summary>ボスの撃破方法を返す</summary>
    public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType() { return NIKU_ENUMS.BOSS_KO_TYPE.DOWN; }           //ダウン

    /// <summary>時間差ダメージ機能があるか</summary>
    public override bool GetDelayFlg() { return false; }
    /// <summary>コンボUI表示するかどうか</summary>
    public override bool GetComboFlg() { return false; }

    /// <summary>カットイン発動が重くなるかどうか</summary>
    public override NIKU_ENUMS.SKLCUTTM GetCutinTM() { return NIKU_ENUMS.SKLCUTTM.MED; }

    /// <summary>スキル対象方式の取得</summary>
    public override NIKU_ENUMS.SKLTARGET GetTargetType() { return NIKU_ENUMS.SKLTARGET.DIRECTION; }

    /// <summary>何体連続して攻撃するか</summary>
    public override int GetTargetCnt() { return 1; }

    /// <summary>スキル毎の分岐</summary>
    public override void SkillExecBranch()
    {
        // Direct route: the phase starts from SkillExecBranch on the shared SeqBattle.Instance.
        // This class has no InputSkillArrow override, so there is no separate arrow step.
        SeqBattle.Instance.PhaseNikuLapStart();
    }
}
#endregion
#region 磁気嵐ドライバー
/// <summary> 磁気嵐ドライバースペシャル固有クラス </summary>
public class SpJikiarashiDriver : TagSpSetting
{
    /// <summary>
    /// Hit count of 10, half the 20 used by SpNikuLap. GetSkillHitNum reads it back through the
    /// same explicit int cast.
    /// </summary>
    readonly shielded_int _skillHitNum = (shielded_int)10;          //  スキルヒット回数
    /// <summary>
    /// Besides its type, this class pairs SKLTARGET.TARGET2 with a target count of 2 and returns
    /// BossWeakHit.False. The direction-targeted classes instead return a count of 1.
    /// </summary>
    public override TagSpecialData.Type mainType
    {
        get { return TagSpecialData.Type.JikiarashiDriverMain; }
    }

    /// <summary>スキルヒット回数を返す</summary>
    public override int GetSkillHitNum()
    {
        // Returns 10 on every call; the readonly field cannot change after construction.
        return (int)_skillHitNum;
    }

    /// <summary>スキル発動時のスピードアタック用会心可否を返す</summary>
    public override SpSetting.BossWeakHit GetSkillBossWeakHit() { return SpSetting.BossWeakHit.False; }    //会心弱点不可

    /// <summary>ボスの撃破方法を返す</summary>
    public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType() { return NIKU_ENUMS.BOSS_KO_TYPE.DOWN; }           //ダウン

    /// <summary>時間差ダメージ機能があるか</summary>
    public override bool GetDelayFlg() { return false; }
    /// <summary>コンボUI表示するかどうか</summary>
    public override bool GetComboFlg() { return false; }

    /// <summary>カットイン発動が重くなるかどうか</summary>
    public override NIKU_ENUMS.SKLCUTTM GetCutinTM() { return NIKU_ENUMS.SKLCUTTM.MED; }

    /// <summary>スキル対象方式の取得</summary>
    public override NIKU_ENUMS.SKLTARGET GetTargetType() { return NIKU_ENUMS.SKLTARGET.TARGET2; }

    /// <summary>何体連続して攻撃するか</summary>
    public override int GetTargetCnt() { return 2; }

    /// <summary>スキル毎の分岐</summary>
    public override void InputSkillExecBranch()
    {
        // Input route: InputSkillExecBranch starts PhaseJikiArashiStart. The arrow step is handled
        // separately by the InputSkillArrow override below.
        SeqBattle.Instance.PhaseJikiArashiStart();
    }
    /// <summary>
    /// Forwards _firstFlag unchanged to JikiarashiDriverSkillArrow. The class stores nothing
    /// between calls, so whoever calls it decides which call counts as the first.
    /// </summary>
    public override void InputSkillArrow(bool _firstFlag)
    {
        SeqBattle.Instance.JikiarashiDriverSkillArrow(_firstFlag);
    }
}
#endregion
#region スプリングバズーカー
/// <summary> スプリングバズーカースペシャル固有クラス </summary>
public class SpSpringBazooka : TagSpSetting
{
    /// <summary>
    /// Single hit: GetSkillHitNum returns 1, the lowest count among these classes, whose other
    /// values are 3, 5, 10, 15 and 20.
    /// </summary>
    readonly shielded_int _skillHitNum = (shielded_int)1;           //  スキルヒット回数
    /// <summary>
    /// SpringBazookaMain. It finishes a boss with BOSS_KO_TYPE.BLOW rather than DOWN while still
    /// returning BossWeakHit.Decision.
    /// </summary>
    public override TagSpecialData.Type mainType
    {
        get { return TagSpecialData.Type.SpringBazookaMain; }
    }
    /// <summary>スキルヒット回数を返す</summary>
    public override int GetSkillHitNum()
    {
        // Cast back to int; the result is 1 for this class.
        return (int)_skillHitNum;
    }

    /// <summary>スキル発動時のスピードアタック用会心可否を返す</summary>
    public override SpSetting.BossWeakHit GetSkillBossWeakHit() { return SpSetting.BossWeakHit.Decision; }    //会心弱点可

    /// <summary>ボスの撃破方法を返す</summary>
    public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType() { return NIKU_ENUMS.BOSS_KO_TYPE.BLOW; }           //吹き飛ばし

    /// <summary>時間差ダメージ機能があるか</summary>
    public override bool GetDelayFlg() { return false; }
    /// <summary>コンボUI表示するかどうか</summary>
    public override bool GetComboFlg() { return false; }

    /// <summary>カットイン発動が重くなるかどうか</summary>
    public override NIKU_ENUMS.SKLCUTTM GetCutinTM() { return NIKU_ENUMS.SKLCUTTM.MED; }

    /// <summary>スキル対象方式の取得</summary>
    public override NIKU_ENUMS.SKLTARGET GetTargetType() { return NIKU_ENUMS.SKLTARGET.DIRECTION; }

    /// <summary>何体連続して攻撃するか</summary>
    public override int GetTargetCnt() { return 1; }

    /// <summary>スキル毎の分岐</summary>
    public override void InputSkillExecBranch()
    {
        // Starts the bazooka phase on SeqBattle.Instance; the arrow is driven separately through
        // InputSkillArrow.
        SeqBattle.Instance.PhaseBazookaStart();
    }
    /// <summary>
    /// Passes _firstFlag straight through to SpringBazookaSkillArrow and keeps no local state.
    /// </summary>
    public override void InputSkillArrow(bool _firstFlag)
    {
        SeqBattle.Instance.SpringBazookaSkillArrow(_firstFlag);
    }
}
#endregion
#region ヘルブリザードクラッシャー
/// <summary> ヘルブリザードクラッシャースペシャル固有クラス </summary>
public class SpHellBlizzardCrash : TagSpSetting
{
    /// <summary>
    /// Hit count of 20, the same as SpNikuLap, read back as int by GetSkillHitNum.
    /// </summary>
    readonly shielded_int _skillHitNum = (shielded_int)20;          //  スキルヒット回数
    public override TagSpecialData.Type mainType
    {
        // HellBlizzardCrashMain. Apart from this type and its phase method, its overrides return
        // the same values as SpNikuLap: Decision, DOWN, MED, DIRECTION and one target.
        get { return TagSpecialData.Type.HellBlizzardCrashMain; }
    }

    /// <summary>スキルヒット回数を返す</summary>
    public override int GetSkillHitNum()
    {
        // Returns 20.
        return (int)_skillHitNum;
    }

    /// <summary>スキル発動時のスピードアタック用会心可否を返す</summary>
    public override SpSetting.BossWeakHit GetSkillBossWeakHit() { return SpSetting.BossWeakHit.Decision; }    //会心弱点可

    /// <summary>ボスの撃破方法を返す</summary>
    public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType() { return NIKU_ENUMS.BOSS_KO_TYPE.DOWN; }           //ダウン

    /// <summary>時間差ダメージ機能があるか</summary>
    public override bool GetDelayFlg() { return false; }
    /// <summary>コンボUI表示するかどうか</summary>
    public override bool GetComboFlg() { return false; }

    /// <summary>カットイン発動が重くなるかどうか</summary>
    public override NIKU_ENUMS.SKLCUTTM GetCutinTM() { return NIKU_ENUMS.SKLCUTTM.MED; }

    /// <summary>スキル対象方式の取得</summary>
    public override NIKU_ENUMS.SKLTARGET GetTargetType() { return NIKU_ENUMS.SKLTARGET.DIRECTION; }

    /// <summary>何体連続して攻撃するか</summary>
    public override int GetTargetCnt() { return 1; }

    /// <summary>スキル毎の分岐</summary>
    public override void SkillExecBranch()
    {
        // Direct route like SpNikuLap: the phase is launched from SkillExecBranch and no
        // InputSkillArrow override is supplied.
        SeqBattle.Instance.PhaseHellBlizzardCrashStart();
    }
}
#endregion
#region ハリネズミボール
/// <summary> ハリネズミボールスペシャル固有クラス </summary>
public class SpHedgehogBall : TagSpSetting
{
    /// <summary>
    /// Hit count of 10, read back through the explicit int cast.
    /// </summary>
    readonly shielded_int _skillHitNum = (shielded_int)10;          //  スキルヒット回数
    /// <summary>
    /// HedgehogBallMain. Its weak-point rule, knockout kind, cut-in, targeting and target count
    /// match SpSpringBazooka (Decision, BLOW, MED, DIRECTION, 1). Only its 10 hits and its
    /// SeqBattle entry points differ.
    /// </summary>
    public override TagSpecialData.Type mainType
    {
        get { return TagSpecialData.Type.HedgehogBallMain; }
    }

    /// <summary>スキルヒット回数を返す</summary>
    public override int GetSkillHitNum()
    {
        // Returns 10.
        return (int)_skillHitNum;
    }

    /// <summary>スキル発動時のスピードアタック用会心可否を返す</summary>
    public override SpSetting.BossWeakHit GetSkillBossWeakHit() { return SpSetting.BossWeakHit.Decision; }    //会心弱点可

    /// <summary>ボスの撃破方法を返す</summary>
    public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType() { return NIKU_ENUMS.BOSS_KO_TYPE.BLOW; }           //吹き飛ばし

    /// <summary>時間差ダメージ機能があるか</summary>
    public override bool GetDelayFlg() { return false; }
    /// <summary>コンボUI表示するかどうか</summary>
    public override bool GetComboFlg() { return false; }

    /// <summary>カットイン発動が重くなるかどうか</summary>
    public override NIKU_ENUMS.SKLCUTTM GetCutinTM() { return NIKU_ENUMS.SKLCUTTM.MED; }

    /// <summary>スキル対象方式の取得</summary>
    public override NIKU_ENUMS.SKLTARGET GetTargetType() { return NIKU_ENUMS.SKLTARGET.DIRECTION; }

    /// <summary>何体連続して攻撃するか</summary>
    public override int GetTargetCnt() { return 1; }

    /// <summary>スキル毎の分岐</summary>
    public override void InputSkillExecBranch()
    {
        // Input route: PhaseHedgehogBallStart begins the phase, and the arrow comes separately
        // through InputSkillArrow.
        SeqBattle.Instance.PhaseHedgehogBallStart();
    }
    /// <summary>
    /// Relays _firstFlag unchanged to HedgehogBallSkillArrow.
    /// </summary>
    public override void InputSkillArrow(bool _firstFlag)
    {
        SeqBattle.Instance.HedgehogBallSkillArrow(_firstFlag);
    }
}
#endregion
#region ビッグフットエクスプレス
/// <summary> ビッグフットエクスプレススペシャル固有クラス </summary>
public class SpBigFootExpress : TagSpSetting
{
    /// <summary>
    /// Hit count of 5, read back as int by GetSkillHitNum.
    /// </summary>
    readonly shielded_int _skillHitNum = (shielded_int)5;          //  スキルヒット回数
    public override TagSpecialData.Type mainType
    {
        // BigFootExpressMain, a BLOW knockout with Decision for weak points, aimed by DIRECTION at
        // one target.
        get { return TagSpecialData.Type.BigFootExpressMain; }
    }

    /// <summary>スキルヒット回数を返す</summary>
    public override int GetSkillHitNum()
    {
        // Returns 5.
        return (int)_skillHitNum;
    }

    /// <summary>スキル発動時のスピードアタック用会心可否を返す</summary>
    public override SpSetting.BossWeakHit GetSkillBossWeakHit() { return SpSetting.BossWeakHit.Decision; }    //会心弱点可

    /// <summary>ボスの撃破方法を返す</summary>
    public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType() { return NIKU_ENUMS.BOSS_KO_TYPE.BLOW; }           //吹き飛ばし

    /// <summary>時間差ダメージ機能があるか</summary>
    public override bool GetDelayFlg() { return false; }
    /// <summary>コンボUI表示するかどうか</summary>
    public override bool GetComboFlg() { return false; }

    /// <summary>カットイン発動が重くなるかどうか</summary>
    public override NIKU_ENUMS.SKLCUTTM GetCutinTM() { return NIKU_ENUMS.SKLCUTTM.MED; }

    /// <summary>スキル対象方式の取得</summary>
    public override NIKU_ENUMS.SKLTARGET GetTargetType() { return NIKU_ENUMS.SKLTARGET.DIRECTION; }

    /// <summary>何体連続して攻撃するか</summary>
    public override int GetTargetCnt() { return 1; }

    /// <summary>スキル毎の分岐</summary>
    public override void InputSkillExecBranch()
    {
        // Starts PhaseBigFootExpressStart on SeqBattle.Instance; the arrow step is separate.
        SeqBattle.Instance.PhaseBigFootExpressStart();
    }
    /// <summary>
    /// Forwards _firstFlag unchanged to BigFootExpressSkillArrow.
    /// </summary>
    public override void InputSkillArrow(bool _firstFlag)
    {
        SeqBattle.Instance.BigFootExpressSkillArrow(_firstFlag);
    }
}
#endregion
#region マチュピチュクラッシャー
/// <summary> マチュピチュクラッシャースペシャル固有クラス </summary>
public class SpMachuPicchuCrash : TagSpSetting
{
    /// <summary>
    /// Hit count of 20.
    /// </summary>
    readonly shielded_int _skillHitNum = (shielded_int)20;          //  スキルヒット回数
    /// <summary>
    /// Constant debugOnomatopoeiaId of 10. None of the other overrides here read it, so it does not
    /// alter the values they return.
    /// </summary>
    public override int debugOnomatopoeiaId { get { return 10; } }
    public override TagSpecialData.Type mainType
    {
        // MachuPicchuCrashMain, a DOWN knockout with Decision for weak points and one DIRECTION
        // target.
        get { return TagSpecialData.Type.MachuPicchuCrashMain; }
    }

    /// <summary>スキルヒット回数を返す</summary>
    public override int GetSkillHitNum()
    {
        // Returns 20.
        return (int)_skillHitNum;
    }

    /// <summary>スキル発動時のスピードアタック用会心可否を返す</summary>
    public override SpSetting.BossWeakHit GetSkillBossWeakHit() { return SpSetting.BossWeakHit.Decision; }    //会心弱点可

    /// <summary>ボスの撃破方法を返す</summary>
    public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType() { return NIKU_ENUMS.BOSS_KO_TYPE.DOWN; }           //ダウン

    /// <summary>時間差ダメージ機能があるか</summary>
    public override bool GetDelayFlg() { return false; }
    /// <summary>コンボUI表示するかどうか</summary>
    public override bool GetComboFlg() { return false; }

    /// <summary>カットイン発動が重くなるかどうか</summary>
    public override NIKU_ENUMS.SKLCUTTM GetCutinTM() { return NIKU_ENUMS.SKLCUTTM.MED; }

    /// <summary>スキル対象方式の取得</summary>
    public override NIKU_ENUMS.SKLTARGET GetTargetType() { return NIKU_ENUMS.SKLTARGET.DIRECTION; }

    /// <summary>何体連続して攻撃するか</summary>
    public override int GetTargetCnt() { return 1; }

    /// <summary>スキル毎の分岐</summary>
    public override void SkillExecBranch()
    {
        // Direct route: the phase starts from SkillExecBranch, with no InputSkillArrow override in
        // this class.
        SeqBattle.Instance.PhaseMachuPicchuCrashStart();
    }
}
#endregion
#region マッスルエボリューション
/// <summary> マッスルエボリューションスペシャル固有クラス </summary>
public class SpMuscleEvolution : TagSpSetting
{
    /// <summary>
    /// Hit count of 20.
    /// </summary>
    readonly shielded_int _skillHitNum = (shielded_int)20;          //  スキルヒット回数
    /// <summary>
    /// MuscleEvolutionMain. Like SpJikiarashiDriver, it pairs TARGET2 with a target count of 2 and
    /// returns BossWeakHit.False with a DOWN knockout.
    /// </summary>
    public override TagSpecialData.Type mainType
    {
        get { return TagSpecialData.Type.MuscleEvolutionMain; }
    }
    /// <summary>スキルヒット回数を返す</summary>
    public override int GetSkillHitNum()
    {
        // Returns 20.
        return (int)_skillHitNum;
    }

    /// <summary>スキル発動時のスピードアタック用会心可否を返す</summary>
    public override SpSetting.BossWeakHit GetSkillBossWeakHit() { return SpSetting.BossWeakHit.False; }    //会心弱点不可

    /// <summary>ボスの撃破方法を返す</summary>
    public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType() { return NIKU_ENUMS.BOSS_KO_TYPE.DOWN; }           //ダウン

    /// <summary>時間差ダメージ機能があるか</summary>
    public override bool GetDelayFlg() { return false; }
    /// <summary>コンボUI表示するかどうか</summary>
    public override bool GetComboFlg() { return false; }

    /// <summary>カットイン発動が重くなるかどうか</summary>
    public override NIKU_ENUMS.SKLCUTTM GetCutinTM() { return NIKU_ENUMS.SKLCUTTM.MED; }

    /// <summary>スキル対象方式の取得</summary>
    public override NIKU_ENUMS.SKLTARGET GetTargetType() { return NIKU_ENUMS.SKLTARGET.TARGET2; }

    /// <summary>何体連続して攻撃するか</summary>
    public override int GetTargetCnt() { return 2; }

    /// <summary>スキル毎の分岐</summary>
    public override void InputSkillExecBranch()
    {
        // Input route: PhaseMuscleEvolutionStart begins the phase.
        SeqBattle.Instance.PhaseMuscleEvolutionStart();
    }
    /// <summary>
    /// Relays _firstFlag unchanged to MuscleEvolutionSkillArrow.
    /// </summary>
    public override void InputSkillArrow(bool _firstFlag)
    {
        SeqBattle.Instance.MuscleEvolutionSkillArrow(_firstFlag);
    }
}
#endregion
#region ロングホーントレイン
/// <summary> ロングホーントレインスペシャル固有クラス </summary>
public class SpLonghornTrain : TagSpSetting
{
    /// <summary>
    /// Hit count of 3.
    /// </summary>
    readonly shielded_int _skillHitNum = (shielded_int)3;          //  スキルヒット回数
    public override TagSpecialData.Type mainType
    {
        // LonghornTrainMain, a BLOW knockout with Decision for weak points, aimed by DIRECTION at
        // one target.
        get { return TagSpecialData.Type.LonghornTrainMain; }
    }
    /// <summary>スキルヒット回数を返す</summary>
    public override int GetSkillHitNum()
    {
        // Returns 3.
        return (int)_skillHitNum;
    }

    /// <summary>スキル発動時のスピードアタック用会心可否を返す</summary>
    public override SpSetting.BossWeakHit GetSkillBossWeakHit() { return SpSetting.BossWeakHit.Decision; }    //会心弱点可

    /// <summary>ボスの撃破方法を返す</summary>
    public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType() { return NIKU_ENUMS.BOSS_KO_TYPE.BLOW; }           //吹き飛ばし

    /// <summary>時間差ダメージ機能があるか</summary>
    public override bool GetDelayFlg() { return false; }
    /// <summary>コンボUI表示するかどうか</summary>
    public override bool GetComboFlg() { return false; }

    /// <summary>カットイン発動が重くなるかどうか</summary>
    public override NIKU_ENUMS.SKLCUTTM GetCutinTM() { return NIKU_ENUMS.SKLCUTTM.MED; }

    /// <summary>スキル対象方式の取得</summary>
    public override NIKU_ENUMS.SKLTARGET GetTargetType() { return NIKU_ENUMS.SKLTARGET.DIRECTION; }

    /// <summary>何体連続して攻撃するか</summary>
    public override int GetTargetCnt() { return 1; }

    /// <summary>スキル毎の分岐</summary>
    public override void InputSkillExecBranch()
    {
        // The phase entry is PhaseTrainStart, while the arrow entry is LonghornTrainSkillArrow;
        // both are called on SeqBattle.Instance.
        SeqBattle.Instance.PhaseTrainStart();
    }
    /// <summary>
    /// Forwards _firstFlag unchanged to LonghornTrainSkillArrow.
    /// </summary>
    public override void InputSkillArrow(bool _firstFlag)
    {
        SeqBattle.Instance.LonghornTrainSkillArrow(_firstFlag);
    }
}
#endregion
#region 地獄の根込み
/// <summary> 地獄の根込みスペシャル固有クラス </summary>
public class SpJigokuNoNejimawashi : TagSpSetting
{
    /// <summary>
    /// Hit count of 3, the same as SpLonghornTrain, but this class ends a boss with DOWN instead of
    /// BLOW.
    /// </summary>
    readonly shielded_int _skillHitNum = (shielded_int)3;          //  スキルヒット回数
    public override TagSpecialData.Type mainType
    {
        // JigokuNoNejimawashiMain, aimed by DIRECTION at one target with Decision for weak points.
        get { return TagSpecialData.Type.JigokuNoNejimawashiMain; }
    }
    /// <summary>スキルヒット回数を返す</summary>
    public override int GetSkillHitNum()
    {
        // Returns 3.
        return (int)_skillHitNum;
    }

    /// <summary>スキル発動時のスピードアタック用会心可否を返す</summary>
    public override SpSetting.BossWeakHit GetSkillBossWeakHit() { return SpSetting.BossWeakHit.Decision; }    //会心弱点可

    /// <summary>ボスの撃破方法を返す</summary>
    public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType() { return NIKU_ENUMS.BOSS_KO_TYPE.DOWN; }           //ダウン

    /// <summary>時間差ダメージ機能があるか</summary>
    public override bool GetDelayFlg() { return false; }
    /// <summary>コンボUI表示するかどうか</summary>
    public override bool GetComboFlg() { return false; }

    /// <summary>カットイン発動が重くなるかどうか</summary>
    public override NIKU_ENUMS.SKLCUTTM GetCutinTM() { return NIKU_ENUMS.SKLCUTTM.MED; }

    /// <summary>スキル対象方式の取得</summary>
    public override NIKU_ENUMS.SKLTARGET GetTargetType() { return NIKU_ENUMS.SKLTARGET.DIRECTION; }

    /// <summary>何体連続して攻撃するか</summary>
    public override int GetTargetCnt() { return 1; }

    /// <summary>スキル毎の分岐</summary>
    public override void InputSkillExecBranch()
    {
        // The phase entry is PhaseNejimawashiStart, while the arrow goes to
        // JigokuNoNejimawashiSkillArrow.
        SeqBattle.Instance.PhaseNejimawashiStart();
    }
    /// <summary>
    /// Relays _firstFlag unchanged to JigokuNoNejimawashiSkillArrow.
    /// </summary>
    public override void InputSkillArrow(bool _firstFlag)
    {
        SeqBattle.Instance.JigokuNoNejimawashiSkillArrow(_firstFlag);
    }
}
#endregion
#region クロスボンバー
/// <summary> クロスボンバースペシャル固有クラス </summary>
public class SpCrossBomber : TagSpSetting
{
    /// <summary>
    /// Hit count of 5.
    /// </summary>
    readonly shielded_int _skillHitNum = (shielded_int)5;          //  スキルヒット回数
    /// <summary>
    /// CrossBomberMain. This class and SpOpticalClossBomber are the only ones returning
    /// SKLCUTTM.TOP instead of MED. It targets with TARGET1, a count of 1, BossWeakHit.False and a
    /// BLOW knockout.
    /// </summary>
    public override TagSpecialData.Type mainType
    {
        get { return TagSpecialData.Type.CrossBomberMain; }
    }
    /// <summary>スキルヒット回数を返す</summary>
    public override int GetSkillHitNum()
    {
        // Returns 5.
        return (int)_skillHitNum;
    }

    /// <summary>スキル発動時のスピードアタック用会心可否を返す</summary>
    public override SpSetting.BossWeakHit GetSkillBossWeakHit() { return SpSetting.BossWeakHit.False; }    //会心弱点不可

    /// <summary>ボスの撃破方法を返す</summary>
    public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType() { return NIKU_ENUMS.BOSS_KO_TYPE.BLOW; }           //吹き飛ばし

    /// <summary>時間差ダメージ機能があるか</summary>
    public override bool GetDelayFlg() { return false; }
    /// <summary>コンボUI表示するかどうか</summary>
    public override bool GetComboFlg() { return false; }

    /// <summary>カットイン発動が重くなるかどうか</summary>
    public override NIKU_ENUMS.SKLCUTTM GetCutinTM() { return NIKU_ENUMS.SKLCUTTM.TOP; }

    /// <summary>スキル対象方式の取得</summary>
    public override NIKU_ENUMS.SKLTARGET GetTargetType() { return NIKU_ENUMS.SKLTARGET.TARGET1; }

    /// <summary>何体連続して攻撃するか</summary>
    public override int GetTargetCnt() { return 1; }

    /// <summary>スキル毎の分岐</summary>
    public override void InputSkillExecBranch()
    {
        // Starts PhaseXrossBomberStart. SpOpticalClossBomber calls the same method, so edits to
        // that phase affect both specials.
        SeqBattle.Instance.PhaseXrossBomberStart();
    }
    /// <summary>
    /// Forwards _firstFlag to CrossBomberSkillArrow, the same arrow method SpOpticalClossBomber
    /// uses.
    /// </summary>
    public override void InputSkillArrow(bool _firstFlag)
    {
        SeqBattle.Instance.CrossBomberSkillArrow(_firstFlag);
    }
}
#endregion
#region オプティカルクロスボンバー
/// <summary> オプティカルクロスボンバースペシャル固有クラス </summary>
public class SpOpticalClossBomber : TagSpSetting
{
    /// <summary>
    /// Hit count of 5, matching SpCrossBomber.
    /// </summary>
    readonly shielded_int _skillHitNum = (shielded_int)5;          //  スキルヒット回数
    /// <summary>
    /// OpticalCrossBomberMain is the only gameplay value that sets this class apart from
    /// SpCrossBomber. Every other getter and both SeqBattle calls are identical; the class adds
    /// only the debug status properties at its end.
    /// </summary>
    public override TagSpecialData.Type mainType
    {
        get { return TagSpecialData.Type.OpticalCrossBomberMain; }
    }
    /// <summary>スキルヒット回数を返す</summary>
    public override int GetSkillHitNum()
    {
        // Returns 5.
        return (int)_skillHitNum;
    }

    /// <summary>スキル発動時のスピードアタック用会心可否を返す</summary>
    public override SpSetting.BossWeakHit GetSkillBossWeakHit() { return SpSetting.BossWeakHit.False; }    //会心弱点不可

    /// <summary>ボスの撃破方法を返す</summary>
    public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType() { return NIKU_ENUMS.BOSS_KO_TYPE.BLOW; }           //吹き飛ばし

    /// <summary>時間差ダメージ機能があるか</summary>
    public override bool GetDelayFlg() { return false; }
    /// <summary>コンボUI表示するかどうか</summary>
    public override bool GetComboFlg() { return false; }

    /// <summary>カットイン発動が重くなるかどうか</summary>
    public override NIKU_ENUMS.SKLCUTTM GetCutinTM() { return NIKU_ENUMS.SKLCUTTM.TOP; }

    /// <summary>スキル対象方式の取得</summary>
    public override NIKU_ENUMS.SKLTARGET GetTargetType() { return NIKU_ENUMS.SKLTARGET.TARGET1; }

    /// <summary>何体連続して攻撃するか</summary>
    public override int GetTargetCnt() { return 1; }

    /// <summary>スキル毎の分岐</summary>
    public override void InputSkillExecBranch()
    {
        // Reuses the cross bomber phase, so this special depends on PhaseXrossBomberStart just as
        // SpCrossBomber does.
        SeqBattle.Instance.PhaseXrossBomberStart();
    }
    /// <summary>
    /// Shares CrossBomberSkillArrow with SpCrossBomber, passing _firstFlag unchanged.
    /// </summary>
    public override void InputSkillArrow(bool _firstFlag)
    {
        SeqBattle.Instance.CrossBomberSkillArrow(_firstFlag);
    }
    //　デバッグ用
    public override AddStatusType debugAddStatusType { get { return AddStatusType.PowerDown; } }
    /// <summary>
    /// Debug status turn count of 2, paired with the PowerDown type declared just above.
    /// </summary>
    public override int debugAddStatusTurn { get { return 2; } }
    /// <summary>
    /// Debug status value of 50, paired with PowerDown and 2 turns. These debug properties are
    /// constants that no other member of this class reads.
    /// </summary>
    public override int debugAddStatusValue { get { return 50; } }
}
#endregion
#region 超次元攻撃
/// <summary> 超次元攻撃スペシャル固有クラス </summary>
public class SpYojigenKousa : TagSpSetting
{
    /// <summary>
    /// Hit count of 15.
    /// </summary>
    readonly shielded_int _skillHitNum = (shielded_int)15;          //  スキルヒット回数
    public override TagSpecialData.Type mainType
    {
        // YojigenKousaMain, with TARGET1, one target, BossWeakHit.False and a DOWN knockout at MED
        // cut-in weight.
        get { return TagSpecialData.Type.YojigenKousaMain; }
    }

    /// <summary>スキルヒット回数を返す</summary>
    public override int GetSkillHitNum()
    {
        // Returns 15.
        return (int)_skillHitNum;
    }

    /// <summary>スキル発動時のスピードアタック用会心可否を返す</summary>
    public override SpSetting.BossWeakHit GetSkillBossWeakHit() { return SpSetting.BossWeakHit.False; }    //会心弱点不可

    /// <summary>ボスの撃破方法を返す</summary>
    public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType() { return NIKU_ENUMS.BOSS_KO_TYPE.DOWN; }           //ダウン

    /// <summary>時間差ダメージ機能があるか</summary>
    public override bool GetDelayFlg() { return false; }
    /// <summary>コンボUI表示するかどうか</summary>
    public override bool GetComboFlg() { return false; }

    /// <summary>カットイン発動が重くなるかどうか</summary>
    public override NIKU_ENUMS.SKLCUTTM GetCutinTM() { return NIKU_ENUMS.SKLCUTTM.MED; }

    /// <summary>スキル対象方式の取得</summary>
    public override NIKU_ENUMS.SKLTARGET GetTargetType() { return NIKU_ENUMS.SKLTARGET.TARGET1; }

    /// <summary>何体連続して攻撃するか</summary>
    public override int GetTargetCnt() { return 1; }

    /// <summary>スキル毎の分岐</summary>
    public override void InputSkillExecBranch()
    {
        // Input route: PhaseYojigenStart begins the phase on SeqBattle.Instance.
        SeqBattle.Instance.PhaseYojigenStart();
    }
    /// <summary>
    /// Forwards _firstFlag unchanged to YojigenKousaSkillArrow.
    /// </summary>
    public override void InputSkillArrow(bool _firstFlag)
    {
        SeqBattle.Instance.YojigenKousaSkillArrow(_firstFlag);
    }
}
#endregion
#region シベリアの暴風雪
/// <summary> シベリアの暴風雪スペシャル固有クラス </summary>
public class SpTempestOfSiberia : TagSpSetting
{
    /// <summary>
    /// Hit count of 20.
    /// </summary>
    readonly shielded_int _skillHitNum = (shielded_int)20;          //  スキルヒット回数
    /// <summary>
    /// TempestOfSiberiaMain, targeted by DIRECTION. This class does not override GetTargetCnt, so
    /// its target count is whatever TagSpSetting returns.
    /// </summary>
    public override TagSpecialData.Type mainType
    {
        get { return TagSpecialData.Type.TempestOfSiberiaMain; }
    }

    /// <summary>スキルヒット回数を返す</summary>
    public override int GetSkillHitNum()
    {
        // Returns 20. Execution goes through the one-line SkillExecBranch below, which starts
        // PhaseTempestOfSiberiaStart with no arrow step.
        return (int)_skillHitNum;
    }

    /// <summary>スキル発動時のスピードアタック用会心可否を返す</summary>
    public override SpSetting.BossWeakHit GetSkillBossWeakHit() { return SpSetting.BossWeakHit.Decision; }    //会心弱点可

    /// <summary>ボスの撃破方法を返す</summary>
    public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType() { return NIKU_ENUMS.BOSS_KO_TYPE.DOWN; }           //ダウン

    /// <summary>時間差ダメージ機能があるか</summary>
    public override bool GetDelayFlg() { return false; }
    /// <summary>コンボUI表示するかどうか</summary>
    public override bool GetComboFlg() { return false; }

    /// <summary>カットイン発動が重くなるかどうか</summary>
    public override NIKU_ENUMS.SKLCUTTM GetCutinTM() { return NIKU_ENUMS.SKLCUTTM.MED; }

    /// <summary>スキル対象方式の取得</summary>
    public override NIKU_ENUMS.SKLTARGET GetTargetType() { return NIKU_ENUMS.SKLTARGET.DIRECTION; }

    //スキル毎の効果
    public override void SkillExecBranch() { SeqBattle.Instance.PhaseTempestOfSiberiaStart(); }
}
#endregion
#region 崩れ落ちる正義の終焉
/// <summary> 崩れ落ちる正義の終焉スペシャル固有クラス </summary>
public class SpFinaleOfCrumblingJustice : TagSpSetting
{
    /// <summary>
    /// Hit count of 20.
    /// </summary>
    readonly shielded_int _skillHitNum = (shielded_int)20;          //  スキルヒット回数
    /// <summary>
    /// FinaleOfCrumblingJusticeMain. Like SpMuscleEvolution, it pairs TARGET2 with a target count
    /// of 2 and returns BossWeakHit.False and a DOWN knockout.
    /// </summary>
    public override TagSpecialData.Type mainType
    {
        get { return TagSpecialData.Type.FinaleOfCrumblingJusticeMain; }
    }

    /// <summary>スキルヒット回数を返す</summary>
    public override int GetSkillHitNum()
    {
        // Returns 20.
        return (int)_skillHitNum;
    }

    /// <summary>スキル発動時のスピードアタック用会心可否を返す</summary>
    public override SpSetting.BossWeakHit GetSkillBossWeakHit() { return SpSetting.BossWeakHit.False; }    //会心弱点不可

    /// <summary>ボスの撃破方法を返す</summary>
    public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType() { return NIKU_ENUMS.BOSS_KO_TYPE.DOWN; }           //ダウン

    /// <summary>時間差ダメージ機能があるか</summary>
    public override bool GetDelayFlg() { return false; }
    /// <summary>コンボUI表示するかどうか</summary>
    public override bool GetComboFlg() { return false; }

    /// <summary>カットイン発動が重くなるかどうか</summary>
    public override NIKU_ENUMS.SKLCUTTM GetCutinTM() { return NIKU_ENUMS.SKLCUTTM.MED; }

    /// <summary>スキル対象方式の取得</summary>
    public override NIKU_ENUMS.SKLTARGET GetTargetType() { return NIKU_ENUMS.SKLTARGET.TARGET2; }

    /// <summary>何体連続して攻撃するか</summary>
    public override int GetTargetCnt() { return 2; }

    /// <summary>スキル毎の分岐</summary>
    public override void InputSkillExecBranch()
    {
        // Input route: the phase entry on SeqBattle.Instance is
        // PhaseFinaleOfClumblingJusticeStart, named as written.
        SeqBattle.Instance.PhaseFinaleOfClumblingJusticeStart();
    }
    /// <summary>
    /// Relays _firstFlag unchanged to FinaleOfClumblingJusticeSkillArrow.
    /// </summary>
    public override void InputSkillArrow(bool _firstFlag)
    {
        SeqBattle.Instance.FinaleOfClumblingJusticeSkillArrow(_firstFlag);
    }
}
#endregion
#region ビル解体落下
/// <summary> ビル解体落下スペシャル固有クラス </summary>
public class SpBuildingDemolitionDrop : TagSpSetting
{
    /// <summary>
    /// Hit count of 20.
    /// </summary>
    readonly shielded_int _skillHitNum = (shielded_int)20;          //  スキルヒット回数
    /// <summary>
    /// Constant debugOnomatopoeiaId of 6. No other member here reads it.
    /// </summary>
    public override int debugOnomatopoeiaId { get { return 6; } }
    public override TagSpecialData.Type mainType
    {
        // BuildingDemolitionDropMain, a DOWN knockout with Decision for weak points and one
        // DIRECTION target.
        get { return TagSpecialData.Type.BuildingDemolitionDropMain; }
    }

    /// <summary>スキルヒット回数を返す</summary>
    public override int GetSkillHitNum()
    {
        // Returns 20.
        return (int)_skillHitNum;
    }

    /// <summary>スキル発動時のスピードアタック用会心可否を返す</summary>
    public override SpSetting.BossWeakHit GetSkillBossWeakHit() { return SpSetting.BossWeakHit.Decision; }    //会心弱点可

    /// <summary>ボスの撃破方法を返す</summary>
    public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType() { return NIKU_ENUMS.BOSS_KO_TYPE.DOWN; }           //ダウン

    /// <summary>時間差ダメージ機能があるか</summary>
    public override bool GetDelayFlg() { return false; }
    /// <summary>コンボUI表示するかどうか</summary>
    public override bool GetComboFlg() { return false; }

    /// <summary>カットイン発動が重くなるかどうか</summary>
    public override NIKU_ENUMS.SKLCUTTM GetCutinTM() { return NIKU_ENUMS.SKLCUTTM.MED; }

    /// <summary>スキル対象方式の取得</summary>
    public override NIKU_ENUMS.SKLTARGET GetTargetType() { return NIKU_ENUMS.SKLTARGET.DIRECTION; }

    /// <summary>何体連続して攻撃するか</summary>
    public override int GetTargetCnt() { return 1; }

    /// <summary>スキル毎の分岐</summary>
    public override void SkillExecBranch()
    {
        // Direct route: the phase starts from SkillExecBranch, and this class has no
        // InputSkillArrow override.
        SeqBattle.Instance.PhaseBuildingDemolitionDropStart();
    }
}
#endregion
#region ヘル・コンビネーション・オメガ
/// <summary> ヘル・コンビネーション・オメガスペシャル固有クラス </summary>
public class SpHellCombinationOmega : TagSpSetting
{
    /// <summary>
    /// Hit count of 20.
    /// </summary>
    readonly shielded_int _skillHitNum = (shielded_int)20;          //  スキルヒット回数
    public override TagSpecialData.Type mainType
    {
        // HellCombinationOmegaMain, a BLOW knockout aimed by DIRECTION. It has no GetTargetCnt
        // override, so its target count comes from TagSpSetting.
        get { return TagSpecialData.Type.HellCombinationOmegaMain; }
    }

    /// <summary>スキルヒット回数を返す</summary>
    public override int GetSkillHitNum()
    {
        // Returns 20.
        return (int)_skillHitNum;
    }

    /// <summary>スキル発動時のスピードアタック用会心可否を返す</summary>
    public override SpSetting.BossWeakHit GetSkillBossWeakHit() { return SpSetting.BossWeakHit.Decision; }    //会心弱点可

    /// <summary>ボスの撃破方法を返す</summary>
    public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType() { return NIKU_ENUMS.BOSS_KO_TYPE.BLOW; }           //吹き飛ばし

    /// <summary>時間差ダメージ機能があるか</summary>
    public override bool GetDelayFlg() { return false; }
    /// <summary>コンボUI表示するかどうか</summary>
    public override bool GetComboFlg() { return false; }

    /// <summary>カットイン発動が重くなるかどうか</summary>
    public override NIKU_ENUMS.SKLCUTTM GetCutinTM() { return NIKU_ENUMS.SKLCUTTM.MED; }

    /// <summary>スキル対象方式の取得</summary>
    public override NIKU_ENUMS.SKLTARGET GetTargetType() { return NIKU_ENUMS.SKLTARGET.DIRECTION; }

    /// <summary>スキル毎の分岐</summary>
    public override void SkillExecBranch()
    {
        // Direct route: PhaseHellCombinationOmegaStart is started from SkillExecBranch with no
        // arrow step.
        SeqBattle.Instance.PhaseHellCombinationOmegaStart();
    }
}
#endregion
#region 六連災厄
/// <summary> 六連災厄スペシャル固有クラス </summary>
public class SpSixDisaster : TagSpSetting
{
    /// <summary>
    /// Hit count of 5.
    /// </summary>
    readonly shielded_int _skillHitNum = (shielded_int)5;          //  スキルヒット回数
    public override TagSpecialData.Type mainType
    {
        // SixDisasterMain. It uses the input route but overrides neither InputSkillArrow nor
        // GetTargetCnt, so both come from TagSpSetting.
        get { return TagSpecialData.Type.SixDisasterMain; }
    }

    /// <summary>スキルヒット回数を返す</summary>
    public override int GetSkillHitNum()
    {
        // Returns 5.
        return (int)_skillHitNum;
    }

    /// <summary>スキル発動時のスピードアタック用会心可否を返す</summary>
    public override SpSetting.BossWeakHit GetSkillBossWeakHit() { return SpSetting.BossWeakHit.False; }    //会心弱点不可

    /// <summary>ボスの撃破方法を返す</summary>
    public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType() { return NIKU_ENUMS.BOSS_KO_TYPE.DOWN; }           //ダウン

    /// <summary>時間差ダメージ機能があるか</summary>
    public override bool GetDelayFlg() { return false; }
    /// <summary>コンボUI表示するかどうか</summary>
    public override bool GetComboFlg() { return false; }

    /// <summary>カットイン発動が重くなるかどうか</summary>
    public override NIKU_ENUMS.SKLCUTTM GetCutinTM() { return NIKU_ENUMS.SKLCUTTM.MED; }

    /// <summary>スキル対象方式の取得</summary>
    public override NIKU_ENUMS.SKLTARGET GetTargetType() { return NIKU_ENUMS.SKLTARGET.DIRECTION; }

    /// <summary>スキル毎の分岐</summary>
    public override void InputSkillExecBranch()
    {
        // Starts PhaseSixDisasterStart. Because this class has no arrow override, any
        // InputSkillArrow call reaches the base class implementation.
        SeqBattle.Instance.PhaseSixDisasterStart();
    }
}
#endregion
#region 腸刃旭景
/// <summary> 腸刃旭景スペシャル固有クラス </summary>
public class SpChoujinRyouchiKei : TagSpSetting
{
    /// <summary>
    /// Hit count of 10.
    /// </summary>
    readonly shielded_int _skillHitNum = (shielded_int)10;          //  スキルヒット回数
    /// <summary>
    /// Constant debugOnomatopoeiaId of 23. No other member here reads it.
    /// </summary>
    public override int debugOnomatopoeiaId { get { return 23; } }
    public override TagSpecialData.Type mainType
    {
        // ChoujinRyouchiKeiMain, with TARGET1, one target, BossWeakHit.False and a DOWN knockout.
        get { return TagSpecialData.Type.ChoujinRyouchiKeiMain; }
    }

    /// <summary>スキルヒット回数を返す</summary>
    public override int GetSkillHitNum()
    {
        // Returns 10.
        return (int)_skillHitNum;
    }

    /// <summary>スキル発動時のスピードアタック用会心可否を返す</summary>
    public override SpSetting.BossWeakHit GetSkillBossWeakHit() { return SpSetting.BossWeakHit.False; }    //会心弱点不可

    /// <summary>ボスの撃破方法を返す</summary>
    public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType() { return NIKU_ENUMS.BOSS_KO_TYPE.DOWN; }           //ダウン

    /// <summary>時間差ダメージ機能があるか</summary>
    public override bool GetDelayFlg() { return false; }
    /// <summary>コンボUI表示するかどうか</summary>
    public override bool GetComboFlg() { return false; }

    /// <summary>カットイン発動が重くなるかどうか</summary>
    public override NIKU_ENUMS.SKLCUTTM GetCutinTM() { return NIKU_ENUMS.SKLCUTTM.MED; }

    /// <summary>スキル対象方式の取得</summary>
    public override NIKU_ENUMS.SKLTARGET GetTargetType() { return NIKU_ENUMS.SKLTARGET.TARGET1; }

    /// <summary>何体連続して攻撃するか</summary>
    public override int GetTargetCnt() { return 1; }

    /// <summary>スキル毎の分岐</summary>
    public override void InputSkillExecBranch()
    {
        // Input route: PhaseChoujinRyouchiKeiStart begins the phase.
        SeqBattle.Instance.PhaseChoujinRyouchiKeiStart();
    }
    /// <summary>
    /// Forwards _firstFlag unchanged to ChoujinRyouchiKeiSkillArrow.
    /// </summary>
    public override void InputSkillArrow(bool _firstFlag)
    {
        SeqBattle.Instance.ChoujinRyouchiKeiSkillArrow(_firstFlag);
    }
}
#endregion
#region 災厄の回転木馬
/// <summary> 災厄の回転木馬スペシャル固有クラス </summary>
public class SpDisasterMerryGoRound : TagSpSetting
{
    /// <summary>
    /// Hit count of 3.
    /// </summary>
    readonly shielded_int _skillHitNum = (shielded_int)3;          //  スキルヒット回数
    public override TagSpecialData.Type mainType
    {
        // DisasterMerryGoRoundMain, a BLOW knockout with Decision for weak points and one
        // DIRECTION target.
        get { return TagSpecialData.Type.DisasterMerryGoRoundMain; }
    }
    /// <summary>スキルヒット回数を返す</summary>
    public override int GetSkillHitNum()
    {
        // Returns 3.
        return (int)_skillHitNum;
    }

    /// <summary>スキル発動時のスピードアタック用会心可否を返す</summary>
    public override SpSetting.BossWeakHit GetSkillBossWeakHit() { return SpSetting.BossWeakHit.Decision; }    //会心弱点可

    /// <summary>ボスの撃破方法を返す</summary>
    public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType() { return NIKU_ENUMS.BOSS_KO_TYPE.BLOW; }           //吹き飛ばし

    /// <summary>時間差ダメージ機能があるか</summary>
    public override bool GetDelayFlg() { return false; }
    /// <summary>コンボUI表示するかどうか</summary>
    public override bool GetComboFlg() { return false; }

    /// <summary>カットイン発動が重くなるかどうか</summary>
    public override NIKU_ENUMS.SKLCUTTM GetCutinTM() { return NIKU_ENUMS.SKLCUTTM.MED; }

    /// <summary>スキル対象方式の取得</summary>
    public override NIKU_ENUMS.SKLTARGET GetTargetType() { return NIKU_ENUMS.SKLTARGET.DIRECTION; }

    /// <summary>何体連続して攻撃するか</summary>
    public override int GetTargetCnt() { return 1; }

    /// <summary>スキル毎の分岐</summary>
    public override void InputSkillExecBranch()
    {
        // Input route: PhaseDisasterMerryGoRoundStart begins the phase on SeqBattle.Instance.
        SeqBattle.Instance.PhaseDisasterMerryGoRoundStart();
    }

    /// <summary>
    /// Returns base.GetPenetratSpType unchanged, so the value equals what TagSpSetting yields.
    /// </summary>
    public override NIKU_ENUMS.PENE_SP_TYPE GetPenetratSpType { get { return base.GetPenetratSpType; } }

    /// <summary>
    /// Relays _firstFlag unchanged to DisasterMerryGoRoundSkillArrow.
    /// </summary>
    public override void InputSkillArrow(bool _firstFlag)
    {
        SeqBattle.Instance.DisasterMerryGoRoundSkillArrow(_firstFlag);
    }

    /// <summary>
    /// debugFallFlag is fixed to false for this special and read by no other member here.
    /// </summary>
    public override bool debugFallFlag { get { return false; } }

    /// <summary>
    /// Constant debugOnomatopoeiaId of 29. No other member here reads it.
    /// </summary>
    public override int debugOnomatopoeiaId { get { return 29; } }
}
#endregion
#region 新・デスウォッチブランディング
/// <summary> 新・デスウォッチブランディングスペシャル固有クラス </summary>
public class SpNewDeathWatchBranding : TagSpSetting
{
    /// <summary>
    /// Hit count of 20.
    /// </summary>
    readonly shielded_int _skillHitNum = (shielded_int)20;          //  スキルヒット回数
    /// <summary>
    /// NewDeathWatchBrandingMain, with TARGET2, BossWeakHit.False and a BLOW knockout. It has no
    /// GetTargetCnt override, so the count comes from TagSpSetting rather than the 2 returned by
    /// the other TARGET2 classes.
    /// </summary>
    public override TagSpecialData.Type mainType
    {
        get { return TagSpecialData.Type.NewDeathWatchBrandingMain; }
    }

    /// <summary>スキルヒット回数を返す</summary>
    public override int GetSkillHitNum()
    {
        // Returns 20.
        return (int)_skillHitNum;
    }

    /// <summary>スキル発動時のスピードアタック用会心可否を返す</summary>
    public override SpSetting.BossWeakHit GetSkillBossWeakHit() { return SpSetting.BossWeakHit.False; }

    /// <summary>ボスの撃破方法を返す</summary>
    public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType() { return NIKU_ENUMS.BOSS_KO_TYPE.BLOW; }

    /// <summary>時間差ダメージ機能があるか</summary>
    public override bool GetDelayFlg() { return false; }
    /// <summary>コンボUI表示するかどうか</summary>
    public override bool GetComboFlg() { return false; }

    /// <summary>カットイン発動が重くなるかどうか</summary>
    public override NIKU_ENUMS.SKLCUTTM GetCutinTM() { return NIKU_ENUMS.SKLCUTTM.MED; }

    /// <summary>スキル対象方式の取得</summary>
    public override NIKU_ENUMS.SKLTARGET GetTargetType() { return NIKU_ENUMS.SKLTARGET.TARGET2; }

    /// <summary>スキル毎の分岐</summary>
    public override void InputSkillExecBranch()
    {
        // Input route: PhaseNewDeathWatchBrandingStart begins the phase.
        SeqBattle.Instance.PhaseNewDeathWatchBrandingStart();
    }
    /// <summary>
    /// Forwards _firstFlag unchanged to NewDeathWatchBrandingSkillArrow.
    /// </summary>
    public override void InputSkillArrow(bool _firstFlag)
    {
        SeqBattle.Instance.NewDeathWatchBrandingSkillArrow(_firstFlag);
    }
}
#endregion
#region デッドリードライブ
/// <summary> デッドリードライブスペシャル固有クラス </summary>
public class SpDeadlyDrive : TagSpSetting
{
    /// <summary>
    /// Hit count of 15, the same as SpYojigenKousa.
    /// </summary>
    readonly shielded_int _skillHitNum = (shielded_int)15;          //  スキルヒット回数
    public override TagSpecialData.Type mainType
    {
        // DeadlyDriveMain, a DOWN knockout with Decision for weak points and one DIRECTION target.
        get { return TagSpecialData.Type.DeadlyDriveMain; }
    }

    /// <summary>スキルヒット回数を返す</summary>
    public override int GetSkillHitNum()
    {
        // Returns 15. Execution uses the one-line SkillExecBranch below, which calls
        // DeadlyDriveStart on SeqBattle.Instance with no arrow step.
        return (int)_skillHitNum;
    }

    /// <summary>スキル発動時のスピードアタック用会心可否を返す</summary>
    public override SpSetting.BossWeakHit GetSkillBossWeakHit() { return SpSetting.BossWeakHit.Decision; }

    /// <summary>ボスの撃破方法を返す</summary>
    public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType() { return NIKU_ENUMS.BOSS_KO_TYPE.DOWN; }

    /// <summary>時間差ダメージ機能があるか</summary>
    public override bool GetDelayFlg() { return false; }
    /// <summary>コンボUI表示するかどうか</summary>
    public override bool GetComboFlg() { return false; }

    /// <summary>カットイン発動が重くなるかどうか</summary>
    public override NIKU_ENUMS.SKLCUTTM GetCutinTM() { return NIKU_ENUMS.SKLCUTTM.MED; }

    /// <summary>スキル対象方式の取得</summary>
    public override NIKU_ENUMS.SKLTARGET GetTargetType() { return NIKU_ENUMS.SKLTARGET.DIRECTION; }

    /// <summary>何体連続して攻撃するか</summary>
    public override int GetTargetCnt() { return 1; }

    /// <summary>スキル毎の分岐</summary>
    public override void SkillExecBranch() {  SeqBattle.Instance.DeadlyDriveStart(); }
}
#endregion
