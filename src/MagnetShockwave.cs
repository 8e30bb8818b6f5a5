/*
 * Plays a ripple effect over a list of widgets. In list order, each widget spins a full turn and
 * grows from scale 0.1 to 1.5, then fades out. Start times are spaced duration / count apart, and
 * each later ripple gets a shorter life, so every ripple ends at duration.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 磨りガラスのマスク、波紋状に動く円を使った地怨更磁極ザザムシ割（磁極）の魔方陣のアニメーションを再生するためのクラスです。
/// </summary>
public class MagnetShockwave : MonoBehaviour
{

    #region メンバー変数

    /// <summary> 波紋のそれぞれのタイミングの発生元 </summary>
    [SerializeField]
    private List< UIWidget > BaseWidget;

    #endregion


    #region 公開メソッド

    /// <summary>
    /// 魔方陣のアニメーションを再生する
    /// </summary>
    /// <param name="duration">魔方陣の発生から消えるまでのクールタイム</param>
    /// <returns>汎用コルーチン</returns>
    public Coroutine Play( float duration )
    {
        return StartCoroutine( PlayAnimation( duration ) );
    }

    #endregion

    #region プライベートメソッド

    private IEnumerator PlayAnimation(float duration)
    {
        // For an empty list, count is 0 and the loop never runs, so duration / count is never
        // evaluated.
        int count = BaseWidget.Count;
        for (int i = 0; i < count; i++)
        {
            //発生タイミングが波紋の数によって人それぞれなのでその調整
            float waveDuration = duration* ((count - (float)i) / (float)count);
            // Example: with duration 2 s and 4 widgets, ripples start at 0, 0.5, 1 and 1.5 s and
            // last 2, 1.5, 1 and 0.5 s, so each one ends at 2 s.
            StartCoroutine(PlayWaveAnimation(i, waveDuration));

            //全員が終わるまで次の用の制御
            yield return this.WaitForFixedSeconds(duration / count);
        }

        yield break;
    }

    /// <summary>
    /// 特定の波紋の大きくなるアニメーションを実行する
    /// </summary>
    /// <param name="index">特定の波紋</param>
    /// <param name="duration">波紋の大きくなるタイミング</param>
    //シンプルにしすぎないように各要素に時間差や加減速要素をつける
    private IEnumerator PlayWaveAnimation(int index, float duration)
    {
        Transform baseTransform = BaseWidget[index].cachedTransform;
        BaseWidget[index].alpha = 1.0f;
        // This is not yielded, so the spin and growth continue while the fade-out starts at 30% of
        // the ripple's time. Both end at the ripple's full duration.
        StartCoroutine(NORVIRIX.Fade.FloatFade(_t => {

            //回転方向を取得する。角度はモデル側の提案に沿う
            float rotatedegree = NikuEase.Lerp(0, 360, _t, NikuEase.EASING.QuadOut);
            baseTransform.localRotation = Quaternion.Euler(Vector3.forward * rotatedegree);

            //大きさ変動
            float scaledegree = NikuEase.Lerp(0.1f, 1.5f, _t, NikuEase.EASING.CircuOut);
            baseTransform.localScale = Vector3.one * scaledegree;
        }, duration));

        //比較的軽いアニメーション、最後まで付き合わないように途中で次の流れに行くように調整
        yield return this.WaitForFixedSeconds(duration * 0.3f);

        //フェードアウト
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade( _t => {

            BaseWidget[index].alpha = NikuEase.Lerp(1.0f, 0.0f, _t, NikuEase.EASING.QuadOut);
        }, duration * 0.7f ));

        yield break;
    }

    #endregion

}
