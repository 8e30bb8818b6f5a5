/*
 * Shows the player's current helper heroes for the six-star and five-star slots, and sends taps
 * either to editing or to the detail view. InitAsync fetches the top six-star and five-star heroes
 * from the player data manager, caches them in two fields and gives each to its parameter panel.
 * The click handlers pass the cached hero to the edit page, with a flag that is true only for the
 * six-star slot. Long presses open the hero detail page.
 */
using System;
using Niku.Models.Data;
using UnityEngine;
using Beltelio;
using Beltelio.Scene;

public class DeckHelperDataPageScene : PageSceneRoot
{
    [SerializeField]
    private AbstractHeroDetailParameterPanel sixStarHeroDetailParameter;
    [SerializeField]
    private AbstractHeroDetailParameterPanel fiveStarHeroDetailParameter;

    /// <summary>
    /// Filled in InitAsync; the click and long-press handlers read these cached values, so they
    /// show the state as of the page's initialisation.
    /// </summary>
    private PlayerHeroData sixDeckHeroData;
    private PlayerHeroData fiveDeckHeroData;

    public override string pageCode { get { return "spt-b001"; } }
    public override Type defaultGroupScene { get { return typeof(HeroGroupScene); } }
    public override Type defaultTransitionSource { get { return typeof(HeroMenuPageScene); } }

    public override string pageTitle
    {
        get
        {
            return "フレンド使用超人編成";
        }
    }

    public override void InitAsync(Action onComplete)
    {
        base.InitAsync(onComplete);

        sixDeckHeroData = SceneRoot.playerDataManager.GetMaxSixStar();
        fiveDeckHeroData = SceneRoot.playerDataManager.GetMaxFiveStar();

        sixStarHeroDetailParameter.SetPlayerHeroData(sixDeckHeroData);
        fiveStarHeroDetailParameter.SetPlayerHeroData(fiveDeckHeroData);
    }

    public override void StartScene()
    {
        base.StartScene();
        PanelMissionHelper.RequestPanelMissionAchieve(14);
    }

    public void OnClickSixStarHero()
    {
        DeckHelperDataEditPageScene.SceneParams param = new DeckHelperDataEditPageScene.SceneParams(sixDeckHeroData, true);
        ChangePageSceneWithSlideFade<DeckHelperDataEditPageScene>(param);
    }

    public void OnClickFiveStarHero()
    {
        DeckHelperDataEditPageScene.SceneParams param = new DeckHelperDataEditPageScene.SceneParams(fiveDeckHeroData, false);
        ChangePageSceneWithSlideFade<DeckHelperDataEditPageScene>(param);
    }

    public void OnLongPressSixStarIcon()
    {
        ShowDetailPage(PlayerHelperDeckData.GetSixStarId(), sixDeckHeroData);
    }

    public void OnLongPressFiveStarIcon()
    {
        ShowDetailPage(PlayerHelperDeckData.GetFiveStarId(), fiveDeckHeroData);
    }

    private void ShowDetailPage(long starId, PlayerHeroData playerHeroData)
    {
        // The stored helper-deck id is only checked against zero: when it is zero a long press
        // opens nothing, otherwise the cached hero is shown.
        if (starId != 0)
        {
            HeroDetailPageScene.Show(playerHeroData, HeroDetailPageMode.PlayerHero, null, true);
        }
    }
}
