/*
 * Pops the container in and then jolts the texts each time the component is enabled. After a quick
 * 0.1 s fade-in, the container grows and rises over 0.4 s. A tenth of a second into that, every
 * text is activated and given a single shake rather than a loop. The container fades out later.
 */
using Holoville.HOTween;
using System.Collections;
using UnityEngine;


public class SkillOnomatopeAnim014 : MonoBehaviour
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

        HOTween.To(container, 0.1f, new TweenParms().Prop("alpha", 1).Ease(EaseType.Linear));

        HOTween.To(container.gameObject.transform, 0.4f, new TweenParms().Prop("localScale", Vector3.one).Ease(EaseType.EaseOutQuart));

        HOTween.To(container.gameObject.transform, 0.4f, new TweenParms().Prop("localPosition", Vector3.zero).Ease(EaseType.EaseOutQuart));

        // This wait matches the 0.1 s fade-in, so the texts shake just as the container becomes
        // fully opaque, while the 0.4 s scale and slide are still running.
        yield return new WaitForSeconds(0.1f);

        for (int i = 0; i < texts.Length; i++)
        {
            texts[i].gameObject.SetActive(true);
            texts[i].Shake(30.0f, null, 0.1f);
        }

        // Together with the 0.1 s wait above, the fade-out starts 1.2 s after the first tweens,
        // the same overall timing as the other pop-up variants.
        yield return new WaitForSeconds(1.1f);

        HOTween.To(container, 0.3f, new TweenParms().Prop("alpha", 0).Ease(EaseType.Linear));

    }
}
