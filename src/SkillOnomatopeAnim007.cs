/*
 * Stamps texts in one after another on enable. Texts are hidden at six times their size, and the
 * container is transparent. After one frame, the container fades in over 0.1 s. Each text in turn
 * appears and shrinks to scale 1 over 0.1 s, then calls Shake(60f, null, 0.15f) once it lands. The
 * loop takes 0.1 s per text. With three texts, the 0.3 s fade-out starts 0.3 + 1.1 = 1.4 s after
 * the first frame.
 */
using System.Collections;
using UnityEngine;
using Holoville.HOTween;

public class SkillOnomatopeAnim007 : MonoBehaviour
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
            texts[i].gameObject.transform.localScale = Vector3.one * 6f;
        }
        container.alpha = 0f;
        StartCoroutine(coRouteAnimation());
    }

    private IEnumerator coRouteAnimation()
    {
        yield return null;
        HOTween.To(container, 0.1f, new TweenParms().Prop("alpha", 1f).Ease(EaseType.Linear));
        for(int i = 0 ; i < texts.Length ; i++)
        {
            texts[i].gameObject.SetActive(true);
            HOTween.To(texts[i].gameObject.transform, 0.1f, new TweenParms().Prop("localScale", Vector3.one).Ease(EaseType.EaseOutSine));
            yield return new WaitForSeconds(0.1f);
            // The shake starts only after the 0.1 s shrink has had time to finish.
            texts[i].Shake(60f, null, 0.15f);
        }
        yield return new WaitForSeconds(1.1f);
        HOTween.To(container, 0.3f, new TweenParms().Prop("alpha", 0f).Ease(EaseType.Linear));
    }
}
