/*
 * Lists the heroes a premium set lets the player nominate and buys the set for the chosen one.
 * InitAsync creates the item list and fetches shop data. SetUpPremiumListItems then picks the
 * PremiumSet entry and adds one PremiumSetListItem per hero. A row press is checked against the
 * hero box limit and confirmed in PremiumSetWindowScene. Its confirm callback runs Purchase, which
 * fills the gacha section data from the purchase response and opens the gacha animation page.
 */
using System.Collections.Generic;
using Niku.Models.Data;
using Niku.Models.Data.Response;

public class PremiumSetPageScene : PageSceneRoot
{
    [UnityEngine.SerializeField]
    protected ListContainer listContainer;

    #region PageSceneRoot 

    public override string pageCode
    {
        get { return "cjd-a002"; }
    }

    public override System.Type defaultGroupScene
    {
        get { return typeof(ShopGroupScene); }
    }

    public override System.Type defaultTransitionSource
    {
        get { return typeof(ShopSetPageScene); }
    }

    public override string pageTitle
    {
        get { return "超人指名"; }
    }

    ShopData premiumShopData { get; set; }
    List<PremiumSetListItem> premiumSetListItemList;

    #endregion


    public override void InitAsync(System.Action onComplete)
    {
        // base.InitAsync runs before the shop list is requested, so completion does not wait for
        // the rows.
        base.InitAsync(onComplete);
        // Has to exist before UpdateListItems, because SetUpPremiumListItems clears and fills it.
        premiumSetListItemList = new List<PremiumSetListItem>();
        UpdateListItems();
    }

    void UpdateListItems()
    {
        ShopHelper.Instance.GetShopDataList((shopData) => { SetUpPremiumListItems(shopData); },
            error => BackPageScene()
        );
    }

    void SetUpPremiumListItems(List<ShopData> shopDataList)
    {
        listContainer.Clear();
        // Only the first PremiumSet entry is used; when there is none, the page goes back before
        // any rows are built.
        premiumShopData = shopDataList.Find((shopData) => { return (shopData.typeEnum == ShopData.ShopTypes.PremiumSet); });
        if (premiumShopData == null)
        {
            DebugScreen.Log(GetType().Name + "#SetUpPremiumListItems プレミアムのShopDataがない");
            BackPageScene();
            return;
        }
        // Cleared right after the container, so the tracked rows match the ones added below.
        premiumSetListItemList.Clear();
        foreach (var selectPurchaseHeroData in premiumShopData.heros)
        {
            var itemParams = new PremiumSetListItem.ItemParams(
                premiumShopData, 
                selectPurchaseHeroData);
                
            var listItemParam = new ListItemParam(
                itemParams, 
                OnClickPremiumSetListItem
            );

            PremiumSetListItem premiumSetListItem = listContainer.Add<PremiumSetListItem>(listItemParam);
            premiumSetListItemList.Add(premiumSetListItem);
        }
        // Started once, after every row has been added.
        listContainer.PlayTextSlideAnimation();
    }

    void Purchase(ShopData shopData, HeroData heroData)
    {
        DebugScreen.LogWarning(GetType().Name + "#Purchase\nshopData : " + shopData.id
        + "\nHeroId : " + heroData.id
        + "\n超人名 : " + heroData.name);

        // Set before the purchase request, so these static values are already in place when either
        // callback runs.
        GachaAnimation.nonFinishPremiumSetHeroId = heroData.id;
        GachaAnimation.isRestorePremiumGacha = true;

                // heroData.id is passed as the last argument, alongside the shop entry.
                ShopHelper.Instance.Purchase(shopData, (purchaseResponse) =>
                {
                    SceneRoot.sectionDataManager.gachaSectionData = new GachaSectionData();
                    // The gacha data comes from CreateGachaDataDummy with the premium nominate
                    // effect and gacha types, while the draw response is assembled from the
                    // purchase response's player, heros and gotKajibaPoint.
                    SceneRoot.sectionDataManager.gachaSectionData.gachaData = 
                    Niku.Models.Data.GachaData.CreateGachaDataDummy(BattleValueData.premiumNominateEffectType, BattleValueData.premiumNominateGachaType);
                    SceneRoot.sectionDataManager.gachaSectionData.gachaDrawResponse = 
                    Niku.Models.Data.Response.GachaDrawResponse.Create(  purchaseResponse.player
                                                                       , purchaseResponse.heros
                                                                       , 0
                                                                       , purchaseResponse.gotKajibaPoint);
                    ChangePageSceneWithBlackOut<GachaAnimationPageScene>();  
                }
                , (isApiError) =>
                {
                    DebugScreen.Log(GetType().Name + "#Purchase OnPurchaseFailed isApiError = " + isApiError);
                    // An API error sends the player to the title page; any other failure only
                    // returns to the previous page.
                    if (isApiError == true)
                    {
                        Beltelio.Singleton<SceneManager>.Instance.JumpPageSceneWithBlackOut<TitlePageScene>();
                    }
                    else
                    {
                        BackPageScene();
                    }
                }, heroData.id);

    }

    public void OnClickSettlementButton()
    {
        WebViewPageScene.ShowSettlement();
    }

    public void OnClickTokushouButton()
    {
        WebViewPageScene.ShowTokushou();
    }

    // プレミアムセットリストのクリック
    public void OnClickPremiumSetListItem(ListItemParam listItemParam)
    {
        var itemParam = (PremiumSetListItem.ItemParams) listItemParam.itemValue;
        var heroData = HeroData.GetDataById(itemParam.heroId);
        DebugScreen.Log(name + "#OnClickPremiumSetListItem\nHeroId : " + itemParam.heroId
        + "\n超人名 : " + heroData.name);

        // 超人BOXが最大数数に達しているかをチェックする
        if (HeroBoxMaxAlertHelper.ShowGachaHeroBoxMaxAlert()) return;

        PremiumSetWindowScene.Open(heroData, () => { this.Purchase(itemParam.shopData, heroData); }, null);
    }
}
