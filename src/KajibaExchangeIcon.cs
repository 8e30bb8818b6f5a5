/*
 * Draws the icon for one exchange item. It picks among a material icon, a hero icon and a generic
 * icon by item type. Each set call first hides all three and then shows at most one, so a reused
 * instance never keeps the previous item's icon. A null item leaves all three hidden. A long press
 * opens hero details only when the flag passed in the last set call allows it.
 */
using UnityEngine;
using Niku.Models.Data;

public class KajibaExchangeIcon : Beltelio.Scene.BaseScript
{
    [SerializeField]
    private MaterialIcon materialIcon;

    [SerializeField]
    private HeroIcon heroIcon;
    
    [SerializeField]
    private OtherIcon otherIcon; // そのほか。新アイテムがファイル名で降ってきた場合はこれを使用
    
    [SerializeField]
    private UIAtlas defaultIconAtlas;
    
    private KajibaPointExchangeItemData kajibaPointExchangeItemData; // 交換品のデータ

    /// <summary>
    /// Stays false unless a caller opts in; the list row passes true, the result window passes
    /// false.
    /// </summary>
    private bool isPossibleToSeeDetails = false; // 交換品のヒーローアイコン（大）長押しで、ヒーロー詳細を表示可能かどうか

    // 交換品をセットします
    public void SetKajibaPointExchangeItemData(KajibaPointExchangeItemData kajibaPointExchangeItemData, bool isPossibleToSeeDetails = false)
    {
        this.kajibaPointExchangeItemData = kajibaPointExchangeItemData;
        this.isPossibleToSeeDetails = isPossibleToSeeDetails;

        heroIcon    .gameObject.SetActive(false);
        materialIcon.gameObject.SetActive(false);
        otherIcon   .gameObject.SetActive(false);

        if (kajibaPointExchangeItemData == null) { return; }
        
        // アイコンを更新
        if (kajibaPointExchangeItemData.itemTypeEnum == ItemType.Material) {
            materialIcon.SetMaterialData(kajibaPointExchangeItemData.materialData);
            materialIcon.gameObject.SetActive(true);
            
        } else if (kajibaPointExchangeItemData.itemTypeEnum == ItemType.Hero) {
            heroIcon.SetHeroData(kajibaPointExchangeItemData.heroData);
            heroIcon.gameObject.SetActive(true);

        } else if (kajibaPointExchangeItemData.itemTypeEnum == ItemType.BattleSerif) {
            // Clears any pixel-perfect handler left by an earlier generic item, so it does not
            // fire on the battle-line sprite.
            otherIcon.sprite.OnLoadAtlasComplete = null;
            var battleSerifData = BattleSerifData.GetDataById(kajibaPointExchangeItemData.itemId);
            BattleSerifIconHelper.SetSprite(otherIcon.sprite, battleSerifData);
            otherIcon.gameObject.SetActive(true);

        } else {
            // Fallback for all remaining types. The handler is attached before the atlas and
            // sprite name change, so the sprite is resized once the atlas load completes.
            otherIcon.sprite.OnLoadAtlasComplete = () => 
            {
                otherIcon.sprite.MakePixelPerfect();
            };
            otherIcon.sprite.atlas = defaultIconAtlas;
            otherIcon.SetIconSpriteName(kajibaPointExchangeItemData.iconSpriteName);
            otherIcon.gameObject.SetActive(true);
        }
    }

    // 長押し時
    public void OnLongPressHeroIcon()
    {
        // Does nothing unless details were enabled.
        if (!isPossibleToSeeDetails) { return; }

        Debug.Log(name + "#OnLongPressHeroIcon -in-");

        // Builds the shown hero from the hero icon and the item's option JSON.
        PlayerHeroData playerHeroData = SelectPurchaseHeroData.ShownPlayerHeroByData(heroIcon, kajibaPointExchangeItemData.itemOptJson);
        
        HeroDetailPageScene.Show(playerHeroData, HeroDetailPageMode.PlayerHero);
    }
}
