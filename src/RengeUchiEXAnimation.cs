/*
 * Plays a barrage of fists: StartAnimation launches each fist in FistObject in turn, spread evenly
 * over duration, and finishes once every fist coroutine is done. Each fist fades in as it drops
 * from radius above its target, then sets off a small shock wave and a sound, and finally wobbles
 * and fades out. For the first hitCount fists it also runs the caller's callback and a big double
 * shock wave. All fists share one small shock-wave object, and the big wave plays only if Awake
 * found every shock-wave reference.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

using NORVIRIX;

public partial class RengeUchiEXAnimation : MonoBehaviour
{
    [SerializeField]
    private GameObject ShockWaveMiniObj;
    [SerializeField]
    private Transform ShockWaveMiniTrans;
    [SerializeField]
    private TweenScale ShockWaveMiniTweenSc;
    [SerializeField]
    private TweenAlpha ShockWaveMiniTweenAl;
    [SerializeField]
    private GameObject[] ShockWaveBigObj;
    [SerializeField]
    private TweenScale[] ShockWaveBigTweenSc;
    [SerializeField]
    private TweenAlpha[] ShockWaveBigTweenAl;
    [SerializeField]
    private List<Transform> FistObject;
    [SerializeField]
    private float FistWidth;
    [SerializeField]
    private float FistHeight;
    List<Vector2> FistTarget;

    /// <summary>
    /// True only when both reset helpers found all their references in Awake; _ShockWaveBigAnime
    /// skips playing when it is false.
    /// </summary>
    bool G_Initialized;

    void Awake()
    {
        G_Initialized = Initialize();
    }

    bool Initialize()
    {
        if(!_ResetShockWaveBigAnime())    return false;
        if(!_ResetShockWaveSmallAnime())  return false;
        return true;
    }

    public Coroutine StartAnimation(int hitCount, float radius, float effectScale, Action callBack, float duration = 1f)
    {
        return StartCoroutine(PlayAnimation(hitCount, radius, effectScale, callBack, duration));
    }

    /// <summary>
    /// Every fist drops in turn, spaced FistWidth apart across the centre and alternately half a
    /// FistHeight above and below it; the first hitCount fists hit. Ends when the last fist is gone.
    /// </summary>
    IEnumerator PlayAnimation(int hitCount, float radius, float effectScale, Action callBack, float duration)
    {
        FistTarget = new List<Vector2>();
        var fistCoList = new List<Coroutine>();
        for (int i = 0; i < FistObject.Count; i++)
        {
            // With four fists, FistWidth 100 and FistHeight 40, the targets are (-150,-20),
            // (-50,20), (50,-20) and (150,20).
            FistTarget.Add(new Vector2((i - (FistObject.Count - 1) / 2f) * FistWidth, (i % 2 - 0.5f) * FistHeight));
            fistCoList.Add(StartCoroutine(AnimateFist(FistObject[i], radius, effectScale, FistTarget[i], duration, i < hitCount, callBack)));
            // Fists launch duration / count apart: duration 1 with four fists starts one every
            // 0.25 seconds, while each fist's own coroutine also runs for duration.
            yield return this.WaitForFixedSeconds(duration / FistObject.Count);
        }
        // Waiting on the stored coroutines in order makes the returned coroutine finish only after
        // the last fist hides.
        foreach (var fistCo in fistCoList)
        {
            yield return fistCo;
        }
    }

    /// <summary>
    /// 持っている拳をフェードインし、所定の位置に飛ばす
    /// </summary>
    IEnumerator AnimateFist(Transform animationTarget, float radius, float effectScale, Vector2 impactPoint, float duration, bool isApplyHit, Action callback)
    {
        animationTarget.gameObject.SetActive(true);
        var animationSprite = animationTarget.GetComponent<UISprite>();
        // The fist starts radius straight above its impact point, so it falls vertically.
        Vector2 originPoint = Vector2.up * radius + Vector2.right * impactPoint.x;
        animationSprite.alpha = 0;

        yield return StartCoroutine(Fade.FloatFade((_t) => {
            // Doubling _t makes the alpha ramp run twice as fast as the quad-in drop below.
            float alpha = NikuEase.Lerp(0, 1, _t * 2, NikuEase.EASING.Linear);
            animationSprite.alpha = alpha;
            Vector2 position = NikuEase.Lerp(originPoint, impactPoint, _t, NikuEase.EASING.QuadIn);
            animationTarget.localPosition = position;
        },
        duration * 2 / 5));

        // The mini shock wave is shared, so each impact resets it and restarts it even if an
        // earlier fist's wave is still playing. If a reference is missing, the fist stops here and
        // stays visible.
        if(!_ResetShockWaveSmallAnime())	yield break;

        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_40);

        if (isApplyHit)
        {
            // Started without waiting, so the big rings play alongside the rest of this fist.
            StartCoroutine(_ShockWaveBigAnime(radius));
            callback.Call();
        }

        ShockWaveMiniTrans.localPosition = impactPoint;
        ShockWaveMiniTweenSc.duration = duration/4f;
        ShockWaveMiniTweenSc.PlayForward ();
        ShockWaveMiniTweenAl.duration = duration/4f;
        ShockWaveMiniTweenAl.PlayForward ();
        ShockWaveMiniObj.SetActive(true);

        // This wobble is not awaited and runs for 3/5 of duration. The hold below (2/5) and the
        // fade-out (1/5) add up to the same span, so the wobble ends as the fist hides. With
        // duration 1 that is a 0.4-second drop, a 0.4-second hold and a 0.2-second fade.
        StartCoroutine(Fade.FloatFade((_t) => {
            float distance = NikuEase.LerpWave(-10, 10, _t, NikuEase.EASING.QuadInOut, NikuEase.EASING.QuadInOut, 3f, 0.25f);
            animationTarget.localPosition = impactPoint + Vector2.down * distance;
        },
        duration * 3 / 5));

        yield return this.WaitForFixedSeconds(duration*2/5f);

        // 拳を消す
        yield return StartCoroutine(Fade.FloatFade((_t) => {
            float alpha = NikuEase.Lerp(1, 0, _t, NikuEase.EASING.Linear);
            animationSprite.alpha = alpha;
        },
        duration / 5));

        animationTarget.gameObject.SetActive(false);
    }

    public IEnumerator _ShockWaveBigAnime(float radius)
    {
        // The big ring scale is radius * 2 / 134, so radius 67 gives scale 1 and radius 134 gives
        // scale 2.
        float Scale = radius * 2 / 134f;
        if (G_Initialized == true)
        {
            if(!_ResetShockWaveBigAnime())  yield break;
            // Indexes 0 and 1 are used, so each big shock-wave array needs at least two entries;
            // the second ring starts 0.03 seconds after the first.
            ShockWaveBigTweenSc[0].to = Vector3.one * Scale;
            ShockWaveBigTweenSc[0].PlayForward();
            ShockWaveBigTweenAl[0].PlayForward();
            ShockWaveBigObj[0].SetActive(true);
            yield return this.WaitForFixedSeconds(0.03f);
            ShockWaveBigTweenSc[1].to = Vector3.one * Scale;
            ShockWaveBigTweenSc[1].PlayForward();
            ShockWaveBigTweenAl[1].PlayForward();
            ShockWaveBigObj[1].SetActive(true);
        }
    }

    bool _ResetShockWaveBigAnime()
    {
        // Returns false at the first null entry and leaves the later entries untouched.
        foreach (var go in ShockWaveBigObj)   if (go != null)    go.SetActive(false);    else    return false;
		foreach (var t  in ShockWaveBigTweenSc) if (t  != null)    t.ResetToBeginning();   else    return false;
		foreach (var t  in ShockWaveBigTweenAl) if (t  != null)    t.ResetToBeginning();   else    return false;
        return true;
    }

    bool _ResetShockWaveSmallAnime()
    {
        if (ShockWaveMiniObj != null)   ShockWaveMiniObj.SetActive(false);  else return false;
        if (ShockWaveMiniTweenSc != null && ShockWaveMiniTweenAl != null)
        {
            ShockWaveMiniTweenSc.ResetToBeginning();
            ShockWaveMiniTweenAl.ResetToBeginning();
        }else{
            return false;
        }
        return true;
    }
}
