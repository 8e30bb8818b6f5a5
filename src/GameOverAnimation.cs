/*
 * Slides and fades a set of texts in one after another. Setup hides each text 30 units above rest
 * at alpha 0, then the coroutine moves each to zero over 0.3 s, starting 0.05 s apart.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;

public class GameOverAnimation : MonoBehaviour
{
    [SerializeField]
    private ColorObject[] texts;

    public bool AnimationFlg { get; private set; }

    public void OnEnable()
    {
        Setup();
    }

    public void Setup()
    {
        for (int i = 0; i < texts.Length; i++)
        {
            texts[i].gameObject.SetActive(false);
            texts[i].gameObject.transform.localPosition = new Vector3(0, 30, 0);
            texts[i].alpha = 0;
        }

        AnimationFlg = true;
        StartCoroutine(CoPlayAnimation());
    }

    IEnumerator CoPlayAnimation()
    {
        yield return null;

        for (int i = 0;i<texts.Length;i++)
        {
            texts[i].gameObject.SetActive(true);
            HOTween.To(texts[i].gameObject.transform,
                0.3f,
                new TweenParms().Prop("localPosition", Vector3.zero).Ease(EaseType.EaseOutCubic));
            texts[i].ChangeAlpha(1, 0.3f);
            yield return new WaitForSeconds(0.05f);
        }

        // With four texts the flag clears after about 0.2 s, while the last text's 0.3 s tween
        // still runs.
        AnimationFlg = false;


    }
}
