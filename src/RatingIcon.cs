/*
 * Each instance is one star in a rating row. Init hides its filled star, and SetStarRateScore
 * stores how many stars it stands for. On click it relights every icon in the ratingList of
 * reviewWindowScene up to that score, then passes the score to ActiveRated. Icons reach one
 * another only through that shared list.
 */
using UnityEngine;
using Beltelio.Scene;

/// <summary>
/// ReviewWindw
/// 星部分Icon
/// </summary>
[RequireComponent(typeof(UIWidget))]
public class RatingIcon : BaseScript
{
    #region Serialize Field
    /// <summary>
    /// 未選択状態の星
    /// </summary>
    [SerializeField]
    GameObject starEmpty;

    /// <summary>
    /// 選択中状態の星
    /// </summary>
    [SerializeField]
    GameObject starFull;

    /// <summary>
    /// 選択中状態一瞬点滅表示画像アルファ
    /// </summary>
    [SerializeField]
    UISprite starFlashingFull;

    [SerializeField]
    ReviewWindowScene reviewWindowScene;
    #endregion

    /// <summary>
    /// Set only by SetStarRateScore; while it is still 0, a click clears every star.
    /// </summary>
    int rateScore;

    public UIWidget widget { get; private set; }

    /// <summary>
    /// UnityEngine Awake
    /// </summary>
    public override void Awake()
    {
        base.Awake();

        widget = GetComponent<UIWidget>();
    }

    /// <summary>
    /// ScriptInitialize
    /// </summary>
    public override void Init()
    {
        base.Init();
        isActiveStar(false);
    }

    private void isActiveStar(bool active)
    {
        // Only the filled star's alpha is switched between 0 and 1; its GameObject stays active.
        this.starFull.GetComponent<UISprite>().alpha = active ? 1 : 0;
    }

    /// <summary>
    /// 星評価スコアを初期化
    /// </summary>
    /// <param name="score">星評価スコア</param>
    public void SetStarRateScore(int score)
    {
        this.rateScore = score;
    }

    /// <summary>
    /// タップ後透明WidgetClick後星を表示する
    /// </summary>
    public void OnClick()
    {
        int count = reviewWindowScene.ratingList.Count;
        for (int i = 0; i < count; i++)
        {
            reviewWindowScene.ratingList[i].isActiveStar(false);
            // Icons whose index is below rateScore are lit. With rateScore 3, indices 0, 1 and 2
            // turn on and the rest stay cleared.
            if (i < this.rateScore)
            {
                reviewWindowScene.ratingList[i].isActiveStar(true);
            }
        }

        reviewWindowScene.ActiveRated(rateScore);
    }
}
