/*
 * Plays a double shock wave each time the object is enabled. Two rings are reset to zero scale and
 * alpha, then each grows to 1.9 times over 0.4 s, the second starting 0.05 s after the first. Both
 * then fade out over 0.5 s. ChangeColor tints both rings.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;

public class ShockWaveEffect : MonoBehaviour {
    [SerializeField]
    private ColorObject ShockWaveFirst;      // 衝撃エフェクト１つ目
    [SerializeField]
    private ColorObject ShockWaveSecond;      // 衝撃エフェクト2つ目

    private void OnEnable()
    {
        AnimationPlay();
    }

    // アニメーション再生
    private void AnimationPlay()
    {
        ShockWaveFirst.gameObject.SetActive(false);
        ShockWaveFirst.gameObject.transform.localScale = Vector3.zero;
        ShockWaveFirst.alpha = 0.0f;

        ShockWaveFirst.gameObject.SetActive(false);
        ShockWaveSecond.gameObject.transform.localScale = Vector3.zero;
        ShockWaveSecond.alpha = 0.0f;

        StartCoroutine(coRouteAnimation());
    }

    // 表示処理
    IEnumerator coRouteAnimation()
    {
        yield return null;

        // 衝撃１つ目
        ShockWaveFirst.gameObject.SetActive(true);
        ShockWaveFirst.alpha = 1.0f;
        // The first ring appears at full alpha at once, while the second fades in over 0.05 s.
        HOTween.To(ShockWaveFirst.transform, 0.4f, new TweenParms().Prop("localScale", Vector3.one * 1.9f).Ease(EaseType.EaseOutQuint));

        yield return new WaitForSeconds(0.05f);

        // 衝撃２つ目
        ShockWaveSecond.gameObject.SetActive(true);
        ShockWaveSecond.ChangeAlpha(1.0f, 0.05f);
        HOTween.To(ShockWaveSecond.transform, 0.4f, new TweenParms().Prop("localScale", Vector3.one * 1.9f).Ease(EaseType.EaseOutQuint));

        yield return new WaitForSeconds(0.1f);

        // The fade-outs begin 0.15 s after the first ring started, while both rings are still
        // growing.
        ShockWaveFirst.ChangeAlpha(0.0f, 0.5f);
        ShockWaveSecond.ChangeAlpha(0.0f, 0.5f);
    }

    public void ChangeColor(Color _c)
    {
        ShockWaveFirst.color = _c;
        ShockWaveSecond.color = _c;
    }
}
