/*
 * Fades the texts in and out in place each time the component is enabled. The container's
 * transform is never reset or tweened here. The texts get shake loops while the container fades in
 * over 0.2 s. The coroutine ends when the 0.3 s fade-out ends.
 */
using Holoville.HOTween;
using System.Collections;
using UnityEngine;

public class SkillOnomatopeAnim018 : MonoBehaviour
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

        // Only alpha is reset. The container's position and scale are whatever they already are.
        container.alpha = 0;

        StartCoroutine(coRouteAnimation());
    }

    IEnumerator coRouteAnimation()
    {
        yield return null;

        HOTween.To(container, 0.2f, new TweenParms().Prop("alpha", 1).Ease(EaseType.Linear));

        for (int i = 0; i < texts.Length; i++)
        {
            // The values 35 and 0.08 are this variant's shake settings, which differ from those in
            // the similar classes.
            texts[i].ShakeLoop(35, 0.08f);
        }

        yield return new WaitForSeconds(1.2f);

        HOTween.To(container, 0.3f, new TweenParms().Prop("alpha", 0).Ease(EaseType.Linear));

        // This wait equals the fade duration, so the coroutine finishes just as the container
        // becomes transparent.
        yield return new WaitForSeconds(0.3f);
  
    }
}
