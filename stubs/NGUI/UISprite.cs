// Stand-in for NGUI's UISprite: a widget that shows the named sprite of an atlas. Keeps atlas and sprite name;
// MakePixelPerfect takes the sprite's size when the atlas holds it. Draws nothing.
using UnityEngine;

public class UISprite : UIBasicSprite
{
	[SerializeField] UIAtlas mAtlas;
	[SerializeField] string mSpriteName;

	public UIAtlas atlas
	{
		get { return mAtlas; }
		set { if (mAtlas != value) { mAtlas = value; MarkAsChanged(); AtlasReady(); } }
	}

	public string spriteName
	{
		get { return mSpriteName; }
		set { if (mSpriteName != value) { mSpriteName = value; MarkAsChanged(); AtlasReady(); } }
	}

	/// <summary>Runs when the sprite's atlas is ready for its sprite (at once for an atlas that is no bundle's, else once the bundle has loaded).</summary>
	public System.Action OnLoadAtlasComplete;

	void AtlasReady()
	{
		if (OnLoadAtlasComplete != null && mAtlas != null && (!mAtlas.useAssetBundle || mAtlas.isAssetBundleLoaded)) OnLoadAtlasComplete();
	}

	/// <summary>Takes the other sprite's look: atlas, sprite, type, flip, fill, size, pivot and colour.</summary>
	public void CopyFrom(UISprite other)
	{
		if (other == null) return;
		mAtlas = other.mAtlas;
		mSpriteName = other.mSpriteName;
		mType = other.mType; mFlip = other.mFlip;
		mFillDirection = other.mFillDirection; mFillAmount = other.mFillAmount; mInvert = other.mInvert;
		pivot = other.pivot;
		color = other.color;
		SetDimensions(other.width, other.height);
	}

	/// <summary>Takes the sprite's height from the atlas and keeps the width.</summary>
	public void MakePixelPerfectHeight()
	{
		var sp = GetAtlasSprite();
		if (sp != null) height = Mathf.RoundToInt((sp.height + sp.paddingTop + sp.paddingBottom) * pixelSize);
	}

	public bool isValid { get { return GetAtlasSprite() != null; } }

	public override Material material { get { return mAtlas != null ? mAtlas.spriteMaterial : null; } set { } }
	public override Texture mainTexture { get { return mAtlas != null ? mAtlas.texture : null; } set { } }
	public override float pixelSize { get { return mAtlas != null ? mAtlas.pixelSize : 1f; } }

	public override Vector4 border
	{
		get
		{
			var sp = GetAtlasSprite();
			return sp == null ? Vector4.zero : new Vector4(sp.borderLeft, sp.borderBottom, sp.borderRight, sp.borderTop);
		}
		set { }
	}

	public UISpriteData GetAtlasSprite() { return mAtlas != null ? mAtlas.GetSprite(mSpriteName) : null; }

	public void SetAtlasSprite(UISpriteData sp) { mSpriteName = sp != null ? sp.name : null; }

	public override void MakePixelPerfect()
	{
		var sp = GetAtlasSprite();
		if (sp == null || (type != Type.Simple && type != Type.Filled)) return;
		width = Mathf.RoundToInt((sp.width + sp.paddingLeft + sp.paddingRight) * pixelSize);
		height = Mathf.RoundToInt((sp.height + sp.paddingTop + sp.paddingBottom) * pixelSize);
	}
}
