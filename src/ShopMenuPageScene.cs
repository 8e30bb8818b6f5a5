/*
 * Builds the shop's top menu and routes each entry to its action. InitAsync passes base.InitAsync
 * as the finish callback of UpdateMenuList. That method clears the list, adds the hero-ball,
 * stamina and hero box rows, then requests the shop list for campaign banners. onFinish is called
 * on the empty, filled and error paths, so page setup completes only after that request. A banner
 * press stores its shop type in ShopHelper.currentShopType, which ShopSetPageScene reads.
 */
using Holoville.HOTween;
using Niku.Models.Data;
using Niku.Models.Data.Response;
using Niku.Service;
using UnityEngine;
using Valtetec.Service;

public class ShopMenuPageScene : AbstractMenuPageScene
{
    public override string pageCode
    {
        get { return "shp-a001"; }
    }

    public override System.Type defaultGroupScene
    {
        get { return typeof (ShopGroupScene); }
    }

    public override System.Type defaultTransitionSource
    {
        get { return null; }
    }

    public override string pageTitle
    {
        get { return "ショップ"; }
    }

    public override bool isUnloadUnusedAssets
    {
        get { return false; }
    }

    /// <summary>
    /// Casts the inherited listContainer, because campaign banners need the ShopListContainer type.
    /// </summary>
    ShopListContainer shopListContainer
    {
        get { return (ShopListContainer) listContainer; }
    }

    #region 超人BOX拡張

    /// <summary>
    /// Hero box slots added per unit passed to HeroBoxExtend; CallHeroBoxExtend multiplies it for
    /// the result message.
    /// </summary>
    const int HeroCapacityExpand = 5;

    int HeroCapacityMax
    {
        get { return BattleValueData.boxMaxValue; }
    }

    #endregion

    public override void SlideIn(System.Action onComplete = null)
    {
        base.SlideIn(onComplete);
        listContainer.scrollView.verticalScrollBar.gameObject.SetActive(true);
    }

    public override void SlideOut(System.Action onComplete = null)
    {
        listContainer.scrollView.verticalScrollBar.gameObject.SetActive(false);
        base.SlideOut(onComplete);
    }

    public override void OnPressBackKey()
    {
        SceneRoot.sceneManager.ChangeGroupSceneIfNeeded<MyPageGroupScene>();
    }

    public override void InitAsync(System.Action onComplete)
    {
        UpdateMenuList(() => base.InitAsync(onComplete));
    }

    void UpdateMenuList(System.Action onFinish = null)
    {
        listContainer.Clear();
        var mypageManager = MyPageApiManager.instance;
        // Either flag puts a badge on the hero-ball row; HeroBallListPageScene sets
        // oneTimeShopItemShown and calls UpdateNewShopItemData when it is opened.
        var hasNewBall = mypageManager.hasNewOneTimeShopItem || mypageManager.hasNewShopItem;
        var badgeText = hasNewBall ? "!" : string.Empty;
        AddListItem("shp_listicon_01",
            "超人玉購入",
            string.Empty,
            badgeText,
            OnClickHeroBallListListItem);

        AddListItem("shp_listicon_02",
            "スタミナ回復",
            OnClickStaminaRecoveryListItem);

        // The current capacity is read when the menu is built, so this text changes only when
        // UpdateMenuList runs again.
        var heroCapacityText = string.Format("現在：最大{0}体", SceneRoot.playerDataManager.playerData.heroCapacity);
        AddListItem("shp_listicon_03",
            "超人BOX拡張",
            heroCapacityText,
            OnClickHeroBoxExpansionListItem);
        listContainer.ResetPosition();
        CommonScene.instance.UpdateBadge();

        // Campaign Banner
        InitCampaignBanner(onFinish);
    }

    void OnClickHeroBallListListItem(ListItemParam param)
    {
        ChangePageSceneWithSlideFade<HeroBallListPageScene>();
    }

    void OnClickStaminaRecoveryListItem(ListItemParam param)
    {
        ShowStaminaRecoveryConfirmWindow();
    }

