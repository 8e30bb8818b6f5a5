// Stand-in for NGUI's UIAtlas: a named list of sprites over one material. The build ships no art, so an
// atlas is blank: it holds one blank sprite (named "", a sprite animation's one frame), and each sprite asked of it by
// name is a blank sprite of that name, kept. An atlas may name the asset bundle it is loaded from.
using System.Collections.Generic;
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
	[SerializeField] List<UISpriteData> mSprites = new List<UISpriteData> { new UISpriteData { name = "" } };
	[SerializeField] Material material;
	[SerializeField] float mPixelSize = 1f;
	[SerializeField] UIAtlas mReplacement;

	public Material spriteMaterial { get { return mReplacement != null ? mReplacement.spriteMaterial : material; } set { material = value; } }
	public Texture texture { get { return spriteMaterial != null ? spriteMaterial.mainTexture : null; } }
	public float pixelSize { get { return mPixelSize; } set { mPixelSize = value; } }
	public UIAtlas replacement { get { return mReplacement; } set { mReplacement = value != this ? value : null; } }

	public List<UISpriteData> spriteList
	{
		get { return mReplacement != null ? mReplacement.spriteList : mSprites; }
		set { if (mReplacement != null) mReplacement.spriteList = value; else mSprites = value; }
	}

	public UISpriteData GetSprite(string name)
	{
		if (string.IsNullOrEmpty(name)) return null;
		foreach (var s in spriteList) if (s.name == name) return s;
		// The atlas is a blank one: a sprite of any name is a blank sprite, kept once asked for.
		var blank = new UISpriteData { name = name };
		spriteList.Add(blank);
		return blank;
	}

	public BetterList<string> GetListOfSprites()
	{
		var list = new BetterList<string>();
		foreach (var s in spriteList) list.Add(s.name);
		return list;
	}

	public BetterList<string> GetListOfSprites(string match)
	{
		var list = new BetterList<string>();
		foreach (var s in spriteList)
			if (string.IsNullOrEmpty(match) || s.name.ToLowerInvariant().Contains(match.ToLowerInvariant())) list.Add(s.name);
		return list;
	}

	public void MarkAsChanged() { }

	// The project's atlases may come from asset bundles: this names the bundle and tells whether it has loaded.
	public bool useAssetBundle;
	public string assetBundleName;
	public bool isAssetBundleLoaded;
}
