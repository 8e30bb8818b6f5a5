/*
 * Fills a hero detail panel from one PlayerHeroData. SetPlayerHeroData stores the data and at once
 * redraws every bound widget through UpdateDisplay. The icon, type sprite and text labels are set
 * directly, and the three stat rows share SetParameterLabel, which colours the main value and
 * shows the bonus. The light mask, the bonus labels and the ability, special and combo widgets are
 * null-checked, so the panel also works in layouts that leave them unassigned.
 */
using UnityEngine;
using Niku.Models.Data;
using Beltelio.Scene;
using Niku.Service;

public class AwakeHeroPanel : BaseScript
{
    [SerializeField]
    private PlayerHeroIcon playerHeroIcon;
    /// <summary>
    /// Forwards to the icon's own level label, so it only works once playerHeroIcon is assigned.
    /// </summary>
    public UILabel levelLabel { get { return playerHeroIcon.LevelLabel; } }
    [SerializeField]
    protected UnityEngine.GameObject lightMask;
    [SerializeField]
    private UISprite typeSprite;
    [SerializeField]
    private UILabel kizunaLabel;
    [SerializeField]
    private UILabel hpLabel;
    [SerializeField]
    private UILabel hpBonusLabel;
    [SerializeField]
    private UILabel attackLabel;
    [SerializeField]
    private UILabel attackBonusLabel;
    [SerializeField]
    private UILabel speedLabel;
    [SerializeField]
    private UILabel speedBonusLabel;
    [SerializeField]
    private UILabel abilityNameLabel;   
    [SerializeField]
    private UILabel specialNameLabel;  
    [SerializeField]
    private UILabel comboNameLabel;
    [SerializeField]
    private UISprite comboSprite;

    private PlayerHeroData playerHeroData;
    
    public void SetPlayerHeroData(PlayerHeroData playerHeroData)
    {
        this.playerHeroData = playerHeroData;
        UpdateDisplay();
    }

    private void UpdateDisplay()
    {
        playerHeroIcon.SetPlayerHeroData(playerHeroData, true, false);
        playerHeroIcon.Icon.gameObject.SetActive(true);

        // The mask is hidden first and shown again only when the hero's collection status is
        // anything other than Collected.
        if(lightMask != null) 
        {
            lightMask.SetActive(false);

            var aCollectionStatus = playerHeroData.collectionStatus;
            if(aCollectionStatus != PlayerHeroCollectionData.Status.Collected) { lightMask.SetActive(true); }
        }

        typeSprite.spriteName = AttackTypeExtension.GetIconSpriteName(playerHeroData.attackTypeEnum);
        kizunaLabel.text = playerHeroData.kizunaText;

        var heroData = playerHeroData.heroData;
        // Each stat row gets its value at the current level, the actual bonus, the hero's maximum
        // bonus and whether the matching up item is equipped.
        SetParameterLabel(hpLabel, hpBonusLabel, playerHeroData.hpAtThisLevel, playerHeroData.actualHpBonus, heroData.maxHpBonus, playerHeroData.isEquippedHpUp);
        SetParameterLabel(attackLabel, attackBonusLabel, playerHeroData.attackAtThisLevel, playerHeroData.actualAttackBonus, heroData.maxAttackBonus, playerHeroData.isEquippedAttackUp);
        SetParameterLabel(speedLabel, speedBonusLabel, playerHeroData.speedAtThisLevel, playerHeroData.actualSpeedBonus, heroData.maxSpeedBonus, playerHeroData.isEquippedSpeedUp);

        if(abilityNameLabel != null) { abilityNameLabel.text = playerHeroData.abilityName; }
        if(specialNameLabel != null) { specialNameLabel.text = playerHeroData.specialData.nameNoReturn; }
        if(comboNameLabel != null) { comboNameLabel.text = playerHeroData.comboData.name; }
        if(comboSprite != null) { ComboIconHelper.SetSpriteName(comboSprite, playerHeroData.comboData); }
    }

    /// <summary>
    /// The main value turns green when the up item is equipped and white otherwise. The bonus label
    /// reads "+N" and is shown only when N &gt; 0. Its colour tween is rewound, then runs only once
    /// the bonus reaches the maximum: bonus 30 with max 30 animates, while bonus 20 with max 30
    /// stays still.
    /// </summary>
    private void SetParameterLabel(UILabel mainLabel, UILabel bonusLabel, int mainValue, int bonusValue, int maxBonusValue, bool isEquippedUp)
    {
        mainLabel.text = mainValue.ToString();
        mainLabel.color = isEquippedUp ? UnityEngine.Color.green : UnityEngine.Color.white;

        if(bonusLabel != null) 
        {
            bonusLabel.text = "+" + bonusValue;
            bonusLabel.gameObject.SetActive(bonusValue > 0);
            var aTweenColor = bonusLabel.GetComponent<TweenColor>();
            if(aTweenColor != null)
            {
                aTweenColor.tweenFactor = 0;
                aTweenColor.enabled = bonusValue >= maxBonusValue;
            }
        }        
    }
}
