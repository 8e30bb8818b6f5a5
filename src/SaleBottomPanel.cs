/*
 * Shows a sale page's totals and selection count in the bottom panel, and switches which of its
 * buttons are visible; SetData reads the given page data each time it is called.
 */
using UnityEngine;

public class SaleBottomPanel : Beltelio.Scene.BaseScript
{
    [SerializeField]
    private UILabel		totalSaleMoneyLable;
    [SerializeField]
    private UILabel		selectCountLabel;

    [SerializeField]
    private UIButton		decideButton;
    [SerializeField]
    private UIButton		clearButton;
    [SerializeField]
    private UIButton		clearBigButton;
    [SerializeField]
    private UIButton		bulkSaleButton;

    private SaleHeroPageData	saleHeroPageData;




    public SaleBottomPanel()
    {
    }

    public void SetData( SaleHeroPageData saleHeroPageData )
    {
        this.saleHeroPageData = saleHeroPageData;

        // While a sell event is active the text starts with a color tag, then the money unit and
        // the total sale.
        totalSaleMoneyLable.text = string.Format(
            "{0}{1}{2}",
            Niku.Models.Data.SellEventData.IsInSellEvent ? "[ffff00]" : string.Empty,
            ItemType.Money.GetUnit(),
            this.saleHeroPageData.totalSale);

        // Shows the selection against a fixed cap, e.g. 3 selected shows "3/50".
        selectCountLabel.text = this.saleHeroPageData.selectedCount + "/" + 50;

        // Zero selected disables the decide button.
        bool isEnable = this.saleHeroPageData.selectedCount > 0;
        decideButton.isEnabled = isEnable;
    }

    public void SetButton( bool isBulkSaleButton )
    {
        // True shows the small clear button and the bulk sale button and hides the big clear
        // button; false does the reverse.
        clearBigButton.gameObject.SetActive( !isBulkSaleButton );

        clearButton.gameObject	 .SetActive( isBulkSaleButton );
        bulkSaleButton.gameObject.SetActive( isBulkSaleButton );
    }
}
