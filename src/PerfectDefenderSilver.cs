/*
 * The silver version of the two-arm armor effect. AnimationPlay resets the arms to inactive,
 * transparent and scaled 1.3, with ArmR at x −16 and ArmL at x 16. It then fades them in and
 * slides ArmR to 12 and ArmL to −12. AnimationPlayBack slides them to ±10, which differs from the
 * ±16 start, then fades them out and deactivates them. DispOnOffEffect only fades the alpha up or
 * down in 0.05 s.
 */
using Holoville.HOTween;
using System.Collections;
using UnityEngine;

public class PerfectDefenderSilver : ArmorEffectBase
{
    [SerializeField] ColorObject ArmR;
    [SerializeField] ColorObject ArmL;

    public override void AnimationPlay()
    {
        ArmR.gameObject.SetActive(false);
        ArmR.gameObject.transform.localScale = new Vector3(1.3f, 1.3f, 1f);
        ArmR.gameObject.transform.localPosition = new Vector3(-16f, 0f, 0f);
        ArmR.alpha = 0f;

        ArmL.gameObject.SetActive(false);
        // The negative x scale mirrors the left arm.
        ArmL.gameObject.transform.localScale = new Vector3(-1.3f, 1.3f, 1f);
        ArmL.gameObject.transform.localPosition = new Vector3(16f, 0f, 0f);
        ArmL.alpha = 0f;

        StartCoroutine(coRouteAnimation());
    }

    IEnumerator coRouteAnimation()
    {
        // Waits one frame after the reset before showing the arms.
        yield return null;

        ArmR.gameObject.SetActive(true);
        ArmL.gameObject.SetActive(true);
        ArmR.ChangeAlpha(1f, 0.25f);
        ArmL.ChangeAlpha(1f, 0.25f);

        // The slide starts 0.05 s into the 0.25 s fade-in, so the two overlap.
        yield return new WaitForSeconds(0.05f);

        HOTween.To(ArmR.transform, 0.3f, new TweenParms().Prop("localPosition", new Vector3(12f, 0f, 0f)).Ease(EaseType.EaseInOutQuint));
        HOTween.To(ArmL.transform, 0.3f, new TweenParms().Prop("localPosition", new Vector3(-12f, 0f, 0f)).Ease(EaseType.EaseInOutQuint));
    }

    public override void AnimationPlayBack()
    {
        StartCoroutine(coRoutePlayBackAnimation());
    }

    IEnumerator coRoutePlayBackAnimation()
    {
        yield return null;

        HOTween.To(ArmR.transform, 0.3f, new TweenParms().Prop("localPosition", new Vector3(-10f, 0f, 0f)).Ease(EaseType.EaseInOutQuint));
        HOTween.To(ArmL.transform, 0.3f, new TweenParms().Prop("localPosition", new Vector3(10f, 0f, 0f)).Ease(EaseType.EaseInOutQuint));

        // The 0.35 s wait outlasts the 0.3 s slide, so the arms stop moving before they fade.
        yield return new WaitForSeconds(0.35f);
        ArmR.ChangeAlpha(0f, 0.25f);
        ArmL.ChangeAlpha(0f, 0.25f);

        // Deactivates the arms only after the 0.25 s fade has finished.
        yield return new WaitForSeconds(0.25f);
        ArmR.gameObject.SetActive(false);
        ArmL.gameObject.SetActive(false);
    }

    public override void DispOnOffEffect(bool _b)
    {
        // Changes alpha only, not active state, so it shows only while the arms are active.
        if (_b)
        {
            ArmR.ChangeAlpha(1f, 0.05f);
            ArmL.ChangeAlpha(1f, 0.05f);
        }
        else
        {
            ArmR.ChangeAlpha(0f, 0.05f);
            ArmL.ChangeAlpha(0f, 0.05f);
        }
    }
}
