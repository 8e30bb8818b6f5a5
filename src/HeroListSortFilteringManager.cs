/*
 * Sets up the shared hero sorting base for the hero list: the key strings the base uses, hero
 * attribute as the default order, the sort choices this list offers, and the sort itself. The
 * instance property goes through SingletonContainer, so callers reach one shared manager instead
 * of creating their own. Sorting uses PlayerHeroDataComparer with the base's current
 * sortParameter.
 */
using System.Collections.Generic;

public class HeroListSortFilteringManager : AbstractHeroSortFilteringManager
{
	public static HeroListSortFilteringManager instance
	{
		get { return SingletonContainer.GetInstance<HeroListSortFilteringManager>(); }
	}

	protected override string sortParameterKey
	{
		get { return "niku_hero_sort_parameter"; }
	}

	protected override string sortAttributeKeyFormat
	{
		// Format string with one {0} slot, so each value placed in it yields a separate key.
		get { return "niku_hero_sort_attribute_{0}"; }
	}

	protected override SortParameter defaultSortParameter
	{
		get { return SortParameter.HeroAttribute; }
	}

	protected override List<SortParameter> GetSelectableSortParameterList()
	{
		// A new list is built on each call, so a caller that edits it does not change later
		// results.
		List<SortParameter> selectableSortParameterList = new List<SortParameter>() {
			SortParameter.Favorite,
			SortParameter.Level,
			SortParameter.Rarity,
			SortParameter.HeroAttribute,
			SortParameter.Hp,
			SortParameter.Attack,
			SortParameter.Kizuna,
			SortParameter.Combo,
			SortParameter.GetAt,
			SortParameter.Ability,
			SortParameter.HeroGroup,
			SortParameter.HeroNo,
			SortParameter.Equipment,
			SortParameter.ReflectAndPierce,
		};
		return selectableSortParameterList;
	}
	protected override List<Niku.Models.Data.PlayerHeroData> SortPlayerHeroDataList(List<Niku.Models.Data.PlayerHeroData> playerHeroDataList)
	{
		// Sorting a copy leaves the caller's list in its order; List.Sort is not stable, so heroes
		// the comparer ranks equal may change places.
		List<Niku.Models.Data.PlayerHeroData> sortedPlayerHeroDataList = new List<Niku.Models.Data.PlayerHeroData>(playerHeroDataList);
		sortedPlayerHeroDataList.Sort(new PlayerHeroDataComparer(this.sortParameter));
		return sortedPlayerHeroDataList;
	}
}
