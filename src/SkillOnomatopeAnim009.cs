/*
 * Pops all texts in together each time the object is enabled. Texts are hidden with scale and
 * position reset, and the container is opaque at zero scale. After one frame, the container grows
 * to full size over 0.2 s with EaseOutQuart. Every text is shown with ShakeLoop(3, 0.06f), fewer
 * and slower steps than the second variant's (5f, 0.03f). After a 1.2 s hold, the container fades
 * over 0.3 s.
 */
using System.Collections;
using UnityEngine;
using Holoville.HOTween;

public class SkillOnomatopeAnim009 : MonoBehaviour {

    [SerializeField] private MotionObject[] texts;
    [SerializeField] private UIWidget container;

    private void OnEnable( )
    {
        AnimationPlay();
    }

    private void AnimationPlay( )
    {
        for( int i = 0; i < texts.Length; i++ )
        {
            texts[i].gameObject.SetActive(false);
            texts[i].gameObject.transform.localScale = Vector3.one;
            texts[i].gameObject.transform.localPosition = Vector3.zero;
        }
        container.alpha = 1f;
        container.gameObject.transform.localScale = Vector3.zero;
        StartCoroutine(coRouteAnimation());
    }

    private IEnumerator coRouteAnimation( )
    {
        yield return null;
        HOTween.To(container.gameObject.transform ,  0.2f ,new TweenParms().Prop("localScale",Vector3.one).Ease(EaseType.EaseOutQuart));
        for( int i = 0; i < texts.Length; i++ )
        {
            texts[i].gameObject.SetActive(true);
            texts[i].ShakeLoop(3 , 0.06f);
        }
        yield return new WaitForSeconds(1.2f);
        HOTween.To(container, 0.3f, new TweenParms().Prop("alpha", 0f).Ease(EaseType.Linear));
    }
}
