/*
 * Pops the container in and wiggles the texts sideways each time the component is enabled. The
 * container fades in over 0.1 s and grows and rises over 0.5 s. At the same time each text starts
 * its own FloatFade coroutine, which moves it horizontally every time the callback runs. The
 * container fades out after a fixed hold.
 */
using Holoville.HOTween;
using System.Collections;
using UnityEngine;

public class SkillOnomatopeAnim042 : MonoBehaviour
{
    [SerializeField] MotionObject[] texts;

    [SerializeField] UIWidget container;

    void OnEnable()
    {
        AnimationPlay();
    }

    void AnimationPlay()
    {
        for (int i = 0; i < texts.Length; i++)
        {
            texts[i].gameObject.transform.localScale = Vector3.one;
            // The texts start at the origin. The wiggle callback sets the full position on each
            // step, so this is also where the motion is centred.
            texts[i].gameObject.transform.localPosition = Vector3.zero;
        }

        container.alpha = 0;
        container.gameObject.transform.localScale = Vector3.zero;
        container.gameObject.transform.localPosition = new Vector3(0, -200, 0);

        StartCoroutine(coRouteAnimation());
    }

    IEnumerator coRouteAnimation()
    {
        yield return null;

        HOTween.To(container, 0.1f, new TweenParms().Prop("alpha", 1).Ease(EaseType.Linear));

        HOTween.To(container.gameObject.transform, 0.5f, new TweenParms().Prop("localScale", Vector3.one).Ease(EaseType.EaseOutQuint));

        HOTween.To(container.gameObject.transform, 0.5f, new TweenParms().Prop("localPosition", Vector3.zero).Ease(EaseType.EaseOutQuint));

        // Each text gets an independent coroutine. The lambda's txt parameter ties each callback
        // to its own text.
        texts.ForEach(txt =>
        {
            StartCoroutine(NORVIRIX.Fade.FloatFade((float _t) =>
            {
                // The progress _t is eased with SinOut first. That eased value, not the raw _t, is
                // what drives the wave below.
                float _burstT = NikuEase.Lerp(0.0f, 1.0f, _t, NikuEase.EASING.SinOut);
                float _count = NikuEase.LerpWave(-5.0f, 5.0f, _burstT, NikuEase.EASINGWAVE.LinearWave, 6.0f, 0.25f);
                // The Vector2 converts to a Vector3 with y and z of 0. Each step overwrites
                // localPosition, so only x carries the wave.
                txt.gameObject.transform.localPosition = (Vector2.right * _count);
            }, 1.5f, false));
        });

        // The wiggle coroutines are not awaited. The fade-out starts 1.2 s after they are
        // launched, whether or not they have finished.
        yield return new WaitForSeconds(1.2f);

        HOTween.To(container, 0.3f, new TweenParms().Prop("alpha", 0).Ease(EaseType.Linear));

        yield return new WaitForSeconds(0.3f);

    }
}
