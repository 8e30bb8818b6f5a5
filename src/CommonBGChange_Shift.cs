/*
 * Slides shiftBase 1000 units vertically in two 0.3 s tweens. Phase one moves it from ±1000 to
 * zero with ease-in, and phase two carries it on another 1000 with ease-out. Down runs from +1000
 * to -1000, and up runs the mirror path.
 */
using System.Collections;
using Holoville.HOTween;
using Beltelio.Scene;
using UnityEngine;

public class CommonBGChange_Shift : BaseScript
{
    [SerializeField]
    private Transform shiftBase;

    private Vector3 movementDistance = new Vector3(0, 1000, 0);

    public IEnumerator ShiftDownPhaseOne()
    {
        shiftBase.localPosition = movementDistance;
        yield return StartCoroutine(Shift(-movementDistance, EaseType.EaseInQuart));
    }

    public IEnumerator ShiftDownPhaseTwo()
    {
        yield return StartCoroutine(Shift(-movementDistance, EaseType.EaseOutQuart));
    }

    public IEnumerator ShiftUpPhaseOne()
    {
        shiftBase.localPosition = -movementDistance;
        yield return StartCoroutine(Shift(movementDistance, EaseType.EaseInQuart));
    }

    public IEnumerator ShiftUpPhaseTwo()
    {
        yield return StartCoroutine(Shift(movementDistance, EaseType.EaseOutQuart));
    }

    private IEnumerator Shift(Vector3 moveVector, EaseType ease)
    {
        // The target is relative to the current position, so phase two relies on phase one having
        // left shiftBase at zero. From zero, down ends at (0,-1000,0).
        Vector3 endPosition = shiftBase.localPosition + moveVector;
        Tweener tween = HOTween.To(shiftBase, 0.3f, new TweenParms().Prop("localPosition", endPosition).Ease(ease));
        yield return StartCoroutine(tween.WaitForCompletion());
    }
}
