/*
 * Shakes two arms twice, each pass lasting 0.1 s and waited on in turn. In each pass the same
 * offset pos moves ArmRT along negative x and ArmLT along positive x, so the two stay mirrored.
 */
using NORVIRIX;
using System.Collections;
using UnityEngine;

public class HellSeverePunishmentPartOneEffect : MonoBehaviour {
  [SerializeField]
  Transform ArmRT;

  [SerializeField]
  Transform ArmLT;

  public IEnumerator AnimationPlay() {
    yield return YieldInstructionCache.WaitForFixedUpdate;

    for (int ii = 0; ii < 2; ii++) {
      yield return StartCoroutine(
        Fade.FloatFade(
          (float _t) => {
            var pos = NikuMath.LerpWave(0f, -2f, _t, NikuMath.EASINGWAVE.LinearWave);
            ArmRT.localPosition = Vector3.right * pos;
            ArmLT.localPosition = Vector3.left * pos;
          },
          0.1f));
    }
  }
}
