/*
 * Drives the flag graphic for the "four-dimensional move" evasion effect. Showing fades the
 * texture from alpha 0 to 1 while shrinking the base from double size in X and Y to normal over
 * 0.5 s, and hiding reverses both over 0.3 s. The reset and skip overrides jump straight to one
 * end state, so a reset before a play direction puts the graphic at the opposite end.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// スキル回避演出フラグエフェクト
/// 「四次元移動」用
/// Assets/_AssetsProj/Effect_Common/guard_Cirle_BG/guard_circle_effect/guard_circle_03_00.png
/// が対象テクスチャ
/// シートとしては guard_circle_sheet.png
/// </summary>
public class FourthDimensionFlag : EvasionFlagEffect
{
  private const float ShowAnimationTime = 0.5f;
  private const float HideAnimationTime = 0.3f;

  /// <summary>
  /// イニシャルポジション(このポジションから出現)
  /// </summary>
  private static readonly Vector3 InitialPosition = Vector3.down * 35f;
  /// <summary>
  /// Scale at the invisible end of the fade; Z stays 1, so only the flat X and Y grow.
  /// </summary>
  private static readonly Vector3 VanishingScaleUp = new Vector3(2.0f, 2.0f, 1.0f);

  [SerializeField]
  private GameObject baseObj;

  [SerializeField]
  private UITexture texture;

  protected override IEnumerator AnimateForwardCoroutineImplementation()
  {
    yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
    {
      texture.alpha =
        NORVIRIX.Fade.Lerp(0f, 1f, _t, NORVIRIX.Easing.Linear);
      baseObj.transform.localScale =
        NORVIRIX.Fade.Lerp(VanishingScaleUp, Vector3.one, _t, NORVIRIX.Easing.Linear);
    }, ShowAnimationTime));
  }

  protected override IEnumerator AnimateReverseCoroutineImplementation()
  {
    yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
    {
      texture.alpha =
        NORVIRIX.Fade.Lerp(1f, 0f, _t, NORVIRIX.Easing.Linear);
      baseObj.transform.localScale =
        NORVIRIX.Fade.Lerp(Vector3.one, VanishingScaleUp, _t, NORVIRIX.Easing.Linear);
    }, HideAnimationTime));
  }

  /// <summary>
  /// A forward play starts from the hidden state, which SkipReverse sets up.
  /// </summary>
  protected override void ResetForward()
  {
    SkipReverse();
  }

  protected override void ResetReverse()
  {
    SkipForward();
  }

  protected override void SkipForward()
  {
    texture.alpha = 1f;
    baseObj.transform.localPosition = Vector3.zero;
    baseObj.transform.localScale = Vector3.one;
  }

  protected override void SkipReverse()
  {
    texture.alpha = 0f;
    // The hidden pose also moves the base 35 units down, and SkipForward puts it back at zero; the
    // fade coroutines change only alpha and scale.
    baseObj.transform.localPosition = InitialPosition;
    baseObj.transform.localScale = Vector3.one;
  }

  public override void SetAlpha(float _alpha)
  {
    texture.alpha = _alpha;
  }
}
