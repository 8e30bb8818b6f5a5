using Niku.Models.Data;

/// <summary>
/// アセットバンドル中に含まれるスプライトの名称定義
/// </summary>
public static class AssetBundleSpriteNames
{
  /// <summary>
  /// SD立ち絵の頭部分
  /// </summary>
  public const string SdCharacterStayHead = "stay_head";

  /// <summary>
  /// SD立ち絵の体部分
  /// </summary>
  public const string SdCharacterStayBody = "stay_body";

  /// <summary>
  /// SDキャラクターのダメージ時の頭部
  /// </summary>
  public const string SdCharacterDamageHead = "damage_head";

  /// <summary>
  /// SDキャラクターの攻撃時の頭部
  /// </summary>
  public const string SdCharacterAttackHead = "attack_head";

  /// <summary>
  /// SDキャラクターの攻撃時の体
  /// </summary>
  public const string SdCharacterAttackBody = "attack_body";

  /// <summary>
  /// BattleSpecialHoldScene用アトラスの画像部分
  /// </summary>
  public const string BattleSpecialHoldAtlasImage = "image";

  /// <summary>
  /// BattleSpecialHoldScene用アトラスのラベル部分
  /// </summary>
  public const string BattleSpecialHoldAtlasLabel = "label";

  /// <summary>
  /// BattleTagHoldScene用アトラスの画像部分
  /// </summary>
  public const string BattleTagHoldAtlasImage = "image";

  /// <summary>
  /// BattleTagHoldScene用アトラスのラベル部分
  /// </summary>
  public const string BattleTagHoldAtlasLabel = "label";

  /// <summary>
  /// BattleCanvasScene用アトラスのバトル背景部分
  /// </summary>
  public const string BattleCanvasAtlasBackground = "background";

  /// <summary>
  /// バトル画面下部ロープアトラスの待機１部分
  /// </summary>
  public const string BattleRopeAtlasIdle1 = "idle_1";

  /// <summary>
  /// バトル画面下部ロープアトラスの待機２部分
  /// </summary>
  public const string BattleRopeAtlasIdle2 = "idle_2";

  /// <summary>
  /// バトル画面下部ロープアトラスの待機３部分
  /// </summary>
  public const string BattleRopeAtlasIdle3 = "idle_3";

  /// <summary>
  /// バトル画面下部ロープアトラスの衝撃１部分
  /// </summary>
  public const string BattleRopeAtlasBound1 = "bound_1";

  /// <summary>
  /// バトル画面下部ロープアトラスの衝撃２部分
  /// </summary>
  public const string BattleRopeAtlasBound2 = "bound_2";

  /// <summary>
  /// バトル画面下部ロープアトラスの衝撃３部分
  /// </summary>
  public const string BattleRopeAtlasBound3 = "bound_3";

  /// <summary>
  /// バトル画面下部ロープアトラスの衝撃４部分
  /// </summary>
  public const string BattleRopeAtlasBound4 = "bound_4";

  /// <summary>
  /// バトル画面下部ロープアトラスの衝撃５部分
  /// </summary>
  public const string BattleRopeAtlasBound5 = "bound_5";

  /// <summary>
  /// BattleBgScene用アトラスの背景画像部分
  /// </summary>
  public const string BattleBgAtlasImage = "image";
}
