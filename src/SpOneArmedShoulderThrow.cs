using Niku.Models.Data;
using static NIKU_ENUMS;

/// <summary>
/// 片腕肩投げ
/// </summary>
[System.Serializable]
public class SpOneArmedShoulderThrow : SingleSpSetting
{
  #region フィールド

  /// <summary>
  /// ヒット数
  /// </summary>
  private readonly shielded_int _skillHitNum = 20;

  #endregion

  #region プロパティ

  /// <summary>
  /// 必殺技の名前
  /// </summary>
  public override SpecialData.Type type
  {
    // Links this setting to the OneArmedShoulderThrow entry.
    get { return SpecialData.Type.OneArmedShoulderThrow; }
  }

  #endregion

  #region メソッド

  /// <summary>
  /// ヒット等の情報を取得
  /// </summary>
  /// <returns>ヒット数</returns>
  public override int GetSkillHitNum()
  {
    // Twenty hits, read from the shielded field.
    return _skillHitNum;
  }

  /// <summary>
  /// ボスの弱点状態を取得
  /// </summary>
  /// <returns>判定状態</returns>
  public override BossWeakHit GetSkillBossWeakHit()
  {
    // Decision is returned for the weak-point check.
    return BossWeakHit.Decision;
  }

  /// <summary>
  /// ボスがノックバックする必要があるか取得
  /// </summary>
  /// <returns>吹っ飛ぶ: ダウン, 倒れこむ: ブロー</returns>
  public override BOSS_KO_TYPE GetBossKoType()
  {
    // The boss goes DOWN.
    return BOSS_KO_TYPE.DOWN;
  }

  /// <summary>
  /// カットイン時間取得
  /// </summary>
  /// <returns>最終速度: TOP, 中間速度: MED, 最遅速度: AFT</returns>
  public override SKLCUTTM GetCutinTM()
  {
    // MED cut-in timing; delay and combo are left to the base class.
    return SKLCUTTM.MED;
  }

  /// <summary>
  /// ターゲット取得
  /// </summary>
  /// <returns>目の前すべて: DIRECTION, 選択式: TARGET</returns>
  public override SKLTARGET GetTargetType()
  {
    // Aimed by direction.
    return SKLTARGET.DIRECTION;
  }

  /// <summary>
  /// 必殺技の開始
  /// </summary>
  public override void SkillExecBranch()
  {
    // Starts through SkillExecBranch, not the input path.
    SeqBattle.Instance.PhaseSP_OneArmedShoulderThrow();
  }

  #endregion
}
