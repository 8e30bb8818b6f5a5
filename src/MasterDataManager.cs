/*
 * Keeps the game's master data in memory, stores it on disk as per-table caches plus an encrypted
 * version file, and decides when it must be fetched again. LoadFromCache runs DoLoadFromCache on a
 * worker thread, which builds a fresh MasterData from the caches on disk and installs it through
 * DoSetMasterData without saving it again. SetMasterData installs server data and saves it.
 * needsUpdate compares the stored version with ApplicationLogic's and checks every cache for
 * staleness, and ClearCache wipes the in-memory caches and the files. Static locks guard the
 * version value, cache loading and the success flag shared between threads.
 */
using System.Threading;
using System;
using System.Collections;
using System.IO;
using System.Text;
using System.Collections.Generic;
using System.Linq;
using MiniJSON;
using GooglePlayGames.OurUtils;
using Niku;
using Niku.Models;
using Niku.Models.Data;
using Beltelio;
using Beltelio.Util;
using UnityEngine;

public class MasterDataManager : AbstractDataManager
{
    /// <summary>
    /// Backing field for masterData; the getter creates an empty instance on first read if nothing
    /// has been installed yet.
    /// </summary>
    private Niku.Models.Data.MasterData _masterData;
    private const string MasterDataVersionFile = "mcache_meta";
    private const string MasterDataVersionKey = "YOUR_MASTER_DATA_VERSION_KEY";
    private static readonly object _masterDataVersionSyncLock = new object();
    /// <summary>
    /// In-memory copy of the version held in the encrypted file; null means it has not been read
    /// yet or is not available.
    /// </summary>
    private static string _masterDataVersion = null;
    public static string masterDataVersion
    {
        get
        {
            lock (_masterDataVersionSyncLock)
            {
                // Only a non-null value is cached, so while the file is missing or empty every
                // read tries the file again.
                if (_masterDataVersion != null)
                {
                    return _masterDataVersion;
                }
                try
                {
                    if (CryptFileUtil.HasDataFile(MasterDataVersionFile))
                    {
                        byte[] data = CryptFileUtil.ReadDataFile(MasterDataVersionFile, MasterDataVersionKey);
                        // An empty file counts the same as a missing one and leaves the version
                        // null.
                        if (data != null && data.Length > 0)
                        {
                            _masterDataVersion = Encoding.UTF8.GetString(data);
                        }
                    }
                }
                catch (Exception e)
                {
                    DebugScreen.LogError(e.ToString());
                    // A read or decryption failure leaves the version null, so needsUpdate sees a
                    // mismatch with any non-null server version.
                    _masterDataVersion = null;
                }
                DebugScreen.Log("#MasterDataVersion.get: " + (_masterDataVersion ?? "NULL"));
                return _masterDataVersion;
            }
        }
        set
        {
            lock (_masterDataVersionSyncLock)
            {
                try
                {
                    // The memory copy is updated only after the write succeeds; a null value makes
                    // GetBytes throw and takes the catch path.
                    byte[] data = Encoding.UTF8.GetBytes(value);
                    CryptFileUtil.WriteDataFile(data, MasterDataVersionFile, MasterDataVersionKey);
                    _masterDataVersion = value;
                    DebugScreen.Log("#MasterDataVersion.set: " + _masterDataVersion);
                }
                catch (Exception e)
                {
                    DebugScreen.LogError(e.ToString());
                    // On failure both the memory copy and the file are dropped, so the next read
                    // returns null rather than a value that was never written.
                    _masterDataVersion = null;
                    if (CryptFileUtil.HasDataFile(MasterDataVersionFile))
                    {
                        CryptFileUtil.DeleteDataFile(MasterDataVersionFile);
                    }
                }
            }
        }
    }

    public static MasterDataManager instance
    {
        get { return SingletonContainer.GetInstance<MasterDataManager>(); }
    }

    public Niku.Models.Data.MasterData masterData
    {
        get
        {
            // An empty MasterData is created on first access, so callers such as
            // GetObsoleteCacheList can read caches before anything has been loaded.
            if (_masterData == null)
            {
                DebugScreen.Log("MasterData NEW");
                _masterData = new Niku.Models.Data.MasterData();
            }
            return _masterData;
        }

        private set
        {
            DebugScreen.Log("MasterData REPLACED");
            _masterData = value;
        }
    }

    public static bool needsUpdate
    {
        get
        {
            // Example: both versions are "12" and no cache is obsolete, so result stays true and
            // the property returns false; with one stale cache, Count is 1, result becomes false
            // and an update is reported.
            bool result = ApplicationLogic.instance.masterDataVersion == masterDataVersion;
            result &= instance.GetObsoleteCacheList().Count == 0;
            return !result;
        }
    }

    public MultiDictionary<int, TagSpecialMapHeroData> heroIdTagSpecialMapHeroDictionary = 
        new MultiDictionary<int, TagSpecialMapHeroData>();

