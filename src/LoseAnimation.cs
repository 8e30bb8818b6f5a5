/*
 * Plays the defeat sequence when the object is enabled. Setup hides the texts at y 250 with alpha
 * 0, then a coroutine fades in a black layer and drops the texts one by one with a bounce. About 2
 * s later it drifts them down and fades them out. AnimationFlg is true from Setup until that
 * fade-out begins.
 */
using System.Collections;
using Holoville.HOTween;
using Beltelio;
using UnityEngine;

/// <summary>
/// Lose animation.
/// </summary>
public class LoseAnimation : MonoBehaviour
{
    /****************************
     ** serealize field
     ****************************/
    /// <summary>
    /// 色替えオブジェクト群(配列)
    /// </summary>
    [SerializeField]
    ColorObject[] texts;

    /// <summary>
    /// 黒色色替えオブジェクト.
    /// </summary>
    [SerializeField]
    ColorObject blackEffect;

    /****************************
     ** field property 
     ****************************/
    /// <summary>
    /// アニメーション再生中フラグ.
    /// </summary>
    public bool AnimationFlg { get; private set; }

    /****************************
     ** Unity event method
     ****************************/
    public void OnEnable()
    {
        Setup();
    }

    /// <summary>
    /// セットアップ
    /// </summary>
    public void Setup()
    {
        for (int i = 0; i < texts.Length; i++)
        {
            texts[i].gameObject.SetActive(false);
            // Each text starts 250 units above its resting point at the origin, where the bounce
            // tween lands it.
            texts[i].gameObject.transform.localPosition = new Vector3(0, 250, 0);
            texts[i].alpha = 0;
        }
        blackEffect.gameObject.SetActive(false);
        blackEffect.alpha = 0;

        // Raised before the coroutine starts, so callers see the animation running in the same
        // frame.
        this.AnimationFlg = true;

        StartCoroutine(CoPlayAnimation());
    }

    /// <summary>
    /// Co the play animation.
    /// </summary>
    /// <returns>The play animation.</returns>
    IEnumerator CoPlayAnimation()
    {
        yield return null;

        Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_102);

        blackEffect.gameObject.SetActive(true);
        blackEffect.ChangeAlpha(1, 0.5f);

        for (int i = 0; i < texts.Length; i++)
        {
            texts[i].gameObject.SetActive(true);
            // Each text's 0.8 s bounce starts 0.06 s after the previous one; with 5 texts the last
            // one starts 0.24 s after the first.
            HOTween.To(texts[i].gameObject.transform, 0.8f, new TweenParms().Prop("localPosition", Vector3.zero).Ease(EaseType.EaseOutBounce));
            texts[i].ChangeAlpha(1, 0.3f);

            yield return new WaitForSeconds(0.06f);
        }

        yield return new WaitForSeconds(2f);

        for (int i = 0; i < texts.Length; i++)
        {
            HOTween.To(texts[i].gameObject.transform, 0.5f, new TweenParms().Prop("localPosition", new Vector3(0, -15, 0)).Ease(EaseType.Linear));
            texts[i].ChangeAlpha(0, 0.5f);
        }

        // Cleared as soon as the 0.5 s fade-out tweens start, not when they finish.
        AnimationFlg = false;
    }
}
