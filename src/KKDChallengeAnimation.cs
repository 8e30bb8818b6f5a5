/*
 * Loops a pulse on a title. The main text snaps to 0.6 scale and springs back. Then each white
 * copy, 0.1 s apart, grows from zero to 3.5 scale while its color goes from black to transparent
 * white. OnEnable starts the first cycle, and each cycle starts the next.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Holoville.HOTween;
using Beltelio;

public class KKDChallengeAnimation : MonoBehaviour
{
    [SerializeField]
    GameObject text;

    [SerializeField]
    ColorObject[] whiteText;

    void OnEnable()
    {
        init();
        StartCoroutine(PlayAnimation());
    }

    void init()
    {
        text.SetActive(true);
        text.transform.localScale = Vector3.one;

        // Each copy starts hidden, at zero scale, black and at 0.6 alpha, so every cycle begins
        // from the same state.
        for (int i = 0; i < whiteText.Length; ++i)
        {
            whiteText[i].gameObject.SetActive(false);
            whiteText[i].gameObject.transform.localScale = Vector3.zero;
            whiteText[i].alpha = 0.6f;
            whiteText[i].color = Color.black;
        }
    }

    /// <summary>
    /// アニメーション開始
    /// </summary>
    public IEnumerator PlayAnimation()
    {
        init();
        HOTween.To(text.gameObject.transform, 0.05f, new TweenParms().Prop("localScale", Vector3.one * 0.6f).Ease(EaseType.EaseOutCubic));
        yield return new WaitForSeconds(0.1f);
        HOTween.To(text.gameObject.transform, 0.15f, new TweenParms().Prop("localScale", Vector3.one).Ease(EaseType.EaseOutBack));
        for (int i = 0; i < whiteText.Length; ++i)
        {
            whiteText[i].gameObject.SetActive(true);
            HOTween.To(whiteText[i].gameObject.transform, 0.5f, new TweenParms().Prop("localScale", Vector3.one * 3.5f).Ease(EaseType.EaseOutSine));
            whiteText[i].ChangeColor(new Color(1f, 1f, 1f, 0f), 0.5f);
            yield return new WaitForSeconds(0.1f);
        }
        yield return new WaitForSeconds(0.8f);

        // A new coroutine is started instead of looping, so the chain runs until the GameObject is
        // deactivated. For example, with three copies a cycle lasts 0.1 + 3 x 0.1 + 0.8 = 1.2 s.
        StartCoroutine(PlayAnimation());
    }

}
