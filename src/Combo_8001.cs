/*
 * Animates a bag prop through a sequence of steps. Init hides it at zero scale with the powder
 * off. PreparePotato swaps to the open sprite, pops the bag up, drops it back, squashes it and
 * then shows the powder. Shake and ShakeHit bounce it with the closed sprite, and HidePotato
 * squashes it, pops it and shrinks it to zero. Each public animation returns the Coroutine it
 * starts, so a caller can chain them, and all motion goes through potatoBagBase with distances
 * multiplied by NegateScaleRate.
 */
using System.Collections;
using Beltelio.Scene;
using UnityEngine;
using NORVIRIX;

public class Combo_8001 : BaseScript
{
    //--------------------------------------------------
    // Constants.

    const float NegateScaleRate = 2.55f;

    /// <summary>
    /// 揺れの大きさ。
    /// </summary>
    const float ShakeAmplitude = 30 * NegateScaleRate;

    //--------------------------------------------------
    // Inspector
    [SerializeField]
    private Transform   potatoBagBase;
    [SerializeField]
    private UISprite    potatoBagSprite;
    [SerializeField]
    private string      openSpriteName;
    [SerializeField]
    private string      closedSpritename;
    [SerializeField]
    private GameObject  powder;

    //--------------------------------------------------
    // public.

    /// <summary>
    /// 初期設定。
    /// </summary>
    public override void Init()
    {
        base.Init();

        // Zero scale keeps the bag invisible until PreparePotato grows it; the sprite's own offset
        // is reset so only potatoBagBase moves.
        potatoBagBase.localScale = Vector3.zero;
        potatoBagSprite.transform.localPosition = Vector3.zero;
        powder.SetActive(false);
    }

    /// <summary>
    /// 回転リセット。
    /// </summary>
    public void ResetPotatoRotation()
    {
        potatoBagBase.localRotation = Quaternion.identity;
    }

    /// <summary>
    /// ポテトオープン演出。
    /// </summary>
    public Coroutine PreparePotato()
    {
        return StartCoroutine(PreparePotato_Inner());
    }
    private IEnumerator PreparePotato_Inner()
    {
        // The sprite swap happens first, then one fixed update passes before any motion begins.
        potatoBagSprite.spriteName = openSpriteName;

        yield return YieldInstructionCache.WaitForFixedUpdate;

        // 35 × 2.55 = 89.25 units above the rest position.
        var popPos = Vector3.up * 35 * NegateScaleRate;

        // 外に飛び出す動作。
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((float _t) =>
        {
            // Position and scale ease together, so the bag rises while growing from zero to full
            // size.
            var _pos = NikuEase.Lerp(Vector3.zero, popPos, _t, NikuEase.EASING.QuadOut);
            var _scale = NikuEase.Lerp(Vector3.zero, Vector3.one, _t, NikuEase.EASING.QuadOut);

            this.potatoBagBase.localPosition = _pos;
            this.potatoBagBase.localScale = _scale;

        }, 0.15f));

