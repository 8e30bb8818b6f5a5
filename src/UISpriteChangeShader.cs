using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows a copy of a sprite drawn with another shader (an outline, a white flash, a grey after-image).
/// The UISprite on this object takes the base sprite's atlas, sprite, size, pivot and colour, a depth
/// next to it, and an atlas whose material uses the shader. Atlases made under the same dictionary
/// name are shared.
/// </summary>
[RequireComponent(typeof(UISprite))]
public class UISpriteChangeShader : MonoBehaviour
{
	static Dictionary<string, UIAtlas> atlasDict = new Dictionary<string, UIAtlas>();

	[SerializeField]
	private UISprite baseSprite = null;
	[SerializeField]
	private Shader shader = null;
	[SerializeField]
	private string dictName = null;
	[SerializeField]
	private int depthOffset = 1;

	private UISprite _clonedSprite = null;

	/// <summary>
	/// The sprite that shows the copy.
	/// </summary>
	public UISprite clonedSprite
	{
		get { return _clonedSprite; }
	}

	public void Init(UISprite _baseSprite, string _shaderName, string _dictName = null, int _depthOffset = 1)
	{
		Init(_baseSprite, Shader.Find(_shaderName), _dictName, _depthOffset);
	}

	public void Init(UISprite _baseSprite, Shader _shader, string _dictName = null, int _depthOffset = 1)
	{
		baseSprite = _baseSprite;
		shader = _shader;
		dictName = _dictName;
		depthOffset = _depthOffset;

		_clonedSprite = gameObject.SafeGetComponent<UISprite>();
		if (baseSprite == null) {
			return;
		}
		_clonedSprite.atlas = GetAtlas(baseSprite.atlas);
		_clonedSprite.spriteName = baseSprite.spriteName;
		_clonedSprite.pivot = baseSprite.pivot;
		_clonedSprite.width = baseSprite.width;
		_clonedSprite.height = baseSprite.height;
		_clonedSprite.color = baseSprite.color;
		_clonedSprite.depth = baseSprite.depth + depthOffset;
	}

	/// <summary>
	/// Makes the copy from the settings given in the inspector, once the frame's setup has run.
	/// </summary>
	public IEnumerator PrepareSprite()
	{
		yield return null;
		Init(baseSprite, shader, dictName, depthOffset);
	}

	/// <summary>
	/// Clears the copy, so that Init starts again from nothing.
	/// </summary>
	public void Format()
	{
		_clonedSprite = gameObject.GetComponent<UISprite>();
		if (_clonedSprite != null) {
			_clonedSprite.atlas = null;
			_clonedSprite.spriteName = null;
		}
	}

	/// <summary>
	/// The atlas over the same sprites whose material uses the shader.
	/// </summary>
	UIAtlas GetAtlas(UIAtlas _source)
	{
		if (_source == null || shader == null) {
			return _source;
		}
		string key = string.IsNullOrEmpty(dictName) ? null : dictName + "/" + shader.name;
		UIAtlas atlas;
		if (key != null && atlasDict.TryGetValue(key, out atlas) && atlas != null) {
			return atlas;
		}
		atlas = new GameObject(_source.name + " (" + shader.name + ")").AddComponent<UIAtlas>();
		atlas.spriteList = _source.spriteList;
		atlas.pixelSize = _source.pixelSize;
		Material material = (_source.spriteMaterial != null) ? new Material(_source.spriteMaterial) : new Material(shader);
		material.shader = shader;
		atlas.spriteMaterial = material;
		if (key != null) {
			atlasDict[key] = atlas;
		}
		return atlas;
	}
}