    void OnClickHeroBoxExpansionListItem(ListItemParam param)
    {
        ShowHeroBoxExpansionConfirmWindow();
    }

    public void OnClickCampaignBanner(ShopData shopData)
    {
        // Has to be set before the page change, because ShopSetPageScene derives its title, data
        // and buy action from this value.
        ShopHelper.Instance.currentShopType = shopData.typeEnum;
        ChangePageSceneWithSlideFade<ShopSetPageScene>();
    }

    private void ShowStaminaRecoveryConfirmWindow()
    {
        // When stamina is full, only an information message is shown; no confirmation or heal
        // request follows.
        if (SceneRoot.playerDataManager.playerData.isStaminaFull)
        {
            MessageWindowScene.Open("スタミナMAX", "スタミナがMAXのため\n回復の必要はありません",
                new Button.Params("O K"));
        }
        else
        {
            LargeMessageWindowScene.Open("スタミナ回復", "icn_chojindama",
                "超人玉を1個使用して、\nスタミナを全回復できます。\n\nスタミナを回復しますか？"
                , new Button.Params("キャンセル"),
                new Button.Params("O K", CallStaminaHealIfNeeded));
        }
    }

    void CallStaminaHealIfNeeded()
    {
        // Only a balance of exactly zero leads to the shortage window, whose OK moves to
        // HeroBallListPageScene; any other value sends the heal request.
        if (SceneRoot.playerDataManager.playerData.crystal == 0)
        {
            ShowHeroBallShorageWindow();
        }
        else
        {
            CallStaminaHeal();
        }
    }

    void CallStaminaHeal()
    {
        // Only a success callback is passed; the message appears when the response arrives.
        MypageServiceGenerated.New().StaminaHeal(
            response =>
            {
                MessageWindowScene.Open("スタミナ回復", "スタミナを回復しました",
                    new Button.Params("O K"));
            });
        return;
    }

    private void ShowHeroBoxExpansionConfirmWindow()
    {
        // The window receives the player data, the per-unit step and BattleValueData.boxMaxValue,
        // and hands the chosen cost back to CallHeroBoxExtend.
        HeroBoxEnlargeConfirmWindowScene.Open(SceneRoot.playerDataManager.playerData, HeroCapacityExpand,
            HeroCapacityMax, cost => { CallHeroBoxExtend(cost); });
    }

    void CallHeroBoxExtend(int crystalAmount)
    {
        MypageServiceGenerated.New().HeroBoxExtend(crystalAmount, response =>
        {
            // Rebuilding the menu refreshes the capacity text and requests the banners again.
            // Example: a crystalAmount of 2 gives a message of 5 × 2 = 10 slots.
            UpdateMenuList();
            MessageWindowScene.Open("超人BOX拡張", string.Format("\n超人BOXを{0}体拡張しました。", (HeroCapacityExpand * crystalAmount).ToString()),
                new Button.Params("OK"));
        });
    }

    private void ShowHeroBallShorageWindow()
    {
        MessageWindowScene.Open("超人玉が足りません", "超人玉ショップへ移動します",
            new Button.Params("キャンセル"),
            new Button.Params("O K", () => { ChangePageSceneWithSlideFade<HeroBallListPageScene>(); }));
    }

    private void InitCampaignBanner(System.Action onFinish = null)
    {
        ShopServiceGenerated.New().ShopList((ShopListResponse response) =>
        {
            var shopDataList = response.shops;
            // Logs the count before the null check below; a null shops list is logged as 0 and
            // reaches the empty branch.
            DebugScreen.Log("#SetShopDataList shopDataList.Count=" + (shopDataList == null ? 0 : shopDataList.Count));
            if (shopDataList == null || shopDataList.Count == 0)
            {
                onFinish.Call();
                return;
            }
            // Only top-campaign entries become banners, and each one is wired to
            // OnClickCampaignBanner.
            var banners = shopDataList.FindAll(shopData => shopData.isTopCampaign);
            shopListContainer.SetCampaignBanners(banners, OnClickCampaignBanner);

            onFinish.Call();
        }, (ErrorData error) =>
        {
            onFinish.Call();
        });
    }
}
