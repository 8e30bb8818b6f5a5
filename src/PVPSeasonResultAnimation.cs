/*
 * Plays one of three full-screen sequences: rank up, rank down or season end, picked by the Show
 * method that is called. Each Show method stores its points in fields, resets the layout,
 * activates the object and starts a coroutine. Each coroutine moves animationState from a running
 * value to an End value. OnClickContinueButton acts only on an End value, so taps during an
 * animation are ignored. Rank up and rank down close on the next tap. Season end steps on taps
 * from the result to the medal reward, then to the reset sequence, which ends when the guide
 * window calls EndAnimation; that hides the object and runs onFinish.
 */
using UnityEngine;
using System;
using System.Collections;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using Holoville.HOTween.Plugins;
using Niku.Models.Data;
using Beltelio;

/// <summary>
/// PVPのシーズン終了アニメーションを管理するクラス
/// このクラスですることは以下
/// - アニメーション管理
/// - 表示制御
/// </summary>
public class PVPSeasonResultAnimation : MonoBehaviour
{
    /// <summary>
    /// Sprite name pattern for one digit. A one-digit season uses one sprite; a two-digit season
    /// uses a tens sprite and a ones sprite.
    /// </summary>
    private const string SEASON_NUMBER_FORMAT = "num_colosseumResult_{0}";

    /// <summary>
    /// States come in running and finished pairs. Only ResultOrRankUpEnd, ReceiveMedalEnd and
    /// RankDownEnd accept the continue tap.
    /// </summary>
    public enum AnimationState
    {
        ResultOrRankUp,
        ResultOrRankUpEnd,
        ReceiveMedal,
        ReceiveMedalEnd,
        Next,
        NextEnd,
        RankDown,
        RankDownEnd,
    }

    public enum AnimationType
    {
        RankUp,
        RankDown,
        SeasonEndResult,
    }

    /// <summary>
    /// Picked in InitAnimation from the grade group; it sets the sounds and particles of the
    /// impact.
    /// </summary>
    public enum EffectType
    {
        Fire,
        Rainbow,
    }

    [SerializeField] private GameObject seasonEndTitle;
    [SerializeField] private GameObject rankUpTitle;
    [SerializeField] private GameObject rankDownTitle;
    [SerializeField] private GameObject title1DigitSeasonNumber;
    [SerializeField] private GameObject title2DigitSeasonNumber;
    [SerializeField] private UISprite seasonEndTitle1DigitNumber;
    [SerializeField] private UISprite seasonEndTitleNumber_1;
    [SerializeField] private UISprite seasonEndTitleNumber_2;
    /// <summary>
    /// A copy of the title that flashes: it scales from 1 to 2 while fading out, on top of the
    /// impact.
    /// </summary>
    [SerializeField] private UIPanel resultTitleDuplicationPanel;
    [SerializeField] private UIPanel resultPanel;
    [SerializeField] private UIPanel rewardPanel;
    [SerializeField] private UIPanel shougoIconPanel;
    [SerializeField] private UITexture nikuMedalIcon;
    [SerializeField] private UILabel resultDescriptionLabel;
    [SerializeField] private UILabel rewardDescriptionLabel;
    [SerializeField] private Transform headerTransform;
    [SerializeField] private Transform resultParentTransform;
    [SerializeField] private Transform resultDescriptionTransform;
    [SerializeField] private ParticleSystem particleSoftLight;
    [SerializeField] private ParticleSystem particleImpact;
    [SerializeField] private ParticleSystem particleImpactRainbow;
    [SerializeField] private ParticleSystem particleStarRainbow;
    [SerializeField] private ParticleSystem particleStar;
    [SerializeField] private ShougoGradeIcon shougoIcon;
    /// <summary>
    /// Always given the same points as shougoIcon through SetSpriteTitle, so the flash copy matches
    /// the real icon.
    /// </summary>
    [SerializeField] private ShougoGradeIcon shougoIconDuplicate;
    /// <summary>
    /// Easing for the rank-down drop from y=570 to y=70.
    /// </summary>
    [SerializeField] private AnimationCurve animationCurve;


    private EffectType effectType;
    private AnimationState animationState;
    private AnimationType animationType;

    // アニメーション用データ
    private int shougoPoint;
    private int seasonNumber;
    private int receivedNikuMedal;
    /// <summary>
    /// Used only by rank down, for the icon shown first.
    /// </summary>
    private int shougoPointBefore;
    /// <summary>
    /// Used only by season end; NextAnimation shows it as next season's starting rank.
    /// </summary>
    private int afterResetShougoPoint;

