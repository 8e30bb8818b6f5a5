/*
 * Shows one hero introduction entry's name and description on a page panel; the download scene
 * assigns each generated page its entry once after building them.
 */
using UnityEngine;
using Beltelio.Scene;

public class HeroIntroductionPanel : BaseScript
{
    [SerializeField] private UILabel nameLabel;
    [SerializeField] private UILabel descriptionLabel;

    private Niku.Models.Data.HeroIntroductionData heroIntroductionData;

    public void SetHeroIntroductionData(Niku.Models.Data.HeroIntroductionData heroIntroductionData)
    {
        this.heroIntroductionData = heroIntroductionData;
        UpdateDisplay();
    }

    private void UpdateDisplay()
    {
        nameLabel.text = heroIntroductionData.name;
        descriptionLabel.text = heroIntroductionData.description;
    }
}
