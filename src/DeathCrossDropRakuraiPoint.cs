/*
 * Shows a burst at a point. Two scale roots grow together from nothing to full size in 0.2 s while
 * the additive layer's alpha drops from 1 to 0, then the base layer is faded out over 0.8 s. Init
 * zeroes both scales so nothing shows until RakuraiBlast runs.
 */
using NORVIRIX;
using Beltelio;
using Beltelio.Scene;
using System.Collections;
using UnityEngine;

public class DeathCrossDropRakuraiPoint : BaseScript {
  [SerializeField]
  ColorObject colorObject;
  [SerializeField]
  Transform scaleBase;

  [SerializeField]
  ColorObject additiveColorObject;
  [SerializeField]
  Transform additiveScaleBase;

  public override void Init() {
    base.Init();

    scaleBase.localScale         = Vector3.zero;
    additiveScaleBase.localScale = Vector3.zero;
  }

  public IEnumerator RakuraiBlast() {
    yield return YieldInstructionCache.WaitForFixedUpdate;

    yield return Fade.FloatFade(
      (float _t) => {
        Vector3 scale = NikuEase.Lerp(
                          Vector3.zero,
                          Vector3.one,
                          _t,
                          NikuEase.EASING.QuartOut
        );
        scaleBase.localScale         = scale;
        additiveScaleBase.localScale = scale;
        additiveColorObject.alpha    = NikuEase.Lerp(
                                         1f,
                                         0f,
                                         _t,
                                         NikuEase.EASING.QuadIn
        );
      },
      0.2f
    );

    // No wait follows this call, so RakuraiBlast's own waiting ends with the 0.2 s growth.
    colorObject.ChangeAlpha(0, 0.8f);
  }
}
