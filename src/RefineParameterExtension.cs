/*
 * Stores active refine parameters and an on flag in PlayerPrefs via PlayerPrefsX, under separate
 * "hc" and "default" keys for hero collection and other sort-filter modes. The dictionary is
 * cached and reloaded when the mode changes.
 */
using System.Collections.Generic;
using System.Linq;
using Niku.Models.Data;

public static class RefineParameterExtension
{
	private static bool isHeroCollectionCache;

	private static Dictionary<int, bool> _refineActiveDictPlayerPrefs = new Dictionary<int, bool>();

	private static string keyMode
	{
		get { return currentIsHeroCollection ? "hc" : "default"; }
	}

	private static string refineActiveKey
	{
		get { return string.Format("refine_active_dict_{0}", keyMode); }
	}

	private static string isRefineOnKey
	{
		get { return string.Format("is_refine_on_{0}", keyMode); }
	}

	public static Dictionary<int, bool> refineActiveDictPlayerPrefs
	{
		get
		{
			// An empty cache also forces a reload, so an empty stored dictionary is read from
			// PlayerPrefs on every access.
			if (_refineActiveDictPlayerPrefs.Count == 0 || isHeroCollectionCache != currentIsHeroCollection)
			{
				isHeroCollectionCache = currentIsHeroCollection;
				_refineActiveDictPlayerPrefs = PlayerPrefsX.LoadDict<int, bool>(refineActiveKey);
			}
			return _refineActiveDictPlayerPrefs;
		}
		set
		{
			_refineActiveDictPlayerPrefs = value;
			PlayerPrefsX.SaveDict(refineActiveKey, _refineActiveDictPlayerPrefs);
		}
	}

	public static bool isRefineOn
	{
		get { return PlayerPrefsX.GetBool(isRefineOnKey); }
		set { PlayerPrefsX.SetBool(isRefineOnKey, value); }
	}

	public static int refineCount
	{
		get { return AbilityCategoryData.GetListCount(); }
	}

	private static bool currentIsHeroCollection
	{
		get { return AbstractSortFilteringManager.currentPageSortFilteringMode == SortFilteringMode.HeroCollection; }
	}

	public static void SetRefineActiveList(int refineParameter, bool isActive)
	{
		// Editing a copy and assigning it through the setter is what persists the change; mutating
		// the returned dictionary directly would change only the in-memory cache and would not be
		// saved.
		var dic = new Dictionary<int, bool>(refineActiveDictPlayerPrefs);
		if (refineActiveDictPlayerPrefs.ContainsKey(refineParameter))
		{
			dic[refineParameter] = isActive;
		}
		else
		{
			dic.Add(refineParameter, isActive);
		}
		refineActiveDictPlayerPrefs = dic;
		// isRefineOn becomes true while at least one parameter is active: {3:true,5:false} gives
		// true, and {3:false} gives false.
		isRefineOn = refineActiveDictPlayerPrefs.Any(r => r.Value);
	}

	public static List<int> GetActivedRefineList()
	{
		var rst = new List<int>();
		foreach (var item in refineActiveDictPlayerPrefs)
		{
			if (item.Value)
			{
				rst.Add(item.Key);
			}
		}
		return rst;
	}
}
