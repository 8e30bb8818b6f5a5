/*
 * Plays a one-shot flash. Init sets the overlay alpha to 0.8 and resets every lightning transform
 * to unit scale. PlayAnimation plays a sound, stretches all lightning at once, then fades the
 * overlay out. Init must run before each replay, since nothing else restores the alpha or the
 * scales.
 */
using NORVIRIX;
using Beltelio;
using Beltelio.Scene;
using System.Collections;
using UnityEngine;

public class DeathCrossDropBacklight : BaseScript {
  [SerializeField]
  ColorObject colorObject;

  [SerializeField]
  Transform[] lightning;

  public override void Init() {
    base.Init();
    colorObject.alpha = 0.8f;
    for (int i = 0; i < lightning.Length; i++) {
      lightning[i].localScale = Vector3.one;
    }
  }

  public IEnumerator PlayAnimation() {
    yield return YieldInstructionCache.WaitForFixedUpdate;

    Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_121, 100 / 100.0f);

    for (int i = 0; i < lightning.Length; i++) {
      StartCoroutine(LightningAnimation(lightning[i]));
    }

    // The 0.4 s stretches are not waited on; this 0.8 s wait covers them, so the fade starts about
    // 0.4 s after they end.
    yield return this.WaitForFixedSeconds(0.8f);

    colorObject.ChangeAlpha(0, 0.3f);

    yield return this.WaitForFixedSeconds(0.3f);
  }

  IEnumerator LightningAnimation(Transform _lightning) {
    yield return Fade.FloatFade(
      (float _t) => {
        _lightning.localScale = NikuEase.Lerp(
                                  Vector3.one,
                                  new Vector3(2f, 4f, 1f),
                                  _t,
                                  NikuEase.EASING.CubicOut
        );
      },
      0.4f
      );
  }
}