    /// <summary>
    /// Set by DoSetMasterData once data is installed, and reset by ClearData.
    /// </summary>
    public bool isLoaded { get; private set; }

    public override void ClearData()
    {
        isLoaded = false;
        heroIdTagSpecialMapHeroDictionary.Clear();
        base.ClearData();
    }

    /// <summary>
    /// Installs data received from the server and always saves it; a null tableNames replaces
    /// everything, otherwise only the named tables are merged.
    /// </summary>
    public void SetMasterData(Niku.Models.Data.MasterData masterData, IEnumerable<string> tableNames = null)
    {
        DoSetMasterData(masterData, tableNames, saveCache: true);
    }

    private void DoSetMasterData(Niku.Models.Data.MasterData masterData, IEnumerable<string> tableNames, bool saveCache)
    {
        DebugScreen.Log("#SetMasterData: start");
        var begin = DateTime.Now;
        DebugScreen.LogError(tableNames != null ? "load list length = " + tableNames.Count().ToString() : "load all");
        // A null tableNames means a full replace. ClearData resets isLoaded and the derived hero
        // lookup, SetDataLists prepares the new object before it becomes current, and SaveCache
        // then writes the version and every table when saveCache is set. Loads from cache pass
        // false because the data has just come from disk.
        if (tableNames == null)
        {
            // 全部読み替え
            ClearData();
            masterData.SetDataLists();
            instance.masterData = masterData;
            if (saveCache)
            {
                SaveCache();
            }
        }
        else
        {
            // 指定分のみ置き換え
            foreach (var tableName in tableNames)
            {
                // For each name, the current table is cleared by its table type, and then Merge
                // copies that table from the incoming object.
                ClearTableData(this.masterData.GetCacheByTableName(tableName).tableType);
                this.masterData.Merge(masterData, tableName);
            }
            if (saveCache)
            {
                // Only the merged tables are written back, and the version file is left unchanged
                // on this path, unlike SaveCache.
                for (int i = 0; i < this.masterData.caches.Length; i++)
                {
                    if (tableNames.Contains(this.masterData.caches[i].tableName))
                    {
                        this.masterData.caches[i].UpdateAndSave();
                    }
                }
            }
        }

        isLoaded = true;

        // The notification reset is posted to the game thread because this method also runs on the
        // worker thread started by LoadFromCache.
        PlayGamesHelperObject.RunOnGameThread(() =>
        {
            //after master data load all reset push notification
            LocalNotificationHelper.ResetAllLocalPushNotification();
        });
        DebugScreen.Log("#SetMasterData: done in " + (DateTime.Now - begin).TotalMilliseconds + "ms");
    }

    /// <summary>
    /// Collects every cache that is either absent on disk or out of date; an empty list means all
    /// tables are usable locally.
    /// </summary>
    public List<IMasterDataCache> GetObsoleteCacheList()
    {
        List<IMasterDataCache> list = new List<IMasterDataCache>();
        for (int i = 0; i < masterData.caches.Length; i++)
        {
            if (!masterData.caches[i].isAvailableLocally || !masterData.caches[i].isUpToDate)
            {
                list.Add(masterData.caches[i]);
            }
        }
        return list;
    }

    private void SaveCache()
    {
        DebugScreen.Log("#SaveCache: start");
        if(masterData == null)
        {
            return;
        }
        var begin = DateTime.Now;
        // The version is written before the caches and is taken from ApplicationLogic, so
        // needsUpdate matches it afterwards.
        masterDataVersion = ApplicationLogic.instance.masterDataVersion;
        for (int i = 0; i < masterData.caches.Length; i++)
        {
            masterData.caches[i].UpdateAndSave();
        }
        DebugScreen.Log("#SaveCache: done in " + (DateTime.Now - begin).TotalMilliseconds + "ms");
    }

    public static void LoadEnemyAttackData()
    {
        instance.masterData.LoadEnemyAttackPattern();
    }

    /// <summary>
    /// _cachedMasterDataSyncLock serializes cache loading in DoLoadFromCache; _successFlagSyncLock
    /// guards the isSuccess flag shared between the two callbacks of LoadFromCache.
    /// </summary>
    private static readonly object _cachedMasterDataSyncLock = new object();
    private static readonly object _successFlagSyncLock = new object();

    /// <summary>
    /// Clears each in-memory cache, deletes the version file, then deletes the MasterData*.dat and
    /// mcache*.dat files in the document folder. Any exception stops the remaining deletions, is
    /// logged and reported, and in debug builds is also posted through NPHelper.
    /// </summary>
    public static void ClearCache()
    {
        try
        {
            if (instance.masterData != null)
            {
                for (int i = 0; i < instance.masterData.caches.Length; i++)
                {
                    instance.masterData.caches[i].Clear();
                }
            }
            CryptFileUtil.DeleteDataFile(MasterDataVersionFile);
            var directoryInfo = new DirectoryInfo(TextFileUtil.DocumentPath());
            var files = directoryInfo.GetFiles("MasterData*.dat");
            for (var i = 0; i < files.Length; i++)
            {
                files[i].Delete();
            }
            var files2 = directoryInfo.GetFiles("mcache*.dat");
            for (var i = 0; i < files2.Length; i++)
            {
                files2[i].Delete();
            }
        }
        catch (Exception e)
        {
            DebugScreen.LogError(e.ToString());
            Debug.LogError(e.ToString());
            if (Config.isDebug)
            {
                DebugStaticCoroutine.DoCoroutine(NPHelper.Send("Unity Debug環境でエラー出てるよ", e.ToString()));
            }
            Crittercism.LogHandledException(e);
        }
    }

