/*
 * Plays a bite graphic in a random direction when there is no target. Normalize counters the
 * parent's scale. The forward animation picks an angle, slides biteWidget out while fading it in,
 * holds it, then slides it back while fading it out and hides it.
 */
using System.Collections.Generic;
using System.Collections;
using System;
using UnityEngine;
using Holoville.HOTween;

public class DragonBiteNoTarget : CrowBeakGetsNowhere
{
  [SerializeField]
  private UIWidget biteWidget;

  public override void Normalize(float parentScale)
  {
    // A parent scale of 2 gives a local scale of 0.28, which keeps the effective size at 0.56.
    var scale3D = Vector3.one * (0.56f / parentScale);
    biteWidget.gameObject.transform.localScale = scale3D;
  }

  protected override void ResetForward()
  {
  }

  #region Main coroutines

  protected override IEnumerator AnimateForwardCoroutineImplementation()
  {
    // The angle's size is between 30 and 150 degrees. The integer Range(0, 2) returns 0 or 1, so
    // the sign is chosen at random.
    float angleZ = UnityEngine.Random.Range(30f, 150f) * ((UnityEngine.Random.Range(0, 2) != 0) ? 1 : -1);
    biteWidget.transform.localRotation = Quaternion.Euler(0f, 0f, angleZ);
    biteWidget.gameObject.SetActive(true);
    biteWidget.alpha = 0f;

    Vector3 fromPos = Vector3.zero;
    // The widget moves 50 units opposite its rotated up direction, then returns along the same
    // line.
    Vector3 toPos = -Vector3Extensions.GetZRotated(Vector3.up, angleZ) * 50f;

    yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t =>
      {
        biteWidget.transform.localPosition = NORVIRIX.Fade.Lerp(fromPos, toPos, _t, NORVIRIX.Easing.QuadOut);
        biteWidget.alpha = _t;
      }, 0.2f));

    // Holds fully visible for 0.8 s between the two 0.2 s slides.
    yield return this.WaitForFixedSeconds(0.8f);

    yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t =>
      {
        biteWidget.transform.localPosition = NORVIRIX.Fade.Lerp(toPos, fromPos, _t, NORVIRIX.Easing.QuadOut);
        biteWidget.alpha = 1f - _t;
      }, 0.2f));

    biteWidget.gameObject.SetActive(false);
  }

  #endregion
}
