using Niku.Models.Data;
using static NIKU_ENUMS;

/// <summary>
/// スマッシュ・ダウンピクチャー
/// </summary>
[System.Serializable]
public class SpSmackDownPicture : SingleSpSetting
{
  #region フィールド

  /// <summary>
  /// ヒット数
  /// </summary>
  private readonly shielded_int _skillHitNum = 10;

  #endregion

  #region プロパティ

  /// <summary>
  /// 必殺技の名前
  /// </summary>
  public override SpecialData.Type type
  {
    // Links this setting to the SmackDownPicture entry.
    get { return SpecialData.Type.SmackDownPicture; }
  }

  #endregion

  #region メソッド

  /// <summary>
  /// ヒット等の情報を取得
  /// </summary>
  /// <returns>ヒット数</returns>
  public override int GetSkillHitNum()
  {
    // Ten hits, read from the shielded field.
    return _skillHitNum;
  }

  /// <summary>
  /// ボスの弱点状態を取得
  /// </summary>
  /// <returns>判定状態</returns>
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
    // AFT, the latest cut-in timing.
    return SKLCUTTM.AFT;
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
  public override void InputSkillExecBranch()
  {
    // Starts the move through SeqBattle.Instance.
    SeqBattle.Instance.PhaseAbsorbSDPictureStart();
  }

  /// <summary>
  /// お約束ヒット方向
  /// </summary>
  /// <param name="_firstFlag">初期か</param>
  public override void InputSkillArrow(bool _firstFlag)
  {
    // Forwards the first-call flag to the battle sequence.
    SeqBattle.Instance.SmackDownPictureSkillArrow(_firstFlag);
  }

  #endregion
}
