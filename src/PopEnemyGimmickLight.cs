/*
 * Plays the eye glow used when the spawning gimmick places a trap. StartLightAnime waits one fixed
 * update, then gives up if any of the three sprites is unassigned. Otherwise it zeroes their
 * alphas, plays a sound, runs the center and circle fades together and finishes when both are
 * done. The center fades in over 0.06 seconds, holds 2.7 and fades out over 0.3, about 3.06 in
 * all. The circles take about 0.19, so the center sets the total length.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

/// <summary>
/// Light animation of the spawning gimmick
/// </summary>
public class PopEnemyGimmickLight : MonoBehaviour
{
    [SerializeField] private UISprite EyeLight;
    [SerializeField] private UISprite EyeCircleLeft;
    [SerializeField] private UISprite EyeCircleRight;

    /// <summary>
    /// True when any sprite is unassigned. StartLightAnime checks it before Init, so the fade
    /// lambdas never run with an unassigned sprite.
    /// </summary>
    private bool isMissing
    {
        get { return !EyeLight || !EyeCircleLeft || !EyeCircleRight; }
    }

    /// <summary>
    /// Initializes the alpha
    /// </summary>
    void Init()
    {
        if (!isMissing)
        {
            EyeLight.alpha = 0f;
            EyeCircleLeft.alpha = 0f;
            EyeCircleRight.alpha = 0f;
        }
    }

    /// <summary>
    /// Plays the light animation
    /// </summary>
    /// <returns></returns>
    public IEnumerator StartLightAnime()
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        if (isMissing)
        {
            yield break;
        }

        Init();

        SoundManagerUI.Instance.PlaySE(SeId.SE_175, 1f);

        var coAnime = new List<Coroutine>();
        coAnime.Add(StartCoroutine(CenterLightAnime()));
        coAnime.Add(StartCoroutine(CircleLightAnime()));

        // A caller that yields this coroutine waits for the longer center fade.
        yield return this.WaitForCoroutineGroup(coAnime);
    }

    /// <summary>
    /// Center light.
    /// </summary>
    /// <returns></returns>
    private IEnumerator CenterLightAnime()
    {
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((float _t) =>
        {
            EyeLight.alpha = NikuEase.Lerp(0f, 1f, _t, NikuEase.EASING.QuadOut);
        }, 0.06f));

        yield return this.WaitForFixedSeconds(2.7f);
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((float _t) =>
        {
            EyeLight.alpha = NikuEase.Lerp(1f, 0f, _t, NikuEase.EASING.ExpoIn);
        }, 0.3f));
    }

    /// <summary>
    /// Circle light.
    /// </summary>
    /// <returns></returns>
    private IEnumerator CircleLightAnime()
    {
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((float _t) =>
        {
            // The circles peak at 0.5 alpha, not 1.
            EyeCircleLeft.alpha = NikuEase.Lerp(0f, 0.5f, _t, NikuEase.EASING.Linear);
            EyeCircleRight.alpha = NikuEase.Lerp(0f, 0.5f, _t, NikuEase.EASING.Linear);
        }, 0.06f));
        yield return this.WaitForFixedSeconds(0.1f);

        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((float _t) =>
        {
            EyeCircleLeft.alpha = NikuEase.Lerp(0.5f, 0f, _t, NikuEase.EASING.Linear);
            EyeCircleRight.alpha = NikuEase.Lerp(0.5f, 0f, _t, NikuEase.EASING.Linear);
        }, 0.03f));
    }
}
