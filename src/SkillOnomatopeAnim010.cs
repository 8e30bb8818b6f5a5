/*
 * Plays a pop-up each time the component is enabled. AnimationPlay resets the texts and hides the
 * container, which is shrunk to zero and placed below its rest spot. The coroutine then fades the
 * container in while it grows and slides up, holds it, and fades it out. Re-enabling runs the
 * reset again and starts a new coroutine.
 */
using Holoville.HOTween;
using System.Collections;
using UnityEngine;

public class SkillOnomatopeAnim010 : MonoBehaviour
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

        HOTween.To(container, 0.2f, new TweenParms().Prop("alpha", 1).Ease(EaseType.Linear));

        HOTween.To(container.gameObject.transform, 0.3f, new TweenParms().Prop("localScale", Vector3.one).Ease(EaseType.EaseOutQuart));

        HOTween.To(container.gameObject.transform, 0.3f, new TweenParms().Prop("localPosition", Vector3.zero).Ease(EaseType.EaseOutQuart));

        // The three tweens run in parallel, so the pose settles after 0.3 s. This wait counts from
        // their start, which leaves about 0.9 s of hold before the 0.3 s fade-out.
        yield return new WaitForSeconds(1.2f);

        HOTween.To(container, 0.3f, new TweenParms().Prop("alpha", 0).Ease(EaseType.Linear));
    }
}
