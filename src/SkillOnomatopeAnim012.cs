/*
 * Reveals the texts one at a time each time the component is enabled. The container is opaque from
 * the start. Each text is scaled from zero up to full size and given a shake loop, with a pause of
 * 0.15 s between texts. The container fades out after a fixed hold.
 */
using Holoville.HOTween;
using System.Collections;
using UnityEngine;


public class SkillOnomatopeAnim012 : MonoBehaviour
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
            // The texts start at zero scale, so they stay invisible even though the container is
            // opaque, until each one's tween grows it.
            texts[i].gameObject.transform.localScale = Vector3.zero;
            texts[i].gameObject.transform.localPosition = Vector3.zero;
        }
        container.alpha = 1;

        StartCoroutine(coRouteAnimation());
    }

    IEnumerator coRouteAnimation()
    {
        yield return null;

        for (int i = 0; i < texts.Length; i++)
        {
            texts[i].gameObject.SetActive(true);
            HOTween.To(texts[i].gameObject.transform, 0.1f, new TweenParms().Prop("localScale", Vector3.one).Ease(EaseType.EaseOutSine));
            texts[i].ShakeLoop(5.0f, 0.1f);
            // The stagger makes the total time grow with the array. With 4 texts the loop ends at
            // 0.6 s, and the fade starts at 0.6 + 0.75 = 1.35 s.
            yield return new WaitForSeconds(0.15f);

        }

        yield return new WaitForSeconds(0.75f);

        HOTween.To(container, 0.3f, new TweenParms().Prop("alpha", 0).Ease(EaseType.Linear));

    }
}
