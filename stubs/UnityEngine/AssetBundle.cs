// Stand-in for UnityEngine.AssetBundle: a named set of loaded objects. The build fetches no
// bundles, so a bundle holds what was put in it and loads find those objects by name and type.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class AssetBundle : Object
	{
		readonly List<Object> assets = new List<Object>();

		public AssetBundle(params Object[] assets) { this.assets.AddRange(assets); }

		public Object LoadAsset(string name, Type type)
		{
			return assets.FirstOrDefault(a => a != null && a.name == name && type.IsInstanceOfType(a));
		}

		public T LoadAsset<T>(string name) where T : Object { return (T)LoadAsset(name, typeof(T)); }

		public Object[] LoadAllAssets(Type type) { return assets.Where(a => a != null && type.IsInstanceOfType(a)).ToArray(); }

		public T[] LoadAllAssets<T>() where T : Object { return LoadAllAssets(typeof(T)).Cast<T>().ToArray(); }

		public AssetBundleRequest LoadAssetAsync(string name, Type type)
		{
			Object asset = LoadAsset(name, type);
			return new AssetBundleRequest(asset, asset == null ? new Object[0] : new[] { asset });
		}

		public AssetBundleRequest LoadAllAssetsAsync(Type type)
		{
			Object[] all = LoadAllAssets(type);
			return new AssetBundleRequest(all.FirstOrDefault(), all);
		}

		/// <summary>Forgets the bundle's objects; with unloadAllLoadedObjects they are destroyed too.</summary>
		public void Unload(bool unloadAllLoadedObjects)
		{
			if (unloadAllLoadedObjects) foreach (Object a in assets) if (a != null) Destroy(a);
			assets.Clear();
		}
	}
}
