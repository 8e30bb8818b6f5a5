/*
 * Drives a background change. Init hides the flash and both backgrounds. ShowBG runs the flash
 * sprite's alpha through a wave over the given duration and turns the water background fully on
 * once progress reaches the halfway point. SwitchToOilBG turns both backgrounds on and then fades
 * the water background out with a quad-in curve.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Beltelio;
using Beltelio.Scene;
using NORVIRIX;

public class TenshoJizainoZyutsu : BaseScript
{
    const float RingAreaSizeW = 200.0f;
    const float RingAreaSizeH = 233.33333f;

    [SerializeField]
    UISprite FlashSprite;
    [SerializeField]
    UISprite WaterBG;
    [SerializeField]
    UISprite OilBG;
    
    public override void Init()
    {
        FlashSprite.alpha = 0f;
        WaterBG.alpha = 0;
        OilBG.alpha = 0f;
    }

    public IEnumerator ShowBG(float duration)
    {
        yield return null;
        // The flag makes the water background switch on only once, at the first step where
        // progress is at least 0.5.
        var hasShownBG = false;
        yield return StartCoroutine(Fade.FloatFade(_t =>
        {
            FlashSprite.alpha = NikuMath.LerpWave(0f, 1f, _t, NikuMath.EASINGWAVE.LinearWave);
            if (_t >= 0.5 && !hasShownBG)
            {
                WaterBG.alpha = 1.0f;
                hasShownBG = true;
            }
        }, duration));
    }

    public IEnumerator SwitchToOilBG(float duration)
    {
        WaterBG.alpha = 1;
        OilBG.alpha = 1;
        yield return StartCoroutine(Fade.FloatFade(_t =>
        {
            WaterBG.alpha = NikuEase.Lerp(1f, 0f, _t, NikuEase.EASING.QuadIn);
        }, duration));
    }
}
