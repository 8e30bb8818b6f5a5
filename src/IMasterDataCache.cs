/*
 * A cache for one master data table that reports its local and server versions and availability,
 * with steps to load, copy from another cache, update, save and clear.
 */
using System;

public interface IMasterDataCache
{
    Type tableType { get; }
    string tableName { get; }
    string version { get; }
    bool isUpToDate { get; }
    string versionOnServer { get; }
    bool isAvailableOnServer { get; }
    bool isAvailableLocally { get; }

    /// <summary>
    /// Loadが即時実行ではなかったり、manualなロードになっている場合はtrue
    /// </summary>
    bool isDeferredLoad { get; }

    void LoadObjectFrom(IMasterDataCache otherCache);
    void Load();
    void UpdateAndSave();
    void WarmUpCache();
    void SetDataList();
    void Clear();
}
