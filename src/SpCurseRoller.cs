/*
 * Defines one special move through constant overrides: 10 hits, weak-hit False, a DOWN knockout,
 * the AFT cut-in timing and DIRECTION targeting. It is the only setting in this group that returns
 * true for both the delay and combo flags. Execution goes through SkillExecBranch to the SeqBattle
 * singleton.
 */
using System;
using Niku.Models.Data;
using static NIKU_ENUMS;

/// <summary>
/// 呪いのローラー
/// </summary>
[Serializable]
public class SpCurseRoller : SingleSpSetting
{
  #region フィールド
  //Hit回数
  readonly shielded_int _skillHitNum = 10;
  #endregion フィールド


  #region プロパティ
  public override SpecialData.Type type
  {
    get
    {
      return SpecialData.Type.CurseRoller;
    }
  }
  #endregion


  #region public
  /// <summary>
  /// 各スキルのヒット数を取得
  /// </summary>
  public override int GetSkillHitNum()
  {
    return _skillHitNum;
  }
  public override BossWeakHit GetSkillBossWeakHit()
  {
    return BossWeakHit.False;
  }
  public override BOSS_KO_TYPE GetBossKoType()
  {
    return BOSS_KO_TYPE.DOWN;
  }
  public override bool GetDelayFlg()
  {
    // Returns true; SpMongolBomber is the only other setting in this group with a delay.
    return true;
  }
  public override bool GetComboFlg()
  {
    return true;
  }
  public override SKLCUTTM GetCutinTM()
  {
    return SKLCUTTM.AFT;
  }
  public override SKLTARGET GetTargetType()
  {
    return SKLTARGET.DIRECTION;
  }

  /// <summary>
  /// 必殺技の処理分岐
  /// </summary>
  public override void SkillExecBranch()
  {
    SeqBattle.Instance.PhaseSP_CurseRoller();
  }
  #endregion public
}
