/*
 * Plays a spinning effect on two objects: ironBall, which the Antena fields drive, and
 * objSpinEffect, an outer spin ring. AnimStart reapplies Setup, sets isPlaying and starts
 * CoPlayAnimation. That coroutine fades ironBall in and plays a sound. It then starts the ring's
 * fade-in and rotation without waiting, and waits on ironBall's own rotation. Both rotations are
 * NORVIRIX.Fade.FloatFade callbacks that ease angles with NikuEase and, once progress passes a
 * threshold, start a fade-out coroutine exactly once. After a final wait isPlaying is cleared,
 * which callers can poll to know the effect has finished.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// エフェクト
/// </summary>
public class Combo_10001 : MonoBehaviour
{
    /// <summary>
    /// スピン移動回転軸完了時間
    /// </summary>
    [SerializeField]
    private float TimeRotSpinEffect = 1.1f;

    /// <summary>
    /// 外側移動回転完了時間
    /// </summary>
    [SerializeField]
    private float TimeRotAntena = 1.1f;
    /// <summary>
    /// 外側終了移動回転完了時間
    /// </summary>
    [SerializeField]
    private float TimeRotAntenaFinish = 1.1f;

    /// <summary>
    /// スピン移動回転軸開始角
    /// </summary>
    [SerializeField]
    private float AngleRotAntenaStart = 0f;
    /// <summary>
    /// スピン移動回転軸終了地角
    /// </summary>
    [SerializeField]
    private float AngleRotAntenaEnd = 1080f;
    /// <summary>
    /// スピン移動開始終了地角
    /// </summary>
    [SerializeField]
    private float AngleRotAntenaStartFinish;
    /// <summary>
    /// スピン移動開始終了地角
    /// </summary>
    [SerializeField]
    private float AngleRotAntenaEndFinish = -20f;
    /// <summary>
    /// 外側移動回転軸開始角
    /// </summary>
    [SerializeField]
    private float AngleRotSpinStart = 0f;
    /// <summary>
    /// 外側移動回転軸終了角
    /// </summary>
    [SerializeField]
    private float AngleRotSpinEnd = 1120f;

    /// <summary>
    /// スピン移動回転軸開始のイージングタイプ
    /// </summary>
    [SerializeField]
    private NikuEase.EASING easingTypeRotAntena;
    /// <summary>
    /// スピン移動回転軸終了のイージングタイプ
    /// </summary>
    [SerializeField]
    private NikuEase.EASING easingTypeRotSpin;
    /// <summary>
    /// スピン移動回転軸終了のイージングタイプ
    /// </summary>
    [SerializeField]
    private NikuEase.EASING easingTypeRotAntenaFinish;

    /// <summary>
    /// エフェクト開始待ち時間
    /// 数値連動アイコンを先に動かすため
    /// </summary>
    [SerializeField]
    float TimeWaitActionReady = 0.1f;
    /// <summary>
    /// エフェクト終了待ち時間
    /// </summary>
    [SerializeField]
    float TimeWaitActionFinish = 0.1f;
    /// <summary>
    /// エフェクト存在時のアンテナの小刻み振動残り時間
    /// </summary>
    [SerializeField]
    private float OffsetRotShakeLength = 1f;
    /// <summary>
    /// スピンフェードアウト開始開始時間
    /// </summary>
    [SerializeField]
    private float TimeLateFadeOutSpin = 0.8f;
    /// <summary>
    /// アンテナフェードアウト開始開始時間
    /// </summary>
    [SerializeField]
    private float TimeLateFadeOutAntena = 0.8f;
    /// <summary>
    /// スピンフェードイン時間
    /// </summary>
    [SerializeField]
    private float TimeFadeInSpin = 1; 
    /// <summary>
    /// スピンフェードアウト時間
    /// </summary>
    [SerializeField]
    private float TimeFadeOutSpin = 1;
    /// <summary>
    /// アンテナフェードアウト時間
    /// </summary>
    [SerializeField]
    private float TimeFadeOutAntena = 1;

    /// <summary>
    /// スピン移動開始タイミング
    /// </summary>
    [SerializeField]
    private float TimeLateFadeInSpin;

    /// <summary>
    /// アンテナのスケール
    /// </summary>
    [SerializeField]
    Vector3 scaleAntena;
    /// <summary>
    /// スピインのスケール
    /// </summary>
    [SerializeField]
    Vector3 scaleSpin;

    /// <summary>
    /// エフェクトアンテナGameObject
    /// </summary>
    [SerializeField]
    GameObject ironBall;
    /// <summary>
    /// エフェクトスピンGameObject
    /// </summary>
    [SerializeField]
    GameObject objSpinEffect;

    /// <summary>
    /// アンテナカラーオブジェクト
    /// </summary>
    ColorObject colorObjectAntena;

    /// <summary>
    /// スピンカラーオブジェクト
    /// </summary>
    ColorObject colorObjectSpin;

    /// <summary>
    /// スクリプト内処理が終わっているか
    /// </summary>
    public bool isPlaying = false;

    private void Awake()
    {
    }

    private void Start()
    {
        Setup();
    }

    /// <summary>
    /// OnEnable runs before Start in Unity, so ironBall is hidden each time the object is enabled
    /// and is shown again only by AnimStart.
    /// </summary>
    public void OnEnable()
    {
        ironBall.SetActive(false);
    }

    /// <summary>
    /// セットアップ処理
    /// </summary>
    void Setup()
    {
        // Caches the ColorObject components used by the fades; ironBall and objSpinEffect must
        // each carry one, and Setup must run before CoFadeIn or CoFadeOut touch them.
        colorObjectAntena = ironBall.GetComponent<ColorObject>();
        colorObjectSpin = objSpinEffect.GetComponent<ColorObject>();

        // Reapplies the inspector scales and resets ironBall's rotation so each run starts from
        // the same pose.
        objSpinEffect.transform.localScale = scaleSpin;
        ironBall.transform.localScale = scaleAntena;
        ironBall.transform.localRotation = Quaternion.Euler(0f, 0f, 0f);
    }
    
    /// <summary>
    /// アニメーションをスタート
    /// </summary>
    public void AnimStart()
    {
        Setup(); // 再生するたびにやっとかないと縮んでいく
        isPlaying = true;
        ironBall.SetActive(true);
        
        StartCoroutine(CoPlayAnimation());
    }
    /// <summary>
    /// エフェクトの再生
    /// </summary>
    /// <returns></returns>
    IEnumerator CoPlayAnimation()
    {
        // モコへのエフェクト遅延を作るため、モコ移動開始タイミングまで待つ
        // ※演出で気を使いながらアンテナを動かすと嘘がでるので、ここまでに必要な動作はすべて終了させとく
        yield return StartCoroutine(CoFadeIn (colorObjectAntena, TimeWaitActionReady, NikuEase.EASING.Linear));

        // ローカル変数化
        Vector3 rotInitPos = ironBall.transform.localPosition;

        // 効果音
        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_122, 1.0f);

        // スピン回転軸フェードアウトフラグ
        bool fadeOutFlag = true;

        objSpinEffect.SetActive(true);
        // Not yielded: the ring fades in over TimeFadeInSpin while its rotation starts on the next
        // statement.
        StartCoroutine(CoFadeIn(colorObjectSpin, TimeFadeInSpin, NikuEase.EASING.Linear));

        // スピン外円回転，スケール
        StartCoroutine(NORVIRIX.Fade.FloatFade(
            (_t) =>
            {
                // 回転
                float valRot = NikuEase.Lerp(AngleRotSpinStart, AngleRotSpinEnd, _t, easingTypeRotSpin);
                // With the defaults the ring turns from 0 to 1120 degrees, a little over three
                // turns, eased by easingTypeRotSpin.
                objSpinEffect.transform.localRotation = Quaternion.Euler(0f, 0f, valRot);

                // フェードアウト実行
                if (fadeOutFlag &&  _t >= TimeLateFadeOutSpin)
                {
                    float localTimeLocal = Mathf.Lerp(0, TimeRotSpinEffect, _t);
                    float timeAdjust = TimeRotSpinEffect - localTimeLocal;

                    StartCoroutine(CoFadeOut(colorObjectSpin, TimeFadeOutSpin, NikuEase.EASING.Linear));

                    // The callback keeps running every frame after the threshold, so clearing the
                    // flag stops the fade-out from being started again. The fade-out itself is not
                    // awaited and can outlast the rotation.
                    fadeOutFlag = false;
                }

            },
            TimeRotSpinEffect));

        //アンテナフェードアウトフラグ
        bool fadeOutFlagAntena = true;

        // 軸回転，ふよふよ
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(
            (_t) =>
            {
                // 回転
                float valRotAntena = NikuEase.Lerp(AngleRotAntenaStart, AngleRotAntenaEnd, _t, easingTypeRotAntena);
                // The default angles, 0 to 1080 degrees, give exactly three turns. This FloatFade
                // is the one CoPlayAnimation waits on, so TimeRotAntena, not TimeRotSpinEffect,
                // decides when the effect moves on to its final wait.
                ironBall.transform.localRotation = Quaternion.Euler(0f, 0f, valRotAntena);

                // ぶるぶる
                float angleCalculatedModRotSpin = Mathf.Repeat(valRotAntena, 360f);
                float cosRot = Mathf.Cos(angleCalculatedModRotSpin * Mathf.Deg2Rad);
                float sinRot = Mathf.Sin(angleCalculatedModRotSpin * Mathf.Deg2Rad);
                Vector3 localRotPos = new Vector3(OffsetRotShakeLength * cosRot, OffsetRotShakeLength * sinRot, 0f);

                // フェードアウト
                if (fadeOutFlagAntena &&  _t >= TimeLateFadeOutAntena)
                {
                    StartCoroutine(CoFadeOut(colorObjectAntena, TimeFadeOutAntena, NikuEase.EASING.Linear));
                    // As with the ring, the flag limits ironBall's fade-out to one start. With the
                    // default threshold it begins once progress reaches 0.8 and lasts
                    // TimeFadeOutAntena (1 s by default).
                    fadeOutFlagAntena = false;
                }

            },
            TimeRotAntena));


        // エフェクトアニメーション終了直後に帰ってこないようにしておく
        yield return new WaitForSeconds(TimeWaitActionFinish);

        // Cleared only after TimeWaitActionFinish; fades started above may still be running at
        // this point.
        isPlaying = false;

        yield break;
    }

    /// <summary>
    /// フェードイン処理
    /// </summary>
    IEnumerator CoFadeIn (ColorObject colorObject, float TimeFade, NikuEase.EASING easingType)
    {
        // Alpha is eased from COLOR_ALPHA_MIN (0) to COLOR_ALPHA_MAX (1) over TimeFade with the
        // given easing; CoFadeOut runs the same range backwards.
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(
            (_t) =>
            {
                float valRotAntena2 = NikuEase.Lerp(Combo_10001.COLOR_ALPHA_MIN, Combo_10001.COLOR_ALPHA_MAX, _t, easingType);
                colorObject.alpha = valRotAntena2;
            },
            TimeFade));
    }

    /// <summary>
    /// フェードアウト処理
    /// </summary>
    IEnumerator CoFadeOut (ColorObject colorObject, float TimeFade, NikuEase.EASING easingType)
    {
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(
            (_t) =>
            {
                float valRotAntena2 = NikuEase.Lerp(Combo_10001.COLOR_ALPHA_MAX, Combo_10001.COLOR_ALPHA_MIN, _t, easingType);
                colorObject.alpha = valRotAntena2;
            },
            TimeFade));
    }
    
    /// <summary>
    /// カラーの透明値最小値
    /// </summary>
    const float COLOR_ALPHA_MIN = 0f;
   /// <summary>
    /// カラーの透明値最大値
    /// </summary>
    const float COLOR_ALPHA_MAX = 1f;
    
}
