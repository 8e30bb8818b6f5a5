/*
 * Drives a lower jaw and eye effects. EyeFlash shows a flash object and, 0.15 later, fades an eye
 * glow in from 0 to 1 over 0.3. MoveJaw eases the jaw from its current position toward a fraction
 * of the fully open position, and ForceOpenMouth and ForceCloseMouth snap it to either end.
 */
using UnityEngine;
using System.Collections;

public class ShisaJaws : Beltelio.Scene.BaseScript
{
    [SerializeField] private Transform lowerJaw;
    [SerializeField] private GameObject eyeFlash;
    [SerializeField] private ColorObject eyeGlow;

    /// <summary>
    /// Fully open is y -105, and closed is Vector3.zero.
    /// </summary>
    private Vector3 fullyOpenPosition = new Vector3(0, -105);

    public Coroutine EyeFlash () { return StartCoroutine ( EyeFlash_Inner () ); }
    private IEnumerator EyeFlash_Inner () {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        eyeFlash.SetActive ( true );
        yield return this.WaitForFixedSeconds ( 0.15f );
        eyeGlow.alpha = 0;
        eyeGlow.gameObject.SetActive ( true );
        eyeGlow.ChangeAlpha ( 1, 0.3f );
        yield return this.WaitForFixedSeconds ( 0.3f );
    }

    public void ForceOpenMouth () {
        lowerJaw.localPosition = fullyOpenPosition;
    }

    public void ForceCloseMouth () {
        lowerJaw.localPosition = Vector3.zero;
    }

    public Coroutine MoveJaw ( float _time, float _openRate = 1f ) { return StartCoroutine ( MoveJaw_Inner( _time, _openRate ) );}
    private IEnumerator MoveJaw_Inner ( float _time, float _openRate ) {        
        Vector3 currentJawPos = lowerJaw.localPosition;
        // Infers how open the jaw is now; for example, y -52.5 gives 0.5, which is compared with
        // the target rate to pick the easing below.
        float currentOpenRate = currentJawPos.y / fullyOpenPosition.y;
        // Nothing clamps _openRate, so values above 1 open past -105 and negative values push the
        // jaw above the closed position.
        Vector3 targetJawPos = fullyOpenPosition * _openRate;

        yield return StartCoroutine(
            NORVIRIX.Fade.FloatFade((_t) =>{         
                // SinIn is used when closing and SinOut when opening relative to the current
                // position.
                Vector3 newPos = NikuEase.Lerp(currentJawPos, targetJawPos, _t, (currentOpenRate > _openRate) ? NikuEase.EASING.SinIn : NikuEase.EASING.SinOut);
                lowerJaw.localPosition = newPos;
            }, _time)
        );
    }
}
