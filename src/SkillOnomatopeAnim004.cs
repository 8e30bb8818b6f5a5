/*
 * Reveals texts one by one each time the object is enabled. All texts are hidden and the container
 * is set opaque. After one frame, the texts appear 0.05 s apart. A 1 s hold and a 0.2 s fade
 * follow; with four texts, the fade starts 1.2 s after the first frame.
 */
using System.Collections;
using UnityEngine;
using Holoville.HOTween;

public class SkillOnomatopeAnim004 : MonoBehaviour
{
    [SerializeField] private GameObject[] texts;
    [SerializeField]private UIWidget container;

    private void OnEnable()
    {
        AnimationPlay();
    }

    private void AnimationPlay()
    {
        for(int i = 0 ; i < texts.Length ; i++)
        {
            texts[i].SetActive(false);
        }

        container.alpha = 1f;
        StartCoroutine(coRouteAnimation());
    }

    private IEnumerator coRouteAnimation()
    {
        yield return null;

        for(int i = 0 ; i < texts.Length ; i++)
        {
            texts[i].gameObject.SetActive(true);
            yield return new WaitForSeconds(0.05f);
        }
        yield return new WaitForSeconds(1f);
        HOTween.To(container, 0.2f, new TweenParms().Prop("alpha", 0f).Ease(EaseType.Linear));
    }
}
