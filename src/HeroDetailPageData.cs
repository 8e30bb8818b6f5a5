/*
 * Holds the hero and display mode for the detail page. The mode is fixed at construction, while
 * the hero can be replaced, as after a favourite toggle.
 */
using Niku.Models.Data;

public class HeroDetailPageData
{
	public PlayerHeroData playerHeroData { get; private set; }
	public HeroDetailPageMode mode { get; private set; }

	public HeroDetailPageData(PlayerHeroData playerHeroData, HeroDetailPageMode mode)
	{
		this.playerHeroData = playerHeroData;
		this.mode = mode;
	}

	public void SetPlayerHeroData(PlayerHeroData playerHeroData)
	{
		this.playerHeroData = playerHeroData;
	}
}
