/*
 * One row in the exchange list. SetUp takes the entry from the list parameter and gives its item
 * to the icon with details enabled. It then seeds the exchange count from the player's history for
 * that map id and renders the row. The count compared with the entry's limit drives the
 * remaining-count text and whether the button looks spent. After a successful exchange the page
 * calls UpdateExchangeCount, which raises the count locally and redraws the row without asking the
 * server again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Holoville.HOTween;
using Niku.Models.Data;

public class KajibaExchangeListItem : ListItemBase
{
    #region Fields
    [SerializeField]
    protected KajibaExchangeIcon kajibaExchangeIcon;

    [SerializeField]
    private SlideAbleLabel titleNameLabel;          // 交換品の名前（なんちゃら交換券）

    [SerializeField]
    private SlideAbleLabel nameLabel;               // 交換品の名前

    [SerializeField]
    private UILabel itemAmountLabel;                // 交換品の個数

    [SerializeField]
    private UILabel exchangeRemaining;              // 交換可能回数

    [SerializeField]
    private UILabel costLabel;                      // 交換品の価格

    [SerializeField]
    private GameObject newIcon;                     // NEWアイコン

    [SerializeField]
    private UILabel buttonLabel;                    // ボタンラベル

    [SerializeField]
    private UISprite buttonBackground;              // ボタン背景

    private KajibaPointExchangeListData kajibaPointExchangeListData;
    /// <summary>
    /// Starts from the history amount and then only grows by one per UpdateExchangeCount call.
    /// </summary>
    private int exchangeCount;                      // KPOの交換回数
    #endregion Fields

    private Sequence scrollNameAnimationSeq;        // 名前のスクロールアニメーションシーケンス
    private Sequence scrollDescriptionAnimationSeq; // 説明のスクロールアニメーションシーケンス

    #region Properties
    /// <summary>
    /// True once the count reaches the limit, for example a count of 3 with a limit of 3.
    /// </summary>
    public bool isExchangeCountMax { get { return exchangeCount >= kajibaPointExchangeListData.exchangeLimit; } }
    private KajibaPointExchangeItemData kajibaPointExchangeItem { get { return kajibaPointExchangeListData.kajibaPointExchangeItem; } }

    public override List<SlideAbleLabel> slideAbleLabels
    {
        // Returns a new list on each read, holding both sliding labels for the container's text
        // animation.
        get { return new List<SlideAbleLabel> { titleNameLabel, nameLabel }; }
    }
    #endregion Properties

    public override void SetUp(ListItemParam listItemParam)
    {
        base.SetUp(listItemParam);

        kajibaPointExchangeListData = (KajibaPointExchangeListData)listItemParam.itemValue;
        kajibaExchangeIcon.SetKajibaPointExchangeItemData(kajibaPointExchangeItem, true);
        // Exchanges made before this row was built, looked up by the entry's map id.
        exchangeCount = PlayerKajibaPointExchangeHistoryData.GetDataByExchangeItemMapId(kajibaPointExchangeListData.exchangeItemMapId).amount;
        UpdateDisplay();
    }

    public override void OnDestroy()
    {
        if (scrollNameAnimationSeq != null) { scrollNameAnimationSeq.Kill(); }
        if (scrollDescriptionAnimationSeq != null) { scrollDescriptionAnimationSeq.Kill(); }

        base.OnDestroy();
    }

    private void UpdateDisplay()
    {
        titleNameLabel.text = kajibaPointExchangeItem.titleName;
        // Strips line breaks so the name stays on one line, where the sliding label can scroll it.
        nameLabel.text = kajibaPointExchangeItem.name.Replace("\n", string.Empty);
        itemAmountLabel.text = "×" + kajibaPointExchangeItem.itemAmount;
        // Remaining count is limit minus count, so a limit of 5 with 2 done shows 3.
        exchangeRemaining.text = string.Format("あと{0}回交換できます", kajibaPointExchangeListData.exchangeLimit - exchangeCount);
        costLabel.text = string.Format("{0}P", kajibaPointExchangeItem.kajibaPoint);
        newIcon.SetActive(kajibaPointExchangeListData.isNew);
        // At the limit the button reads 交換済 and both its label and background turn gray.
        buttonLabel.text = isExchangeCountMax ? "交換済" : "交換";
        buttonLabel.color = isExchangeCountMax ? Color.gray : Color.white;
        buttonBackground.color = isExchangeCountMax ? Color.gray : Color.white;
    }

    public void UpdateExchangeCount()
    {
        exchangeCount += 1;
        UpdateDisplay();
    }
    public void OnClickBuy()
    {
        // Forwards to the page's first-button callback only while the limit has not been reached.
        if (ConfirmExchangeCountBelowLimit())
        {
            listItemParam.onClickButton1(listItemParam);
        }
    }
    public bool ConfirmExchangeCountBelowLimit()
    {
        if (isExchangeCountMax)
        {
            // At the limit this shows an error dialog and returns false instead of proceeding.
            SystemMessageManager.OpenDialog(
                "エラー",
                "交換上限に到達しています。\n次の更新までお待ちください。",
                new Button.Params("OK", null, 0)
            );
            return false;
        }
        return true;
    }
}
