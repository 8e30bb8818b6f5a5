/*
 * Shows the banner and description of a campaign set shop and starts its purchase. The shop type
 * comes from ShopHelper.currentShopType, set by ShopMenuPageScene. It decides the title, which
 * entry is looked up, the button text and what the buy button does. On a forward visit InitAsync
 * hides the content and loads the shop. SetShopDataList then resolves the campaign entry and its
 * CampaignBannerData before showing them, and a missing entry or banner returns to the previous
 * page. A beginner set is bought here and opens the gacha animation, while a premium set moves on
 * to PremiumSetPageScene.
 */
using UnityEngine;

public class ShopSetPageScene : PageSceneRoot
{
    [SerializeField]
    protected UITexture bannerTexture;

    // 商品説明
    [SerializeField]
    protected UILabel descriptionLabel;

    // 商品説明エリアボタン
    [SerializeField]
    private UILabel buttonLabel;

    // 商品説明
    [SerializeField]
    protected GameObject descriptionWindow;

    [SerializeField]
    private UIScrollView scrollView;

    // ガチャ確率リンク
    [SerializeField]
    private GameObject gachaInfoLinkGameObject;

    Niku.Models.Data.ShopData campaignShopData;
    Niku.Models.Data.CampaignBannerData campaignBannerData;

    string ageRange = "over20";

    #region PageScene 実装

    public override string pageCode
    {
        get { return "sho-a001"; }
    }

    public override System.Type defaultGroupScene
    {
        get { return typeof (ShopGroupScene); }
    }

    public override System.Type defaultTransitionSource
    {
        get { return typeof (ShopMenuPageScene); }
    }

    public override string pageTitle
    {
        get
        {
            // Any type other than the two sets gives an empty title.
            return isBeginnersSetShop ? "ビギナーズ応援セット"
                : isPremiumSetShop ? "プレミアム超人指名セット" : string.Empty;
        }
    }

    #endregion

    private Niku.Models.Data.ShopData.ShopTypes currentShopType
    {
        get { return ShopHelper.Instance.currentShopType; }
    }

    private bool isBeginnersSetShop
    {
        get { return currentShopType == Niku.Models.Data.ShopData.ShopTypes.BeginnerSet; }
    }

    private bool isPremiumSetShop
    {
        get { return currentShopType == Niku.Models.Data.ShopData.ShopTypes.PremiumSet; }
    }

    public override void InitAsync(System.Action onComplete)
    {
        // When not moving forward, no data is requested and the fields keep their earlier values.
        if (isForward)
        {
            // Hidden until SetShopDataList has both the entry and its banner data, so they stay
            // hidden if the load fails.
            bannerTexture.gameObject.SetActive(false);
            descriptionWindow.SetActive(false);
            ShopHelper.Instance.InitShop(currentShopType,
                onFailure: () => { BackPageScene(); },
                onSuccess: (shopDataList) =>
                {
                    SetShopDataList(shopDataList);
                },
                onApiFailure: (error) => { BackPageScene(); });
        }

        // Called right after the request starts, not from its callbacks.
        base.InitAsync(onComplete);
    }

