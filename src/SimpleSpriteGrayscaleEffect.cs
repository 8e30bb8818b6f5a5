using UnityEngine;

/// <summary>
/// Greys out the sprite on the same object, as PVPMenuPageScene does for a button that is closed.
/// A grey tint stands for the grayscale look.
/// </summary>
public class SimpleSpriteGrayscaleEffect : MonoBehaviour
{
	public bool isGray { get; private set; }

	public void SetGray(bool isGray)
	{
		this.isGray = isGray;
		GetComponent<UISprite>().color = isGray ? Color.gray : Color.white;
	}
}

public static class SimpleSpriteGrayscaleEffectExtensions
{
	/// <summary>
	/// Does nothing when the object has no effect component.
	/// </summary>
	public static void SafeSetGray(this SimpleSpriteGrayscaleEffect thisValue, bool isGray)
	{
		if (thisValue != null)
		{
			thisValue.SetGray(isGray);
		}
	}
}
