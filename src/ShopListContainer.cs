using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Niku.Models.Data;

// ショップトップで使うリストコンテナ
public partial class ShopListContainer : ListContainer
{
    [SerializeField]
    private GameObject campaignBannerPrefab; // キャンペーンバナーのプレハブ

    private List<GameObject> campaignBanners = new List<GameObject>(); // キャンペーンバナー

    #region Methods

    /// <summary>
    /// キャンペーンバナーを設定します
    /// </summary>
    /// <param name="shopData">Shop data.</param>
    /// <param name="onClickBanner">On click banner.</param>
    public void SetCampaignBanners(List<ShopData> shopData, Action<ShopData> onClickBanner)
    {
        // Banners are made in a coroutine so their sizes are read after layout has run.
        StartCoroutine(InstantiateBanners(shopData, onClickBanner)); // RectTransformのサイズが正しく取れないのでコルーチンを噛ませる
    }

    public override void Clear()
    {
        base.Clear();
        // Banners are not container items, so they are destroyed here as well as cleared from the
        // list.
        campaignBanners.ForEach(banner => Destroy(banner));
        campaignBanners.Clear();
    }

    /// <summary>
    /// After a frame, adds one banner a shop to the table, after the top terminator and before the items.
    /// </summary>
    private IEnumerator InstantiateBanners(List<ShopData> shopData, Action<ShopData> onClickBanner)
    {
        yield return null;
        for (int i = 0; i < shopData.Count; i++)
        {
            var banner = NGUITools.AddChild(itemTable.gameObject, campaignBannerPrefab);
            banner.name = "1.CampaignBanner" + i.ToString("0000");
            banner.GetComponent<CampaignBannerListItem>().InitCampaignBanner(shopData[i], onClickBanner);
            campaignBanners.Add(banner);
        }
        TableScrollBarReload();
    }

    #endregion Methods
}
