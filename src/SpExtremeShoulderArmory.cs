using Niku.Models.Data;
using static NIKU_ENUMS;

/// <summary>
/// 眉間の皴
/// </summary>
[System.Serializable]
public class SpExtremeShoulderArmory : SingleSpSetting
{
  #region フィールド
  //Hit回数
  readonly shielded_int _skillHitNum = 20;
  #endregion

  #region プロパティ
  /// <summary>
  /// 必殺技の名前
  /// </summary>
  public override SpecialData.Type type
  {
    // Links this setting to the ExtremeShoulderArmory entry.
    get { return SpecialData.Type.ExtremeShoulderArmory; }
  }
  #endregion

  #region public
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
  /// コンボの有無取得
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
    // TOP cut-in timing.
    return SKLCUTTM.TOP;
  }

  /// <summary>
  /// ターゲット取得
  /// </summary>
  /// <returns>目の前すべて: DIRECTION, 選択式: TARGET</returns>
  public override SKLTARGET GetTargetType()
  {
    // TARGET1 selects a single target, paired with the arrow handler.
    return SKLTARGET.TARGET1;
  }
  /// <summary>
  /// 必殺技の開始
  /// </summary>
  public override void InputSkillExecBranch()
  {
    // Starts the move through SeqBattle.Instance.
    SeqBattle.Instance.PhaseExtremeShoulderArmoryStart();
  }

  /// <summary>
  /// Forwards the first-call flag to the battle sequence.
  /// </summary>
  public override void InputSkillArrow(bool _firstFlag)
  {
    SeqBattle.Instance.ExtremeShoulderArmorySkillArrow(_firstFlag);
  }
  /// <summary>
  /// デバッグ用のステータス変更
  /// </summary>
  public override AddStatusType debugAddStatusType
  {
    get
    {
      // Petrified is applied in debug for the turns below.
      return AddStatusType.Petrified;
    }
  }
  /// <summary>
  /// デバッグ用のステータス変更ターン数
  /// </summary>
  public override int debugAddStatusTurn
  {
    get
    {
      // The debug petrify lasts 3 turns.
      return 3;
    }
  }
  /// <summary>
  /// デバッグ用のオノマトペ
  /// </summary>
  public override int debugOnomatopoeiaId
  {
    get
    {
      // A raw int rather than a cast ONOMATOPOEIA_ID, so it will not follow changes to that enum.
      return 42;
    }
  }
  #endregion public
}
