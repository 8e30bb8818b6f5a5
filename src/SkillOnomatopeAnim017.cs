/*
 * Pops the container in by scale alone each time the component is enabled. Alpha is set straight
 * to 1, so growing from zero scale does the reveal. It slides up from 50 units below. The texts
 * are hidden at reset and switched on with shake loops in the same frame the tweens start.
 * Everything fades out after a fixed hold.
 */
using Holoville.HOTween;
using System.Collections;
using UnityEngine;


public class SkillOnomatopeAnim017 : MonoBehaviour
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

        container.alpha = 1;
        container.gameObject.transform.localScale = Vector3.zero;
        // The container starts only 50 units low, a shorter rise than the 200 units used by the
        // other pop-up variants.
        container.gameObject.transform.localPosition = new Vector3(0, -50, 0);

        StartCoroutine(coRouteAnimation());
    }

    IEnumerator coRouteAnimation()
    {
        yield return null;

        HOTween.To(container.gameObject.transform, 0.3f, new TweenParms().Prop("localScale", Vector3.one).Ease(EaseType.EaseOutQuart));

        HOTween.To(container.gameObject.transform, 0.3f, new TweenParms().Prop("localPosition", Vector3.zero).Ease(EaseType.EaseOutQuart));

        for (int i = 0; i < texts.Length; i++)
        {
            texts[i].gameObject.SetActive(true);
            texts[i].ShakeLoop(3.0f, 0.1f);
        }

        // Counted from the start of the scale tween, the container is fully sized after 0.3 s and
        // stays visible until the fade at 1.2 s.
        yield return new WaitForSeconds(1.2f);

        HOTween.To(container, 0.3f, new TweenParms().Prop("alpha", 0).Ease(EaseType.Linear));


    }
}
