/*
 * Plays a transformation in which a ball character briefly turns into a human sprite. setHuman
 * must supply the ChrBall first; _showHuman then starts a side-to-side shake of the ball, after
 * 0.5 s hides the ball body and shows the human with its Animation for ShowTime seconds, then
 * restores the ball. showBall and hideBall toggle the ball body directly.
 */
using NORVIRIX;
using Holoville.HOTween;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 変身_人間
/// </summary>
public class ReiNoHigeki2_Human : MonoBehaviour {
    [SerializeField]
    Transform HumanBase;

    [SerializeField]
    ColorObject HumanSprite;

    [SerializeField]
    public ParticleSystem energy;

    [SerializeField]
    public Material[] mat;

    /// <summary>
    /// 表示時間
    /// </summary>
    [SerializeField]
    float ShowTime = 0.8f;

    /// <summary>
    /// 振動距離
    /// </summary>
    [SerializeField]
    float VibRange = 20;

    ChrBall curBall;

    public void setHuman(ChrBall ball) {
        this.curBall = ball;
    }

    public IEnumerator _showHuman() {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        StartCoroutine(this._vibrateBody());
        // The shake keeps running alongside; it is 30 steps of 0.1 s, about 3 s, so it outlasts
        // the 0.5 s wait plus the default 0.8 s ShowTime.
        yield return this.WaitForFixedSeconds(.5f);
        this.GetComponent<Animation>().Play();
        curBall.SetBodyDispOFF();
        this.HumanBase.gameObject.SetActive(true);
        yield return this.WaitForFixedSeconds(this.ShowTime);
        this.HumanBase.gameObject.SetActive(false);
        this.GetComponent<Animation>().Stop();
        curBall.SetBodyDispON();
    }

    public void showBall() {
        curBall.SetBodyDispON();
    }

    public void hideBall() {
        curBall.SetBodyDispOFF();
    }

    public IEnumerator _vibrateBody() {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        int vibLoopTime = 30;
        float vibLength = VibRange;
        float vibTime = 0.1f;
        for (int ii = 0; ii < vibLoopTime; ++ii) {
            yield return StartCoroutine(Fade.FloatFade((t) => {
                float randX = NikuMath.GetRandF(vibLength, 0) - vibLength / 2;
                var toPos = new Vector3(randX, 0,1);
                curBall.SetOffsetPos(NikuEase.LerpWave(Vector3.zero, toPos, t, NikuEase.EASINGWAVE.QuadOutInWave));
            }, vibTime));
        }
    }
}
