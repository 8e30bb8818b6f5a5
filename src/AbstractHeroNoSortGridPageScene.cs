/*
 * Hero grid page without sorting: it switches the sort panel tab off, reloads always show the
 * plain grid of the freshly filtered box list, and icons show Kizuna without attribute masks.
 */
using System.Collections.Generic;
using Niku.Models.Data;

public class AbstractHeroNoSortGridPageScene : AbstractHeroGridPageScene 
{
	public override void InitWithParam(object sceneParam)
	{
		sortModePanel.ChangeTab(false);
		base.InitWithParam(sceneParam);
	}

	protected override void ReloadPlayerHeroListData(List<PlayerHeroData> playerHeroDatas)
	{
		heroGridContainer.Clear();
		heroAbilityGridContainer.Clear();
		heroGridContainer.scrollView.OnScrollBar();
		ShowNormalGridContainer(filteredPlayerHeroData);
	}

	protected override void UpdatePlayerHeroGridIcon (PlayerHeroGridIcon playerHeroGridIcon)
	{
		playerHeroGridIcon.SetAttributeMask (false);
		playerHeroGridIcon.SetSortParameter (SortParameter.None, LevelParameterPanel.MainLabelShowType.Kizuna);
	}
}
