using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// シェーダー差し替えスプライト: a sprite that takes the look of another sprite (its atlas, sprite,
/// size and colour) and draws it with another shader, above or below it by a depth offset. The
/// effects use it for outlines, glows, after-images and grey copies of a character's parts; the
/// changed material is shared per dictionary name and shader.
/// </summary>
public class UISpriteChangeShader : UISprite
{
	private static readonly Dictionary<string, Material> MaterialDictionary = new Dictionary<string, Material>();

	private Shader mChangeShader;
	private Material mChangeMaterial;

	/// <summary>The sprite that draws the copy: this one.</summary>
	public UISprite clonedSprite { get { return this; } }

	public override Material material
	{
		get { return mChangeMaterial != null ? mChangeMaterial : base.material; }
		set { }
	}

	public void Init(UISprite _original, Shader _shader, string _dictName, int _depthOffset = 0)
	{
		mChangeShader = _shader;
		CopyFrom(_original);
		if (_original != null)
		{
			depth = _original.depth + _depthOffset;
		}
		ApplyShader(_dictName);
	}

	public void Init(UISprite _original, string _shaderName, string _dictName, int _depthOffset = 0)
	{
		Init(_original, Shader.Find(_shaderName), _dictName, _depthOffset);
	}

	/// <summary>
	/// Waits until the atlas's asset bundle has loaded, then draws with the changed shader.
	/// </summary>
	public IEnumerator PrepareSprite()
	{
		while (atlas != null && atlas.useAssetBundle && !atlas.isAssetBundleLoaded)
		{
			yield return null;
		}
		ApplyShader(null);
	}

	private void ApplyShader(string _dictName)
	{
		if (mChangeShader == null || base.material == null)
		{
			mChangeMaterial = null;
			return;
		}
		string key = _dictName == null ? null : _dictName + "/" + mChangeShader.name;
		Material shared;
		if (key == null || !MaterialDictionary.TryGetValue(key, out shared) || shared == null)
		{
			shared = new Material(base.material) { shader = mChangeShader };
			if (key != null)
			{
				MaterialDictionary[key] = shared;
			}
		}
		mChangeMaterial = shared;
		MarkAsChanged();
	}
}
