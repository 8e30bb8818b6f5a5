/*
 * Stages a full-moon scene behind a character: a background layer fades in and out, and a
 * translucent copy of the user's sprite can be faded up to 70 percent opacity. Setting User builds
 * that copy, and Init starts both at zero alpha. The position setters let the caller place the
 * sky, moon and copy independently. Each Show and Hide method returns its coroutine so the caller
 * can yield on the fade.
 */
using UnityEngine;
using System.Collections;

public class FGHFullMoon : Beltelio.Scene.BaseScript
{
    [SerializeField]
    ColorObject backgroundColor;
    [SerializeField]
    Transform nightSkyTrans;
    [SerializeField]
    Transform fullMoon;
    [SerializeField]
    Transform bodyDouble;
    [SerializeField]
    CommonBodyDouble bodyDoubleScript;

    ChrStatus user;
    public ChrStatus User
    {
        set
        {
            user = value;
            bodyDoubleScript.OriginalBody = user;
            // Copy is called only here, when User is set, so User must be set before
            // ShowBodyDouble for the double to hold a copy.
            bodyDoubleScript.Copy(500);
        }
    }

    #region Init関数
    public override void Init()
    {
        base.Init();

        backgroundColor.alpha = 0;
        bodyDoubleScript.ChangeAlpha(0f);
    }
    #endregion

    public void SetNightSkyPosition(Vector3 _pos)
    {
        nightSkyTrans.localPosition = _pos;
    }

    public void SetMoonPosition(Vector3 _pos)
    {
        fullMoon.localPosition = _pos;
    }

    public void SetBodyDoublePosition(Vector3 _pos)
    {
        bodyDouble.localPosition = _pos;
    }

    public Coroutine ShowFullMoon(float time = 0.6f)
    {
        return StartCoroutine(ShowFullMoon_Inner(time));
    }
    IEnumerator ShowFullMoon_Inner(float time)
    {
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((t) =>
                {
                    backgroundColor.alpha = NikuEase.Lerp(0, 1f, t);
                }, time));
    }

    public Coroutine HideFullMoon(float time = 0.1f)
    {
        return StartCoroutine(HideFullMoon_Inner(time));
    }
    IEnumerator HideFullMoon_Inner(float time)
    {
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((t) =>
                {
                    backgroundColor.alpha = NikuEase.Lerp(1, 0, t);
                }, time));
    }

    public Coroutine ShowBodyDouble(float time = 0.4f)
    {
        return StartCoroutine(ShowBodyDouble_Inner(time));
    }
    IEnumerator ShowBodyDouble_Inner(float time)
    {
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((t) =>
                {
                    // Peaks at 0.7 alpha, the value HideBodyDouble fades down from.
                    bodyDoubleScript.ChangeAlpha(NikuEase.Lerp(0, 0.7f, t));
                }, time));
    }

    public Coroutine HideBodyDouble(float time = 0.1f)
    {
        return StartCoroutine(HideBodyDouble_Inner(time));
    }
    IEnumerator HideBodyDouble_Inner(float time)
    {
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((t) =>
                {
                    bodyDoubleScript.ChangeAlpha(NikuEase.Lerp(0.7f, 0, t));
                }, time));
    }
}
