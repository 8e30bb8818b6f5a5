/*
 * Drives one cut effect and its blood splash on two NGUI panels. StartCutAnimation shows the cut
 * panel, turns it toward the attack direction, replays its sprite animation once at a frame rate
 * that fits the duration, and calls the hit callback at the halfway point. StartBloodAnimation
 * shows the blood panel at full alpha with a random rotation and grows it between two scales.
 * StartFadeAnimation fades out the cut panel and then the blood panel. Reset is the only method
 * here that deactivates the panels.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 紅蓮還気の斬エフェクトの個別のエフェクトを管理します。
/// 出番のアニメーションを保存します。
/// 本体描画や、プレイヤー間の効果線の動きの役割を持ちません！
/// </summary>
public class HeavyRedRainCut : MonoBehaviour
{
    #region メンバー変数
    [SerializeField]
    private UIPanel CutEffectPanel;
    [SerializeField]
    private Transform CutTransform;
    [SerializeField]
    private UISpriteAnimation CutSpriteAnimation;
    [SerializeField]
    private UIPanel BloodEffectPanel;
    [SerializeField]
    private Transform BloodTransform;
    [SerializeField]
    private UISprite BloodSprite;
    #endregion

    #region 公開プロパティ

    /// <summary> 斬エフェクトの描画優先順位 </summary>
    public int CutRenderQueue
    {
        get { return CutEffectPanel.startingRenderQueue; }
        set
        {
            // StartAt makes the panel use startingRenderQueue, so the assignment below takes
            // effect.
            CutEffectPanel.renderQueue = UIPanel.RenderQueue.StartAt;
            CutEffectPanel.startingRenderQueue = value;
        }
    }
    /// <summary> 血潮エフェクトの描画優先順位 </summary>
    public int BloodRenderQueue
    {
        get { return BloodEffectPanel.startingRenderQueue; }
        set
        {
            BloodEffectPanel.renderQueue = UIPanel.RenderQueue.StartAt;
            BloodEffectPanel.startingRenderQueue = value;
        }
    }

    #endregion

    #region パブリックメソッド


    /// <summary>
    /// This only deactivates the panels. BloodAnimation later sets the blood alpha back to 1.
    /// </summary>
    public void Reset()
    {
        CutEffectPanel.cachedGameObject.SetActive(false);
        BloodEffectPanel.cachedGameObject.SetActive(false);
    }

    /// <summary>
    /// 自身が所属するプレイヤーの攻撃エフェクト中の処理を行います。
    /// 攻撃エフェクトの移動速度なども考慮しないといけないのでこのクラスから行います。
    /// </summary>
    /// <param name="atkDir">攻撃方向</param>
    /// <param name="duration">攻撃エフェクトの時間</param>
    /// <param name="hitCallback">攻撃が当たった時に呼ばれるコールバック</param>
    public Coroutine StartCutAnimation(Vector2 atkDir, float duration, System.Action hitCallback)
    {
        return StartCoroutine(CutAnimation(atkDir, duration, hitCallback));
    }

    private IEnumerator CutAnimation(Vector2 atkDir, float duration, System.Action hitCallback)
    {
        CutEffectPanel.cachedGameObject.SetActive(true);

        //攻撃方向に合わせて回転させる
        float angle = atkDir.GetAngle();
        CutTransform.localRotation = Quaternion.Euler(Vector3.forward * angle);

        CutSpriteAnimation.loop = false;
        // The sprite list is rebuilt before frames is read, so the count below matches the current
        // sprites.
        CutSpriteAnimation.RebuildSpriteList();
        // Example: 12 frames over 0.5 s gives 24 fps. Rounding up gives a higher rate, so playback
        // never runs longer than duration.
        CutSpriteAnimation.framesPerSecond = Mathf.CeilToInt(CutSpriteAnimation.frames / duration);
        CutSpriteAnimation.Reset();

        // The callback fires between two half-duration waits, so the coroutine lasts duration in
        // total.
        yield return this.WaitForFixedSeconds(duration / 2.0f);
        if (hitCallback != null)
        {
            hitCallback();
        }
        yield return this.WaitForFixedSeconds(duration / 2.0f);

        yield break;
    }

    /// <summary>
    /// 血潮のアニメーションを再生する
    /// </summary>
    public Coroutine StartBloodAnimation(float duration, float startScale = 0.0f, float endScale = 1.0f)
    {
        return StartCoroutine(BloodAnimation(duration, startScale, endScale));
    }

    /// <summary>
    /// 血潮のアニメーションを再生する
    /// </summary>
    private IEnumerator BloodAnimation(float duration, float startScale = 0.0f, float endScale = 1.0f)
    {
        //初期設定
        BloodEffectPanel.cachedGameObject.SetActive(true);
        BloodEffectPanel.alpha = 1.0f;

        //向きをランダムにする
        BloodTransform.localRotation = Quaternion.Euler(Vector3.forward * Random.Range(-180.0f, 180.0f));

        //大きくなる演出
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t =>
        {
            // With the defaults 0 and 1, QuadOut makes the splash grow quickly and then slow
            // toward full size.
            float posDegree = NikuEase.Lerp(startScale, endScale, _t, NikuEase.EASING.QuadOut);
            BloodTransform.localScale = Vector2.one * posDegree;
        }, duration));
    }

    /// <summary>
    /// 各種フェードアニメーションを再生する
    /// </summary>
    public Coroutine StartFadeAnimation(float duration)
    {
        return StartCoroutine(FadeCuts(duration));
    }

    private IEnumerator FadeCuts(float duration)
    {
        // This fade is not yielded, so it runs over 0.6 × duration alongside the wait below.
        StartCoroutine(NORVIRIX.Fade.FloatFade(_t => {
            CutEffectPanel.alpha = NikuEase.Lerp(1.0f, 0.0f, _t, NikuEase.EASING.Linear);
        }, duration * 0.6f));

        yield return this.WaitForFixedSeconds(duration / 2.0f);

        // Example: for a duration of 1 s, the cut fades from 0 to 0.6 s and the blood fades from
        // 0.5 to 1 s. The coroutine ends when the blood fade ends.
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t => {
            BloodEffectPanel.alpha = NikuEase.Lerp(1.0f, 0.0f, _t, NikuEase.EASING.Linear);
        }, duration / 2.0f));
    }
    #endregion
}
