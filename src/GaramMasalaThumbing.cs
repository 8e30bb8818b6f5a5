/*
 * Plays a gesture made of an arm and three curry sprites. Init hides the arm and scales the curry
 * to zero. FacePalm fades and shrinks the arm in and then pops the base curry. GoshiGoshi rocks
 * the arm while it pops the upper and lower curry, and IsScrubbing stays true until the rocking
 * ends. FadeOut stops the stored scrub coroutine and fades all four sprites together.
 */
using UnityEngine;
using System.Collections;

public class GaramMasalaThumbing : Beltelio.Scene.BaseScript
{
    [SerializeField] private ColorObject armBase;
    [SerializeField] private Transform armRotBase;
    [SerializeField] private ColorObject curryBase;
    [SerializeField] private ColorObject curryUp;
    [SerializeField] private ColorObject curryDown;
    
    Coroutine goshigoshiCo;

    bool _isScrubbing;

    /// <summary>
    /// The setter is private, so callers can only poll this flag to learn when a scrub has
    /// finished.
    /// </summary>
    public bool IsScrubbing
    {
        get
        {
            return _isScrubbing;
        }
        private set
        {
            _isScrubbing = value;
        }
    }

    public override void Init()
    {
        base.Init();
        armBase.alpha = 0f;
        armRotBase.localRotation = Quaternion.identity;
        curryBase.gameObject.transform.localScale = Vector3.zero;
        curryUp.gameObject.transform.localScale = Vector3.zero;
        curryDown.gameObject.transform.localScale = Vector3.zero;
    }

    public IEnumerator FacePalm()
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        armBase.gameObject.transform.localScale = Vector3.one *2f;
        // The arm fade is not awaited, so after 0.2 seconds the curry pops while the 0.3-second
        // arm fade is still running.
        StartCoroutine(NORVIRIX.Fade.FloatFade(_t =>
        {
            armBase.gameObject.transform.localScale = NikuEase.Lerp(Vector3.one * 2f, Vector3.one, _t, NikuEase.EASING.QuadOut);
            armBase.alpha = NikuEase.Lerp(0f, 1f, _t, NikuEase.EASING.QuadOut);
        }, 0.3f));
        yield return this.WaitForFixedSeconds(0.2f);
        yield return NORVIRIX.Fade.FloatFade(_t =>
        {
            curryBase.gameObject.transform.localScale = NikuEase.Lerp(Vector3.zero, Vector3.one * 1.2f, _t, NikuEase.EASING.BackOut);
        }, 0.2f);
        // The whole routine takes about 0.2 + 0.2 + 0.3 = 0.7 seconds, plus the first fixed step.
        yield return this.WaitForFixedSeconds(0.3f);
    }

    public void GoshiGoshi()
    {
        goshigoshiCo = StartCoroutine(_GoshiGoshi());
    }

    IEnumerator _GoshiGoshi()
    {
        IsScrubbing = true;
        yield return YieldInstructionCache.WaitForFixedUpdate;
        Coroutine co = StartCoroutine(NORVIRIX.Fade.FloatFade(_t =>
        {
            // The angle swings between -10 and 10 degrees about the view axis over 0.5 seconds,
            // with 3 and 0.5 passed to LerpWave.
            armRotBase.localRotation = Quaternion.AngleAxis(NikuEase.LerpWave(-10f, 10f, _t, NikuEase.EASING.Linear, NikuEase.EASING.Linear, 3f, 0.5f), Vector3.forward);
        }, 0.5f));
        // The upper curry starts at 0.2 seconds and the lower one at 0.35 seconds. Both fall
        // inside the 0.5-second rocking, which is awaited last through co.
        yield return this.WaitForFixedSeconds (0.2f);
        StartCoroutine(NORVIRIX.Fade.FloatFade(_t =>
        {
            curryUp.gameObject.transform.localScale = NikuEase.Lerp(Vector3.zero, Vector3.one * 0.7f, _t, NikuEase.EASING.BackOut);
        }, 0.15f));
        yield return this.WaitForFixedSeconds (0.15f);
        StartCoroutine(NORVIRIX.Fade.FloatFade(_t =>
        {
            curryDown.gameObject.transform.localScale = NikuEase.Lerp(Vector3.zero, Vector3.one * 0.7f, _t, NikuEase.EASING.BackOut);
        }, 0.15f));
        yield return co;
        IsScrubbing = false;
    }

    public IEnumerator FadeOut()
    {
        // StopCoroutine halts only the scrub's remaining steps. Fade coroutines it has already
        // started are separate and keep running.
        if (goshigoshiCo != null)
        {
            StopCoroutine(goshigoshiCo);
        }
        yield return YieldInstructionCache.WaitForFixedUpdate;
        yield return NORVIRIX.Fade.FloatFade(_t =>
        {
            float currentAlpha = NikuEase.Lerp(1f, 0f, _t, NikuEase.EASING.QuadOut);
            armBase.alpha = currentAlpha;
            curryBase.alpha = currentAlpha;
            curryUp.alpha = currentAlpha;
            curryDown.alpha = currentAlpha;
        }, 0.3f);
    }
}
