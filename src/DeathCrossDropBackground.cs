/*
 * Drives darkening overlays and two direction objects for a background. Init clears both filter
 * alphas and hides goingUp and goingDown. Each Darken coroutine ramps one filter from clear to
 * opaque, and GoesUp or GoesDown only switches an object on, so Init or RemoveFilter is what
 * resets them.
 */
using NORVIRIX;
using System.Collections;
using UnityEngine;

public class DeathCrossDropBackground : CommonBGChange {
  [SerializeField]
  ColorObject filter;

  [SerializeField]
  ColorObject bgFilter;

  [SerializeField]
  GameObject goingUp;

  [SerializeField]
  GameObject goingDown;

  public override void Init() {
    base.Init();
    RemoveFilter();
    goingUp.SetActive(false);
    goingDown.SetActive(false);
  }

  /// <summary>
  /// Linear ramp of bgFilter alpha from 0 to 1 over _time; a caller yielding on it resumes once the
  /// ramp is complete.
  /// </summary>
  public IEnumerator DarkenBg(float _time) {
    yield return Fade.FloatFade(
      (float _t) => {
        bgFilter.alpha = NikuEase.Lerp(0f, 1f, _t, NikuEase.EASING.Linear);
      },
      _time
    );
  }

  public IEnumerator Darken(float _time) {
    yield return Fade.FloatFade(
      (float _t) => {
        filter.alpha = NikuEase.Lerp(0f, 1f, _t, NikuEase.EASING.Linear);
      },
      _time
    );
  }

  public void RemoveFilter() {
    filter.alpha   = 0;
    bgFilter.alpha = 0;
  }

  public void GoesUp() {
    goingUp.SetActive(true);
  }

  public void GoesDown() {
    goingDown.SetActive(true);
  }
}
