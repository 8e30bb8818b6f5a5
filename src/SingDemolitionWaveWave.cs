/*
 * Loops expanding ring effects. While the loop runs, each effect in the list is reset, shown,
 * tweened up to radius / 100 scale and faded out. A new ring starts every 0.3 seconds.
 * AnimationStart and AnimationStop check animationFlag, so repeated calls do nothing. SetRadius
 * should come before the start, because each tween reads the target scale when it begins.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Holoville.HOTween;

/// <summary>
/// 必殺の歌 波
/// </summary>
public class SingDemolitionWaveWave : MonoBehaviour
{
    /// <summary>
    /// 波になるエフェクト
    /// </summary>
    [SerializeField]
    List<ColorObject> effectList;

    public bool animationFlag { get; set; }

    /// <summary>
    /// 半径
    /// </summary>
    float radius;

    /// <summary>
    /// カウンタ
    /// </summary>
    int count;

    /// <summary>
    /// コルーチン
    /// </summary>
    Coroutine animationCo;

    /// <summary>
    /// 半径からエフェクトの大きさを決める
    /// </summary>
    float effectScale
    {
        get
        {
            // For example, a radius of 150 gives a target scale of 1.5, and a radius of 0 shrinks
            // each ring to nothing.
            return radius / 100;
        }
    }

    public void SetRadius(float radius)
    {
        this.radius = radius;
    }

    /// <summary>
    /// 波の不可視化
    /// </summary>
    public void Awake()
    {
        ResetAll();
    }

    /// <summary>
    /// １フレームで見せるプランを一気にリセットする
    /// </summary>
    void ResetAll()
    {
        effectList.ForEach(aEffect => {
            Reset(aEffect);
        });
    }

    /// <summary>
    /// １フレームで見せるプランをリセットする
    /// </summary>
    /// <param name="aEffect"></param>
    void Reset(ColorObject aEffect)
    {
        aEffect.gameObject.SetActive(false);
        // Each ring starts small at 0.2 scale and 0.8 alpha before it expands.
        aEffect.gameObject.transform.localScale = Vector3.one * 0.2f;
        aEffect.alpha = 0.8f;
    }

    [ContextMenu("AnimationStart")]
    /// <summary>
    /// アニメーション開始
    /// </summary>
    public void AnimationStart()
    {
        if (animationFlag) return;

        animationFlag = true;

        ResetAll();
        animationCo = StartCoroutine(PlayAnimation());
    }

    /// <summary>
    /// アニメーションを止めて初期化
    /// </summary>
    public void AnimationStop()
    {
        if (!animationFlag) return;

        if (animationCo != null)
        {
            // Scale tweens already started with HOTween are not killed here.
            StopCoroutine(animationCo);
            animationCo = null;
        }
        animationFlag = false;
    }

    private IEnumerator PlayAnimation()
    {
        while (animationFlag)
        {
            foreach (var aEffect in effectList)
            {
                count++;
                Reset(aEffect);
                aEffect.gameObject.SetActive(true);
                // Each ring lasts 0.3 s per effect, so with 4 effects it lives 1.2 s and overlaps
                // the next three rings, which start 0.3 s apart.
                var duration = 0.3f * effectList.Count;
                // count keeps growing across loops and restarts, and every third ring gets 60% of
                // the duration; for example, 1.2 s becomes 0.72 s.
                if (count % 3 == 0)
                {
                    duration *= 0.6f;
                }
                HOTween.To(aEffect.gameObject.transform, duration,
                       new TweenParms().Prop("localScale", Vector3.one * effectScale).Ease(EaseType.EaseOutQuad));
                aEffect.ChangeAlpha(0f, duration,null,EaseType.EaseInCubic);
                yield return new WaitForSeconds(0.3f);
            }
        }
    }
}
