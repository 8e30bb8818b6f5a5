/*
 * Wraps a single sprite for miscellaneous icons. Setting a name also resizes the sprite to its
 * pixel size, and the widget is cached in Awake for callers.
 */
using Beltelio.Scene;
using UnityEngine;

[RequireComponent(typeof(UIWidget))]
public class OtherIcon : BaseScript
{
	[SerializeField]
	private UISprite iconSprite;

	public UIWidget widget { get; private set; }

	public UISprite sprite
	{
		get
		{
			return iconSprite;
		}
	}

	public override void Awake()
	{
		base.Awake();
		widget = GetComponent<UIWidget>();
	}

	public void SetIconSpriteName(string iconSpriteName)
	{
		iconSprite.spriteName = iconSpriteName;
		iconSprite.MakePixelPerfect();
	}
}
