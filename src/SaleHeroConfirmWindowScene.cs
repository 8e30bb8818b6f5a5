/*
 * Confirmation window shown before selling a batch of selected heroes. Open packs the sale data
 * and callbacks into SceneParams and adds the scene. InitWithParam then shows one pre-placed icon
 * per hero in selectedRareHeroDataList and sizes the window by how many rows the icons fill. It
 * enables scrolling only when the table overflows, then writes the sale message. Yes stores the
 * caller's callback in onCloseAction before closing, while No and the back key clear it.
 */
using System.Collections.Generic;
using UnityEngine;
using Niku.Models.Data;

public class SaleHeroConfirmWindowScene : WindowSceneRoot 
{
    public class SceneParams : SceneParamsBase
    {
        public SaleHeroPageData saleHeroPageData;
        public System.Action onClickYesButton;
    }

    [SerializeField]
    private UITable sellHeroIconTable;
    [SerializeField]
    private List<PlayerHeroIcon> playerHeroIconList;
    [SerializeField]
    private UILabel saleTextLabel;
    [SerializeField]
    private UIScrollView scrollView;
    [SerializeField]
    private UIPanel sellHeroTableBase;
    [SerializeField]
    private UISprite Background;

    private bool isSellEvent = false;

    private SceneParams sceneParams
    {
        get { return (SceneParams)_sceneParamsBase; }
        set { _sceneParamsBase = value; }
    }

    protected override void BackKeyAction()
    {
        OnButtonNoClick();
    }

    public override void InitWithParam(object sceneParams)
    {
        this.sceneParams = (SceneParams)sceneParams;
        
        SaleHeroPageData saleHeroPageData = this.sceneParams.saleHeroPageData;
        // All icons are hidden first, so slots beyond the current hero count stay hidden. Each
        // list entry needs its own icon, so the list must not be longer than playerHeroIconList.
        playerHeroIconList.ForEach(aIcon => aIcon.gameObject.SetActive(false));
        List<PlayerHeroData> list = saleHeroPageData.selectedRareHeroDataList;
        for (int i = 0; i < list.Count; i++)
        {
            PlayerHeroIcon heroIcon = playerHeroIconList[i];
            PlayerHeroData pData = list[i];
            heroIcon.SetPlayerHeroData(pData, true, false);
            heroIcon.gameObject.SetActive(true);
        }
        sellHeroIconTable.Reposition();
        SetWindowSize(list.Count);

        // Checked after repositioning and resizing so the scroll decision uses the final layout. A
        // list that fits leaves the scroll view and its bar off.
        scrollView.enabled = scrollView.shouldMoveVertically;
        scrollView.verticalScrollBar.gameObject.SetActive(scrollView.shouldMoveVertically);

        UpdateSellText();
    }

    /// <summary>
    /// Height steps by table rows. With 5 columns, 7 heroes fall in the two-row case and give 600.
    /// Sixteen or more heroes keep a height of 650 but set the bottom anchor to -220 instead of
    /// -270.
    /// </summary>
    private void SetWindowSize(int heroCount)
    {
        if (heroCount == 0)
        {
            SetWindowHeight(350);
        }
        else if (heroCount <= sellHeroIconTable.columns)
        {
            //ウィンドウのサイズを大きめに設定
            SetWindowHeight(500);
        } else if (heroCount <= sellHeroIconTable.columns * 2)
        {
            SetWindowHeight(600);
        }
        else if (heroCount <= sellHeroIconTable.columns * 3)
        {
            sellHeroTableBase.bottomAnchor.absolute = -270;
            SetWindowHeight(650);
        } else  {
            sellHeroTableBase.bottomAnchor.absolute = -220;
            SetWindowHeight(650);
        }

    }

    private void SetWindowHeight(int height)
    {
        // Width stays fixed at 526, and the table is repositioned after each resize.
        Background.SetDimensions(526, height);
        sellHeroIconTable.Reposition();
    }

    private void UpdateSellText()
    {
        isSellEvent = SellEventData.IsInSellEvent;

        var p = sceneParams.saleHeroPageData;
        string text = "選択した超人をまとめて売却します。\n";
        // The price is yellow during a sell event and white otherwise; [-] ends the color.
        text += string.Format("売値は{0}{1}{2}[-]です。\n", isSellEvent ? "[ffff00]" : "[ffffff]", ItemType.Money.GetUnit(), p.totalSale);
        // Without rare heroes, a blank line takes the warning's place.
        text += p.containsRare ? "[ff0000]※★3以上が含まれています。[-]\n" : "\n";
        text += "売却してもよろしいですか？";
        saleTextLabel.text = text;
    }

    public static void Open(SaleHeroPageData saleHeroPageData, System.Action onClickYesButton = null, System.Action onCloseComplete = null, bool isDelayButtonEvent = false)
    {
        var sceneParams = new SceneParams();
        sceneParams.saleHeroPageData = saleHeroPageData;
        sceneParams.onClickYesButton = onClickYesButton;
        sceneParams.onCloseComplete = onCloseComplete;
        sceneParams.isDelayButtonEvent = isDelayButtonEvent;
        sceneManager.AddScene<SaleHeroConfirmWindowScene>(null, sceneParams);
    }

    public void OnButtonYesClick()
    {
        onCloseAction = sceneParams.onClickYesButton;
        Close();
    }

    public void OnButtonNoClick()
    {
        onCloseAction = null;
        Close();
    }
}
