/*
 * Fades in a widget and swings two leg transforms shut. Init hides the widget and sets both legs
 * to their open angles. AppearAnimation runs Init and then fades the widget in over the given
 * duration. ChokeholdAnimation rotates each leg about Z from open to closed and raises the
 * optional callback once, 30% of the way through.
 */
using UnityEngine;
using System.Collections;
using System;
using NORVIRIX;

public class PlanetLegController : MonoBehaviour
{
    [SerializeField] protected UIWidget BaseWidget = null;
    [SerializeField] protected Transform LeftLegTransform = null;
    [SerializeField] protected Transform RightLegTransform = null;

    [SerializeField] protected float OpenLeftLegAngle = 20f;
    [SerializeField] protected float ClosedLeftLegAngle = -20f;
    [SerializeField] protected float OpenRightLegAngle = -20f;
    [SerializeField] protected float ClosedRightLegAngle = 40f;

    public void Init()
    {
        BaseWidget.alpha = 0f;

        LeftLegTransform.localRotation = Quaternion.Euler(Vector3.forward * OpenLeftLegAngle);

        RightLegTransform.localRotation = Quaternion.Euler(Vector3.forward * OpenRightLegAngle);
    }

    public IEnumerator AppearAnimation(float duration)
    {
        Init();

        // The fade enumerator is yielded directly instead of through StartCoroutine, so it runs
        // nested inside whichever coroutine drives this one.
        yield return NORVIRIX.Fade.FloatFade(__t =>
        {
            BaseWidget.alpha = NikuEase.Lerp(0f, 1f, __t, NikuEase.EASING.QuadOut);
        }, duration);
    }

    public IEnumerator ChokeholdAnimation(float duration, Action catchCallback = null)
    {
        // The legs are reset to open first, so the squeeze always starts from the open pose even
        // if no Init ran before.
        LeftLegTransform.localRotation = Quaternion.Euler(Vector3.forward * OpenLeftLegAngle);

        RightLegTransform.localRotation = Quaternion.Euler(Vector3.forward * OpenRightLegAngle);

        var isCaught = false;

        yield return NORVIRIX.Fade.FloatFade(__t =>
        {
            // With the default angles the left leg turns from 20 to -20 degrees and the right leg
            // from -20 to 40.
            var leftLegAngle = NikuEase.Lerp(OpenLeftLegAngle, ClosedLeftLegAngle, __t, NikuEase.EASING.BackOut);
            LeftLegTransform.localRotation = Quaternion.Euler(Vector3.forward * leftLegAngle);

            var rightLegAngle = NikuEase.Lerp(OpenRightLegAngle, ClosedRightLegAngle, __t, NikuEase.EASING.BackOut);
            RightLegTransform.localRotation = Quaternion.Euler(Vector3.forward * rightLegAngle);

            // The flag makes the callback fire once, even though every later step also has t at or
            // above 0.3.
            if (!isCaught && __t >= 0.3f)
            {
                if (catchCallback != null) catchCallback.Call();

                isCaught = true;
            }
        }, duration);
    }
}
