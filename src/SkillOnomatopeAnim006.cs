/*
 * Pops a block of texts in on enable. Texts are reset to scale 1 at the origin, and the container
 * is opaque at zero scale. After one frame, the container grows to full size over 0.1 s with
 * EaseOutSine. Every text calls Shake(30f, null, 0.3f) at once, and their active state isn't
 * changed. After 1.2 s, the container fades out over 0.3 s.
 */
using System.Collections;
using UnityEngine;
using Holoville.HOTween;

public class SkillOnomatopeAnim006 : MonoBehaviour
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
            texts[i].gameObject.transform.localScale = Vector3.one;
            texts[i].gameObject.transform.localPosition = Vector3.zero;
        }
        container.alpha = 1f;
        container.gameObject.transform.localScale = Vector3.zero;
        StartCoroutine(coRouteAnimation());
    }

    private IEnumerator coRouteAnimation()
    {
        yield return null;
        HOTween.To(container.gameObject.transform, 0.1f, new TweenParms().Prop("localScale", Vector3.one).Ease(EaseType.EaseOutSine));
        for(int i = 0 ; i < texts.Length ; i++)
        {
            texts[i].Shake(30f ,null, 0.3f);
        }
        yield return new WaitForSeconds(1.2f);
        HOTween.To(container, 0.3f, new TweenParms().Prop("alpha", 0f).Ease(EaseType.Linear));
    }
}
