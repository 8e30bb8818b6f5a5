/*
 * Pops every text in at once on enable. Texts are hidden at zero scale and the container is set
 * opaque. After one frame, each text is activated and grows to scale 1 over 0.1 s with
 * EaseOutBack, which overshoots before settling. After 1.2 s, the container fades over 0.3 s.
 */
using System.Collections;
using UnityEngine;
using Holoville.HOTween;

public class SkillOnomatopeAnim003 : MonoBehaviour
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
            texts[i].gameObject.transform.localScale = Vector3.zero;
        }
        container.alpha = 1f;
        StartCoroutine(coRouteAnimation());
    }

    private IEnumerator coRouteAnimation()
    {
        yield return null;
        // The container is already at alpha 1 from AnimationPlay, so this tween leaves it
        // unchanged.
        HOTween.To(container ,  0.1f ,new TweenParms().Prop("alpha",1f).Ease(EaseType.Linear));
        for(int i = 0 ; i < texts.Length ; i++)
        {
            texts[i].gameObject.SetActive(true);
            HOTween.To(texts[i].gameObject.transform ,  0.1f  , new TweenParms().Prop("localScale" ,Vector3.one).Ease(EaseType.EaseOutBack));
        }
        yield return new WaitForSeconds(1.2f);
        HOTween.To(container, 0.3f, new TweenParms().Prop("alpha", 0f).Ease(EaseType.Linear));
    }
}
