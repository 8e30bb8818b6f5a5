/*
 * Fades the texts in and out in place each time the component is enabled. It matches the sequence
 * in SkillOnomatopeAnim018 except for its ShakeLoop arguments. The container's transform is left
 * untouched, and the texts shake while its alpha goes up to 1, holds, and goes back down to 0.
 */
using Holoville.HOTween;
using System.Collections;
using UnityEngine;

public class SkillOnomatopeAnim019 : MonoBehaviour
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

        // Only alpha is reset, so the container keeps the position and scale it already has.
        container.alpha = 0;

        StartCoroutine(coRouteAnimation());
    }

    IEnumerator coRouteAnimation()
    {
        yield return null;

        HOTween.To(container, 0.2f, new TweenParms().Prop("alpha", 1).Ease(EaseType.Linear));

        for (int i = 0; i < texts.Length; i++)
        {
            texts[i].ShakeLoop(25, 0.16f);
        }

        yield return new WaitForSeconds(1.2f);

        HOTween.To(container, 0.3f, new TweenParms().Prop("alpha", 0).Ease(EaseType.Linear));

        // The wait matches the 0.3 s fade, so the coroutine ends when the container is
        // transparent.
        yield return new WaitForSeconds(0.3f);

    }
}
