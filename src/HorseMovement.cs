/*
 * Rocks the horse sprite about its Z axis until stopped: each cycle eases the rotation between 0
 * and 20 degrees, then between 0 and -20 degrees, and each half is driven by Fade.FloatFade for
 * 0.2. StopAnimation only clears the flag, so the current cycle finishes before the loop ends.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using NORVIRIX;

public class HorseMovement : MonoBehaviour
{
    [SerializeField]
    private UISprite       HorseSprite;
    public float           Width { get { return HorseSprite.width; } }

    private Transform _horseTransform;
    /// <summary>
    /// Taken lazily from the sprite's cachedTransform the first time it is read while still unset.
    /// </summary>
    protected Transform HorseTransform
    {
        get
        {
            if (_horseTransform == null && HorseSprite != null)
                _horseTransform = HorseSprite.cachedTransform;
            return this._horseTransform;
        }
        set { this._horseTransform = value; }
    }

    private bool isPlaying;

    public Coroutine PlayAnimation()
    {
        isPlaying = true;
        return StartCoroutine(_PlayAnimation());
    }


    private IEnumerator _PlayAnimation()
    {
        isPlaying = true;
        var horseWidth = HorseSprite.width;
        while (isPlaying)
        {
            yield return StartCoroutine(Fade.FloatFade(_t =>
            {
                var ease = NikuEase.LerpWave(0f, 20f, _t, NikuEase.EASINGWAVE.QuadInOutWave);
                HorseTransform.localRotation = Quaternion.Euler(Vector3.forward * ease);
            }, 0.2f));

            yield return StartCoroutine(Fade.FloatFade(_t =>
            {
                var ease = NikuEase.LerpWave(0f, -20f, _t, NikuEase.EASINGWAVE.QuadInOutWave);
                HorseTransform.localRotation = Quaternion.Euler(Vector3.forward * ease);
            }, 0.2f));
        }
    }

    public void StopAnimation()
    {
        isPlaying = false;
    }
}
