using Niku.Models.Data;
using static NIKU_ENUMS;

/// <summary>
/// 悪魔超人処刑
/// </summary>
[System.Serializable()]
public class SpAkumaChoujinExecution : SingleSpSetting
{
  #region フィールド

  /// <summary>
  /// ヒット数
  /// </summary>
  private readonly shielded_int _skillHitNum = 10;

  #endregion フィールド

  #region プロパティ

  /// <summary>
  /// 必殺技の種類
  /// </summary>
  public override SpecialData.Type type
  {
    // Links this setting to the AkumaChoujinExecution entry.
    get { return SpecialData.Type.AkumaChoujinExecution; }
  }

  #endregion プロパティ

  #region メソッド

  /// <summary>
  /// ヒット数の取得
  /// </summary>
  /// <returns>ヒット数</returns>
  public override int GetSkillHitNum()
  {
    // Ten hits, read from the shielded field.
    return _skillHitNum;
  }

  /// <summary>
  /// 必殺技後の特別演出の有無
  /// </summary>
  public override BossWeakHit GetSkillBossWeakHit()
  {
    // False is returned for the weak-point check.
    return BossWeakHit.False;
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
  /// ディレイの有無
  /// </summary>
  public override bool GetDelayFlg()
  {
    return false;
  }

  /// <summary>
  /// コンボの有無
  /// </summary>
  public override bool GetComboFlg()
  {
    return false;
  }

  /// <summary>
  /// カットイン時間取得
  /// </summary>
  /// <returns>最終速度: TOP, 中間速度: MED, 最遅速度: AFT</returns>
  public override SKLCUTTM GetCutinTM()
  {
    // MED cut-in timing.
    return SKLCUTTM.MED;
  }

  /// <summary>
  /// ターゲット取得
  /// </summary>
  /// <returns>目の前すべて: DIRECTION, 選択式: TARGET</returns>
  public override SKLTARGET GetTargetType()
  {
    // TARGET1 selects a single target.
    return SKLTARGET.TARGET1;
  }

  /// <summary>
  /// 必殺技の開始関数
  /// </summary>
  public override void InputSkillExecBranch()
  {
    // Starts the move through SeqBattle.Instance.
    SeqBattle.Instance.AkumaChoujinExecutionStart();
  }

  /// <summary>
  /// 悪魔超人処刑の敵のやられボイス用関数
  /// </summary>
  /// <param name="_firstFlag">初期か</param>
  public override void InputSkillArrow(bool _firstFlag)
  {
    // Forwards the first-call flag to the battle sequence.
    SeqBattle.Instance.AkumaChoujinExecutionSkillArrow(_firstFlag);
  }

  #endregion メソッド
}
