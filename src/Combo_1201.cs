/*
 * Plays a one-shot spin-and-grow animation on an iron ball through HOTween. The ball is hidden
 * whenever the component is enabled, and AnimStart is the entry point. It resets the ball to half
 * scale and no rotation, shows it, and runs CoPlayAnimation. That coroutine chains three spins
 * that grow the ball to full size, then tilts the ball while shrinking it back to half.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Combo_1201 : MonoBehaviour
{
    //大鉄球
    [SerializeField]
    private GameObject ironBall;

    void Awake()
    {
    }

    // Use this for initialization
    void Start()
    {
        Setup();
    }

    public void OnEnable()
    {
        // Hidden on every enable, so the ball only appears once AnimStart runs.
        ironBall.SetActive(false);
    }

    private void Setup()
    {
        //スケール値・回転値初期化
        ironBall.transform.localScale = Vector3.one * 0.5f;
        ironBall.transform.localRotation = Quaternion.Euler(0f, 0f, 0);
    }

    public void AnimStart()
    {
        // Reset before each play, so a repeated call starts from scale 0.5 and zero rotation
        // rather than from where the last run ended.
        Setup();
        ironBall.SetActive(true);

        StartCoroutine(CoPlayAnimation());
    }

    private IEnumerator CoPlayAnimation()
    {
        yield return YieldInstructionCache.WaitForEndOfFrame;

        //時間差で緩やかな拡大と回転アニメ
        yield return StartCoroutine(
            Holoville.HOTween.HOTween
            .To(ironBall.transform, 0.3f,
            new Holoville.HOTween.TweenParms()
                .Prop("localEulerAngles", new Vector3(0, 0, 360), true)
                .Prop("localScale", Vector3.one * 0.6f)
                .Ease(Holoville.HOTween.EaseType.EaseInQuad)
            ).WaitForCompletion());

        // The true flag on localEulerAngles makes each rotation relative, so every step adds
        // another full 360° turn. Over these steps the scale goes 0.6, 0.8, 1.0 in 0.3, 0.2 and
        // 0.3 s.
        yield return StartCoroutine(
            Holoville.HOTween.HOTween
            .To(ironBall.transform, 0.2f,
            new Holoville.HOTween.TweenParms()
                .Prop("localEulerAngles", new Vector3(0, 0, 360), true)
                .Prop("localScale", Vector3.one * 0.8f)
                .Ease(Holoville.HOTween.EaseType.Linear)
            ).WaitForCompletion());

        // After this last growth step, the tilt tween below is started without being awaited. It
        // runs alongside the shrink, and the coroutine ends when the 0.3 s shrink completes.
        yield return StartCoroutine(
            Holoville.HOTween.HOTween
            .To(ironBall.transform, 0.3f,
            new Holoville.HOTween.TweenParms()
                .Prop("localEulerAngles", new Vector3(0, 0, 360), true)
                .Prop("localScale", Vector3.one * 1.0f)
                .Ease(Holoville.HOTween.EaseType.EaseOutSine)
            ).WaitForCompletion());

        //跳ね返りアニメ
        //ちょっと起き上がる回転を入れる
        Holoville.HOTween.HOTween
            .To(ironBall.transform, 0.3f,
            new Holoville.HOTween.TweenParms()
                .Prop("localRotation", Quaternion.Euler(0, 0, 60))
                .Ease(Holoville.HOTween.EaseType.EaseOutCubic)
            );

        //同時に縮小する
        yield return StartCoroutine(
            Holoville.HOTween.HOTween
            .To(ironBall.transform, 0.3f,
            new Holoville.HOTween.TweenParms()
                .Prop("localScale", Vector3.one * 0.5f)
                .Ease(Holoville.HOTween.EaseType.EaseInExpo)
            ).WaitForCompletion());
    }
}
