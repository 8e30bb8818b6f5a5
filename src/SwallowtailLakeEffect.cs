/*
 * Plays a sprite animation at a given position, facing left or right, and fades it out afterwards.
 * Setup sets the facing and leaves the image hidden. AnimationPlay shows the image from its first
 * sprite and waits for the animation to finish.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Beltelio.Scene;
using NORVIRIX;

public class SwallowtailLakeEffect : BaseScript
{
    const string TopSpriteName = "SwallowEF_001";

    [SerializeField]
    UISprite EffectImage;
    [SerializeField]
    UISpriteAnimation EffectAnime;

    /// <summary>
    /// 左向きか右向きか
    /// </summary>
    public void Setup(bool _isLeftF)
    {
        transform.localScale = new Vector3(_isLeftF ? 1f : -1f, 1f, 1f);
        _AnimationSetup(false);
    }

    /// <summary>
    /// サイズや色などの設定
    /// </summary>
    private void _AnimationSetup(bool _startF)
    {
        EffectImage.spriteName = TopSpriteName;
        EffectImage.MakePixelPerfect();
        // Shared by both paths: false leaves the image transparent and still, while true makes it
        // opaque and restarts the animation.
        EffectImage.alpha = (_startF ? 1f : 0f);
        EffectAnime.enabled = _startF;
        if (_startF) EffectAnime.Reset();
    }

    public IEnumerator AnimationPlay(Vector3 _pos)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        transform.localPosition = _pos;
        _AnimationSetup(true);
        
        float _ForceEndCnt = 2f;
        // Waiting stops when the animation ends or after about 2 s of fixed steps. With a 0.02 s
        // step that is about 100 waits.
        while ((_ForceEndCnt -= Time.fixedDeltaTime) > 0f && EffectAnime.isPlaying)
        {
            yield return YieldInstructionCache.WaitForFixedUpdate;
        };

        yield return this.WaitForFixedSeconds(0.08f);
        yield return StartCoroutine(Fade.FloatFade((_t) =>
        {
            EffectImage.alpha = NikuEase.Lerp(1f, 0f, _t, NikuEase.EASING.Linear);
        }, 0.05f));
    }
}
