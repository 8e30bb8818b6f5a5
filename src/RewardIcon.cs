/*
 * Shows one reward as a capsule, hero icon, material icon, battle-serif sprite or generic sprite,
 * chosen from the reward's item type, with its description underneath. Every icon is hidden first,
 * so a reused component shows only the current reward.
 */
using Niku.Models;
using Niku.Models.Data;
using UnityEngine;

public class RewardIcon: Beltelio.Scene.BaseScript
{
    private const int BATTLESERIF_WIDTH = 145;
    private const int BATTLESERIF_HEIGHT = 134;

    [SerializeField]
    private CapsuleIcon capsuleIcon;
    [SerializeField]
    private HeroIcon heroIcon;
    [SerializeField]
    private MaterialIcon materialIcon;
    [SerializeField]
    private UISprite iconSprite;
    [SerializeField]
    private UILabel descriptionLabel;
    [SerializeField]
    private UISprite serifSprite;

    private const string BattleSerifIconSpriteNameFormat = "battleserif_type_icon_{0}";

    private RewardData rewardData;

    public string labelText { get { return descriptionLabel.text; } }

    public void SetRewardData(RewardData rewardData, bool isShowHero = false)
    {
        this.rewardData = rewardData;

        capsuleIcon.gameObject.SetActive(false);
        if(heroIcon != null) heroIcon.gameObject.SetActive(false);
        materialIcon.gameObject.SetActive(false);
        iconSprite.gameObject.SetActive(false);
        if (serifSprite != null) serifSprite.gameObject.SetActive(false);

        // A null reward leaves all icons hidden and the description label unchanged.
        if (rewardData == null)
        {
            return;
        }

        Debug.Log("itemType=" + rewardData.itemType + " itemId=" + rewardData.itemId + " itemAmount=" + rewardData.itemAmount + " itemOptJson=" + rewardData.itemOptJson);

        if(rewardData.itemTypeEnum == ItemType.Hero)
        {
            // Heroes appear as a capsule by default. With isShowHero set but no heroIcon assigned,
            // nothing is shown.
            if (!isShowHero)
            {
                capsuleIcon.SetHeroData(rewardData.heroData);// 図鑑からの場合のみカプセル表示
                capsuleIcon.gameObject.SetActive(true); 
            }
            else if (heroIcon != null)
            {
                heroIcon.SetHeroData(rewardData.heroData);
                heroIcon.gameObject.SetActive(true);
            }
        }
        else if (rewardData.itemTypeEnum == ItemType.Material)
        {
            materialIcon.SetMaterialData(rewardData.materialData);
            materialIcon.gameObject.SetActive(true);
        }
        else if ((int)rewardData.itemTypeEnum == 0)//isEmpty 
        {
            // Item type 0 shows no icon, though the description is still written.
            iconSprite.gameObject.SetActive(false);
        }
        else if(rewardData.itemTypeEnum == ItemType.BattleSerif)
        {
            if (serifSprite != null)
            {
                var serifData = BattleSerifData.GetDataById(rewardData.itemId);
                BattleSerifIconHelper.SetSprite(serifSprite, serifData);
                // A fixed size of 145 by 134 replaces the sprite's own dimensions.
                serifSprite.width = BATTLESERIF_WIDTH;
                serifSprite.height = BATTLESERIF_HEIGHT;
                serifSprite.gameObject.SetActive(true);
            }
        }
        else
        {
            Debug.LogWarning("iconSprite.atlas.isAssetBundleLoaded : " + iconSprite.atlas.isAssetBundleLoaded);
            // The scale is captured now and restored after MakePixelPerfect in the load callback,
            // so the icon keeps its layout scale.
            Vector3 curScale = iconSprite.transform.localScale;
            this.iconSprite.OnLoadAtlasComplete = () =>
            {
                this.iconSprite.MakePixelPerfect();
                this.iconSprite.transform.localScale = curScale;
            };
    
            this.iconSprite.spriteName = rewardData.iconSpriteName;
            this.iconSprite.gameObject.SetActive(true);
        }

        // The description is written for every non-null reward, whatever its type.
        descriptionLabel.text = rewardData.description;
    }

    public void NormalizeIconsSize()
    {
        heroIcon.transform.localScale = Vector3.one;
        materialIcon.transform.localScale = Vector3.one;
        // Hero, material and the icon sprite's parent go back to unit scale, while the capsule and
        // the icon sprite get fixed reductions of 0.75 and 0.8.
        capsuleIcon.transform.localScale = new Vector3(0.75f, 0.75f, 1.0f);
        iconSprite.GetParent().transform.localScale = Vector3.one;
        iconSprite.transform.localScale = new Vector3(0.8f, 0.8f, 1.0f);
    }
}
