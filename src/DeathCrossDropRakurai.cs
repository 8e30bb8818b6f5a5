/*
 * Runs a timed strike sequence. rakuraiBase grows vertically from flat and a white overlay rises
 * over it. The strike then fades, and the caller's _action runs while the screen is still white,
 * before the overlay clears. Init restores the flat scale and clear overlay for the next run.
 */
using NORVIRIX;
using Beltelio;
using Beltelio.Scene;
using System;
using System.Collections;
using UnityEngine;

public class DeathCrossDropRakurai : BaseScript {
  [SerializeField]
  ColorObject rakuraiCo;

  [SerializeField]
  Transform rakuraiBase;

  [SerializeField]
  ColorObject whiteoutCo;

  public override void Init() {
    base.Init();
    rakuraiBase.localScale = new Vector3(1f, 0, 1f);
    whiteoutCo.alpha = 0;
  }

  public IEnumerator Rakurai(Action _action) {
    yield return YieldInstructionCache.WaitForFixedUpdate;

    StartCoroutine(Fade.FloatFade(
      (float _t) => {
        rakuraiBase.localScale = NikuEase.Lerp(
                                   new Vector3(1f, 0, 1f),
                                   new Vector3(1f, 1.5f, 1f),
                                   _t,
                                   NikuEase.EASING.Linear
        );
      },
      0.2f
    ));

    // Timeline from the start: growth from 0 to 0.2 s, whiteout from 0.1 to 0.4 s, strike fade at
    // 0.4 s, _action at 0.9 s, and whiteout fade from 0.9 to 1.2 s, when the coroutine ends.
    yield return this.WaitForFixedSeconds(0.1f);

    StartCoroutine(Fade.FloatFade(
      (float _t) => {
        whiteoutCo.alpha = NikuEase.Lerp(
                             0f,
                             1f,
                             _t,
                             NikuEase.EASING.QuadOut
        );
      },
      0.3f
    ));

    yield return this.WaitForFixedSeconds(0.3f);
    rakuraiCo.ChangeAlpha(0, 0.1f);

    yield return this.WaitForFixedSeconds(0.5f);
    _action.Call();
    whiteoutCo.ChangeAlpha(0, 0.3f);

    yield return this.WaitForFixedSeconds(0.3f);
  }
}
