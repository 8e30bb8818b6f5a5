/*
 * Sets the constant battle parameters of one special move: 5 hits, weak-hit False, a DOWN
 * knockout, no delay or combo, the TOP cut-in timing and DIRECTION targeting. Its start and
 * skill-arrow overrides call PhaseTomahawkStart and TomahawkTornadoSkillArrow on the SeqBattle
 * singleton. SpTomahawkTornado calls the same two methods, so a change to those phases reaches
 * both moves.
 */
using System;
using static NIKU_ENUMS;
using Niku.Models.Data;

/// <summary>
/// フレイムタービン
/// </summary>
[Serializable]
public class SpFireTerbin : SingleSpSetting
{
  #region フィールド
  //Hit回数
  readonly shielded_int _skillHitNum = 5;
  #endregion


  #region プロパティ
  /// <summary>
  /// 必殺技の種類
  /// </summary>
  public override SpecialData.Type type
  {
    get { return SpecialData.Type.FireTerbin; }
  }
  #endregion プロパティ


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

  #region デバッグ用
  public override void InputSkillExecBranch()
  {
    SeqBattle.Instance.PhaseTomahawkStart();
  }
  public override void InputSkillArrow(bool _firstFlag)
  {
    // Passes _firstFlag through unchanged.
    SeqBattle.Instance.TomahawkTornadoSkillArrow(_firstFlag);
  }
  /// <summary>
  /// デバッグ用の最大エフェクト
  /// </summary>
  public override int debugMaxEffectName
  {
    get
    {
      // Returns 3 as the debug maximum effect value; no other setting in this group overrides this
      // member.
      return 3;
    }
  }
  #endregion デバック用
  #endregion public
}
