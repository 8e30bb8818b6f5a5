/*
 * Plays a two-part effect on every enable. It first resets three sprites to scale one, alpha 0 and
 * hidden. Two coroutines then run side by side: one stretches the top and bottom parts sideways,
 * and the other fades in, stretches and fades out the spiral.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Holoville.HOTween;

public class DoubleDragon : MonoBehaviour
{
  [SerializeField]
  ColorObject Spiral;
  [SerializeField]
  ColorObject parts_bottom;
  [SerializeField]
  ColorObject parts_top;

  // Use this for initialization
  void OnEnable()
  {
    AnimationPlay();
  }

  void AnimationPlay()
  {
    Spiral.gameObject.SetActive(false);
    Spiral.gameObject.transform.localScale = Vector3.one;
    Spiral.alpha = 0;

    parts_bottom.gameObject.SetActive(false);
    parts_bottom.gameObject.transform.localScale = Vector3.one;
    parts_bottom.alpha = 0;

    parts_top.gameObject.SetActive(false);
    parts_top.gameObject.transform.localScale = Vector3.one;
    parts_top.alpha = 0;

    StartCoroutine(coRouteAnimation());
    StartCoroutine(coRouteAnimationSpiral());
  }

  IEnumerator coRouteAnimation()
  {
    yield return null;
    parts_bottom.gameObject.SetActive(true);
    parts_top.gameObject.SetActive(true);

    // Top starts stretching at 0.1 seconds and bottom at 0.15, and with 0.35-second tweens both
    // reach (3, 1, 0) by about 0.5 seconds after being shown.
    yield return new WaitForSeconds(0.1f);

    HOTween.To(parts_top.transform, 0.35f, new TweenParms().Prop("localScale", new Vector3(3f, 1f, 0f)).Ease(EaseType.EaseOutQuart));
    yield return new WaitForSeconds(0.05f);
    HOTween.To(parts_bottom.transform, 0.35f, new TweenParms().Prop("localScale", new Vector3(3f, 1f, 0f)).Ease(EaseType.EaseOutQuart));
  }
  IEnumerator coRouteAnimationSpiral()
  {
    yield return null;
    Spiral.gameObject.SetActive(true);
    Spiral.ChangeAlpha(1, 0.1f);
    yield return new WaitForSeconds(0.1f);
    HOTween.To(Spiral.transform, 0.45f, new TweenParms().Prop("localScale", new Vector3(1f, 4f, 0f)).Ease(EaseType.EaseOutQuart));
    yield return new WaitForSeconds(0.1f);
    // The fade starts 0.1 seconds into the 0.45-second stretch, so with a 0.15 fade the spiral is
    // gone before the stretch ends.
    Spiral.ChangeAlpha(0, 0.15f);
  }
}