    /// <summary>
    /// Run by EndAnimation after the object is hidden.
    /// </summary>
    private Action onFinish;

    // Animationで使う色はここで定義する
    private Color LIGHT_COLOR = new Color(0.3019608f, 0.20392157f, 0.20392157f, 1f);


    /// <summary>
    /// 称号ランクが上がった時のアニメーションを再生します
    /// </summary>
    /// <param name="shougoPoint"> 到達した称号pt </param>
    public void ShowRankUp(int shougoPoint, Action onFinish = null)
    {
        // Fields are set before InitAnimation because the grade lookup and SetDescription read
        // them.
        animationType = AnimationType.RankUp;
        this.shougoPoint = shougoPoint;
        this.onFinish = onFinish;
        InitAnimation();
        // The object is activated before StartCoroutine because Unity cannot start a coroutine on
        // an inactive GameObject.
        gameObject.SetActive(true);
        StartCoroutine(RankupOrSeasonResultAnimation());
    }

    /// <summary>
    /// 称号ランクが下がった時のアニメーションを再生します
    /// </summary>
    /// <param name="shougoPointAfter">変更後の称号pt</param>
    /// <param name="shougoPointBefore">変更前の称号pt</param>
    public void ShowRankDown(int shougoPointAfter, int shougoPointBefore, Action onFinish = null)
    {
        animationType = AnimationType.RankDown;
        shougoPoint = shougoPointAfter;
        this.shougoPointBefore = shougoPointBefore;
        this.onFinish = onFinish;

        // The icon first shows the rank before the drop; RankDownAnimation switches it to the
        // point after the drop partway through.
        InitRankDownAnimation();
        gameObject.SetActive(true);
        StartCoroutine(RankDownAnimation());
    }

    /// <summary>
    /// シーズン終了のアニメーションを再生します
    /// </summary>
    /// <param name="shougoPoint">最終称号pt</param>
    /// <param name="seasonNumber">終了したシーズンナンバー</param>
    /// <param name="receiveNikuMedal">獲得したNIKUメダル数</param>
    /// <param name="afterResetShougoPoint">翌シーズンの初期pt</param>
    public void ShowSeasonEnd(int shougoPoint, int seasonNumber, int receiveNikuMedal, int afterResetShougoPoint,
        Action onFinish = null)
    {
        animationType = AnimationType.SeasonEndResult;
        this.shougoPoint = shougoPoint;
        this.seasonNumber = seasonNumber;
        this.receivedNikuMedal = receiveNikuMedal;
        this.onFinish = onFinish;
        this.afterResetShougoPoint = afterResetShougoPoint;

        // seasonNumber and receivedNikuMedal are assigned above because SetDescription inside
        // InitAnimation formats them into the title and labels.
        InitAnimation();
        // NIKUメダルのセット
        nikuMedalIcon.SetMedalIconTextures(ColiseumValueData.currentNikuMedalId);

        gameObject.SetActive(true);
        StartCoroutine(RankupOrSeasonResultAnimation());
    }


    #region Init

    private void InitAnimation()
    {
        var gradeMapData = ColiseumGradeMapData.GetColiseumGradeMapDataByPoint(shougoPoint);

        // エフェクトの種類を変更する
        effectType = gradeMapData.coliseumGradeGroupId == 5 ? EffectType.Rainbow : EffectType.Fire;


        // オブジェクトの表示と初期位置の設定
        resultParentTransform.gameObject.SetActive(false);
        // The header starts off-screen to the left at x=-600, and RankupOrSeasonResultAnimation
        // slides it to x=0.
        headerTransform.localPosition = new Vector3(-600f, 300f, 0f);
        // Starts at 4x scale so it can slam down to 1x.
        resultParentTransform.localScale = new Vector3(4f, 4f, 1f);
        // Hidden at zero scale until it pops in near the end of the sequence.
        resultDescriptionTransform.localScale = Vector3.zero;
        rewardPanel.alpha = 0f;
        resultPanel.alpha = 1f;
        resultTitleDuplicationPanel.transform.localScale = new Vector3(1f, 1f, 1f);
        resultTitleDuplicationPanel.alpha = 0f;
        particleSoftLight.Stop();
        particleSoftLight.gameObject.SetActive(false);
        // Restores full alpha, because ReceivedMedalAnimation dims this colour during a season
        // end.
        particleSoftLight.startColor = new Color(0.3019608f, 0.20392157f, 0.20392157f, 1f);

        // 称号ランクのセットと説明文のセット
        SetSpriteTitle(shougoPoint);
        SetDescription();
    }

