/*
 * Shows one campaign banner in the shop pull-down list. InitCampaignBanner must run first, because
 * it stores the shop record and the click callback that OnClickCampaignBanner later forwards. For
 * banner-type shops it also resizes the widget, shows the background and fills in the period
 * label.
 */
using System;
using UnityEngine;
using Niku.Models.Data;

// プルダウンのバナー
public class CampaignBannerListItem : MonoBehaviour
{
    [SerializeField]
    public UITexture bannerTexture; // キャンペーンのバナー

    [SerializeField]
    private UIWidget bannerWidget; // バナーのサイズ調整用

    [SerializeField]
    private GameObject bannerBackground; // バナーの背景

    [SerializeField]
    private UILabel periodLabel; // キャンペーン期間

    private ShopData shopData; // ショップデータ
    private Action<ShopData> onClickCampaignBanner;

    #region Methods

    /// <summary>
    /// キャンペーンバナーの初期化
    /// </summary>
    /// <param name="shopData">Shop data.</param>
    /// <param name="onClickCampaignBanner">On Click Campaign Banner</param>
    public void InitCampaignBanner(Niku.Models.Data.ShopData shopData, Action<ShopData> onClickCampaignBanner)
    {
        this.shopData = shopData;
        this.onClickCampaignBanner = onClickCampaignBanner;

        // 期間限定キャンペーンの場合
        if (shopData.type == (int)ShopData.ShopTypes.Banner)
        {
            // The banner gets a 532 by 271 size first. After the period label is filled, the
            // height is raised to 280 and the width is kept.
            bannerWidget.SetDimensions(532, 271);
            bannerBackground.gameObject.SetActive(true);
            UpdateTermDisplay();
            bannerWidget.SetDimensions(bannerWidget.width, 280);
        }
    }

    // 期間を更新
    private void UpdateTermDisplay() {
        // Wraps the period in an NGUI colour tag pair ([FFCC00] ... [-]). Each end is written as
        // month/day with no leading zero and 24-hour time.
        string term = 
            "[FFCC00]" + 
            string.Format(shopData.startAt.ToString("M/d HH:mm")) + 
            " ～ " + 
            string.Format(shopData.endAt.ToString("M/d HH:mm")) +
            "[-]";

        periodLabel.text = term;
    }

    /// <summary>
    /// キャンペーンバナーを押したときの処理
    /// </summary>
    public void OnClickCampaignBanner()
    {
        // Hands the record stored at init to the callback.
        onClickCampaignBanner.Call(shopData);
    }

    #endregion Methods
}
