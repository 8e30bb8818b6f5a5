/*
 * Shows a full-screen white overlay by fading it in after a delay, and hides it again by fading it
 * out and deactivating it.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;

public class ShutterChance_WhiteOut : MonoBehaviour {

    [SerializeField]
    protected ColorObject whiteOut;

    public void Init()
    {
        this.whiteOut.alpha = 0f;
        this.whiteOut.gameObject.SetActive(false);
    }

    public Coroutine WhiteOut(float _delay)
    {
        return StartCoroutine(WhiteOut_Inner(_delay));
    }

    protected IEnumerator WhiteOut_Inner(float _delay)
    {
        // The delay passes before the object is activated, so the overlay stays inactive during
        // it.
        yield return this.WaitForFixedSeconds(_delay);
        this.whiteOut.gameObject.SetActive(true);
        this.whiteOut.ChangeAlpha(1, 0.6f);
        // The wait matches the 0.6 s alpha change, so the returned Coroutine ends once the screen
        // is fully white.
        yield return this.WaitForFixedSeconds(0.6f);
    }

    public Coroutine WhiteFadeOut(float _delay = 0)
    {
        return StartCoroutine(WhiteFadeOut_Inner(_delay));
    }

    protected IEnumerator WhiteFadeOut_Inner(float _delay)
    {
        whiteOut.ChangeAlpha(0f, 0.5f);
        yield return this.WaitForFixedSeconds(0.5f);
        // The object is deactivated only after the 0.5 s fade reaches zero.
        this.whiteOut.gameObject.SetActive(false);
    }
}
