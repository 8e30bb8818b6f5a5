/*
 * Picks how a cut-in effect is drawn; None is 0 and TwoImages is 7.
 */
using UnityEngine;

/// <summary>
/// カットインエフェクトの表示を決定する列挙型
/// </summary>
public enum CutinEffectType : int
{
  None,
  Radiation,
  TopToBottom,
  RightToLeft,
  RightToFront,
  TopRightToBottomLeft,
  TopLeftToBottomRight,
  TwoImages
}
