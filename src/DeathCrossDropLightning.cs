/*
 * Fires a burst in which every lightning transform slides from its parent's origin to 700 units up
 * over one second with a cubic ease-out, all started together after a sound. PlayAnimation
 * finishes only when every slide is done, because the started coroutines are collected and waited
 * on as a group.
 */
using NORVIRIX;
using Beltelio;
using Beltelio.Scene;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DeathCrossDropLightning : BaseScript {
  [SerializeField]
  Transform[] lightning;

  public override void Init() {
    base.Init();
    for (int i = 0; i < lightning.Length; i++) {
      lightning[i].localScale = Vector3.one;
    }
  }

  public IEnumerator PlayAnimation() {
    yield return YieldInstructionCache.WaitForFixedUpdate;

    Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_121, 100 / 100.0f);

    var coList = new List<Coroutine>();
    for (int i = 0; i < lightning.Length; i++) {
      coList.Add(StartCoroutine(LightningAnimation(lightning[i])));
    }
    yield return this.WaitForCoroutineGroup(coList);
  }

  IEnumerator LightningAnimation(Transform _lightning) {
    yield return Fade.FloatFade(
      (float _t) => {
        // Each call captures its own transform, so the parallel slides share no state.
        _lightning.localPosition = NikuEase.Lerp(
                                     Vector3.zero,
                                     new Vector3(0f, 7e2f, 0),
                                     _t,
                                     NikuEase.EASING.CubicOut
        );
      },
      1f
      );
  }
}