    private void InitRankDownAnimation()
    {
        Debug.LogWarning("InitRankDownAnimation");
        // Unlike InitAnimation, the result is visible at once, with no header slide or scale-in.
        resultParentTransform.gameObject.SetActive(true);
        resultPanel.alpha = 1f;
        resultTitleDuplicationPanel.alpha = 0f;

        particleSoftLight.Stop();
        particleSoftLight.gameObject.SetActive(false);

        // 称号ランクのセットと説明文のセット
        SetSpriteTitle(shougoPointBefore);
        // SetDescription formats shougoPoint, the point after the drop, so the label names the new
        // grade while the icon still shows the old one.
        SetDescription();
    }


    #endregion

    #region Update

    /// <summary>
    /// 指定した称号ptからスプライトを取得してセットします
    /// </summary>
    /// <param name="shougoPoint"></param>
    private void SetSpriteTitle(int shougoPoint)
    {
        // Both icons are set together so the flash copy and the real icon always match.
        shougoIcon.SetShougoData(shougoPoint, ShougoHelper.IconSize.L);
        shougoIconDuplicate.SetShougoData(shougoPoint, ShougoHelper.IconSize.L);
    }

    /// <summary>
    /// タイトル、結果ラベルの設定を行います
    /// </summary>
    private void SetDescription()
    {
        // 種類に応じたタイトルの表示と数字設定
        seasonEndTitle.SetActive(animationType == AnimationType.SeasonEndResult);
        rankUpTitle.SetActive(animationType == AnimationType.RankUp);
        rankDownTitle.SetActive(animationType == AnimationType.RankDown);


        if (animationType == AnimationType.SeasonEndResult)
        {
            // Season 7 uses the single sprite "num_colosseumResult_7". Season 12 uses
            // "num_colosseumResult_1" for tens and "num_colosseumResult_2" for ones.
            bool is1Digit = seasonNumber < 10;
            title1DigitSeasonNumber.SetActive(is1Digit);
            title2DigitSeasonNumber.SetActive(!is1Digit);
            if (is1Digit)
            {
                seasonEndTitle1DigitNumber.spriteName = string.Format(SEASON_NUMBER_FORMAT, seasonNumber);
            }
            else
            {
                seasonEndTitleNumber_1.spriteName = string.Format(SEASON_NUMBER_FORMAT, seasonNumber / 10);
                // Each digit sprite is resized to its own size, since digits can differ in width.
                seasonEndTitleNumber_1.MakePixelPerfect();
                seasonEndTitleNumber_2.spriteName = string.Format(SEASON_NUMBER_FORMAT, seasonNumber % 10);
                seasonEndTitleNumber_2.MakePixelPerfect();
            }
            
            // [FFCB00]...[-] is an NGUI colour tag that highlights the grade name.
            resultDescriptionLabel.text =
                string.Format("あなたは\n[FFCB00]{0}[-]\nまで到達しました！",
                    ColiseumGradeMapData.GetColiseumGradeMapDataByPoint(shougoPoint).name);
            rewardDescriptionLabel.text = string.Format("NIKUメダル{0}枚 獲得！", receivedNikuMedal);
        }
        else if (animationType == AnimationType.RankUp)
        {
            resultDescriptionLabel.text =
                string.Format("[FFCB00]{0}[-]に昇格",
                    ColiseumGradeMapData.GetColiseumGradeMapDataByPoint(shougoPoint).name);
        }
        else if (animationType == AnimationType.RankDown)
        {
            resultDescriptionLabel.text =
                string.Format("[FFCB00]{0}[-]に降格\n",
                    ColiseumGradeMapData.GetColiseumGradeMapDataByPoint(shougoPoint).name);
        }
    }

