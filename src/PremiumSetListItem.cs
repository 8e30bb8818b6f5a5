/*
 * Displays one selectable hero of the premium set and exposes its two SlideAbleLabel fields
 * through slideAbleLabels. SetUp takes the ItemParams from ListItemParam.itemValue and looks the
 * hero up by id to fill the icon, the name and the title label. A buy press calls the owner's
 * onSelect callback. A long press on the icon opens the hero detail page, built from the item's
 * option JSON.
 */
using System.Collections.Generic;
using Niku.Models.Data;
using Niku.Models.Data.Response;
using Holoville.HOTween;

public class PremiumSetListItem : ListItemBase
{
    public class ItemParams
    {
        public ShopData shopData;
        public int heroId;
        public string itemOptJson;

        /// <summary>
        /// Copies only heroId and itemOptJson out of selectPurchaseHeroData; PremiumSetPageScene
        /// passes the same shop entry to every row of the set.
        /// </summary>
        public ItemParams(ShopData shopData, SelectPurchaseHeroData selectPurchaseHeroData)
        {
            this.shopData = shopData;
            heroId = selectPurchaseHeroData.heroId;
            itemOptJson = selectPurchaseHeroData.itemOptJson; 
        }
    }

    [UnityEngine.SerializeField]
    HeroIcon heroIcon;

    [UnityEngine.SerializeField]
    SlideAbleLabel nameLabel;

    [UnityEngine.SerializeField]
    SlideAbleLabel descriptionLabel;

    ItemParams itemParams;

    public bool isAnimatingLabel
    {
        // True while either label sequence exists and has not completed.
        get { return isAnimatingNameLabel || isAnimatingDescriptionLabel; }
    }

    bool isAnimatingNameLabel
    {
        get { return scrollNameAnimationSeq != null && !scrollNameAnimationSeq.isComplete;}
    }

    bool isAnimatingDescriptionLabel
    {
        get { return scrollDescriptionAnimationSeq != null && !scrollDescriptionAnimationSeq.isComplete; }
    }

    Sequence scrollNameAnimationSeq;
    Sequence scrollDescriptionAnimationSeq;

    public override List<SlideAbleLabel> slideAbleLabels
    {
        // Builds a new two-element list on every read.
        get { return new List<SlideAbleLabel>() {nameLabel, descriptionLabel}; }
    }

    public override void SetUp(ListItemParam listItemParam)
    {
        base.SetUp(listItemParam);
        this.itemParams = (ItemParams) listItemParam.itemValue;

        UpdateDisplay();
    }

    public override void OnDestroy()
    {
        // Both sequences are killed before base.OnDestroy, so they stop together with the row.
        if (scrollNameAnimationSeq != null)
        {
            scrollNameAnimationSeq.Kill();
        }
        
        if (scrollDescriptionAnimationSeq != null)
        {
            scrollDescriptionAnimationSeq.Kill();
        }

        base.OnDestroy();
    }

    private void UpdateDisplay()
    {
        var heroData = HeroData.GetDataById(itemParams.heroId);

        heroIcon.SetHeroData(heroData);
        nameLabel.text = heroData.name;
        descriptionLabel.text = heroData.titleName;
    }

    public void OnClickBuyButton()
    {
        listItemParam.onSelect(listItemParam);
    }

    //longpress時にHeroDetainPageSceneへ飛ばす   
    public void OnLongPressHeroIcon()
    {
        UnityEngine.Debug.Log(name + "#OnLongPressHeroIcon -in-");
        // Builds the PlayerHeroData from the icon and itemOptJson, then shows it in PlayerHero
        // mode.
        PlayerHeroData playerHeroData = SelectPurchaseHeroData.ShownPlayerHeroByData(heroIcon, itemParams.itemOptJson);
        HeroDetailPageScene.Show(playerHeroData, HeroDetailPageMode.PlayerHero, null, false);
    }
}
