using UnityEngine;

/// <summary>
/// バトルを行う<see cref="GameMode"/>の種類
/// </summary>
public enum BattleLogMode
{
  /// <summary>
  /// The order sets the numeric value of each mode, so insert new modes only at the end.
  /// </summary>
  Solo,
  SoloResume,
  Coop,
  Coliseum
}
