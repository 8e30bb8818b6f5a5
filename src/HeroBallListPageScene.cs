/*
 * Shows the purchasable hero-ball shop entries and runs their purchase. InitAsync toggles the
 * battle-only and non-battle objects and the list anchors from isInBattle, clears the list, asks
 * ShopHelper for the normal shop, and marks the one-time shop item as shown on MyPageApiManager.
 * The success callback starts a coroutine that fills the list with HeroBallListItem rows, each
 * carrying a purchasable flag. A row's buy press comes back to OnClickHeroBallListItem, which
 * purchases the entry and then reloads the list.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Niku.Models.Data;
using Niku.Models.Data.Response;

public class HeroBallListPageScene : PageSceneRoot
{
    [SerializeField]
    protected List<GameObject> NonBattleOnlyObjects;

    [SerializeField]
    protected List<GameObject> BattleOnlyObjects;
    [SerializeField]
    protected ListContainer listContainer;

    string ageRange = "over20";
    
    #region PageSceneRoot 実装
    public override string pageCode
    {
        get { return "cjd-a001"; }
    }

    public override System.Type defaultGroupScene
    {
        get { return typeof (ShopGroupScene); }
    }

    public override System.Type defaultTransitionSource
    {
        get { return typeof(ShopMenuPageScene); }
    }

    /// <summary>
    /// The shared common scene is hidden while the page is opened inside the battle group.
    /// </summary>
    public override bool isShowCommonScene
    {
        get { return !isInBattle; }
    }

    public override string pageTitle
    {
        get { return "超人玉購入"; }
    }
    #endregion

    private static bool isInBattle
    {
        // Compares the current group scene's name with the GameGroupScene type name, and is
        // evaluated again on every read.
        get { return SceneRoot.sceneManager.currentGroupScene.name == typeof(GameGroupScene).Name;}
    }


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
        BackPageScene();
    }

    public override void InitAsync(System.Action onComplete)
    {
        BattleOnlyObjects.ForEach(aObj => aObj.gameObject.SetActive(HeroBallListPageScene.isInBattle));
        NonBattleOnlyObjects.ForEach(aObj => aObj.gameObject.SetActive(!HeroBallListPageScene.isInBattle));
        
        // Both anchors follow the same flag: in battle the panel uses offsets -103 and 0, outside
        // it -243 and 250; UpdateAnchors applies them straight away.
        this.listContainer.panel.topAnchor.absolute = HeroBallListPageScene.isInBattle ? -103 : -243;
        this.listContainer.panel.bottomAnchor.absolute = HeroBallListPageScene.isInBattle ? 0 : 250;
        this.listContainer.panel.UpdateAnchors();
        
        this.listContainer.Clear();
        // Any failure, local or API, returns to the previous page; base.InitAsync below runs right
        // after this request is started rather than inside its callbacks.
        ShopHelper.Instance.InitShop(ShopData.ShopTypes.Normal,
            onFailure: () => { BackPageScene(); },
            onSuccess:  (shopDataList) => { 
                            SetShopDataList(shopDataList);
                        },
            onApiFailure: (error) => { BackPageScene(); } );

		MyPageApiManager mypageManager = MyPageApiManager.instance;
        mypageManager.oneTimeShopItemShown = true;
        mypageManager.UpdateNewShopItemData();

        base.InitAsync(onComplete);
    }

    void SetShopDataList(List<ShopData> shopDataList)
    {
        StartCoroutine(SetShopDataListExec(shopDataList));
    }

    IEnumerator SetShopDataListExec(List<ShopData> shopDataList)
    {
        DebugScreen.Log("#SetShopDataListExec -in-");

        listContainer.Clear();
        // Waits one frame after clearing before any rows are added.
        yield return null;

        int paidCrystalAmount = SceneRoot.playerDataManager.playerData.paidCrystal;
        int paidCrystalLimit = BattleValueData.paidCrystalLimit;

        foreach (ShopData aShopData in shopDataList)
        {
            // ShopMenuPageScene turns entries with this flag into campaign banners instead.
            if (aShopData.isTopCampaign) continue; //キャンペーンの場合リストに表示しない
            // Example: holding 90 paid crystals with a limit of 100, an entry of amount 10 gives
            // 100 and is purchasable, while one of amount 11 gives 101 and is not.
            int afterAmount = paidCrystalAmount + aShopData.amount;

            bool isCanPurchase = false;
            if (afterAmount <= paidCrystalLimit) isCanPurchase = true;

            HeroBallListItem.ItemParam itemParam = new HeroBallListItem.ItemParam(aShopData, isCanPurchase);
            ListItemParam listItemParam = new ListItemParam(itemParam, OnClickHeroBallListItem);
            // HeroBallListItem.OnClickBuyButton invokes onClickButton1, so the handler is also
            // assigned to that field explicitly.
            listItemParam.onClickButton1 = OnClickHeroBallListItem;

            listContainer.Add<ListItemBase>(listItemParam);
        }
    }

    // 戻る
    public void OnClickBackButton()
    {
        BackPageScene();
    }

    public void OnClickSettlementButton()
    {
        WebViewPageScene.ShowSettlement();
    }

    // 特商法
    public void OnClickTokushouButton()
    {
        WebViewPageScene.ShowTokushou();
    }

    // 超人玉リストクリック
    public void OnClickHeroBallListItem(ListItemParam listItemParam)
    {
        ShopData shopData = ((HeroBallListItem.ItemParam)listItemParam.itemValue).shopData;
        Debug.Log(name + "#OnClickBuyButton shopData.name=" + shopData.name);

        ShopHelper.Instance.Purchase(shopData,
            (ShopPurchaseResponse response) =>
            {
                // Runs before the completion message; the message's OK button fetches the shop
                // list again and rebuilds the rows through SetShopDataList, so every purchasable
                // flag is recomputed.
                SceneRoot.myPageApiManager.UnmarkMypageApiCalled();
                MessageWindowScene.Open("購入完了", "超人玉を購入しました。",
                    new Button.Params("OK",
                    () =>
                    {
                        ShopHelper.Instance.GetShopDataList(SetShopDataList, null);
                    }));
            },
            (bool isApiError) =>
            {
                DebugScreen.Log("OnClickHeroBallListItem isApiError = " + isApiError);
                // Every purchase failure, API or not, clears the battle section data and jumps to
                // the title page.
                SectionDataManager.instance.battleSectionData.ClearBattleData();
                Beltelio.Singleton<SceneManager>.Instance.JumpPageSceneWithBlackOut<TitlePageScene>();
        });
    }
}
