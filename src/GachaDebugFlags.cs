/*
 * Holds two debug switches, both false. Because they are const, each caller has the value fixed in
 * at compile time.
 */
using UnityEngine;

/// <summary>
/// At.DebugTools.Utility.DebugSettingから必要な分だけ切り取って持ってきたフラグ
/// 
/// IPhonePlayerだとDebugSettingをコンパイルするとエラーがでるのでこっちを使う仕様
/// </summary>
public static class GachaDebugFlags
{
  public const bool ForceDecisionEffect = false;
  public const bool ForceRankupEffect = false;
}