        // 中に入る動作
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((float _t) =>
        {
            // Only position returns here; scale stays at one from the previous phase.
            var _pos = NikuEase.Lerp(popPos, Vector3.zero, _t, NikuEase.EASING.QuadIn);

            this.potatoBagBase.localPosition = _pos;

        }, 0.15f));

        // 17 × 2.55 = 43.35 units down, the offset used while squashed.
        var scalePos = Vector3.down * 17 * NegateScaleRate;

        // ぷるぷる
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((float _t) =>
        {
            // _t2 is reshaped by the wave function before easing; position and scale use the same
            // _t2, so the downward shift and the 1.2 by 0.8 squash stay in step.
            var _t2 = NikuMath.LerpWave(0, 1, _t, NikuMath.EASINGWAVE.LinearWave);
            var _pos = NikuEase.Lerp(Vector3.zero, scalePos, _t2, NikuEase.EASING.QuadOut);
            var _scale = NikuEase.Lerp(Vector3.one, new Vector3(1.2f, 0.8f, 1.0f), _t2, NikuEase.EASING.QuadOut);

            this.potatoBagBase.localPosition = _pos;
            this.potatoBagBase.localScale = _scale;

        }, 0.2f));

        // 粉をふって終わる。
        yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.2f);
        // Powder appears 0.2 s after the squash, and a further 0.2 s passes before the coroutine
        // ends, so a caller yielding on PreparePotato waits for both.
        this.powder.SetActive(true);

        yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.2f);

    }
    

    /// <summary>
    /// 揺らす演出。
    /// </summary>
    public Coroutine Shake()
    {
        return StartCoroutine(Shake_Inner());
    }
    private IEnumerator Shake_Inner()
    {
        // Setting the closed sprite here undoes the open look left by PreparePotato.
        potatoBagSprite.spriteName = closedSpritename;

        yield return YieldInstructionCache.WaitForFixedUpdate;

        // Rotation is cleared before bouncing so the bag moves straight down.
        potatoBagBase.localRotation = Quaternion.identity;

        // Two passes of 0.4 s each, 0.8 s in total.
        for (int i = 0; i < 2; i++)
        {
            yield return StartCoroutine(NORVIRIX.Fade.FloatFade((float _t) =>
            {
                var _t2 = NikuMath.LerpWave(0, 1, _t, NikuMath.EASINGWAVE.LinearWave);
                // QuadIn on the wave-shaped _t2 gives a downward offset of up to ShakeAmplitude,
                // 30 × 2.55 = 76.5 units.
                var _y = NikuEase.Lerp(0, Combo_8001.ShakeAmplitude, _t2, NikuEase.EASING.QuadIn);

                this.potatoBagBase.localPosition = Vector3.down * _y;

            }, 0.4f));
        }
    }

    /// <summary>
    /// ヒットング演出。
    /// </summary>
    public Coroutine ShakeHit(int _hitNum, System.Action _hitAction)
    {
        return StartCoroutine(ShakeHit_Inner(_hitNum, _hitAction));
    }
    private IEnumerator ShakeHit_Inner(int _hitNum, System.Action _hitAction)
    {
        // 下がる動作。
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((float _t) =>
        {
            // Rises to ShakeAmplitude above rest over 0.05 s, and each swing below starts from
            // that peak.
            var _y = NikuEase.Lerp(0, Combo_8001.ShakeAmplitude, _t, NikuEase.EASING.QuadOut);

            this.potatoBagBase.localPosition = Vector3.up * _y;

        }, 0.05f));

        var peakPos = Vector3.up * Combo_8001.ShakeAmplitude;

        // 振る動作!
        for (int i = 0; i < _hitNum * 2; i++)
        {
            // _hitNum × 2 swings of 0.1 s each; with _hitNum 3 that makes six swings lasting 0.6
            // s.
            yield return StartCoroutine(NORVIRIX.Fade.FloatFade((float _t) =>
            {
                var _t2 = NikuMath.LerpWave(0, 1, _t, NikuMath.EASINGWAVE.LinearWave);
                // 153 is twice 76.5, so at _t2 = 1 the bag travels from the peak to ShakeAmplitude
                // below rest.
                var _y = NikuEase.Lerp(0, 153f, _t2, NikuEase.EASING.QuadIn);

                this.potatoBagBase.localPosition = peakPos + Vector3.down * _y;                

            }, 0.1f));

            // The action fires after each second swing (i = 1, 3, ...), so it runs _hitNum times;
            // a zero or negative _hitNum runs no swings and no action, and the bag stays at the
            // peak.
            if(i % 2 == 1)
                _hitAction.Call();
        }
    }

    /// <summary>
    /// 退場演出。
    /// </summary>
    public Coroutine HidePotato()
    {
        return StartCoroutine(HidePotato_Inner());
    }
    private IEnumerator HidePotato_Inner()
    {
        // Sprite offset and rotation are reset so the exit starts from the rest pose.
        potatoBagSprite.transform.localPosition = Vector3.zero;
        potatoBagBase.localRotation = Quaternion.identity;

        var popPos = Vector3.up * 35 * NegateScaleRate;
        var scalePos = Vector3.down * 17 * NegateScaleRate;

        // ぷるぷる
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((float _t) =>
        {
            var _t2 = NikuMath.LerpWave(0, 1, _t, NikuMath.EASINGWAVE.LinearWave);
            var _pos = NikuEase.Lerp(Vector3.zero, scalePos, _t2, NikuEase.EASING.QuadOut);
            var _scale = NikuEase.Lerp(Vector3.one, new Vector3(1.2f, 0.8f, 1.0f), _t2, NikuEase.EASING.QuadOut);

            this.potatoBagBase.localPosition = _pos;
            this.potatoBagBase.localScale = _scale;

        }, 0.2f));

        // 外に飛び出す動作。
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((float _t) =>
        {
            // Scale is not changed here; it stays where the squash phase left it.
            var _pos = NikuEase.Lerp(Vector3.zero, popPos, _t, NikuEase.EASING.QuadOut);
            this.potatoBagBase.localPosition = _pos;

        }, 0.15f));

        // 中に入る動作
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((float _t) =>
        {
            var _pos = NikuEase.Lerp(popPos, Vector3.zero, _t, NikuEase.EASING.QuadIn);
            // The last phase shrinks the bag to zero scale, matching the hidden state Init sets.
            var _scale = NikuEase.Lerp(Vector3.one, Vector3.zero, _t, NikuEase.EASING.QuadIn);

            this.potatoBagBase.localPosition = _pos;
            this.potatoBagBase.localScale = _scale;

        }, 0.15f));
    }
}
