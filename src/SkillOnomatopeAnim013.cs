/*
 * Brings the texts in together each time the component is enabled. The texts are switched off
 * during the reset. The coroutine turns them all on at once and starts their shake loops. In the
 * same frame it fades the container in and slowly grows and lifts it from below, then fades it out
 * after a fixed hold.
 */
using Holoville.HOTween;
using System.Collections;
using UnityEngine;


public class SkillOnomatopeAnim013 : MonoBehaviour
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
            texts[i].gameObject.SetActive(false);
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
        // The tweens are deferred by one frame after the reset. During that frame the container is
        // transparent, scaled to zero, and 200 units low.
        yield return null;

        for (int i = 0; i < texts.Length; i++)
        {
            texts[i].gameObject.SetActive(true);
            texts[i].ShakeLoop(5.0f, 0.1f);

        }

        HOTween.To(container, 0.2f, new TweenParms().Prop("alpha", 1).Ease(EaseType.Linear));

        // The scale and slide take 1.0 s here, so they are still easing for most of the 1.2 s hold
        // that follows.
        HOTween.To(container.gameObject.transform, 1.0f, new TweenParms().Prop("localScale", Vector3.one).Ease(EaseType.EaseOutQuart));

        HOTween.To(container.gameObject.transform, 1.0f, new TweenParms().Prop("localPosition", Vector3.zero).Ease(EaseType.EaseOutQuart));

        yield return new WaitForSeconds(1.2f);

        HOTween.To(container, 0.3f, new TweenParms().Prop("alpha", 0).Ease(EaseType.Linear));
    }
}