    /// <summary>
    /// Builds a new MasterData from disk rather than touching the current one. Caches that exist
    /// and are up to date are warmed up and kept, and the rest go to invalidCaches. Kept caches
    /// that are not deferred are loaded under the lock, and a load that throws adds that cache to
    /// invalidCaches. The result is installed with saveCache false in both outcomes.
    /// </summary>
    private static void DoLoadFromCache(out List<IMasterDataCache> invalidCaches)
    {
        DebugScreen.Log("#LoadCachedMasterData: start");
        var begin = DateTime.Now;

        List<IMasterDataCache> cacheableList = new List<IMasterDataCache>();
        invalidCaches = new List<IMasterDataCache>();

        Niku.Models.Data.MasterData data = new Niku.Models.Data.MasterData();
        for (int i = 0; i < data.caches.Length; i++)
        {
            if (data.caches[i].isAvailableLocally && data.caches[i].isUpToDate)
            {
                data.caches[i].WarmUpCache();
                cacheableList.Add(data.caches[i]);
            }
            else
            {
                invalidCaches.Add(data.caches[i]);
            }
        }

        lock (_cachedMasterDataSyncLock)
        {
            for (int i = 0; i < cacheableList.Count; i++)
            {
                // Deferred tables are not loaded here and do not count as invalid.
                if (cacheableList[i].isDeferredLoad)
                {
                    DebugScreen.Log("-deferred: " + cacheableList[i].tableName);
                    continue;
                }

                DebugScreen.Log("-loading: " + cacheableList[i].tableName);
                try
                {
                    cacheableList[i].Load();
                }
                catch (Exception e)
                {
                    invalidCaches.Add(cacheableList[i]);
                    DebugScreen.LogError("MasterDataManager.LoadFromCache FAILED: " + cacheableList[i].tableName);
                    DebugScreen.LogError(e.ToString());
                }
            }
        }

        if (invalidCaches.Count == 0)
        {
            DebugScreen.LogError("All caches are valid");
            instance.DoSetMasterData(data, null, saveCache: false);
        }
        else
        {
            DebugScreen.LogError("Invalid caches count = " + invalidCaches.Count);
            for (int i = 0; i < invalidCaches.Count; i++)
            {
                // 失敗があったキャッシュはオンメモリから除外
                cacheableList.Remove(invalidCaches[i]);
            }
            instance.DoSetMasterData(data, null, saveCache: false);
        }

        DebugScreen.Log("#LoadCachedMasterData: done in " + (DateTime.Now - begin).TotalMilliseconds + "ms");
    }

    /// <summary>
    /// Runs DoLoadFromCache on a worker thread, then in the second callback calls onSuccess only if
    /// no cache was invalid, and otherwise passes the invalid list to onFailure. If loading throws,
    /// every cache file is deleted through ClearCache and onFailure receives null. Both callbacks
    /// are invoked without a null check.
    /// </summary>
    public static void LoadFromCache(Action onSuccess, Action<List<IMasterDataCache>> onFailure)
    {
        List<IMasterDataCache> invalidCacheList = new List<IMasterDataCache>();

        DebugScreen.Log("MasterDataManager.LoadFromCache " + masterDataVersion);

        bool isSuccess = false;

        ThreadManager.instance.RunAsync(
            // 裏スレ
            () =>
            {
                try
                {
                    DoLoadFromCache(out invalidCacheList);

                    lock (_successFlagSyncLock)
                    {
                        // Example: two invalid caches give Count 2, so isSuccess is false and
                        // onFailure receives those two caches.
                        isSuccess = invalidCacheList != null && invalidCacheList.Count == 0;
                    }

                    DebugScreen.Log("MasterDataManager.LoadFromCache SUCCESS");
                }
                catch (Exception e)
                {
                    isSuccess = false;
                    invalidCacheList = null;
                    DebugScreen.LogError("MasterDataManager.LoadFromCache FAILED");
                    DebugScreen.LogError(e.ToString());
                    ClearCache();
                }
            },
            // 表スレ
            () =>
            {
                bool _isSuccess = false;
                lock (_successFlagSyncLock)
                {
                    _isSuccess = isSuccess;
                }
                if (_isSuccess)
                {
                    onSuccess();
                }
                else
                {
                    onFailure(invalidCacheList);
                }
            },
            true,
            ShieldLoadingType.Long,
            System.Threading.ThreadPriority.Normal);
    }
}
