/*
 * Caches entity collections in memory, indexed per entity type and per named key, plus a separate
 * cache of arbitrary lists keyed by string. Set methods clear one index and refill it, Add methods
 * merge into it, and Get methods read from it. All of them reach the index through GetKeyDataDict,
 * which creates an empty SortedDictionary the first time a type and key name are seen. Lookups
 * that miss return whatever AbstractEntity.GetNullObject gives for the type. The Id-based methods
 * are shortcuts that use the key name "Id" with each entity's id.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Niku.Models.Data;

/// <summary>
/// データマネージャーのベース
/// </summary>
public abstract class AbstractDataManager
{
    /// <summary>
    /// Outer key is the entity type and inner key is the index name, such as "Id". Each value is an
    /// IDictionary&lt;D, T&gt; stored untyped, so indexes with int, long and string keys can sit
    /// side by side.
    /// </summary>
    private Dictionary<Type, Dictionary<string, IDictionary>> strKeyDataDictContainer = new Dictionary<Type, Dictionary<string, IDictionary>>();

    /// <summary>
    /// Lists built by callers through GetListFromCacheOrCreate, kept until ClearData.
    /// </summary>
    private Dictionary<string, IList> dataListCacheDictionary = new Dictionary<string, IList>();

    /// <summary>
    /// インスタンス初期化
    /// </summary>
    protected AbstractDataManager()
    {
    }

    /// <summary>
    /// MasterDataManager
    /// </summary>
    protected MasterDataManager masterDataManager
    {
        // Returns the shared instance on every access, so subclasses need no field of their own.
        get { return MasterDataManager.instance; }
    }

    /// <summary>
    /// PlayerDataManager
    /// </summary>
    protected PlayerDataManager playerDataManager
    {
        get { return PlayerDataManager.instance; }
    }
    /// <summary>
    /// SectionDataManager
    /// </summary>
    protected SectionDataManager sectionDataManager
    {
        get { return SectionDataManager.instance; }
    }
    /// <summary>
    /// Drops every index and cached list; the next access to any index recreates it empty.
    /// </summary>
    public virtual void ClearData()
    {
        this.strKeyDataDictContainer.Clear();
        this.dataListCacheDictionary.Clear();
    }

    public void ClearTableData(Type tableType)
    {
        // Removes every key-name index of one entity type and leaves other types and the list
        // cache alone; an unknown type is ignored.
        if (this.strKeyDataDictContainer.ContainsKey(tableType))
        {
            this.strKeyDataDictContainer[tableType].Clear();
        }
    }

    /// <summary>
    /// Shared by the int-id and long-id methods, so a given entity type must be stored with either
    /// int or long ids, because the stored index is cast to one key type.
    /// </summary>
    private const string KeyNameId = "Id";

    // 内部管理Dictionaryを取得
    private IDictionary<D, T> GetKeyDataDict<T, D>(string keyName, IDictionary initDictionary)
    {
        Type type = typeof(T);

        // initDictionary is used only when no index exists yet for this type and key name. Callers
        // pass a fresh SortedDictionary each time, so every index keeps its keys in ascending
        // order.
        if (!this.strKeyDataDictContainer.ContainsKey(type))
        {
            var newKeyDataDict = new Dictionary<string, IDictionary>();
            newKeyDataDict[keyName] = initDictionary;
            this.strKeyDataDictContainer[type] = newKeyDataDict;
        }

        if (!this.strKeyDataDictContainer[type].ContainsKey(keyName))
        {
            this.strKeyDataDictContainer[type][keyName] = initDictionary;
        }

        // A key name must always be used with the same key type D for a given T; reusing one name
        // with int and then string keys makes this cast throw.
        return (IDictionary<D, T>)this.strKeyDataDictContainer[type][keyName];
    }

    private void SetDataListByKey<T, D>(string keyName, ICollection<T> dataCollection, Func<T, D> getKeyValue)
    {
        IDictionary<D, T> dataDictionary = this.GetKeyDataDict<T, D>(keyName, new SortedDictionary<D, T>());

        // Clearing before adding makes Set a full replacement: entities missing from the new
        // collection leave the index.
        dataDictionary.Clear();

        this.AddDataListByKey<T, D>(keyName, dataCollection, getKeyValue);
    }

    private void AddDataListByKey<T, D>(string keyName, ICollection<T> dataCollection, Func<T, D> getKeyValue)
    {
        // A null collection is logged and treated as empty, so the index is still created.
        if (dataCollection == null)
        {
            Debug.LogError("AddDataListByIntKey " + typeof(T).Name + " dataCollection is null");
            dataCollection = new List<T>();
        }

        IDictionary<D, T> dataDictionary = this.GetKeyDataDict<T, D>(keyName, new SortedDictionary<D, T>());

        foreach (T data in dataCollection)
        {
            // The indexer is used instead of Add, so a later entity with the same key overwrites
            // an earlier one rather than throwing.
            dataDictionary[getKeyValue(data)] = data;
        }
    }

    private T GetDataByKey<T, D>(string keyName, D keyValue)
        where T : AbstractEntity, IdentifiableEntity, new()
    {
        IDictionary<D, T> dataDictionary = this.GetKeyDataDict<T, D>(keyName, new SortedDictionary<D, T>());

        // A missing key does not throw; it falls through to the type's null object.
        if (dataDictionary.ContainsKey(keyValue))
        {
            return dataDictionary[keyValue];
        }

        return AbstractEntity.GetNullObject<T>();
    }

    /// <summary>
    /// Same lookup as GetDataByKey, but constrained to IdentifiableLongEntity for tables keyed by
    /// long ids.
    /// </summary>
    private T GetDataByKeyLong<T, D>(string keyName, D keyValue)
        where T : AbstractEntity, IdentifiableLongEntity, new()
    {
        IDictionary<D, T> dataDictionary = this.GetKeyDataDict<T, D>(keyName, new SortedDictionary<D, T>());

        if (dataDictionary.ContainsKey(keyValue))
        {
            return dataDictionary[keyValue];
        }

        return AbstractEntity.GetNullObject<T>();
    }

    public IDictionary<int, T> GetIdDataDictionary<T>()
    {
        return this.GetIntKeyDataDictionary<T>(KeyNameId);
    }

    public List<T> GetIdDataList<T>()
    {
        // Copies the values into a new list in ascending id order, because the index is sorted.
        // Example: ids 5, 2 and 9 added in that order come back as 2, 5, 9. Changing the list does
        // not change the index.
        return new List<T>(this.GetIdDataDictionary<T>().Values);
    }

    public void SetDataListById<T>(ICollection<T> dataCollection)
        where T : AbstractEntity, IdentifiableEntity, new()
    {
        // Indexes each entity by its own id under the shared "Id" name.
        this.SetDataListByIntKey<T>(KeyNameId, dataCollection, aData => aData.id);
    }

    public void AddDataListById<T>(ICollection<T> dataCollection)
        where T : AbstractEntity, IdentifiableEntity, new()
    {
        this.AddDataListByIntKey<T>(KeyNameId, dataCollection, aData => aData.id);
    }

    public T GetDataById<T>(int id)
        where T : AbstractEntity, IdentifiableEntity, new()
    {
        return this.GetDataByIntKey<T>(KeyNameId, id);
    }

    public IDictionary<long, T> GetLongIdDataDictionary<T>()
    {
        return this.GetLongKeyDataDictionary<T>(KeyNameId);
    }

    public List<T> GetLongIdDataList<T>()
    {
        return new List<T>(this.GetLongIdDataDictionary<T>().Values);
    }

    public void SetDataListByLongId<T>(ICollection<T> dataCollection)
        where T : AbstractEntity, IdentifiableLongEntity, new()
    {
        this.SetDataListByLongKey<T>(KeyNameId, dataCollection, aData => aData.id);
    }

    public void AddDataListByLongId<T>(ICollection<T> dataCollection)
        where T : AbstractEntity, IdentifiableLongEntity, new()
    {
        this.AddDataListByLongKey<T>(KeyNameId, dataCollection, aData => aData.id);
    }

    public T GetDataByLongId<T>(long id)
        where T : AbstractEntity, IdentifiableLongEntity, new()
    {
        return this.GetDataByLongKey<T>(KeyNameId, id);
    }

    //----

    public IDictionary<int, T> GetIntKeyDataDictionary<T>(string keyName)
    {
        // Returns the live index, so edits made through it change what the Get methods see.
        return this.GetKeyDataDict<T, int>(keyName, new SortedDictionary<int, T>());
    }

    public List<T> GetIntKeyDataList<T>(string keyName)
    {
        return new List<T>(this.GetIntKeyDataDictionary<T>(keyName).Values);
    }

    public void SetDataListByIntKey<T>(string keyName, ICollection<T> dataCollection,
        Func<T, int> getKeyValue)
        where T : AbstractEntity, IdentifiableEntity, new()
    {
        this.SetDataListByKey<T, int>(keyName, dataCollection, getKeyValue);
    }

    public void AddDataListByIntKey<T>(string keyName, ICollection<T> dataCollection,
        Func<T, int> getKeyValue)
        where T : AbstractEntity, IdentifiableEntity, new()
    {
        this.AddDataListByKey<T, int>(keyName, dataCollection, getKeyValue);
    }

    public T GetDataByIntKey<T>(string keyName, int keyValue)
        where T : AbstractEntity, IdentifiableEntity, new()
    {
        return this.GetDataByKey<T, int>(keyName, keyValue);
    }

    //----

    public IDictionary<long, T> GetLongKeyDataDictionary<T>(string keyName)
    {
        return this.GetKeyDataDict<T, long>(keyName, new SortedDictionary<long, T>());
    }

    public List<T> GetLongKeyDataList<T>(string keyName)
    {
        return new List<T>(this.GetLongKeyDataDictionary<T>(keyName).Values);
    }

    public void SetDataListByLongKey<T>(string keyName, ICollection<T> dataCollection,
        Func<T, long> getKeyValue)
        where T : AbstractEntity, IdentifiableLongEntity, new()
    {
        this.SetDataListByKey<T, long>(keyName, dataCollection, getKeyValue);
    }

    public void AddDataListByLongKey<T>(string keyName, ICollection<T> dataCollection,
        Func<T, long> getKeyValue)
        where T : AbstractEntity, IdentifiableLongEntity, new()
    {
        this.AddDataListByKey<T, long>(keyName, dataCollection, getKeyValue);
    }

    public T GetDataByLongKey<T>(string keyName, long keyValue)
        where T : AbstractEntity, IdentifiableLongEntity, new()
    {
        return this.GetDataByKeyLong<T, long>(keyName, keyValue);
    }

    //----

    public IDictionary<string, T> GetStrKeyDataDictionary<T>(string keyName)
    {
        return this.GetKeyDataDict<T, string>(keyName, new SortedDictionary<string, T>());
    }

    public List<T> GetStrKeyDataList<T>(string keyName)
    {
        return new List<T>(this.GetStrKeyDataDictionary<T>(keyName).Values);
    }

    public void SetDataListByStrKey<T>(string keyName, ICollection<T> dataCollection,
        Func<T, string> getKeyValue)
        where T : AbstractEntity, IdentifiableEntity, new()
    {
        this.SetDataListByKey<T, string>(keyName, dataCollection, getKeyValue);
    }

    public void AddDataListByStrKey<T>(string keyName, ICollection<T> dataCollection,
        Func<T, string> getKeyValue)
        where T : AbstractEntity, IdentifiableEntity, new()
    {
        this.AddDataListByKey<T, string>(keyName, dataCollection, getKeyValue);
    }

    public T GetDataByStrKey<T>(string keyName, string keyValue)
        where T : AbstractEntity, IdentifiableEntity, new()
    {
        return this.GetDataByKey<T, string>(keyName, keyValue);
    }



    /// <summary>
    /// 同クラスの配列を生成する
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="keyName"></param>
    /// <param name="dataCollection"></param>
    /// <param name="getKeyValue"></param>
    public void SetDataListMultiByStrKey<T>(string keyName, ICollection<T> dataCollection, Func<T, string> getKeyValue)
        where T : AbstractEntity, IdentifiableEntity, new()
    {
        var dict = this.GetStrKeyDataDictionary<T>(keyName);

        // Clearing first makes the numbered suffixes restart at zero for every key.
        dict.Clear();

        this.AddDataListMultiByStrKey<T>(keyName, dataCollection, getKeyValue);
    }

    /// <summary>
    /// 同クラスの配列を生成する
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="keyName"></param>
    /// <param name="dataCollection"></param>
    /// <param name="getKeyValue"></param>
    public void AddDataListMultiByStrKey<T>(string keyName, ICollection<T> dataCollection, Func<T, string> getKeyValue)
        where T : AbstractEntity, IdentifiableEntity, new()
    {
        if (dataCollection == null)
        {
            Debug.LogError("AddDataListByIntKey " + typeof(T).Name + " dataCollection is null");
            dataCollection = new List<T>();
        }

        var dict = this.GetStrKeyDataDictionary<T>(keyName);

        foreach (var data in dataCollection)
        {
            // Stores each entity under "key_i" using the lowest unused i from 0 to 99, so several
            // entities can share one key value. Example: entities x and y with key "a" become
            // "a_0" and "a_1". If all 100 slots are taken, the entity is not stored.
            for (int i = 0; i < 100; i++)
            {
                var key = string.Format("{0}_{1}", getKeyValue(data), i);
                if (!dict.ContainsKey(key))
                {
                    dict[key] = data;
                    break;
                }    
            }
        }
    }

    /// <summary>
    /// 同クラスの配列を取得する
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="keyName"></param>
    /// <param name="keyValue"></param>
    /// <returns></returns>
    public List<T> GetDataListByStrKey<T>(string keyName, string keyValue)
        where T : AbstractEntity, IdentifiableEntity, new()
    {
        var dict = this.GetStrKeyDataDictionary<T>(keyName);

        var result = new List<T>();

        // Reads "key_0", "key_1" and so on, stopping at the first missing suffix. Entities
        // therefore come back in the order they were added, and an unknown key gives an empty
        // list.
        for (int i = 0; i < 100; i++)
        {
            var key = string.Format("{0}_{1}", keyValue, i);
            if (dict.ContainsKey(key))
            {
                result.Add(dict[key]);
            }
            else
            {
                break;
            }
        }

        return result;

    }

    //-----------------
    public IList GetListFromCacheOrCreate(string cacheKey, Func<IList> createList)
    {
        // createList runs only when the key has no entry, so later calls return the same list
        // instance until ClearData.
        if (!HasListCache(cacheKey))
        {
            SetListCache(cacheKey, createList());
        }

        var list = GetListCache(cacheKey);

        return list;
    }

    public bool HasListCache(string cacheKey)
    {
        return this.dataListCacheDictionary.ContainsKey(cacheKey);
    }

    public IList GetListCache(string cacheKey)
    {
        // Returns null for an unknown key instead of throwing.
        if (this.dataListCacheDictionary.ContainsKey(cacheKey))
        {
            var cacheData = this.dataListCacheDictionary[cacheKey];
            return cacheData;
        }

        return null;
    }

    public void SetListCache(string cacheKey, IList dataList)
    {
        // Overwrites any existing entry for the key.
        this.dataListCacheDictionary[cacheKey] = dataList;
    }

}
