/*
 * Sets the turtle sprite's frame, rotation and scale, with rotation and scale on two separate
 * transforms.
 */
using UnityEngine;

public class WaniKameObject : MonoBehaviour
{
	private const float BaseScale = 2.8f;
	public const float WaniKameHeight = 90;// ワニガメの画像の高さ
	public const float WaniKameWidth = 150;		// ワニガメの画像の幅

	[SerializeField]
	private Transform ScaleTransform;
	
	[SerializeField]
	private Transform RotateTransform;
	
	[SerializeField]
	private UISprite TurtleSprite;

	[SerializeField]
	private string SpriteNamePrefix = "Turtle_";

	public void SetFrame(int frame) {
		// The frame number is zero-padded to at least three digits: with the default prefix, 7
		// gives Turtle_007 and 1234 gives Turtle_1234.
		this.TurtleSprite.spriteName = string.Format(SpriteNamePrefix + "{0:D3}", frame);
	}

	public void SetOffsetRotation(float angle) {
		this.RotateTransform.localRotation = Quaternion.Euler(new Vector3(0,0,angle));
	}

	public void SetScale(Vector3 scale) {
		// The scale is multiplied by 2.8, so (1, 1, 1) becomes (2.8, 2.8, 2.8).
		this.ScaleTransform.localScale = scale*BaseScale;
	}
}
