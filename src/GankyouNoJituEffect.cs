/*
 * Hides a face widget on Awake by setting its alpha to 0. Show makes it visible at once. ShowAnim
 * and HideAnim tween alpha to 1 or 0 over the given duration and let a caller yield until the
 * tween completes.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;

public class GankyouNoJituEffect : MonoBehaviour
{
    [SerializeField]
    public UIWidget faceWidget;

    public void Awake()
    {
        Initialize();
    }

    public void Initialize()
    {
        faceWidget.alpha = 0;
    }

    public void Show()
    {
        faceWidget.alpha = 1;
    }

    public IEnumerator ShowAnim(float duration)
    {
        var tweener = HOTween.To(faceWidget, duration, new TweenParms().Prop("alpha", 1f));
        yield return StartCoroutine(tweener.WaitForCompletion());
    }

    public IEnumerator HideAnim(float duration)
    {
        var tweener = HOTween.To(faceWidget, duration, new TweenParms().Prop("alpha", 0f));
        yield return StartCoroutine(tweener.WaitForCompletion());
    }
}
