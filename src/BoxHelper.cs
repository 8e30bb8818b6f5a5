/*
 * Keeps lazily built, cached views of the player's heroes split into four boxes: type 1 heroes,
 * awake material, enhancement material and sale. Each box is filtered from
 * PlayerHeroData.GetDataList() on first read and reused until ClearCache resets all four at once.
 * The count properties read through the list properties, so asking for a count also builds that
 * box. Only the awake box is sorted when built; the Compare methods give orders that callers can
 * pass to List.Sort.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Niku.Models.Data;

/// <summary>
/// BOXごとの超人リストと並び替え
/// </summary>
public static class BoxHelper
{
    // === キャッシュ ===
    /// <summary>
    /// ボックスフラグ
    /// </summary>	
    public static bool isClearCacheFlag = false;

    /// <summary>
    /// Null means not yet built; each getter fills its field on first access and then returns the
    /// same List instance, so changes to the player's heroes show up only after ClearCache.
    /// </summary>
    private static List<PlayerHeroData> _heroBoxPlayerHeroDataList = null;
    private static List<PlayerHeroData> _awakeMaterialBoxPlayerHeroDataList = null;
    private static List<PlayerHeroData> _enhancementMaterialBoxPlayerHeroDataList = null;
    private static List<PlayerHeroData> _saleBoxPlayerHeroDataList = null;

    // === フィルタリング用パブリック変数 ===
    /// <summary>
    /// 超人BOX
    /// </summary>	
    public static List<PlayerHeroData> heroBoxPlayerHeroDataList
    {
        get
        {
            if (_heroBoxPlayerHeroDataList == null)
            {
                // The hero box keeps only entries whose hero data type is 1, while the material
                // and sale boxes filter on boolean flags of the hero data instead.
                _heroBoxPlayerHeroDataList = PlayerHeroData.GetDataList().Where(f => f.heroData.type == 1).ToList();
            }
            return _heroBoxPlayerHeroDataList;
        }
    }

    /// <summary>
    /// 覚醒BOX
    /// </summary>	
    public static List<PlayerHeroData> awakeMaterialBoxPlayerHeroDataList
    {
        get
        {
            if (_awakeMaterialBoxPlayerHeroDataList == null)
            {
                _awakeMaterialBoxPlayerHeroDataList = PlayerHeroData.GetDataList().Where(f => f.heroData.isAwakeMaterial).ToList();
                // Sorted once at build time with CompareAwakePlayerHeroData, and that order holds
                // until the cache is cleared.
                _awakeMaterialBoxPlayerHeroDataList.Sort(CompareAwakePlayerHeroData);
            }
            return _awakeMaterialBoxPlayerHeroDataList;
        }
    }

    /// <summary>
    /// 強化BOX
    /// </summary>	
    public static List<PlayerHeroData> enhancementMaterialBoxPlayerHeroDataList
    {
        get
        {
            if (_enhancementMaterialBoxPlayerHeroDataList == null)
            {
                _enhancementMaterialBoxPlayerHeroDataList = PlayerHeroData.GetDataList().Where(f => f.heroData.isEnhancementMaterial).ToList();
            }
            return _enhancementMaterialBoxPlayerHeroDataList;
        }
    }

    /// <summary>
    /// 売却BOX
    /// </summary>	
    public static List<PlayerHeroData> saleBoxPlayerHeroDataList
    {
        get
        {
            if (_saleBoxPlayerHeroDataList == null)
            {
                _saleBoxPlayerHeroDataList = PlayerHeroData.GetDataList().Where(f => f.heroData.isSaleHero).ToList();
            }
            return _saleBoxPlayerHeroDataList;
        }
    }

    /// <summary>
    /// 超人BOX所特チェック中のカウント数
    /// </summary>	
    public static int heroBoxCount
    {
        get
        {
            return heroBoxPlayerHeroDataList.Count;
        }
    }

    /// <summary>
    /// 覚醒BOX所特チェック中のカウント数
    /// </summary>	
    public static int awakeMaterialBoxCount
    {
        get
        {
            return awakeMaterialBoxPlayerHeroDataList.Count;
        }
    }

    /// <summary>
    /// 強化BOX所特チェック中のカウント数
    /// </summary>	
    public static int enhancementMaterialBoxCount
    {
        get
        {
            return enhancementMaterialBoxPlayerHeroDataList.Count;
        }
    }

    /// <summary>
    /// 売却BOX所特チェック中のカウント数
    /// </summary>	
    public static int saleMaterialBoxCount
    {
        get
        {
            return saleBoxPlayerHeroDataList.Count;
        }
    }

    /// <summary>
    /// キャッシュをクリアする
    /// </summary>
    public static void ClearCache()
    {
        // Drops all four lists together, so the next read of any box or count rebuilds it from the
        // current data list.
        _heroBoxPlayerHeroDataList = null;
        _awakeMaterialBoxPlayerHeroDataList = null;
        _enhancementMaterialBoxPlayerHeroDataList = null;
        _saleBoxPlayerHeroDataList = null;
    }
    #region Compare

    // 覚醒素材キャラ用の判定値（id順、同じidならkizunaの大きい順）
    public static int CompareAwakePlayerHeroData(PlayerHeroData x, PlayerHeroData y)
    {
        // Ids are compared first; kizuna, largest first, decides only between equal ids.
        int idCompare = x.heroData.id.CompareTo(y.heroData.id);
        if (idCompare != 0)
        {
            return idCompare;
        }
        // The arguments are swapped so that larger kizuna comes first: for the same id with kizuna
        // 5 and 3, this gives 3.CompareTo(5) = -1 and places the kizuna 5 entry ahead.
        return y.kizuna.CompareTo(x.kizuna);
    }

    // 強化BOXキャラソート用の判定値（属性の比較が入る）
    public static int CompareEnhancementMaterial(PlayerHeroData x, PlayerHeroData y)
    {
        int xPriority = 0;
        int yPriority = 0;
        // A lower attribute gets a 10-point pull to the front, and rarity then sorts highest
        // first. For x with attribute 1 and rarity 3 against y with attribute 2 and rarity 5, the
        // result is (0 - 10) + (5 - 3) = -8, so x comes first; a rarity gap above 10 outweighs the
        // attribute order.
        if (x.heroAttribute < y.heroAttribute)
        {
            xPriority = 10;
        }
        else if (x.heroAttribute > y.heroAttribute)
        {
            yPriority = 10;
        }
        return (yPriority - xPriority) + (y.rarity - x.rarity);
    }

    // 強化BOX一括売却用の判定値
    public static int CompareEnhancementMaterialBulkSale(PlayerHeroData x, PlayerHeroData y)
    {
        // Ascending rarity dominates at 100 per step, and ascending attribute breaks ties at 5 per
        // step. With equal rarity, x attribute 3 and y attribute 1 give 0 - (1 - 3) * 5 = 10, so y
        // comes first.
        return (x.rarity - y.rarity) * 100 - ((int)y.heroAttribute - (int)x.heroAttribute) * 5;
    }
    #region // 売却バルク選択リスト用の並び替え
    // 一括売却ソートの場合はレアリティ優先
    public static int CompareSaleMaterialBulkSale(PlayerHeroData x, PlayerHeroData y)
    {
        // Lowest rarity first; equal rarity returns 0, which leaves the relative order of those
        // entries to List.Sort.
        return (x.rarity - y.rarity);
    }
    #endregion

    // 売却BOXキャラソート用の判定値
    public static int CompareSaleMaterial(PlayerHeroData x, PlayerHeroData y)
    {
        // Highest rarity first, the reverse of the bulk-sale order above.
        return y.rarity - x.rarity;
    }

    #endregion Compare

}