    /// <summary>
    /// シーズン終了またはランクアップ時のアニメーション
    /// </summary>
    /// <returns></returns>
    private IEnumerator RankupOrSeasonResultAnimation()
    {
        // A running state, so continue taps are ignored until the End state at the bottom.
        animationState = AnimationState.ResultOrRankUp; // アニメーション中状態へ
        yield return new WaitForSeconds(0.1f);
        // Wrapping WaitForCompletion in StartCoroutine makes this coroutine wait until the tween
        // finishes.
        yield return StartCoroutine(HOTween
            .To(headerTransform, 0.25f, new TweenParms().Prop("localPosition", new Vector3(0f, 300f, 0f)))
            .WaitForCompletion());
        yield return new WaitForSeconds(0.35f);
        particleSoftLight.gameObject.SetActive(true);
        particleSoftLight.Play();
        resultParentTransform.gameObject.SetActive(true);
        yield return StartCoroutine(HOTween
            .To(resultParentTransform, 0.25f,
                new TweenParms().Prop("localScale", new Vector3(1f, 1f, 1f)).Ease(EaseType.EaseInExpo))
            .WaitForCompletion());

        // 種類に応じたエフェクトを発動　
        if (effectType == EffectType.Rainbow)
        {
            // 虹
            SoundManagerUI.Instance.PlaySE(SeId.SE_85);
            SoundManagerUI.Instance.PlaySE(SeId.SE_68);
            particleImpactRainbow.Play();
            particleStarRainbow.Play();
        }
        else
        {
            // 炎
            SoundManagerUI.Instance.PlaySE(SeId.SE_47);
            SoundManagerUI.Instance.PlaySE(SeId.SE_68);
            particleImpact.Play();
            particleStar.Play();
        }

        // The duplicate title flashes: it is shown at full alpha, then scaled to 2x and faded to 0
        // over 0.45 s. OnComplete also forces alpha to 0.
        resultTitleDuplicationPanel.alpha = 1f;
        HOTween.To(resultTitleDuplicationPanel.transform, 0.45f,
            new TweenParms().Prop("localScale", new Vector3(2f, 2f, 1f)).OnComplete(() =>
            {
                resultTitleDuplicationPanel.alpha = 0f; // 演出に影響を与えないようにここで制御
            }));
        HOTween.To(resultTitleDuplicationPanel, 0.45f, new TweenParms().Prop("alpha", 0));
        // 0.5 s covers the 0.45 s flash before the description pops in.
        yield return new WaitForSeconds(0.5f);
        // Not awaited: the state becomes End 0.1 s later while this 0.3 s pop is still running.
        HOTween.To(resultDescriptionTransform, 0.3f,
            new TweenParms().Prop("localScale", new Vector3(1f, 1f, 1f)).Ease(EaseType.EaseOutBack));

        yield return new WaitForSeconds(0.1f);

        // ボタン操作可能状態へ
        animationState = AnimationState.ResultOrRankUpEnd;
    }

    /// <summary>
    /// メダル獲得時のアニメーション
    /// シーズン終了時のみ
    /// </summary>
    private IEnumerator ReceivedMedalAnimation()
    {
        animationState = AnimationState.ReceiveMedal;
        particleStar.Stop();
        const float duration = 0.2f;
        // Dims the soft light to 90/255 alpha behind the reward panel.
        particleSoftLight.startColor =
            new Color(LIGHT_COLOR.r, LIGHT_COLOR.g, LIGHT_COLOR.b, 90f / 255f);
        yield return
            StartCoroutine(HOTween
                .To(resultPanel, duration, new TweenParms().Prop("alpha", 0.002f)) // 0が登録されないので0.002
                .WaitForCompletion());
        yield return
            StartCoroutine(HOTween
                .To(rewardPanel, duration, new TweenParms().Prop("alpha", 1))
                .WaitForCompletion());

        // ボタン操作可能状態へ
        animationState = AnimationState.ReceiveMedalEnd;
    }

    /// <summary>
    /// ランクの初期化時のアニメーション
    /// シーズン終了時のみ
    /// </summary>
    /// <returns></returns>
    private IEnumerator ResetAnimation()
    {
        // Next is not an accepted state, so taps are ignored for the rest of the sequence.
        // ResetAnimation and NextAnimation set no End state; the sequence ends through the guide
        // window.
        animationState = AnimationState.Next;

        const float duration = 0.2f;
        yield return
            StartCoroutine(HOTween
                .To(rewardPanel, duration, new TweenParms().Prop("alpha", 0f))
                .WaitForCompletion());
        resultDescriptionLabel.text = string.Empty;
        // The result is collapsed to zero scale before resultPanel alpha returns to 1, so the
        // panel comes back empty and then grows.
        resultParentTransform.localScale = new Vector3(0f, 0f, 1f);

        yield return new WaitForFixedUpdate();

        resultPanel.alpha = 1f;
        SoundManagerUI.Instance.PlaySE(SeId.SE_82);
        yield return
            StartCoroutine(HOTween
                .To(resultParentTransform, duration, new TweenParms().Prop("localScale", new Vector3(1f, 1f, 1f)))
                .WaitForCompletion());

        // Holds the final rank for 2 s. NextAnimation is then started, not awaited.
        yield return new WaitForSeconds(2f);

        StartCoroutine(NextAnimation());
    }

