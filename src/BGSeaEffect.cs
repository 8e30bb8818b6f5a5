/*
 * Switches the background sea between a normal sprite and an additive texture, and fades the
 * chosen layer in or out. SetBgTexture activates one object, deactivates the other and sets the
 * visible layer's alpha to 0. Call it before BgTextureAlphaIn with the same flag, so the
 * 0.3-second fade rises from a transparent start.
 */
using UnityEngine;
using System.Collections;
using NORVIRIX;

/// <summary>
/// 背景の海の表示用
/// </summary>
public class BGSeaEffect : MonoBehaviour {

    [SerializeField]
    private GameObject NormalSeaObject = null;

    [SerializeField]
    private GameObject AdditiveSeaObject = null;

    [SerializeField]
    private UISprite NormalSeaSprite = null;

    [SerializeField]
    private UITexture AdditiveSeaSprite = null;

    /// <summary> 海の表示のセット </summary>
    public void SetBgTexture(bool _normalFlg) {
        // Only the activated layer's alpha is reset; the deactivated one keeps whatever alpha it
        // last had.
        if( _normalFlg ) {
            NormalSeaObject.SetActive(true);
            AdditiveSeaObject.SetActive(false);
            NormalSeaSprite.alpha = 0;
        } else {
            NormalSeaObject.SetActive(false);
            AdditiveSeaObject.SetActive(true);
            AdditiveSeaSprite.alpha = 0;
        }
    }

    public IEnumerator BgTextureAlphaIn(bool _normalFlg) {
        // One fixed-update wait comes before any fade, so the fade starts a physics step after the
        // coroutine begins.
        yield return YieldInstructionCache.WaitForFixedUpdate;

        if( _normalFlg ) {
            yield return StartCoroutine(Fade.FloatFade((_t) => { NormalSeaSprite.alpha = NikuEase.Lerp(0f, 1f, _t); }, 0.3f));
        } else {
            yield return StartCoroutine(Fade.FloatFade((_t) => { AdditiveSeaSprite.alpha = NikuEase.Lerp(0f, 1f, _t); }, 0.3f));
        }
    }

    /// <summary>
    /// The fade always starts from alpha 1, whatever the layer's current alpha, so the layer should
    /// already be fully shown.
    /// </summary>
    public IEnumerator BgTextureAlphaOut(bool _normalFlg) {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        if( _normalFlg ) {
            yield return StartCoroutine(Fade.FloatFade((_t) => { NormalSeaSprite.alpha = NikuEase.Lerp(1f, 0f, _t); }, 0.3f));
        } else {
            yield return StartCoroutine(Fade.FloatFade((_t) => { AdditiveSeaSprite.alpha = NikuEase.Lerp(1f, 0f, _t); }, 0.3f));
        }

    }

}
