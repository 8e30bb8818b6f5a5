/*
 * Describes one single-hit special move through constant overrides: weak-hit Decision, a BLOW
 * knockout, no delay or combo, the TOP cut-in timing and DIRECTION targeting. InputSkillExecBranch
 * starts the move by calling PhaseBakuretuStart on the SeqBattle singleton, so any change to that
 * phase affects this move.
 */
using System;
using static NIKU_ENUMS;
using Niku.Models.Data;

/// <summary>
/// ドロップキック
/// </summary>
[Serializable]
public class SpDropKick : SingleSpSetting
{
  #region フィールド
  //Hit回数
  readonly shielded_int _skillHitNum = 1;
  #endregion フィールド


  #region プロパティ
  public override SpecialData.Type type
  {
    get
    {
      return SpecialData.Type.DropKick;
    }
  }
  #endregion


  #region public

  /// <summary>
  /// 各スキルのヒット数を取得
  /// </summary>
  public override int GetSkillHitNum()
  {
    // Returns 1, the smallest hit count among these settings.
    return _skillHitNum;
  }
  public override BossWeakHit GetSkillBossWeakHit()
  {
    return BossWeakHit.Decision;
  }
  public override BOSS_KO_TYPE GetBossKoType()
  {
    return BOSS_KO_TYPE.BLOW;
  }
  public override bool GetDelayFlg()
  {
    return false;
  }
  public override bool GetComboFlg()
  {
    return false;
  }
  public override SKLCUTTM GetCutinTM()
  {
    return SKLCUTTM.TOP;
  }
  public override SKLTARGET GetTargetType()
  {
    return SKLTARGET.DIRECTION;
  }
  /// <summary>
  /// 必殺技の開始
  /// </summary>
  public override void InputSkillExecBranch()
  {
    SeqBattle.Instance.PhaseBakuretuStart();
  }
  #endregion public
}
