/*
 * Runs a short pop-up each time the component is enabled. The container fades in, grows, and
 * slides up from 200 units below, all over 0.2 to 0.3 s. Only a brief hold follows before the
 * fade-out. The coroutine then keeps running for another 1.1 s after the fade is started.
 */
using Holoville.HOTween;
using System.Collections;
using UnityEngine;


public class SkillOnomatopeAnim015 : MonoBehaviour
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

        // Counted from the start of the tweens, the scale and slide settle at 0.3 s and the fade
        // begins at 0.4 s. The container is gone by about 0.7 s.
        yield return new WaitForSeconds(0.4f);

        HOTween.To(container, 0.3f, new TweenParms().Prop("alpha", 0).Ease(EaseType.Linear));

        // The fade above is not awaited. This wait only keeps the coroutine alive until about 1.8
        // s after the tweens start.
        yield return new WaitForSeconds(1.1f);

    }
}
