/*
 * Renders one row of the hero-ball purchase list and forwards its buy button. SetUp reads the
 * ItemParam carried in ListItemParam.itemValue, copies the shop entry and the purchasable flag
 * into fields, and draws them. Update then redraws each time the IntervalUpdater fires, so the
 * remaining-time text stays current. A press either calls the list owner's onClickButton1 callback
 * or shows a limit message.
 */
using UnityEngine;

public class HeroBallListItem : ListItemBase
{
    public class ItemParam
    {
        public Niku.Models.Data.ShopData shopData;
        public bool isCanPurchase;

        /// <summary>
        /// isCanPurchase is worked out by the list page, not here; the row only uses it to pick the
        /// button sprite and the click behaviour.
        /// </summary>
        public ItemParam(Niku.Models.Data.ShopData shopData, bool isCanPurchase)
        {
            this.shopData = shopData;
            this.isCanPurchase = isCanPurchase;//購入ボタンを押せるかどうか
        }
    }

    [SerializeField]
    protected UISprite iconSprite;

    // 商品名
    [SerializeField]
    protected UILabel nameLable;

    // 金額
    [SerializeField]
    protected UILabel costLabel;

    // 期間限定
    [SerializeField]
    protected UILabel oneTimeLabel;

    // 残り時間
    [SerializeField]
    protected UILabel remainTimeLabel;

    // ボタン用スプライト
    [SerializeField]
    protected UISprite btnSprite;

    Niku.Models.Data.ShopData shopData;
    bool isCanPurchase;

    /// <summary>
    /// Built with an argument of 1f; Update hands UpdateDisplay to it every frame, and the redraw
    /// runs only when it fires.
    /// </summary>
    IntervalUpdater intervalUpdater = new IntervalUpdater(1f);


    public override void SetUp(ListItemParam listItemParam)
    {
        base.SetUp(listItemParam);

        // 個別実装特有の情報
        var itemParam = (ItemParam)listItemParam.itemValue;

        shopData = itemParam.shopData;
        isCanPurchase = itemParam.isCanPurchase;

        UpdateDisplay();
    }

    public void Update()
    {
        intervalUpdater.UpdateIfFired(UpdateDisplay);
    }

    private void UpdateDisplay()
    {
        nameLable.text = shopData.name;
        costLabel.text = shopData.cost + "円";
        oneTimeLabel.text = shopData.label;

        // One check drives both steps below: the remaining-time text is built and the label shown
        // only when the entry has a non-empty label; otherwise the label is hidden and its old
        // text is left as it was.
        var isNullOrEmptyLabel = shopData.label.IsNullOrEmpty();

        if (!isNullOrEmptyLabel)
        {
            var shortText = shopData.remainOneTimeShop.GetShortText("1分");
            remainTimeLabel.text = "あと" + shortText;
        }

        btnSprite.spriteName = isCanPurchase ? "bg_btnShp" : "btn_bgOff";
        remainTimeLabel.gameObject.SetActive(!isNullOrEmptyLabel);
    }


    public void OnClickBuyButton()
    {
        // When false, the owner's callback is never invoked, so the page's purchase flow cannot
        // start from this row.
        if (isCanPurchase)
        {
            listItemParam.onClickButton1(listItemParam);
        }
        else
        {
            MessageWindowScene.Open("注意", "\n超人玉の購入上限に達しています",
                                                    new Button.Params("OK"));
        }
    }
}