    void SetShopDataList(System.Collections.Generic.List<Niku.Models.Data.ShopData> shopDataList)
    {
        DebugScreen.Log(GetType().Name + "#SetShopDataList -in- " + currentShopType);

        // For any other shop type neither branch assigns, so campaignShopData keeps its earlier
        // value, which is null on a fresh page, and the null check below decides.
        if (isBeginnersSetShop)
        {
            // A beginner set must also be flagged as top campaign; a premium set only needs the
            // type; in both cases the first match is used.
            campaignShopData = shopDataList.Find((shopData) =>
                shopData.typeEnum == Niku.Models.Data.ShopData.ShopTypes.BeginnerSet
                && shopData.isTopCampaign == true);
        }
        else if (isPremiumSetShop)
        {
            campaignShopData = shopDataList.Find((shopData) =>
                shopData.typeEnum == Niku.Models.Data.ShopData.ShopTypes.PremiumSet);
        }

        if (campaignShopData == null)
        {
            DebugScreen.LogError(GetType().Name + "#SetShopDataList campaignShopData == null");
            BackPageScene();
            return;
        }

        // Looked up by the shop entry's id; it supplies the texture id, the description and the
        // gacha id used later.
        campaignBannerData = Niku.Models.Data.CampaignBannerData.GetDataByShopId(campaignShopData.id);

        if (campaignBannerData == null)
        {
            DebugScreen.LogError(GetType().Name + "#SetShopDataList campaignBannerData == null");
            BackPageScene();
            return;
        }

        bannerTexture.gameObject.SetActive(true);
        descriptionWindow.SetActive(true);
        bannerTexture.SetBeginnerCampaignBannerTextures(campaignBannerData.id);
        descriptionLabel.text = campaignBannerData.description;
        buttonLabel.text = isBeginnersSetShop ? "購入" : "超人指名";
        // The gacha-rate link is shown only for the beginner set, the only purchase here that uses
        // campaignBannerData.gachaId for the gacha.
        gachaInfoLinkGameObject.SetActive(isBeginnersSetShop);

        this.scrollView.ResetPosition();
        // After the position reset, the scrollbar starts fully transparent.
        this.scrollView.verticalScrollBar.alpha = 0;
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

    // ガチャ確率リンク
    public void OnClickGachaInfoLinkButton()
    {
        // Relies on campaignBannerData having been set by a successful SetShopDataList.
        WebViewPageScene.ShowGachaRate(campaignBannerData.gachaId);
    }

    // 購入
    public void OnClickBuyButton()
    {
        // When the shop type is neither set, the press does nothing.
        if (isBeginnersSetShop)
        {
            OnClickBuyBeginnersSet();
        }
        else if (isPremiumSetShop)
        {
            OnClickPremiumSet();
        }
    }

    private void OnClickPremiumSet()
    {
        ChangePageSceneWithSlideFade<PremiumSetPageScene>();
    }

    private void OnClickBuyBeginnersSet()
    {
        DebugScreen.Log(GetType().Name + "#OnClickBuyBeginnersSet -in-");

        // 超人BOXが最大数数に達しているかをチェックする
        if (HeroBoxMaxAlertHelper.ShowGachaHeroBoxMaxAlert()) return;

        // Set before the request, so the restore values are in place whichever callback runs.
        GachaAnimation.nonFinishBeginnersGachaId = campaignBannerData.gachaId;
        GachaAnimation.isRestoreBeginnersGacha = true;

        ShopHelper.Instance.Purchase(campaignShopData, purchaseResponse =>
        {
            DebugScreen.Log(GetType().Name + "#OnClickBuyBeginnersSet onPurchaseSuccess");
            SceneRoot.sectionDataManager.gachaSectionData = new GachaSectionData();
            // Unlike the premium set, the gacha data is the real entry for the banner's gachaId.
            SceneRoot.sectionDataManager.gachaSectionData.gachaData =
                Niku.Models.Data.GachaData.GetDataById(campaignBannerData.gachaId);
            SceneRoot.sectionDataManager.gachaSectionData.gachaDrawResponse =
                Niku.Models.Data.Response.GachaDrawResponse.Create(purchaseResponse.player,
                    purchaseResponse.heros, 0, purchaseResponse.gotKajibaPoint);
            ChangePageSceneWithBlackOut<GachaAnimationPageScene>();
        },
        isApiError =>
        {
            DebugScreen.Log(GetType().Name + "#OnClickBuyBeginnersSet isApiError = " + isApiError);
            // API errors jump to the title page; other failures return to the previous page.
            if (isApiError)
            {
                Beltelio.Singleton<SceneManager>.Instance.JumpPageSceneWithBlackOut<TitlePageScene>();
            }
            else
            {
                BackPageScene();
            }
        });
    }
}
