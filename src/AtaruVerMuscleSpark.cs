/*
 * Replays a two-ring shockwave on every enable. OnEnable resets both rings to hidden, zero scale
 * and alpha 0. A coroutine then reveals the first ring and grows it, starts the second 0.05
 * seconds later, and fades both out.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Holoville.HOTween;

public class AtaruVerMuscleSpark : MonoBehaviour
{
  #region SERIALIZABLE
  [SerializeField]
  ColorObject ShockWaveFirst;
  [SerializeField]
  ColorObject ShockWaveSecond;
  #endregion SERIALIZABLE
  #region PUBLIC
  #endregion PUBLIC

  #region PROTECTED
  #endregion PROTECTED

  #region PRIVATE
  #endregion PRIVATE

  // Use this for initialization
  void OnEnable()
  {
    AnimationPlay();
  }
  void AnimationPlay()
  {
    ShockWaveFirst.gameObject.SetActive(false);
    ShockWaveFirst.gameObject.transform.localScale = Vector3.zero;
    ShockWaveFirst.alpha = 0;

    ShockWaveSecond.gameObject.SetActive(false);
    ShockWaveSecond.gameObject.transform.localScale = Vector3.zero;
    ShockWaveSecond.alpha = 0;

    StartCoroutine(coRouteAnimation());
  }

  IEnumerator coRouteAnimation()
  {
    // Waiting one frame keeps the reset state in place for a frame before anything becomes
    // visible.
    yield return null;

    ShockWaveFirst.gameObject.SetActive(true);
    ShockWaveFirst.alpha = 1;
    HOTween.To(ShockWaveFirst.transform, 0.4f, new TweenParms().Prop("localScale", Vector3.one * 1.9f).Ease(EaseType.EaseOutQuint));
    yield return new WaitForSeconds(0.05f);
    ShockWaveSecond.gameObject.SetActive(true);
    ShockWaveSecond.ChangeAlpha(1, 0.05f);
    HOTween.To(ShockWaveSecond.transform, 0.4f, new TweenParms().Prop("localScale", Vector3.one * 1.9f).Ease(EaseType.EaseOutQuint));
    // Both fades begin 0.15 seconds after the first ring appears, while the 0.4-second scale
    // tweens are still running, so the rings fade as they grow.
    yield return new WaitForSeconds(0.1f);
    ShockWaveFirst.ChangeAlpha(0, 0.5f);
    ShockWaveSecond.ChangeAlpha(0, 0.5f);
  }
} // AtaruVerMuscleSpark
