/*
 * Spins a transform about its Z axis, one full turn per spinTime seconds, until StopSpin clears
 * the flag that the loop checks.
 */
using UnityEngine;
using System.Collections;

public class PsychicMafuuba : MonoBehaviour {
    [SerializeField]
    private Transform mafuubaBase;

    private bool isRotating;
    private float spinTime;
    private float elapsed;

    public void StartSpin(float _oneSpinTime) {
        isRotating = true;
        spinTime = _oneSpinTime;
        StartCoroutine(_StartSpin());
    }

    private IEnumerator _StartSpin() {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        // 一周spinTime秒で回る
        while (isRotating) {
            float _t = elapsed / spinTime;
            mafuubaBase.localRotation = Quaternion.AngleAxis(NikuEase.Lerp( 0, 360, _t, NikuEase.EASING.Linear ), Vector3.forward);
            yield return YieldInstructionCache.WaitForFixedUpdate;
            // Time advances by a fixed 0.0234375 per fixed update and wraps by subtracting
            // spinTime. Elapsed is never reset, so a later StartSpin resumes from the same angle.
            elapsed += 0.0234375f;
            if (elapsed > spinTime) {
                elapsed -= spinTime;
                elapsed = Mathf.Max(elapsed, 0);
            }
        }
    }

    public void ChangeSpinTime(float _oneSpinTime) {
        // Keeps the current angle: at elapsed 1 of spinTime 2, changing spinTime to 4 sets elapsed
        // to 2, which is still half a turn.
        float _ratio = elapsed / spinTime;
        spinTime = _oneSpinTime;
        elapsed = _ratio * spinTime;
    }

    public void StopSpin() {
        isRotating = false;
    }
}
