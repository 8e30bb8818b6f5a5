/*
 * Runs a tornado in two phases. Init sets full alpha, startSize and the start frame rate and plays
 * the Idle clip if an Animation exists. TatsumakiLarging first runs TatsumakiSpeedUp, easing the
 * frame rate from startFrame to endFrame over speedUp seconds while resetting hits in slices, then
 * stops the animation, grows the sprite to endSize while fading to 0.3 alpha, fires the shock wave
 * callback once and sets tatsumakiEnd.
 */
using NORVIRIX;
using System;
using System.Collections;
using UnityEngine;


/// <summary>
/// たつまき
/// </summary>
public class TurbineStorm2_Tatsumaki : MonoBehaviour {

    Animation anim;

    [SerializeField]
    ColorObject tatsumakiSprite;

    [SerializeField]
    UISpriteAnimation tatsumakiSP;

    [SerializeField]
    int startFrame;

    [SerializeField]
    int endFrame;

    /// <summary>
    /// スピードアップ秒
    /// </summary>
    [SerializeField]
    float speedUp;

    /// <summary>
    /// スピードアップイーシング
    /// </summary>
    [SerializeField]
    NikuEase.EASING speedUpEase;

    [SerializeField]
    Vector3 startSize;

    [SerializeField]
    Vector3 endSize;

    [SerializeField]
    float largingSpeed;

    [SerializeField]
    NikuEase.EASING largingEase;

    [SerializeField]
    int totalHitIdle;
    

    public bool tatsumakiEnd;

    /// <summary>
    /// 初期化
    /// </summary>
    public void Init() {

        tatsumakiSprite.alpha = 1;
        tatsumakiSprite.gameObject.transform.localScale = startSize;
        tatsumakiSP.framesPerSecond = startFrame;

        anim = this.GetComponent<Animation>();
        if (anim) {
            string name = "Idle";
            anim.clip = anim[name].clip;
            anim.Play();
        }

    }

    public IEnumerator TatsumakiSpeedUp(Action<float> hitCallBack,int myId) {
        StartCoroutine(Fade.FloatFade((_t) => {
            // Cast to int because framesPerSecond takes whole frames.
            var rate = (int)NikuEase.Lerp(startFrame, endFrame, _t, speedUpEase);
            tatsumakiSP.framesPerSecond = rate;

            hitCallBack(tatsumakiSprite.gameObject.transform.localScale.x);
        }, speedUp));

        // The speed-up fade is not awaited, so this loop runs beside it over the same time, split
        // into totalHitIdle slices with a hit reset at each slice after the first: speedUp 1.2
        // with 4 slices resets at 0.3, 0.6 and 0.9 s.
        var delayTime = speedUp / totalHitIdle;

        for (int i = 0; i < totalHitIdle; i++) {
            if(i != 0) {
                HitManager.resetHit(myId);
            }
            yield return this.WaitForFixedSeconds(delayTime);
        }
    }

    public IEnumerator TatsumakiLarging(float endScale,Action<float> hitCallBack,Action shockWaveCallback,int myId) {
        // Only the X target comes from endScale; Y and Z keep the serialized endSize.
        endSize.x = endScale;
        yield return StartCoroutine( TatsumakiSpeedUp(hitCallBack, myId));

        anim = this.GetComponent<Animation>();
        anim.Stop();

        bool bShockwave = false;

        HitManager.resetHit(myId);

        yield return StartCoroutine(Fade.FloatFade((_t) => {
            var size = NikuEase.Lerp(startSize, endSize, _t, largingEase);
            var alpha = NikuEase.Lerp(1, 0.3f, _t, largingEase);

            tatsumakiSprite.gameObject.transform.localScale = size;
            tatsumakiSprite.alpha = alpha;

            hitCallBack(size.x - 1);

            // Fires the shock wave once, on the first step where the width passes 80 % of the
            // target: with endSize.x 5 that is once it exceeds 4.
            if (bShockwave == false && size.x > endSize.x * 0.8f) {
                shockWaveCallback();
                bShockwave = true;
            }

        }, largingSpeed));

        tatsumakiSprite.alpha = 0;
        tatsumakiEnd = true;
    }

}
