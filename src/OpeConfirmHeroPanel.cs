/*
 * Fills a confirmation panel for one player hero: its icon, attack-type sprite, and kizuna, HP,
 * attack and speed text. SetPanelData stores the hero and redraws at once, so the panel changes
 * only when it is called again.
 */
using Niku.Models.Data;
using UnityEngine;

public class OpeConfirmHeroPanel : Beltelio.Scene.BaseScript
{
    [SerializeField] private PlayerHeroIcon playerHeroIcon;

    [SerializeField] private UISprite typeSprite;
    [SerializeField] private UILabel kizunaLabel;
    [SerializeField] private UILabel hpLabel;
    [SerializeField] private UILabel attackLabel;
    [SerializeField] private UILabel speedLabel;

    private PlayerHeroData playerHeroData;

    public void SetPanelData(PlayerHeroData playerHeroData)
    {
        this.playerHeroData = playerHeroData;

        UpdateDisplay();
    }

    private void UpdateDisplay()
    {
        playerHeroIcon.SetPlayerHeroData(playerHeroData);
        // These run after SetPlayerHeroData, so they take effect on top of whatever that call set
        // on the equip badge and the icon object.
        playerHeroIcon.HideEquipIcon();
        playerHeroIcon.Icon.gameObject.SetActive(true);

        typeSprite.spriteName = playerHeroData.attackTypeEnum.GetIconSpriteName();
        kizunaLabel.text = playerHeroData.kizunaText;
        hpLabel.text = playerHeroData.hp.ToString();
        attackLabel.text = playerHeroData.attack.ToString();
        speedLabel.text = playerHeroData.speed.ToString();
    }
}
