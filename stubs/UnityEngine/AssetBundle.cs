// Stand-in for UnityEngine.AssetBundle: a named set of loaded objects; loads find them by name and type.
// A downloaded bundle comes in the stand-in's own plain form (the engine's bundle format is not read):
// lines "AssetBundle <name>", then "asset <name>" for each asset, "bundle <name> <hash>" for each bundle
// a manifest bundle lists, and after a line "text" the bundle's text. Its loads give blank placeholders:
// a texture, an audio clip, a text asset with the bundle's text, the manifest, and for a GameObject what
// Resources.Load gives for that name.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class AssetBundle : Object
	{
		readonly List<Object> assets = new List<Object>();

		public AssetBundle(params Object[] assets) { this.assets.AddRange(assets); }

		readonly List<string> assetNames = new List<string>();
		readonly Dictionary<string, Hash128> listedBundles = new Dictionary<string, Hash128>();
		string text;
		bool plain;

		/// <summary>Reads a bundle in the plain form; null for any other bytes.</summary>
		internal static AssetBundle Read(byte[] bytes)
		{
			var lines = System.Text.Encoding.UTF8.GetString(bytes).Split('\n');
			if (!lines[0].StartsWith("AssetBundle ")) return null;
			var bundle = new AssetBundle { name = lines[0].Substring(12), plain = true };
			for (int i = 1; i < lines.Length; i++)
			{
				var parts = lines[i].Split(' ');
				if (parts[0] == "asset") bundle.assetNames.Add(lines[i].Substring(6));
				else if (parts[0] == "bundle" && parts.Length == 3) bundle.listedBundles[parts[1]] = Hash128.Parse(parts[2]);
				else if (parts[0] == "text") { bundle.text = string.Join("\n", lines.Skip(i + 1)); break; }
			}
			return bundle;
		}

		/// <summary>A blank placeholder of the type under the name, kept in the bundle once made.</summary>
		Object Placeholder(string name, Type type)
		{
			Object asset = null;
			if (type.IsAssignableFrom(typeof(AssetBundleManifest))) asset = new AssetBundleManifest(listedBundles);
			else if (type.IsAssignableFrom(typeof(TextAsset))) asset = new TextAsset(text ?? "");
			else if (type.IsAssignableFrom(typeof(Texture2D))) asset = new Texture2D(4, 4);
			else if (type.IsAssignableFrom(typeof(AudioClip))) asset = AudioClip.Create(name, 0, 1, 44100, false);
			else if (type == typeof(GameObject)) return Resources.Load(name, typeof(GameObject));
			if (asset != null) { asset.name = name; assets.Add(asset); }
			return asset;
		}

		public Object LoadAsset(string name, Type type)
		{
			var asset = assets.FirstOrDefault(a => a != null && a.name == name && type.IsInstanceOfType(a));
			return asset ?? (plain ? Placeholder(name, type) : null);
		}

		public T LoadAsset<T>(string name) where T : Object { return (T)LoadAsset(name, typeof(T)); }

		public Object[] LoadAllAssets(Type type)
		{
			var all = assets.Where(a => a != null && type.IsInstanceOfType(a)).ToList();
			foreach (var n in assetNames)
			{
				var asset = LoadAsset(n, type);
				if (asset != null && !all.Contains(asset)) all.Add(asset);
			}
			return all.ToArray();
		}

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
