/*
 * Animates one rook mark sprite. Going forward, it grows the mark from nothing to full size while
 * turning it twice, then swings its angle once more. Going in reverse, it spins the mark three
 * turns while scaling it to double size and fading it out. SetAlpha lets the base class set the
 * mark's opacity directly. Both Reset methods set alpha 1 and no rotation, with scale 0 for the
 * forward start and scale 1 for the reverse start. Each Skip method jumps to the other direction's
 * start pose.
 */
using System.Collections;
using UnityEngine;
using NORVIRIX;

/// <summary>回避時専用のエフェクト:オープン・ザ・ルークゲートマーク</summary>
public class OpenTheRookGateMark : EvasionFlagEffect
{
    /*ルークマーク*/
    [SerializeField]
    private GameObject rookMark;
    /// <summary>
    /// Filled on first read of RookMarkSprite. The lookup repeats on later reads while it is still
    /// null.
    /// </summary>
    private UISprite rookMarkSprite;//GameObjectをUISpriteとして扱えるようにキャッシュ

    /// <summary>表示:ルークマークのUISprite</summary>
    private UISprite RookMarkSprite
    {
        get
        {
            if ( rookMarkSprite == null )
            {
                rookMarkSprite = rookMark.GetComponent<UISprite>();
            }

            return rookMarkSprite;
        }
    }

    /// <summary>
    /// Writes straight to the cached sprite, without any fade.
    /// </summary>
    public override void SetAlpha(float _alpha)
    {
        RookMarkSprite.alpha = _alpha;
    }
    
    
    protected override IEnumerator AnimateForwardCoroutineImplementation()
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        //＊　Part 1　＊
        //          ルークマークの生成
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            //拡大
            Vector3 localScale = NikuEase.Lerp(Vector3.zero, Vector3.one, _t, NikuEase.EASING.QuadOut);

            //回転
            float rotation = NikuEase.Lerp(0f, 720f, _t, NikuEase.EASING.Linear);

            rookMark.transform.localScale = localScale;
            // A linear 720° over 0.6 s is two full turns, so the mark ends at the same angle it
            // started from.
            rookMark.transform.localRotation = Quaternion.AngleAxis(rotation, Vector3.forward);

        }, 0.6f));

        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            // The follow-up swing over 0.3 s takes its angle from NikuEase.LerpWave, given 0 and
            // 30 degrees.
            var rotationDegree = NikuEase.LerpWave(0f, 30f, _t, NikuEase.EASING.QuadOut, NikuEase.EASING.Linear, 1f, 0f);
            rookMark.transform.localRotation = Quaternion.AngleAxis(rotationDegree, Vector3.forward);

        }, 0.3f));
    }

    protected override IEnumerator AnimateReverseCoroutineImplementation()
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        //＊　Part 1　＊
        //          ルークマークの回転
        Coroutine spinCo = StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            // 1080° is three turns. QuadIn makes the spin start slowly and speed up.
            float rotation = NikuEase.Lerp(0f, 1080f, _t, NikuEase.EASING.QuadIn);
            rookMark.transform.localRotation = Quaternion.AngleAxis(rotation, Vector3.forward);

        }, 0.5f));

        //＊　Part 2　＊
        //          ルークマークの最大化、消失
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            Vector3 localScale = NikuEase.Lerp(Vector3.one, Vector3.one * 2f, _t, NikuEase.EASING.QuadIn);
            // ExpoIn keeps alpha close to 1 for most of the 0.5 s, then drops it sharply at the
            // end.
            float alpha = NikuEase.Lerp(1f, 0f, _t, NikuEase.EASING.ExpoIn);

            rookMark.transform.localScale = localScale;
            RookMarkSprite.alpha = alpha;

        }, 0.5f));
        
        yield return this.WaitForFixedSeconds(0.2f);
        // Stops the spin if it is still running, so it cannot keep writing the rotation after this
        // coroutine ends.
        StopCoroutine(spinCo);
    }

    protected override void ResetForward()
    {
        // Undoes the fade-out left by the reverse animation.
        RookMarkSprite.alpha = 1f;//アルファ取り消し
        rookMark.transform.localScale = Vector3.zero;
        rookMark.transform.localRotation = Quaternion.identity;
    }
    protected override void ResetReverse()
    {
        RookMarkSprite.alpha = 1f;//アルファ取り消し
        rookMark.transform.localScale = Vector3.one;
        rookMark.transform.localRotation = Quaternion.identity;
    }

    protected override void SkipForward()
    {
        ResetReverse();
    }

    protected override void SkipReverse()
    {
        ResetForward();
    }
}
