/*
 * Controls one radar blip through the alpha of its ColorObject. Hide sets it to 0 and MainShow to
 * 1. Blink fades it in over half the blink time and then repeats a pulse between 1 and 0.5 until
 * ForceStop clears the flag and stops the fade that is running.
 */
using UnityEngine;
using Beltelio;
using Beltelio.Scene;
using NORVIRIX;
using System.Collections;

[RequireComponent(typeof(ColorObject))]
public class StealthGeneRadarPoint : BaseScript
{
    const float blinkTime = 0.5f;

    ColorObject       _co;
    /// <summary>
    /// Fetched lazily from this GameObject, where the RequireComponent attribute places a
    /// ColorObject.
    /// </summary>
    ColorObject colorObject
    {
        get
        {
            if (_co == null)
            {
                _co = gameObject.GetComponent<ColorObject>();
            }
            return _co;
        }
    }

    Coroutine       currentRunning;
    bool blink;
    
    public void Hide()
    {
        colorObject.alpha = 0f;
    }

    public void Blink()
    {
        blink = true;
        StartCoroutine(Blink_Internal(blinkTime));
    }

    public void MainShow()
    {
        colorObject.alpha = 1f;
    }

    IEnumerator Blink_Internal(float _blinkTime = 0.5f)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        
        currentRunning = StartCoroutine(Fade.FloatFade(_t =>
        {
            colorObject.alpha = NikuEase.Lerp(0f, 1f, _t, NikuEase.EASING.QuadOut);
        }, _blinkTime / 2f));
        yield return currentRunning;
        
        // Checked only between pulses; ForceStop clears it and also stops the fade stored in
        // currentRunning.
        while (blink)
        {
            currentRunning = StartCoroutine(Fade.FloatFade(_t =>
            {
                colorObject.alpha = NikuEase.LerpWave(1f, 0.5f, _t, NikuEase.EASING.QuadIn, NikuEase.EASING.QuadOut);
            }, _blinkTime));
            yield return currentRunning;
        }
    }

    public void ForceStop()
    {
        blink = false;
        if (currentRunning != null)
        {
            StopCoroutine(currentRunning);
        }
    }

}
