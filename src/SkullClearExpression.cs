/*
 * Shows two short reactions, a question mark and an exclamation mark; each is active only for the
 * length of its coroutine. Init hides both and puts the exclamation at zero scale.
 */
using System.Collections;
using UnityEngine;

#pragma warning disable 0219

/// <summary>
/// しゃれこうべシリーズのクリア時の表現
/// </summary>
public class SkullClearExpression : Beltelio.Scene.BaseScript
{
    /// <summary>
    /// ?のGameObject
    /// </summary>
    [SerializeField]
    GameObject hatenaObject;
    
    /// <summary>
    /// ?のTransform
    /// </summary>
    [SerializeField]
    Transform hatenaTransform;
    
    /// <summary>
    /// !のGameObject
    /// </summary>
    [SerializeField]
    GameObject exclamationObject;
    
    /// <summary>
    /// !の拡大用Transform
    /// </summary>
    [SerializeField]
    Transform exclamationScaleBase;
    
    /// <summary>
    /// !の吹き出し用の拡大用Transform
    /// </summary>
    [SerializeField]
    Transform exclamationBubbleScaleBase;
    
    /// <summary>
    /// !を揺らすための補助オブジェクト
    /// </summary>
    [SerializeField]
    MotionObject exclamationShakeObj;
    
    public override void Init()
    {
        hatenaObject.SetActive(false);
        exclamationObject.SetActive(false);

        exclamationScaleBase.localScale = Vector3.zero;
        // The bubble scale is set to 1 here and is not animated by PlayExclamation.
        exclamationBubbleScaleBase.localScale = Vector3.one;
    }
    
    /// <summary>
    /// hatena を表示する
    /// </summary>
    public IEnumerator PlayHatena()
    {
        hatenaObject.SetActive(true);
        yield return NORVIRIX.Fade.FloatFade(_t =>
        {
            // Swings from 45 degrees back to upright over 0.3 seconds; ElasticOut overshoots zero
            // before settling.
            var angle = NikuEase.Lerp(45.0f,
                                      0.0f,
                                      _t,
                                      NikuEase.EASING.ElasticOut);

            hatenaTransform.localRotation = Quaternion.Euler(Vector3.forward * angle);
        },  0.3f);
        // Holds the upright mark for 0.5 seconds, so the whole reaction lasts about 0.8 seconds.
        yield return this.WaitForFixedSeconds(0.5f);
        hatenaObject.SetActive(false);
    }
    
    /// <summary>
    /// exclamation を表示する
    /// </summary>
    public IEnumerator PlayExclamation()
    {
        exclamationObject.SetActive(true);
        // Waits one fixed update after activation before the scale animation begins.
        yield return YieldInstructionCache.WaitForFixedUpdate;
        yield return NORVIRIX.Fade.FloatFade(_t =>
        {
            // Starting at Vector3.zero on every play means a repeated call grows from nothing
            // again, whatever scale it was left at.
            exclamationScaleBase.localScale = NikuEase.Lerp(Vector3.zero,
                                                            Vector3.one,
                                                            _t,
                                                            NikuEase.EASING.CubicOut);
        },  0.3f);
        // Shaking begins only once the mark is full size, lasts 0.4 seconds, and is followed by a
        // 0.3 second hold, about 1.0 second in all.
        exclamationShakeObj.ShakeLoop();
        yield return this.WaitForFixedSeconds(0.4f);
        exclamationShakeObj.ShakeStop();
        yield return this.WaitForFixedSeconds(0.3f);
        exclamationObject.SetActive(false);
    }
}
