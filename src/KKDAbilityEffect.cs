using UnityEngine;
using System.Collections;
using Holoville.HOTween;

/// <summary>
/// 火事場のクソ力(KKD)アビリティ持ちのキャラに重ねる特効 (Common エフェクト "KKDAbilityEffect")
/// </summary>
public class KKDAbilityEffect : Beltelio.Scene.BaseScript
{
    [SerializeField] GameObject effectObj;
    [SerializeField] UISprite effectSprite;

    /// <summary>
    /// The effect grows from 0.4 to full scale, holds, then fades: 0.9 s in all, as the other
    /// one-shot effects do; callers yield on it.
    /// </summary>
    public IEnumerator CoStartAnimation()
    {
        effectObj.transform.localScale = Vector3.one * 0.4f;
        Sequence sequence = new Sequence();
        sequence.Append(HOTween.To(effectObj.transform, 0.3f, new TweenParms().Prop("localScale", Vector3.one).Ease(EaseType.EaseInQuad)));
        sequence.AppendInterval(0.3f);
        sequence.Append(HOTween.To(effectSprite, 0.3f, new TweenParms().Prop("alpha", 0.0f).Ease(EaseType.Linear)));
        sequence.Play();
        yield return StartCoroutine(sequence.WaitForCompletion());
    }
}
