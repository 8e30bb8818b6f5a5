/*
 * Animates a cross sprite in and out. Start hides it at zero scale and alpha. Show shrinks it from
 * twice its size to normal while raising alpha from 0.5 to 1. Hide reverses this over a longer
 * 0.3, ending at double size and fully transparent.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Beltelio;
using NORVIRIX;

public class HurricaneCrossDropEffect : MonoBehaviour
{
    [SerializeField]
    UISprite crossObj;

    void Start()
    {
        crossObj.cachedTransform.localScale = Vector3.zero;
        crossObj.alpha = 0;
    }

    public IEnumerator         Show()
    {
        yield return StartCoroutine(Fade.FloatFade(_t =>
        {
            crossObj.cachedTransform.localScale = Vector3.one * NikuEase.Lerp(2f, 1f, _t, NikuEase.EASING.QuadOut);
            crossObj.alpha = NikuEase.Lerp(0.5f, 1f, _t, NikuEase.EASING.Linear);
        }, 0.2f));
    }

    public IEnumerator         Hide()
    {
        yield return StartCoroutine(Fade.FloatFade(_t =>
        {
            crossObj.cachedTransform.localScale = Vector3.one * NikuEase.Lerp(1f, 2f, _t, NikuEase.EASING.QuadOut);
            crossObj.alpha = NikuEase.Lerp(1f, 0f, _t, NikuEase.EASING.Linear);
        }, 0.3f));
    }
}
