/*
 * Plays a two-part gate effect for an evasion. Going forward, it slides the upper half up 160
 * units and then fades both halves out. Going in reverse, it fades the halves in and slides the
 * upper half back down. It then shakes both halves sideways and finally hides them and shows the
 * mini character and flag again. Both sprites are looked up on first use and cached. The Reset
 * methods set the start pose of each direction, and each Skip method jumps to the start pose of
 * the other direction, which is also the end pose of its own.
 */
using System.Collections;
using UnityEngine;
using NORVIRIX;

/// <summary>回避時専用のエフェクト:オープン・ザ・ルークゲート</summary>
public class OpenTheRookGate : EvasionEffect
{
    /*ゲート上側*/
    [SerializeField]
    private GameObject upperBody;
    /// <summary>
    /// Stays null until UpperBodySprite is first read, which fills it from upperBody.
    /// </summary>
    private UISprite upperBodySprite;
    
    /*ゲート下側*/
    [SerializeField]
    private GameObject lowerBody;
    private UISprite lowerBodySprite;//GameObjectをUISpriteとして扱えるようにキャッシュ

    /// <summary>表示:上側オブジェクトのUISprite</summary>
    private UISprite UpperBodySprite
    {
        get
        {
            // GetComponent runs only while the cache is empty. If upperBody has no UISprite, the
            // cache stays null and the lookup runs again on every read.
            if ( upperBodySprite == null )
            {
                upperBodySprite = upperBody.GetComponent<UISprite>();
            }

            return upperBodySprite;
        }
    }

    /// <summary>表示:下側オブジェクトのUISprite</summary>
    private UISprite LowerBodySprite
    {
        get
        {
            if ( lowerBodySprite == null )
            {
                lowerBodySprite = lowerBody.GetComponent<UISprite>();
            }

            return lowerBodySprite;
        }
    }

    protected override IEnumerator AnimateForwardCoroutineImplementation()
    {
        // Waits one fixed update before touching any sprite or position.
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // The Reset methods leave both halves at alpha 0, so they must be made fully opaque before
        // the gate opens.
        UpperBodySprite.alpha = 1f;
        LowerBodySprite.alpha = 1f;
        
        // The mini character and flag stay hidden until the very end of the reverse animation,
        // which is the only place here that shows them again.
        SetMiniCharacterDisplay( false );
        SetFlagObjectDisplay( false );
        
        //＊　Part 1　＊
        //          上下のドアが開く
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            //開く量
            var position = NikuEase.Lerp(Vector3.zero, Vector3.up * 160f, _t, NikuEase.EASING.ExpoOut);
            // Only the upper half moves; the lower half keeps its position. With ExpoOut, most of
            // the 160-unit rise happens early in the 0.3 s.
            upperBody.transform.localPosition = position;
        }, 0.3f));

        // Holds the gate fully open for 0.3 s before the fade.
        yield return this.WaitForFixedSeconds(0.3f);
        
        //＊　Part 2　＊
        //          上下のドアが消える
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            //アルファ
            var alpha = NikuEase.Lerp(1f, 0f, _t, NikuEase.EASING.QuadOut);
            // Both halves share one alpha value, so they fade out together over 0.1 s.
            LowerBodySprite.alpha = alpha;
            UpperBodySprite.alpha = alpha;

        }, 0.1f));
    }

    protected override IEnumerator AnimateReverseCoroutineImplementation()
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        
        //＊　Part 1　＊
        //          上下のドアが生成される
        yield return this.WaitForFixedSeconds(0.2f);
        
        // Fades both halves from 0 to 1 over 0.2 s with CubicIn, so they stay faint at first and
        // then brighten quickly.
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            //アルファ
            float alpha = NikuEase.Lerp(0f, 1f, _t, NikuEase.EASING.CubicIn);
            LowerBodySprite.alpha = alpha;
            UpperBodySprite.alpha = alpha;

        }, 0.2f));

        yield return this.WaitForFixedSeconds(0.2f);

        //＊　Part 2　＊
        //          ドアが閉じて、震えが起こる
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            // Moves the upper half from 160 back to 0 with CubicIn, so it speeds up as it closes.
            Vector3 position = NikuEase.Lerp(Vector3.up * 160f, Vector3.zero, _t, NikuEase.EASING.CubicIn);
            upperBody.transform.localPosition = position;
        }, 0.3f));

        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            var rotationDegree = NikuEase.Lerp(0f, 360f, _t, NikuEase.EASING.Linear);
            // One full sine cycle scaled by 5. With the linear angle, x goes 0 → 5 at _t 0.25, 0
            // at 0.5, −5 at 0.75 and 0 at 1. Both halves get this same position, so their y is 0
            // while shaking.
            Vector3 position = Mathf.Sin(Mathf.Deg2Rad * rotationDegree) * 5f * Vector3.right;
            upperBody.transform.localPosition = position;
            lowerBody.transform.localPosition = position;

        }, 0.2f));

        //震えが終われば、座標をリセットさせる(たまに座標がズレるため)
        upperBody.transform.localPosition = Vector3.zero;
        lowerBody.transform.localPosition = Vector3.zero;

        // Keeps the closed gate visible for 0.3 s, then hides it and shows the character and flag
        // again.
        yield return this.WaitForFixedSeconds(0.3f);
        
        SetMiniCharacterDisplay(true);
        UpperBodySprite.alpha = 0f;
        LowerBodySprite.alpha = 0f;
        SetFlagObjectDisplay(true);
    }

    protected override void ResetForward()
    {
        // Start pose for forward: the gate is closed and invisible.
        upperBody.transform.localPosition = Vector3.zero;

        UpperBodySprite.alpha = 0f;
        LowerBodySprite.alpha = 0f;
    }

    protected override void ResetReverse()
    {
        // Start pose for reverse: the upper half sits at 200, higher than the 160 the opening
        // reaches, and both halves are invisible.
        upperBody.transform.localPosition = Vector3.up * 200f;
        UpperBodySprite.alpha = 0f;
        LowerBodySprite.alpha = 0f;
    }

    protected override void SkipForward()
    {
        // Only positions and alpha change here. The mini character and flag display are not
        // touched.
        ResetReverse();
    }

    protected override void SkipReverse()
    {
        ResetForward();
    }
}
