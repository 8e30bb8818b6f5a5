/*
 * Lists the player's heroes in a material box grid page. ShowMaterialGridContainer runs the base
 * display first. While the hero toggle is on, it points the current page's scroll view at the
 * ability grid when refine is on, or else at the hero grid. It then fills the material grid from
 * the collection that matches the selected material toggle. In awakening mode, icons are drawn
 * through UpdatePlayerHeroGridIcon in a plain state with a kizuna label. OnClickHeroIcon opens the
 * hero detail page only for icons in the Default state.
 */
using Niku.Models.Data;

public class HeroListPageScene : AbstractMaterialBoxGridPageScene
{
    public override string pageCode { get { return "scj-a001"; } }

    // デフォルトのグループ
    public override System.Type defaultGroupScene { get { return typeof(HeroGroupScene); } }

    // デフォルトの遷移元
    public override System.Type defaultTransitionSource { get { return typeof(HeroMenuPageScene); } }

    // ページのタイトル
    public override string pageTitle { get { return "所持超人"; } }

    protected override void ShowMaterialGridContainer()
    {
        base.ShowMaterialGridContainer();
        if (heroToggleManager.IsHeroSelected)
        {
            if (isRefineOn)
            {
                Beltelio.Singleton<SceneManager>.Instance.currentPageScene.SceneScrollView = heroAbilityGridContainer.scrollView;
            }
            else
            {
                Beltelio.Singleton<SceneManager>.Instance.currentPageScene.SceneScrollView = heroGridContainer.scrollView;
            }
        }

        // The material toggles are checked in the order sale, enhancement, awakening. If none of
        // them is on, no new data list is set on the material grid.
        if (heroToggleManager.IsSaleMaterialSelected)
        {
            heroMaterialGridContainer.SetDataList(saleMaterialDict, new System.Action<ListItemParam>(OnClickHeroIcon), UpdateMaterialsItem);
        }
        else if (heroToggleManager.IsEnhancementMaterialSelected)
        {
            heroMaterialGridContainer.SetDataList(enhancementHeroTypeInMaterialPlayerHeroDataList, new System.Action<ListItemParam>(OnClickHeroIcon), UpdateMaterialsItem);
        }
        else if (heroToggleManager.IsAwakingMaterialSelected)
        {
            heroMaterialGridContainer.SetDataList(awakePlayerHeroDataDict, new System.Action<ListItemParam>(OnClickHeroIcon), UpdatePlayerHeroGridIcon);
        }

        // Runs for every toggle state, after any data list change, so item positions follow the
        // current widgets.
        heroMaterialGridContainer.RecalculateAllItemPositionByWidget();
    }

    protected override void UpdatePlayerHeroGridIcon(PlayerHeroGridIcon playerHeroGridIcon)
    {
        // 昇華パネルの場合は特殊表示
        if (heroToggleManager.IsAwakingMaterialSelected)
        {
            playerHeroGridIcon.SetState(PlayerHeroGridIcon.State.Default);
            playerHeroGridIcon.SetSortParameter(SortParameter.None, LevelParameterPanel.MainLabelShowType.Kizuna);
        }
        else
        {
            base.UpdatePlayerHeroGridIcon(playerHeroGridIcon);
        }
    }

    protected override void OnClickHeroIcon(PlayerHeroGridIcon playerHeroGridIcon)
    {
        // もう選択できない場合はなにもしない
        bool canSelectMaterial = 
            playerHeroGridIcon.state == PlayerHeroGridIcon.State.Default;
        // Icons in any other state are ignored, and the base click handler is not run for them.
        if (!canSelectMaterial)
        {
            return;
        }
        base.OnClickHeroIcon(playerHeroGridIcon);

        // 超人詳細画面表示
        if (playerHeroGridIcon.playerHeroData.heroData.isEnhancementMaterial || 
            playerHeroGridIcon.playerHeroData.heroData.isSaleHero)
        {
            // 絆を最大にする
            PlayerHeroData playerHeroData = playerHeroGridIcon.playerHeroData;
            playerHeroData.kizuna = playerHeroData.heroData.maxKizuna;

            HeroDetailPageScene.Show(playerHeroData, HeroDetailPageMode.HeroCollection, null, true, false);
        }
        else
        {
            HeroDetailPageScene.Show(playerHeroGridIcon.playerHeroData, HeroDetailPageMode.PlayerHero, null, true, false);
        }
    }
}
