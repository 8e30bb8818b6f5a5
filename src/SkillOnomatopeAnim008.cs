/*
 * Drops a block of texts in from large on enable. Texts are hidden at scale 1 and the origin, and
 * the container is opaque at eight times its size. After one frame, the container shrinks to
 * normal size over 0.1 s. Every text is shown and calls Shake(30f, null, 0.3f) at once. After a 1
 * s hold, the container fades over 0.5 s, slower than the other onomatopoeia variants.
 */
using System.Collections;
using UnityEngine;
using Holoville.HOTween;

public class SkillOnomatopeAnim008 : MonoBehaviour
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
            texts[i].gameObject.SetActive(false);
            texts[i].gameObject.transform.localScale = Vector3.one;
            texts[i].gameObject.transform.localPosition = Vector3.zero;
        }
        container.alpha = 1f;
        container.gameObject.transform.localScale = Vector3.one * 8f;
        StartCoroutine(coRouteAnimation());
    }

    private IEnumerator coRouteAnimation()
    {
        yield return null;
        HOTween.To(container.gameObject.transform, 0.1f, new TweenParms().Prop("localScale", Vector3.one).Ease(EaseType.EaseOutSine));

        for(int i = 0 ; i < texts.Length ; i++)
        {
            texts[i].gameObject.SetActive(true);
            texts[i].Shake(30f ,null, 0.3f);
        }
        yield return new WaitForSeconds(1f);
        HOTween.To(container, 0.5f, new TweenParms().Prop("alpha", 0f).Ease(EaseType.Linear));
    }
}
