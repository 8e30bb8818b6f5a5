/*
 * Builds and hides a ring from four sprite parts by stepping their sprite names through numbered
 * frames. BuildRing clears all parts, then animates the top pair through the frames before the
 * bottom pair. HideRing runs the frames backwards at five times the speed, bottom pair first, and
 * blanks each pair after its last frame. RenderQueue sets the ring's place in the render order
 * through its panel.
 */
using UnityEngine;
using System.Collections;

public class ElectricRingObject : MonoBehaviour
{
	#region Fields

	[SerializeField]
	private UIPanel basePanel;

	[SerializeField]
	private UISprite topLeftParts;

	[SerializeField]
	private UISprite topRightParts;

	[SerializeField]
	private UISprite bottomLeftParts;

	[SerializeField]
	private UISprite bottomRightParts;

	/// <summary>
	/// Frame names are this prefix plus a three-digit index, so with the defaults they run from
	/// Ring_001 to Ring_004.
	/// </summary>
	public string spriteNamePrefix = "Ring_";

	public int minSpriteIndex = 1;

	public int maxSpriteIndex = 4;

	public float secondsBetweenFrame = 0.1f;

	#endregion

	#region Properties

	public int RenderQueue
	{
		get
		{
			return basePanel.startingRenderQueue;
		}
		set
		{
			// The panel is switched to StartAt so that the value given becomes its starting render
			// queue.
			basePanel.renderQueue = UIPanel.RenderQueue.StartAt;
			basePanel.startingRenderQueue = value;
		}
	}

	#endregion

	#region Unity Methods

	private void Start()
	{
		// All parts start blank, so nothing shows until BuildRing runs.
		topLeftParts.spriteName = string.Empty;
		topRightParts.spriteName = string.Empty;
		bottomLeftParts.spriteName = string.Empty;
		bottomRightParts.spriteName = string.Empty;
	}

	#endregion

	#region Public Methods 

	public Coroutine BuildRing()
	{
		return StartCoroutine(Animate());
	}

	#endregion

	#region Private Methods 

	private IEnumerator Animate()
	{
		topLeftParts.spriteName = string.Empty;
		topRightParts.spriteName = string.Empty;
		bottomLeftParts.spriteName = string.Empty;
		bottomRightParts.spriteName = string.Empty;

		// Each frame waits secondsBetweenFrame first, so with the defaults the top pair takes 0.4
		// seconds and the whole build 0.8; if minSpriteIndex exceeds maxSpriteIndex, neither loop
		// runs and the ring stays blank.
		for(int i = minSpriteIndex; i <= maxSpriteIndex; i++)
		{
			yield return this.WaitForFixedSeconds(secondsBetweenFrame);

			topLeftParts.spriteName = string.Format(spriteNamePrefix + "{0:D" + 3 + "}", i);
			topRightParts.spriteName = string.Format(spriteNamePrefix + "{0:D" + 3 + "}", i);
		}

		for(int i = minSpriteIndex; i <= maxSpriteIndex; i++)
		{
			yield return this.WaitForFixedSeconds(secondsBetweenFrame);

			bottomLeftParts.spriteName = string.Format(spriteNamePrefix + "{0:D" + 3 + "}", i);
			bottomRightParts.spriteName = string.Format(spriteNamePrefix + "{0:D" + 3 + "}", i);
		}
	}

	public Coroutine HideRing()
	{
		return StartCoroutine(HideAnimation());
	}

	private IEnumerator HideAnimation()
	{
		for(int i = maxSpriteIndex; i >= minSpriteIndex; i--)
		{
			// The wait is a fifth of the build interval, 0.02 seconds by default, giving ten waits
			// or 0.2 seconds for the full hide.
			yield return this.WaitForFixedSeconds(secondsBetweenFrame / 5.0f);

			bottomLeftParts.spriteName = string.Format(spriteNamePrefix + "{0:D" + 3 + "}", i);
			bottomRightParts.spriteName = string.Format(spriteNamePrefix + "{0:D" + 3 + "}", i);
		}

		yield return this.WaitForFixedSeconds(secondsBetweenFrame / 5.0f);

		bottomLeftParts.spriteName = string.Empty;
		bottomRightParts.spriteName = string.Empty;

		for(int i = maxSpriteIndex; i >= minSpriteIndex; i--)
		{
			yield return this.WaitForFixedSeconds(secondsBetweenFrame / 5.0f);

			topLeftParts.spriteName = string.Format(spriteNamePrefix + "{0:D" + 3 + "}", i);
			topRightParts.spriteName = string.Format(spriteNamePrefix + "{0:D" + 3 + "}", i);
		}

		yield return this.WaitForFixedSeconds(secondsBetweenFrame / 5.0f);

		topLeftParts.spriteName = string.Empty;
		topRightParts.spriteName = string.Empty;
	}

	#endregion
}
