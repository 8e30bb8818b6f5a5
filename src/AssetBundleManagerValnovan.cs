/*
 * Loads asset bundles from a remote URL or the streaming-assets folder, and single assets from
 * those bundles or from Resources. Each bundle and each asset is kept in a static,
 * reference-counted dictionary keyed by the path built from the call's arguments. A singleton
 * object runs the coroutines and sets the base URL, folder and extension in Awake, so it must
 * exist before any static call. Callers start a bundle load, get the bundle back with
 * GetAssetBundle using the same path arguments, and load objects out of it. They then release
 * bundles and objects with the matching Unload call. While EnableResources is true, bundle loads
 * do nothing and object loads read from Resources.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AssetBundleManagerValnovan : MonoBehaviour
{
    /// <summary>
    /// Set by the first Awake. SetCoroutine and the other coroutine helpers dereference it, so they
    /// cannot be used before that.
    /// </summary>
    private static AssetBundleManagerValnovan _instance;
    public static AssetBundleManagerValnovan Instance
    {
        get { return _instance; }
    }
    
    /// <summary>
    /// When true, both bundle loaders exit at once and object loads use Resources.Load instead of a
    /// bundle. It starts as true.
    /// </summary>
    public static bool EnableResources = true;

    /// <summary>
    /// Filled in Awake. CreateURLPath and CreateLocalPath read these, so paths built before Awake
    /// have no prefix or extension.
    /// </summary>
    public static string BaseURL;
    public static string BasePath;
    public static string BaseEXT;

	/// <summary>
	/// Creates the shared maps on first construction. The ?? keeps maps that already exist, so a
	/// later instance, such as a duplicate that Awake destroys, does not wipe loaded entries. Until
	/// some instance is constructed, both maps are null.
	/// </summary>
	private AssetBundleManagerValnovan()
	{
		DictAssetBundleRefs = DictAssetBundleRefs ?? new Dictionary<string, AssetBundleRef>();
		DictAssetObjectRefs = DictAssetObjectRefs ?? new Dictionary<string, AssetObjectRef>();
	}

	/// <summary>
	/// Holds one loaded bundle and the number of loads still outstanding for its path.
	/// UnloadAssetBundle unloads the bundle when count reaches zero.
	/// </summary>
	private class AssetBundleRef
	{
		public AssetBundle assetBundle = null;
		public string path;
		public shielded_int version;
		public shielded_int count = 0;

		public AssetBundleRef(string _path, int _version)
		{
			path = _path;
			version = _version;
		}
	};
	/// <summary>
	/// Holds one loaded object, which may be null if nothing matched, and its load count. Keyed by
	/// path + "/" + name.
	/// </summary>
	private class AssetObjectRef
	{
		public object assetObject = null;
		public string path;
		public shielded_int count = 0;

		public AssetObjectRef(string _path)
		{
			path = _path;
		}
	};
	private static Dictionary<string, AssetBundleRef> DictAssetBundleRefs;
	private static Dictionary<string, AssetObjectRef> DictAssetObjectRefs;

	/// <summary>
	/// The request the latest bundle load is waiting on. It is null when no load is running or
	/// after ResetResource.
	/// </summary>
	public static WWW ActiveWWW = null;

    // Use this for initialization
    void Awake()
    {
        // A second manager destroys its own object, so only the first stays as the singleton and
        // survives scene loads.
        if (_instance != null)
        {
            Destroy(this.gameObject);
            return;
        }

        _instance = this;

        DontDestroyOnLoad(this.gameObject);
        
        BaseURL = "http://assets.example/assetbundle/android/";
        BasePath = Application.streamingAssetsPath + "/android/";
        BaseEXT = ".abard";
    }
    
    IEnumerator Start()
	{
		yield break;
	}
	
	// Update is called once per frame
	void Update () 
    {
	
	}
    void LateUpdate()
    {
    }

	void OnEnable()
	{
	}
	void OnDisable()
	{
	}
    void OnDestroy()
    {
		// Only clears ActiveWWW. Loaded bundles and objects stay in the static maps.
		ResetResource();
    }
	public static Coroutine SetCoroutine(IEnumerator _routine)
	{
		return _instance.StartCoroutine(_routine);
	}
	public static void StopCoroutineWithName(string _name)
	{
		_instance.StopCoroutine(_name);
	}
	public static void StopCoroutineAll()
	{
		_instance.StopAllCoroutines();
	}
	/// <summary>
	/// Builds BaseURL + path + zero-padded version + name + BaseEXT. For example, path "ui/", name
	/// "title" and version 12 give BaseURL + "ui/0012title" + BaseEXT. D4 pads to at least four
	/// digits, so 12345 stays five digits long. No separators are added, so path and name must
	/// carry their own.
	/// </summary>
	public static string CreateURLPath(string path, string name, int version)
	{
		{
			string v = string.Format("{0:D4}", version);
			
			path = AssetBundleManagerValnovan.BaseURL + path + v + name + AssetBundleManagerValnovan.BaseEXT;
		}
		return path;
	}
	/// <summary>
	/// Works like CreateURLPath but without the version, so every version of a local bundle maps to
	/// one key.
	/// </summary>
	public static string CreateLocalPath(string path, string name)
	{
		path = AssetBundleManagerValnovan.BasePath + path + name + AssetBundleManagerValnovan.BaseEXT;
		return path;
	}
    public static Coroutine LoadFromURLStart(string path, string name, int version)
	{
		return SetCoroutine(LoadFromURL(path, name, version));
	}
	public static IEnumerator LoadFromURL(string path, string name, int version)
	{
		if (EnableResources)
		{
			yield break;
		}

		string load_path = CreateURLPath(path, name, version);
		
		// A repeat load of a key already present only raises its count and returns. It neither
		// downloads again nor compares versions.
		if (DictAssetBundleRefs.ContainsKey(load_path))
		{
			AssetBundleRef abRef1 = DictAssetBundleRefs[load_path];
			abRef1.count++;
			yield break;
		}
        // LoadFromCacheOrDownload needs the cache system ready, so this waits one frame at a time
        // until it is.
        while (!Caching.ready)
        {
            yield return null;
        }
		ResetResource();
		
		Debug.LogWarning("LoadFromURL:" + load_path + "<" + version + ">");
        // Unity serves the bundle from its cache when this URL and version were stored before;
        // otherwise it downloads and caches it.
        WWW www = WWW.LoadFromCacheOrDownload(load_path, version);
		ActiveWWW = www;
        yield return www;
		// On error no entry is added, so a later GetAssetBundle for this path logs an error and
		// returns null.
		if (www.error == null)
		{
			AssetBundleRef abRef2 = new AssetBundleRef(load_path, version);
			abRef2.assetBundle = www.assetBundle;
			abRef2.count++;
            DictAssetBundleRefs.Add(load_path, abRef2);
       }
       else
        {
			Debug.LogError("LoadFromURL:読み込みエラー " + www.error);
        }
		// The bundle reference is already held in the entry. The request is disposed one frame
		// later and ActiveWWW is cleared.
		yield return null;
		www.Dispose();
		ActiveWWW = null;
	}
	public static Coroutine LoadFromLocalStart(string path, string name, int version)
	{
		return SetCoroutine(LoadFromLocal(path, name, version));
	}
	/// <summary>
	/// Follows the same flow as LoadFromURL, but the path points into the streaming-assets folder.
	/// The version still goes to the cache call even though the key ignores it.
	/// </summary>
	public static IEnumerator LoadFromLocal(string path, string name, int version)
	{
		if (EnableResources)
		{
			yield break;
		}
		string load_path = CreateLocalPath(path, name);
		
		if (DictAssetBundleRefs.ContainsKey(load_path))
		{
			AssetBundleRef abRef1 = DictAssetBundleRefs[load_path];
			abRef1.count++;
			yield break;
		}
        while (!Caching.ready)
        {
            yield return null;
        }
        
		ResetResource();
		
		Debug.LogWarning("LoadFromLocal:" + load_path + "<" + version + ">");
        WWW www = WWW.LoadFromCacheOrDownload(load_path, version);
		ActiveWWW = www;
        yield return www;
		if (www.error == null)
		{
			AssetBundleRef abRef2 = new AssetBundleRef(load_path, version);
			abRef2.assetBundle = www.assetBundle;
			abRef2.count++;
            DictAssetBundleRefs.Add(load_path, abRef2);
        }
        else
        {
            Debug.LogError("LoadFromLocal:読み込みエラー " + www.error);
        }
		yield return null;
		www.Dispose();
		ActiveWWW = null;
	}
	/// <summary>
	/// Clears Unity's whole bundle cache, so any later LoadFromURL has to fetch its bundle again.
	/// </summary>
	public static void ResetCache()
	{
		Caching.CleanCache();
	}
	public static void ResetResource()
	{
		ActiveWWW = null;
	}

	public static Coroutine LoadFromAssetBundleStart(AssetBundle asset, string path, string name, System.Type type)
	{
		return SetCoroutine(LoadFromAssetBundle(asset, path, name, type));
	}
	/// <summary>
	/// Loads one object into the object map under path + "/" + name. Without a bundle, or while
	/// EnableResources is set, it uses Resources.Load. Otherwise it loads from the bundle:
	/// asynchronously when MainSystem.IS_PROFESSIONAL is set, and through LoadObject when it is
	/// not.
	/// </summary>
	public static IEnumerator LoadFromAssetBundle(AssetBundle asset, string path, string name, System.Type type)
	{
		string load_path = path + "/" + name;

		ResetResource();
		if (EnableResources || asset == null)
		{
			Debug.LogWarning("Resources.Load:" + path + "/" + name);
			if (DictAssetObjectRefs.ContainsKey(load_path))
			{
				AssetObjectRef abRef = DictAssetObjectRefs[load_path];
				abRef.count++;
				yield break;
			}
			AssetObjectRef aoRef = new AssetObjectRef(load_path);
            aoRef.assetObject = Resources.Load(path + "/" + name, type);
			aoRef.count++;
            DictAssetObjectRefs.Add(load_path, aoRef);
		}
		else
		{
			if (MainSystem.IS_PROFESSIONAL)
			{
				Debug.LogWarning("asset.LoadAsync:" + name);
				// A component type cannot be loaded from a bundle directly. Instead, all
				// GameObjects are loaded and searched for one named name that carries the
				// component.
				bool isComponent = typeof(Component).IsAssignableFrom(type);
				
				AssetBundleRequest request;
				if (isComponent)
				{
					request = asset.LoadAllAssetsAsync(typeof(GameObject));
				}
				else
				{
					request = asset.LoadAssetAsync(name, type);
				}
				yield return request;
				
				// Checked after the wait because another load of the same key may have added it
				// meanwhile. Dictionary.Add throws on a duplicate key.
				if (DictAssetObjectRefs.ContainsKey(load_path))
				{
					AssetObjectRef abRef = DictAssetObjectRefs[load_path];
					abRef.count++;
					yield break;
				}
				AssetObjectRef aoRef = new AssetObjectRef(load_path);
				// If no GameObject matches, the entry is still stored, with a null object and
				// count 1.
				if (isComponent)
				{
					Object[] objects = request.allAssets;
					foreach (Object obj in objects)
					{
						GameObject go = obj as GameObject;
						if (go != null && go.name == name)
						{
							Component component = go.GetComponent(type);
							if (component != null)
							{
								aoRef.assetObject = component;
								break;
							}
						}
					}
				}
				else
				{
					aoRef.assetObject = request.asset;
				}
				aoRef.count++;
				DictAssetObjectRefs.Add(load_path, aoRef);
			}
			else
			{
				Debug.LogWarning("asset.Load:" + name);
				if (DictAssetObjectRefs.ContainsKey(load_path))
				{
					AssetObjectRef abRef = DictAssetObjectRefs[load_path];
					abRef.count++;
					yield break;
				}
				AssetObjectRef aoRef = new AssetObjectRef(load_path);
				aoRef.assetObject = LoadObject(asset, name, type);
				aoRef.count++;
				DictAssetObjectRefs.Add(load_path, aoRef);
			}
		}
        yield return null;
	}
	/// <summary>
	/// Performs the same lookup-or-load as LoadFromAssetBundle, but runs at once with no coroutine
	/// and no asynchronous branch.
	/// </summary>
	public static void LoadFromAssetBundleNoSync(AssetBundle asset, string path, string name, System.Type type, string ext="prefab")
	{
		string load_path = path + "/" + name;

		ResetResource();
		
		if (EnableResources || asset == null)
		{
			Debug.LogWarning("Resources.Load:" + path + "/" + name);
			if (DictAssetObjectRefs.ContainsKey(load_path))
			{
				AssetObjectRef abRef = DictAssetObjectRefs[load_path];
				abRef.count++;
				return;
			}
			AssetObjectRef aoRef = new AssetObjectRef(load_path);
            aoRef.assetObject = Resources.Load(path + "/" + name, type);
			aoRef.count++;
            DictAssetObjectRefs.Add(load_path, aoRef);
		}
		else
		{
			Debug.LogWarning("asset.Load:" + name);
			if (DictAssetObjectRefs.ContainsKey(load_path))
			{
				AssetObjectRef abRef = DictAssetObjectRefs[load_path];
				abRef.count++;
				return;
			}
			AssetObjectRef aoRef = new AssetObjectRef(load_path);
            aoRef.assetObject = LoadObject(asset, name, type);
			aoRef.count++;
            DictAssetObjectRefs.Add(load_path, aoRef);
		}
	}
	/// <summary>
	/// Finds a bundle loaded earlier with the same path, name and local choice; version matters
	/// only for URL keys. Returns null and logs an error when the load failed or never ran.
	/// </summary>
	public static AssetBundle GetAssetBundle(string path, string name, int version, bool local=true)
	{
		string load_path;
		if (local)
		{
			load_path = CreateLocalPath(path, name);
		}
		else
		{
			load_path = CreateURLPath(path, name, version);
		}
		ResetResource();
		
		AssetBundleManagerValnovan.AssetBundleRef abRef;
		if (DictAssetBundleRefs.TryGetValue(load_path, out abRef))
		{
			return abRef.assetBundle;
		}
		else
		{
			Debug.LogError("Get No load or No path:" + load_path);
		}
		return null;
	}
	/// <summary>
	/// Drops one reference. For example, two loads give count 2: the first call leaves 1, and the
	/// second reaches 0, unloads the bundle (also unloading objects taken from it when allObjects
	/// is true), removes the entry and frees unused assets.
	/// </summary>
	public static void UnloadAssetBundle(string path, string name, int version, bool local=true, bool allObjects=false)
	{
		string load_path;
		if (local)
		{
			load_path = CreateLocalPath(path, name);
		}
		else
		{
			load_path = CreateURLPath(path, name, version);
		}
		ResetResource();
		
		AssetBundleManagerValnovan.AssetBundleRef abRef;
		if (DictAssetBundleRefs.TryGetValue(load_path, out abRef))
		{
			abRef.count--;
			if (abRef.count <= 0)
			{
				Debug.LogWarning("UnloadAssetBundle:" + load_path);
				abRef.assetBundle.Unload(allObjects);
				abRef.assetBundle = null;
				DictAssetBundleRefs.Remove(load_path);
                Resources.UnloadUnusedAssets();
			}
		}
		else
		{
			Debug.LogError("Unload No load or No path:" + load_path);
		}
	}
	
	public static object GetAssetObject(string path, string name)
	{
		string load_path = path + "/" + name;
		
		AssetObjectRef abRef;
		if (DictAssetObjectRefs.TryGetValue(load_path, out abRef))
		{
			return abRef.assetObject;
		}
		else
		{
			Debug.LogError("Get No load or No path:" + load_path);
		}
		return null;
	}
	/// <summary>
	/// Drops one reference. At zero, the entry and its object reference are removed, but the object
	/// itself is not unloaded here.
	/// </summary>
	public static void UnloadAssetObject(string path, string name)
	{
		string load_path = path + "/" + name;
		
		AssetObjectRef abRef;
		if (DictAssetObjectRefs.TryGetValue(load_path, out abRef))
		{
			abRef.count--;
			if (abRef.count <= 0)
			{
				Debug.LogWarning("UnloadAssetObject:" + load_path);
				abRef.assetObject = null;
				DictAssetObjectRefs.Remove(load_path);
			}
		}
		else
		{
			Debug.LogError("Unload No load or No path:" + load_path);
		}
	}
    /// <summary>
    /// Returns the first component of the given type found on a GameObject named name, or else the
    /// asset named name of that type. Returns null when nothing matches.
    /// </summary>
    static Object LoadObject(AssetBundle assetBundle, string name, System.Type type)
    {
        Object obj = null;
        if (typeof(Component).IsAssignableFrom(type))
        {
            // type components are not valid
            GameObject[] gos = assetBundle.LoadAllAssets<GameObject>();
            foreach (GameObject go in gos)
            {
                if (go.name == name)
                {
                    obj = go.GetComponent(type);
                    if (obj != null)
                    {
                        break;
                    }
                }
            }
        }
        else
        {
            obj = assetBundle.LoadAsset(name, type);
        }
        return obj;
    }
}
