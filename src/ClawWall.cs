/*
 * Two claw widgets that close in from the sides and open out again as an armour effect.
 * AnimationPlay puts both claws in their open, hidden state and starts a coroutine that fades them
 * in and slides them from ±50 to ±18 on x. AnimationPlayBack slides them back to ±50, fades them
 * out and deactivates them. DispOnOffEffect only fades both claws in or out over 0.05s.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;

//爪の壁.
public class ClawWall : ArmorEffectBase 
{
    [SerializeField]
    private ColorObject clawR;    //右.

    [SerializeField]
    private ColorObject clawL;    //左.

    public override void AnimationPlay()
    {
        clawR.gameObject.SetActive(false);
        // The left claw gets x scale -1.3 against the right's 1.3, a mirror image of the same art.
        clawR.gameObject.transform.localScale = new Vector3 (1.3f, 1.3f, 1.0f);
        clawR.gameObject.transform.localPosition = new Vector3 (50.0f, 0.0f, 0.0f);
        clawR.alpha = 0.0f;

        clawL.gameObject.SetActive(false);
        clawL.gameObject.transform.localScale = new Vector3 (-1.3f, 1.3f, 1.0f);
        clawL.gameObject.transform.localPosition = new Vector3 (-50.0f, 0.0f, 0.0f);
        clawL.alpha = 0.0f;

        StartCoroutine (coRouteAnimation ());
    }

    IEnumerator coRouteAnimation()
    {
        // Waits one frame after the state is set in AnimationPlay before showing the claws.
        yield return null;

        clawR.gameObject.SetActive(true);
        clawL.gameObject.SetActive(true);
 
        clawR.ChangeAlpha(1.0f, 0.25f);
        clawL.ChangeAlpha(1.0f, 0.25f);

        // The slide starts 0.05s into the 0.25s fade-in, so the claws move while still becoming
        // visible.
        yield return new WaitForSeconds (0.05f);

        HOTween.To( clawR.transform, 0.3f, 
                    new TweenParms()
                    .Prop("localPosition", new Vector3(18.0f, 0.0f, 0.0f))
                    .Ease(EaseType.EaseInOutQuint));

        HOTween.To( clawL.transform, 0.3f, 
                    new TweenParms()
                    .Prop("localPosition", new Vector3(-18.0f, 0.0f, 0.0f))
                    .Ease(EaseType.EaseInOutQuint));
    }

    public override void AnimationPlayBack()
    {
        StartCoroutine (coRoutePlayBackAnimation ());
    }

    IEnumerator coRoutePlayBackAnimation()
    {
        yield return null;

        HOTween.To( clawR.transform, 0.3f, 
                    new TweenParms()
                    .Prop("localPosition", new Vector3(50.0f, 0.0f, 0.0f))
                    .Ease(EaseType.EaseInOutQuint));

        HOTween.To( clawL.transform, 0.3f, 
                    new TweenParms()
                    .Prop("localPosition", new Vector3(-50.0f, 0.0f, 0.0f))
                    .Ease(EaseType.EaseInOutQuint));

        // 0.35s covers the 0.3s slide, so the claws are back at ±50 before they fade.
        yield return new WaitForSeconds (0.35f);

        clawR.ChangeAlpha(0.0f, 0.25f);
        clawL.ChangeAlpha(0.0f, 0.25f);

        // Deactivating only after the 0.25s fade lets it finish; the whole playback takes one
        // frame plus about 0.6s.
        yield return new WaitForSeconds (0.25f);

        clawR.gameObject.SetActive (false);
        clawL.gameObject.SetActive (false);
    }

    public override void DispOnOffEffect (bool _b)
    {
        if (_b) {
            // ChangeAlpha kills any tween already running on that ColorObject, so this 0.05s fade
            // takes over from a fade started by either coroutine.
            this.clawR.ChangeAlpha (1.0f, 0.05f);
            this.clawL.ChangeAlpha (1.0f, 0.05f);
        } else {
            this.clawR.ChangeAlpha (0.0f, 0.05f);
            this.clawL.ChangeAlpha (0.0f, 0.05f);
        }
    }
}
