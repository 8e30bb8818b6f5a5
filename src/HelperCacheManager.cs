/*
 * Caches three things per quest ID through MemCacheManager: the last helpers response, its raw
 * JSON and the time it was received. The getters return a default when nothing is cached, and
 * ClearHelpersResponseCache drops all three kinds for every quest at once.
 */
using Niku.Models.Data;
using Niku.Models.Data.Response;
using System;

/// <summary>
/// 助っ人情報を保持するMemCacheManager.
/// </summary>
public class HelperCacheManager
{
    private const string CacheCategoryHelper = "helper_cache";
    private const string CacheCategoryHelperJson = "helper_json_cache";

    /// <summary>
    /// Resolves the shared instance through SingletonContainer on each access.
    /// </summary>
    public static HelperCacheManager instance
    {
        get { return SingletonContainer.GetInstance<HelperCacheManager>(); }
    }

    /// <summary>
    /// Returns "{}" when no JSON is cached for the quest, so callers always receive a JSON object
    /// string rather than null.
    /// </summary>
    public string GetHelpersResponseJson(int questId)
    {
        string helpersResponseJson = MemCacheManager.instance.Get<string>(CacheCategoryHelperJson, questId);
        helpersResponseJson = helpersResponseJson ?? "{}";
        return helpersResponseJson;
    }

    public void SetHelpersResponseJson(int questId, string helperJson)
    {
        MemCacheManager.instance.Set(CacheCategoryHelperJson, questId, helperJson);
    }

    public HelpersResponse GetHelpersResponseCache(int questId)
    {
        // Falls back to HelpersResponseGenerated.Null rather than null when the quest has no
        // cached response.
        HelpersResponse helpersResponseCache = MemCacheManager.instance.Get<HelpersResponse>(CacheCategoryHelper, questId);
        helpersResponseCache = helpersResponseCache ?? HelpersResponseGenerated.Null;
        return helpersResponseCache;
    }

    public void SetHelpersResponseCache(int questId, HelpersResponse response)
    {
        MemCacheManager.instance.Set(CacheCategoryHelper, questId, response);
    }

    public DateTime GetLastHelpersReceivedDateTime(int questId)
    {
        // The timestamp uses the same category and quest ID as the response and differs only in
        // the DateTime type argument. With no entry it returns DateTime.MinValue, which makes any
        // elapsed-time check against now come out very large.
        var hasHelpersReceivedDateTime = MemCacheManager.instance.HasCache<DateTime>(CacheCategoryHelper, questId);
        var lastHelpersReceivedDateTime = hasHelpersReceivedDateTime ?
            MemCacheManager.instance.Get<DateTime>(CacheCategoryHelper,questId) :
            DateTime.MinValue;
        return lastHelpersReceivedDateTime;
    }

    public void SetLastHelpersReceivedDateTime(int questId, DateTime dateTime)
    {
        MemCacheManager.instance.Set(CacheCategoryHelper, questId, dateTime);
    }

    /// <summary>
    /// Each Clear call names one type, so three calls are needed. The DateTime entries in the
    /// helper category are removed separately from the responses stored there.
    /// </summary>
    public void ClearHelpersResponseCache()
    {
        MemCacheManager.instance.Clear<HelpersResponse>(CacheCategoryHelper);
        MemCacheManager.instance.Clear<string>(CacheCategoryHelperJson);
        MemCacheManager.instance.Clear<DateTime>(CacheCategoryHelper);
    }
}
