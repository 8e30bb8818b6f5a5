/*
 * Downloads asset bundles for the current platform through Unity's version cache and builds typed
 * asset loaders on top of them. LoadMaterialsJson has to succeed first. It loads the manifest,
 * downloads the materials JSON and parses it on a worker thread into materialsDictionary, which
 * maps lowercased asset names to version numbers. LoadAssetBundleCo turns a name into a versioned
 * URL and merges concurrent requests for the same URL and version into one callback chain.
 * DoLoadFromCacheOrDownload then fetches the bundle, fires those callbacks and unloads it.
 * LoadMainAsset and LoadComponent pull objects out of the bundle, or fall back to Resources paths
 * built by GetResourcePath.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using MiniJSON;

public class AssetBundleLoader : Beltelio.Singleton<AssetBundleLoader>
{
	private static string platformFolderName 
	{
		get 
		{
			// Any platform other than Android or the iPhone player uses the webplayer folder.
			string folderName = "webplayer";
			
			if(Application.platform == RuntimePlatform.Android) 
			{
				folderName = "android";
			} 
			else if(Application.platform == RuntimePlatform.IPhonePlayer) 
			{
				folderName = "ios";
			}
			return folderName;
		}
	}
	
	private static string assetBundleBasePath 
	{
		get
		{
			return Config.AssetBundleUrl + platformFolderName + "/";
		}
	}

	public Dictionary<string, object> materialsDictionary{ get; private set; }

	/// <summary>
	/// Keyed by "url_version". Each value is the combined delegate of every caller waiting on that
	/// one download.
	/// </summary>
	private Dictionary<string, Action<AssetBundle>> callbackDict = new Dictionary<string, Action<AssetBundle>>();

	public override void Init ()
	{
		// Init must run before Exists, GetAssetVersion or LoadAssetBundleCo, since they read this
		// dictionary.
		this.materialsDictionary = new Dictionary<string, object>();

		base.Init ();
	}

	public void LoadMaterialsJson(Action onSuccess, Action onError)
	{
		UnityAssetBundleLoader.instance.LoadAssetBundleManifest(() => 
		{
			StartCoroutine(LoadMaterialsJsonExecute(onSuccess, onError));
		},
		() => 
		{
			onError.Call ();
		});
	}

	IEnumerator LoadMaterialsJsonExecute(Action onSuccess, Action onError)
	{
		DebugScreen.Log (Config.MaterialsUrl);

		WWW www = new WWW (Config.MaterialsUrl);
		yield return www;
		ApiLogUtil.WriteToAPILogFile (www.url, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, www.error, www.text);

		www.threadPriority = ThreadPriority.Low;
		if (www.error == null)
		{	
			yield return null;

			string resultText = www.text;

			// The first delegate replaces materialsDictionary while running asynchronously. The
			// second clears the hero icon memory cache and then reports success.
			ThreadManager.instance.RunAsync (() => 
			                                 { 
				ApiLogUtil.WriteToMasterLogFile ("materials", ref resultText);
				materialsDictionary = (Dictionary<string, object>)Json.Deserialize(resultText);
			},
			     () =>
			     {
				Beltelio.Singleton<AssetBundleManager>.Instance.ClearHeroIconMemCache();
				onSuccess.Call ();
				}, 
			     true,
			     ShieldLoadingType.Short);
		} 
		else 
		{
			DebugScreen.LogError("error=" + www.error);
			onError.Call();
		}
	}

	/// <summary>
	/// Both paths come from the same format string: the first fills in the id and the second fills
	/// in 0 as a fallback. For example, "icons/" with "hero_{0}" and id 12 gives ["icons/hero_12",
	/// "icons/hero_0"].
	/// </summary>
	public string[] GetResourcePath(string filenameFormat, string resourceFolderPath, int id)
	{
		string webPageSelectPath = resourceFolderPath + filenameFormat;
		string defaultPath = resourceFolderPath + filenameFormat;
		
		string path = string.Format(webPageSelectPath, id);
		string path_none = string.Format (defaultPath, 0);

		return new string[]{path, path_none};
	}

	public void LoadTextureByPathFormatId(string filenameFormat, string resourceFolderPath, int id, Action<Texture> onComplete)
	{
		string filename = string.Format(filenameFormat, id);
		string[] paths = GetResourcePath(filenameFormat, resourceFolderPath, id);

		LoadTexture(filename, paths, onComplete );
	}

	public void LoadAtlasByPathFormatId(string filenameFormat, string resourceFolderPath, int id, Action<UIAtlas> onComplete)
	{
		string filename = string.Format(filenameFormat, id);
		string[] paths = GetResourcePath(filenameFormat, resourceFolderPath, id);
		LoadAtlas
		(
			filename,
			paths, 
			onComplete 
		);
	}
	
	public void LoadTextureListPathFormatId(string filenameFormat, string resourceFolderPath, int id, Action<List<Texture>> onComplete)
	{
		string filename = string.Format(filenameFormat, id);
		LoadTextureList(filename, onComplete);
	}
	
	/// <summary>
	/// Wraps a callback-style getter so callers can yield on it. It waits one frame, calls the
	/// getter, and then yields every frame until the callback clears isLoading. If the getter never
	/// calls back, the coroutine never ends.
	/// </summary>
	public IEnumerator GetTextureCo(int id, Action<Texture> onComplete, Action<int, Action<Texture>> getTextureAction)
	{
		yield return 0;
		
		bool isLoading = true;
		
		getTextureAction(id, texture => 
		{
			onComplete.Call(texture);
			isLoading = false;
		});
		
		while(isLoading)
		{
			yield return 0;
		}
	}
	
	public IEnumerator GetAtlasCo(int id, Action<UIAtlas> onComplete, Action<int, Action<UIAtlas>> getAtlasAction)
	{
		yield return 0;
		
		bool isLoading = true;
		
		getAtlasAction(id, atlas => 
		{
			onComplete.Call(atlas);
			isLoading = false;
		});
		
		while(isLoading)
		{
			yield return 0;
		}
	}
	
	public IEnumerator GetTextureListCo(int id, Action<List<Texture>> onComplete, Action<int, Action<List<Texture>>> getTextureListAction)
	{
		yield return 0;
		
		bool isLoading = true;
		
		getTextureListAction(id, textureList => 
		{
			onComplete.Call(textureList);
			isLoading = false;
		});
		
		while(isLoading)
		{
			yield return 0;
		}
	}

	public bool Exists(string assetName)
	{
		assetName = assetName.ToLower ();
		return this.materialsDictionary.ContainsKey( assetName );
	}
	
	public int GetAssetVersion(string assetName)
	{
		assetName = assetName.ToLower ();
		// Unknown names give version 0. The parsed JSON value is an object, so it goes through
		// Convert.ToInt32.
		int version = Exists(assetName) ? Convert.ToInt32(materialsDictionary[assetName]) : 0;
		return version;
	}

	public bool HasVersionCache(string assetName)
	{
		int version = GetAssetVersion (assetName);

		// The cache lookup key is the lowercased name plus ".unity3d", checked against the version
		// from the dictionary.
		string filename = assetName.ToLower () + ".unity3d";
		bool has = Caching.IsVersionCached (filename, version);

		return has;
	}
	
	public bool ExistAndNoCache(string assetName)
	{
		return Exists(assetName) && !HasVersionCache(assetName);
	}

	private void LoadAudioClip(string filename, string[] resourcePaths, Action<AudioClip> onComplete)
	{
		LoadMainAsset(filename, resourcePaths, onComplete);
	}

	private void LoadTexture(string filename, string[] resourcePaths, Action<Texture> onComplete)
	{
		LoadMainAsset<Texture>(filename, resourcePaths, 
		 texture =>
		{
			// A missing texture is replaced with the white texture, so callers get a usable
			// object.
			Texture tex = texture ?? Texture2D.whiteTexture;
			onComplete.Call(tex); 
		});
	}
	
	private void LoadAtlas(string filename, string[] resourcePaths, Action<UIAtlas> onComplete)
	{
		LoadComponent(filename, resourcePaths, onComplete);
	}

	private void LoadTextureList(string filename, Action<List<Texture>> onComplete)
	{
		onComplete.Call(new List<Texture>{Texture2D.whiteTexture, Texture2D.whiteTexture});
	}

	private void LoadComponent<T>(string filename, string[] resourcePaths, Action<T> onComplete) where T : UnityEngine.Object
	{
		StartCoroutine(LoadAssetBundleCo(filename, assetBundle => 
		{
			T loadObj = null;
			if (assetBundle != null) 
			{
				// For component types, it scans GameObjects whose name equals filename and keeps
				// the first that has a T. Other types are loaded by name directly.
				if (typeof(Component).IsAssignableFrom(typeof(T))) 
				{
					GameObject[] gameObjects = assetBundle.LoadAllAssets<GameObject>();
					
					for (int i = 0; i < gameObjects.Length; i++) 
					{
						if (gameObjects [i].name == filename) 
						{
							loadObj = gameObjects [i].GetComponent<T> ();
							if (loadObj != null) 
							{
								break;
							}
						}
					}
				} else {
					loadObj = assetBundle.LoadAsset<T>(filename);
				}
			} else {
				// A null bundle comes from an unlisted name or a failed download. In that case
				// each Resources path is tried in order. A GameObject result is converted to its T
				// component when T is a component type.
				UnityEngine.Object resObj = LoadAlternateObjectFromResources(resourcePaths);
				loadObj = (resObj is GameObject && typeof(Component).IsAssignableFrom(typeof(T))) ? ((GameObject)resObj).GetComponent<T>() : (T)resObj;
			}
			
			onComplete.Call(loadObj);
		}));
	}

	private void LoadMainAsset<T>(string filename, string[] resourcePaths, Action<T> onComplete) where T : UnityEngine.Object
	{
		StartCoroutine(LoadAssetBundleCo(filename, assetBundle => 
		{
			T loadObj = null;
			if(assetBundle != null) 
			{
				// Unlike LoadComponent, this ignores names. It takes the first GameObject carrying
				// a T, or for non-component types the first asset of type T.
				if(typeof(Component).IsAssignableFrom(typeof(T))) 
				{
					GameObject[] gameObjects = assetBundle.LoadAllAssets<GameObject>();
					
					for(int i = 0; i < gameObjects.Length; i++) 
					{
						loadObj = gameObjects[i].GetComponent<T>();
						if(loadObj != null) 
						{
							break;
						}
					}
				} 
				else 
				{
					T[] loadObjs = assetBundle.LoadAllAssets<T>();
					if(loadObjs.Length > 0) 
					{
						loadObj = loadObjs[0];
					}
				}
			} 
			else 
			{
				loadObj = (T)LoadAlternateObjectFromResources(resourcePaths);
			}
			
			onComplete.Call(loadObj);
		}));
	}
	
	public void LoadAssetBundle(string filename, Action<AssetBundle> onComplete)
	{
		StartCoroutine(LoadAssetBundleCo(filename, assetBundle => 
		{
			onComplete.Call(assetBundle);
		}));
	}

	public IEnumerator LoadAssetBundleCo( string assetName, Action<AssetBundle> onComplete, Action<float> onProgress = null )
	{
		assetName = assetName.ToLower ();
		// Unlisted names call back with null right away, which sends the typed loaders to their
		// Resources fallback.
		bool existsAssetBundle = materialsDictionary.ContainsKey(assetName);
		if(existsAssetBundle) 
		{
			int version = GetAssetVersion(assetName);
			string url = assetBundleBasePath + assetName + ".unity3d?version=" + version;
			
			// Waits for Unity's cache system to be ready before any load from the cache is
			// requested.
			while(!Caching.ready) 
			{
				yield return null;
			}

			string key = string.Format ("{0}_{1}", url, version);

			// A later request for a key already downloading only appends its callback and returns
			// at once. Only the first caller's coroutine waits for the download.
			if (this.callbackDict.ContainsKey (key)) 
			{
				this.callbackDict[key] += onComplete;
			} 
			else
			{
				this.callbackDict [key] = onComplete;
				yield return StartCoroutine (DoLoadFromCacheOrDownload (url, version, onProgress));
			}
		} 
		else 
		{
			onComplete.Call (null);
		}
	}

	private IEnumerator DoLoadFromCacheOrDownload (string path, int version, Action<float> onProgress)
	{
		string key = string.Format ("{0}_{1}", path, version);

		using(WWW www = WWW.LoadFromCacheOrDownload(path, version))
		{
			www.threadPriority = ThreadPriority.Low;

			// Progress is reported after each frame's yield and runs from 0 to 1.
			while(!www.isDone) 
			{
				yield return null;
				onProgress.Call(www.progress);
			} 

			AssetBundle assetBundle = null;
			// An error and a response without a bundle both reach the callbacks as null.
			if(www.error == null && www.assetBundle != null) 
			{
				assetBundle = www.assetBundle;
			}

			// All merged callbacks run in the order they were added. The key is then removed, so a
			// later request starts a fresh load.
			this.callbackDict [key].Call (assetBundle);
			this.callbackDict.Remove (key);

			if(assetBundle != null) 
			{
				// Unload(false) frees the bundle but keeps objects already loaded from it.
				// Callbacks must therefore take what they need before returning.
				assetBundle.Unload(false);
			}
		}
	}

	private UnityEngine.Object LoadAlternateObjectFromResources(string[] resourcePaths)
	{
		UnityEngine.Object loadObj = null;
		
		// The first non-null result wins. Null comes back if every path fails or the array is
		// empty.
		foreach(var resourcePath in resourcePaths)
		{
			loadObj = LoadObjectFromResources(resourcePath);
			if(loadObj != null)
			{
				break;
			}
		}
		
		return loadObj;
	}
	
	private UnityEngine.Object LoadObjectFromResources(string resourcePath)
	{
		UnityEngine.Object loadObj = Resources.Load(resourcePath);
		return loadObj;
	}
}
