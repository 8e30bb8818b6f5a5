/*
 * Pops the container in each time the component is enabled. It fades in over 0.1 s while growing
 * and sliding up from 200 units below. In the same frame, every text starts a shake loop. The
 * texts are not deactivated at reset, so their active state is left as the scene has it.
 */
using Holoville.HOTween;
using System.Collections;
using UnityEngine;


public class SkillOnomatopeAnim016 : MonoBehaviour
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

        // The fade-in is shorter than the 0.3 s scale and slide. The container is fully opaque
        // while it is still small and rising.
        HOTween.To(container, 0.1f, new TweenParms().Prop("alpha", 1).Ease(EaseType.Linear));

        HOTween.To(container.gameObject.transform, 0.3f, new TweenParms().Prop("localScale", Vector3.one).Ease(EaseType.EaseOutQuart));

        HOTween.To(container.gameObject.transform, 0.3f, new TweenParms().Prop("localPosition", Vector3.zero).Ease(EaseType.EaseOutQuart));

        for (int i = 0; i < texts.Length; i++)
        {
            // The shake loops start in the same frame as the tweens. They are not awaited or
            // stopped in this coroutine.
            texts[i].ShakeLoop(5.0f, 0.02f);
        }

        // The fade-out starts 1.2 s after the pop-in tweens and lasts 0.3 s.
        yield return new WaitForSeconds(1.2f);

        HOTween.To(container, 0.3f, new TweenParms().Prop("alpha", 0).Ease(EaseType.Linear));

    }
}
