/*
 * Process-wide in-memory store of objects, grouped into buckets by a key built from the value type
 * and a category string, with each bucket holding values by integer key. Buckets are created on
 * first use, and Clear empties one without removing it.
 */
using Beltelio;
using System.Collections.Generic;
using UnityEngine;

public class MemCacheManager
{

    public static MemCacheManager instance {
        get {
            return SingletonContainer.GetInstance<MemCacheManager>();
        }
    }


    //カテゴリキーでディレクトリが分けられてるようなもの
    // string categoryKey : Dictionary<int, object>
    Dictionary<string, Dictionary<int, object>> cacheCategoryDictionary = new Dictionary<string, Dictionary<int, object>>();

    Dictionary<int, object> GetCacheDict<T>(string category)
    {
        string categoryKey = GetCategoryKey<T>(category);
        if (cacheCategoryDictionary.ContainsKey(categoryKey) == false) {
            cacheCategoryDictionary[categoryKey] = new Dictionary<int, object>();
        }
        return cacheCategoryDictionary[categoryKey];
    }

    /// <summary>
    /// Example: T = int and category "rank" give "System.Int32_rank", so the same category under
    /// different types uses separate buckets.
    /// </summary>
    string GetCategoryKey<T>(string category)
    {
        return typeof(T).ToString() + "_" + category;
    }

    //指定のカテゴリに特定のデータが入っているかどうか
    public bool HasCache<T>(string category, int key = 0)
    {
        return GetCacheDict<T>(category).ContainsKey(key);
    }

    //指定のカテゴリに特定のデータが入っていれば出力、入っていなければnull
    public T Get<T>(string category, int key = 0)
    {
        // A missing key returns default(T), which is null only for reference and nullable types.
        return HasCache<T>(category, key) ? (T)GetCacheDict<T>(category)[key] : default(T);
    }

    //指定のカテゴリに特定のデータを入れる（上書きされる）
    public void Set<T>(string category, int key, T val)
    {
        GetCacheDict<T>(category)[key] = val;
    }

    /// <summary>
    /// Stores under key 0, the default key of Get and HasCache.
    /// </summary>
    public void Set<T>(string category, T val)
    {
        GetCacheDict<T>(category)[0] = val;
    }

    //指定のカテゴリのキャッシュを削除する
    public void Clear<T>(string category)
    {
        GetCacheDict<T>(category).Clear();
    }
}
