/*
 * Plays a short hit animation using two textures: Init hides both, PunchAction runs as a coroutine
 * that shows the punch texture, stretches it vertically, eases it back and fades it out before
 * hiding it, and ElbowAction switches to the elbow texture, optionally flipped. Each action hides
 * the other texture first, so at most one of them is visible at a time. PunchAction only returns
 * an IEnumerator, so the caller has to run it as a coroutine.
 */
using System.Collections;

public class FinisherElbowDropAnime : Beltelio.Scene.BaseScript {
    [UnityEngine.SerializeField]
    private UITexture PunchTexture;
    [UnityEngine.SerializeField]
    private UITexture ElbowTexture;

    public override void OnEnable() {
        base.OnEnable();
    }

    public override void Init() {
        // Init is the only place these fields are null-checked; PunchAction and ElbowAction use
        // both textures directly, so both must be assigned before either is called.
        if(PunchTexture != null) PunchTexture.gameObject.SetActive(false);
        if(ElbowTexture != null) ElbowTexture.gameObject.SetActive(false);
    }

    public IEnumerator PunchAction(bool _isStrong = false) {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        ElbowTexture.gameObject.SetActive(false);

        // A strong punch is also wider (x 1.5); for example, a weak punch scales y from 0.5 to 1.1
        // and settles at 1, and a strong punch scales y from 1 to 1.6 and settles at 1.5.
        var startScale = _isStrong == false ? new UnityEngine.Vector3(1f, .5f, 1f) : new UnityEngine.Vector3(1.5f, 1f, 1f);
        var endScale = _isStrong == false ? new UnityEngine.Vector3(1f, 1.1f, 1f) : new UnityEngine.Vector3(1.5f, 1.6f, 1f);

        PunchTexture.transform.localScale = startScale;
        PunchTexture.alpha = 1f;
        PunchTexture.gameObject.SetActive(true);
        yield return NORVIRIX.Fade.FloatFade((_t) => {
            PunchTexture.transform.localScale = NORVIRIX.Fade.Lerp(startScale, endScale, _t, NORVIRIX.Easing.QuadOut);
        }, .1f);

        startScale = endScale;
        endScale = _isStrong == false ? new UnityEngine.Vector3(1f, 1f, 1f) : new UnityEngine.Vector3(1.5f, 1.5f, 1f);
        yield return NORVIRIX.Fade.FloatFade((_t) => {
            PunchTexture.transform.localScale = NORVIRIX.Fade.Lerp(startScale, endScale, _t, NORVIRIX.Easing.QuadIn);
        }, .025f);

        yield return NORVIRIX.Fade.FloatFade((_t) => {
            PunchTexture.alpha = NORVIRIX.Fade.Lerp(1f, 0f, _t, NORVIRIX.Easing.Linear);
        }, .055f);

        PunchTexture.gameObject.SetActive(false);
    }

    public void ElbowAction(bool _isLeftIn) {
        PunchTexture.gameObject.SetActive(false);
        if(_isLeftIn) {
            // A y scale of -1 draws the elbow upside down for the left-in case.
            ElbowTexture.transform.localScale = new UnityEngine.Vector3(1f, -1f, 1f);
        }
        else {
            ElbowTexture.transform.localScale = UnityEngine.Vector3.one;
        }
        ElbowTexture.gameObject.SetActive(true);
    }
}
