/*
 * Shows a shop page for a single top-campaign offer. On forward entry it hides the banner and
 * description and asks ShopHelper to load the shop list. It then takes the first entry flagged as
 * top campaign and the campaign banner data tied to that entry's id. If loading fails, or either
 * lookup finds nothing, the page goes back. Buying stores a new gacha section built from the
 * campaign's gacha and the purchase result, then switches to the gacha animation page.
 */
using System;
using Beltelio;
using Niku.Models.Data;
using UnityEngine;

public class BeginnersSetPageScene : PageSceneRoot {
  [SerializeField]
  protected UITexture bannerTexture;
  [SerializeField]
  protected UILabel descriptionLabel;
  [SerializeField]
  protected GameObject descriptionWindow;
  [SerializeField]
  private UIScrollView scrollView;

  private string ageRange = "over18";

  private ShopData beginnerCampaignShopData;
  private CampaignBannerData campaignBannerData;

  public override string pageCode {
    get { return "sho-a001"; }
  }
  public override Type defaultGroupScene {
    get { return typeof(ShopGroupScene); }
  }
  public override Type defaultTransitionSource {
    get { return typeof(ShopMenuPageScene); }
  }
  public override string pageTitle {
    get { return "ビギナーズ応援セット"; }
  }

  public override void InitAsync(Action onComplete) {
    // This runs only on forward entry; coming back from another page keeps the banner and data
    // that were already loaded.
    if (isForward) {
      // These stay hidden until SetShopDataList has found both campaign records, so nothing is
      // shown half-filled while the list loads.
      bannerTexture.gameObject.SetActive(false);
      descriptionWindow.SetActive(false);
      ShopHelper.Instance.InitShop(
        () => BackPageScene(),
        (shopDataList) => { SetShopDataList(shopDataList); },
        (error) => { BackPageScene(); }
      );
    }
    // This is called at once, without waiting for the shop callbacks, so page init can finish
    // while the shop data is still on its way.
    base.InitAsync(onComplete);
  }

  private void SetShopDataList(System.Collections.Generic.List<ShopData> shopDataList) {
    // List.Find returns the first matching entry, or null when no entry is flagged.
    beginnerCampaignShopData = shopDataList.Find((shopData) => shopData.isTopCampaign);
    if (beginnerCampaignShopData == null) {
      BackPageScene();
      return;
    }
    campaignBannerData = CampaignBannerData.GetDataByShopId(beginnerCampaignShopData.id);
    if (campaignBannerData == null) {
      BackPageScene();
      return;
    }

    bannerTexture.gameObject.SetActive(true);
    descriptionWindow.SetActive(true);
    bannerTexture.SetBeginnerCampaignBannerTextures(campaignBannerData.id);
    descriptionLabel.text = campaignBannerData.description;
    scrollView.ResetPosition();
    // The vertical scroll bar is hidden after the scroll position is reset.
    scrollView.verticalScrollBar.alpha = 0.0f;
  }

  /* 「戻る」ボタンを押したときの処理 */
  public void OnClickBackButton() {
    BackPageScene();
  }

  public void OnClickSettlementButton() {
    WebViewPageScene.ShowSettlement();
  }

  public void OnClickTokushouButton() {
    WebViewPageScene.ShowTokushou();
  }

  /* 「出現確率」ボタンを押したときの処理 */
  public void OnClickGachaInfoLinkButton() {
    WebViewPageScene.ShowGachaRate(campaignBannerData.gachaId);
  }

  public void OnClickBuyButton() {
    if (HeroBoxMaxAlertHelper.ShowGachaHeroBoxMaxAlert())
      return;

    Debug.Log(name + "#OnClickBuyButton shopData.name=" + beginnerCampaignShopData.name);
    ShopHelper.Instance.Purchase(beginnerCampaignShopData, (response) => {
      SceneRoot.sectionDataManager.gachaSectionData = new GachaSectionData();
      SceneRoot.sectionDataManager.gachaSectionData.gachaData = GachaData.GetDataById(campaignBannerData.gachaId);
      // The purchase response's player, heroes and gained point are wrapped into the draw response
      // that the animation page reads.
      SceneRoot.sectionDataManager.gachaSectionData.gachaDrawResponse = Niku.Models.Data.Response.GachaDrawResponse.Create(response.player, response.heros, 0, response.gotKajibaPoint);
      ChangePageSceneWithBlackOut<GachaAnimationPageScene>();
    });
  }
}
