/*
 * Slams texts in each time the object is enabled. Texts begin at six times their size at the
 * origin, with the container transparent at normal scale. After one frame, the container fades in
 * over 0.1 s while every text shrinks to scale 1 and calls Shake(40f, null, 0.3f). Texts are never
 * toggled, so their active state is whatever it was. After 1.2 s, the container fades out over 0.3
 * s.
 */
using System.Collections;
using UnityEngine;
using Holoville.HOTween;

public class SkillOnomatopeAnim005 : MonoBehaviour
{
    [SerializeField] private MotionObject[] texts;
    [SerializeField] private UIWidget container;

    private void OnEnable()
    {
        AnimationPlay();
    }

    private void AnimationPlay()
    {
        for(int i = 0 ; i < texts.Length ; i++)
        {
            texts[i].gameObject.transform.localScale = Vector3.one * 6f;
            texts[i].gameObject.transform.localPosition = Vector3.zero;
        }
        container.alpha = 0f;
        container.gameObject.transform.localScale = Vector3.one;
        StartCoroutine(coRouteAnimation());
    }

    private IEnumerator coRouteAnimation()
    {
        yield return null;
        HOTween.To(container, 0.1f, new TweenParms().Prop("alpha", 1f).Ease(EaseType.Linear));
        for(int i = 0 ; i < texts.Length ; i++)
        {
            HOTween.To(texts[i].gameObject.transform, 0.1f, new TweenParms().Prop("localScale",  Vector3.one).Ease(EaseType.EaseOutSine));
            texts[i].Shake(40f , null ,0.3f);
        }
        yield return new WaitForSeconds(1.2f);
        HOTween.To(container, 0.3f, new TweenParms().Prop("alpha", 0f).Ease(EaseType.Linear));
    }
}
