/*
 * Plays a spin-in each time the component is enabled. The container is reset to transparent and
 * turned half a turn, keeping full scale. The coroutine then fades it in over 0.15 s while it
 * rotates back upright, holds it, and fades it out. Re-enabling repeats the reset and the
 * sequence.
 */
using Holoville.HOTween;
using System.Collections;
using UnityEngine;


public class SkillOnomatopeAnim011 : MonoBehaviour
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
        container.gameObject.transform.localScale = Vector3.one;
        container.gameObject.transform.localRotation = Quaternion.Euler(0, 0, -180);

        StartCoroutine(coRouteAnimation());
    }

    IEnumerator coRouteAnimation()
    {
        yield return null;

        HOTween.To(container, 0.15f, new TweenParms().Prop("alpha", 1).Ease(EaseType.Linear));

        HOTween.To(container.gameObject.transform, 0.3f, new TweenParms().Prop("localRotation", Quaternion.Euler(0, 0, 0)).Ease(EaseType.EaseOutBack));

        // Counted from the start of the fade and rotation, so the container stays fully upright
        // for about 0.9 s.
        yield return new WaitForSeconds(1.2f);

        HOTween.To(container, 0.3f, new TweenParms().Prop("alpha", 0).Ease(EaseType.Linear));
    }
}