    /// <summary>
    /// シーズン終了時に初期化後のランクを表示するアニメーション
    /// </summary>
    /// <returns></returns>
    private IEnumerator NextAnimation()
    {
        const float duration = 0.2f;
        yield return
            StartCoroutine(HOTween
                .To(resultParentTransform, duration, new TweenParms().Prop("localScale", new Vector3(0f, 0f, 1f)))
                .WaitForCompletion());
        // The icon changes to the reset rank while the result is collapsed, so the swap is not
        // seen.
        SetSpriteTitle(afterResetShougoPoint);
        particleImpact.Stop();
        particleStarRainbow.Stop();

        yield return new WaitForFixedUpdate();

        SoundManagerUI.Instance.PlaySE(SeId.SE_82);
        SoundManagerUI.Instance.PlaySE(SeId.SE_50);
        yield return
            StartCoroutine(HOTween
                .To(resultParentTransform, duration, new TweenParms().Prop("localScale", new Vector3(1f, 1f, 1f)))
                .WaitForCompletion());
        yield return new WaitForSeconds(0.5f);

        // {0} is the final grade and {1} is the reset grade. The text is black with both grade
        // names in red.
        const string message = "[000000][ff0000]{0}[-]まで到達したので、\n\n次回は[ff0000]{1}[-]からスタートです！[-]";
        var currentGradeName = ColiseumGradeMapData.GetColiseumGradeMapDataByPoint(shougoPoint).name;
        var resetGradeName = ColiseumGradeMapData.GetColiseumGradeMapDataByPoint(afterResetShougoPoint).name;
        var tutorialData = new TutorialData(TutorialData.Code.None, false, "",
            new[] {string.Format(message, currentGradeName, resetGradeName)});

        // Guideをとりあえず利用
        TutorialWindowScene.Open(tutorialData, () => { EndAnimation(); });
    }


    /// <summary>
    /// ランクダウンのアニメーション
    /// </summary>
    /// <returns></returns>
    private IEnumerator RankDownAnimation()
    {
        animationState = AnimationState.RankDown;

        // The icon panel fades in from 0 over 0.35 s while the old rank shows.
        shougoIconPanel.alpha = 0f;
        HOTween.To(shougoIconPanel, 0.35f, new TweenParms().Prop("alpha", 1));
        yield return new WaitForSeconds(0.5f);
        SoundManagerUI.Instance.PlaySE(SeId.SE_83);
        // The result drifts to y=20 as the icon fades out. After 0.35 s the new rank is set,
        // placed at y=570 and dropped to y=70.
        HOTween.To(resultParentTransform, 0.35f, new TweenParms().Prop("localPosition", new Vector3(0f, 20f, 0f)));
        HOTween.To(shougoIconPanel, 0.35f, new TweenParms().Prop("alpha", 0));
        yield return new WaitForSeconds(0.35f);

        SetSpriteTitle(shougoPoint);
        shougoIconPanel.alpha = 1f;
        resultParentTransform.localPosition = new Vector3(0f, 570f, 0f);
        SoundManagerUI.Instance.PlaySE(SeId.SE_149);
        yield return
            StartCoroutine(HOTween
                .To(resultParentTransform, 0.35f,
                    new TweenParms().Prop("localPosition", new Vector3(0f, 70f, 0f)).Ease(animationCurve))
                .WaitForCompletion());

        // 表示完了
        animationState = AnimationState.RankDownEnd;
    }

    /// <summary>
    /// シーン終了及び呼び出し元への知らせ
    /// </summary>
    private void EndAnimation()
    {
        // Deactivating the GameObject also stops any coroutines still running on this behaviour.
        gameObject.SetActive(false);
        onFinish.Call();
    }

    #endregion


    #region View Event

    /// <summary>
    /// タップイベント受け取り口
    /// </summary>
    public void OnClickContinueButton()
    {
        // Taps are accepted only when a sequence has reached one of its End states.
        if (animationState != AnimationState.ResultOrRankUpEnd &&
            animationState != AnimationState.ReceiveMedalEnd &&
            animationState != AnimationState.RankDownEnd)
            return;

        // Season end steps through: ResultOrRankUpEnd goes to the medal reward, and
        // ReceiveMedalEnd goes to the reset sequence.
        if (animationType == AnimationType.SeasonEndResult)
        {
            // ボタンによる描画状態の切り替え
            if (animationState == AnimationState.ResultOrRankUpEnd)
            {
                StartCoroutine(ReceivedMedalAnimation());
            }
            else if (animationState == AnimationState.ReceiveMedalEnd)
            {
                StartCoroutine(ResetAnimation());
            }
        }
        else
        {
            // ランクアップ、ランクダウンの場合は直ちに終了可能
            EndAnimation();
        }
    }
    #endregion
}
