/*
 * Plays a sprite sequence on a UISprite. Each frame index is formatted into a sprite name (the
 * prefix plus a padded number), and the coroutine waits delayBetweenFrame between frames. The base
 * class's forward and reverse hooks run the index range up or down, while the skip and reset hooks
 * jump straight to an end frame. Looping repeats the whole range until ForceBreakLoop clears the
 * internal flag, which is checked after each full pass.
 */
using Beltelio;
using System.Collections;
using System.Text;
using UnityEngine;

internal class FrameByFrameAnimation : AbstractAnimatedObject
{
	/// <summary>
	/// 1/12 of a second, matching the 12 FPS in the tooltip.
	/// </summary>
	private const float DEFAULT_DELAY_BETWEEN_FRAME = 0.083333336f;
	[Tooltip("Indicates whether before and after animation should have no frame shown.")]
	[SerializeField]
	private bool isDefaultStateEmpty;
	[SerializeField]
	private UISprite canvas;
	[SerializeField]
	public string spriteNamePrefix;
	[SerializeField, Tooltip("Starting index to be used for the animation. Inclusive.")]
	private int fromIndex;
	[SerializeField, Tooltip("Finishing index to be used for the animation. Inclusive.")]
	private int toIndex;
	[SerializeField, Tooltip("Maximum number of digits used for index")]
	private int numberOfDigit;
	[SerializeField, Tooltip("Whether 0 will be used to fill missing digits")]
	private bool isLeadingZeroesUsed;
	[SerializeField]
	[Tooltip("Whether current animation will loop from the start again")]
	private bool isLooping;
	private bool isInternalLooping;
	[SerializeField, Tooltip("Defaulted to 12 FPS")]
	private float delayBetweenFrame = DEFAULT_DELAY_BETWEEN_FRAME;

	private string SpriteNameFormat {
		get { return spriteNamePrefix + "{0:" + DigitNumberFormat + "}"; }
	}

	/// <summary>
	/// Builds a custom numeric format. With 3 digits and no leading zeros it yields ##0, so index 5
	/// gives 5; with leading zeros it yields 000, so index 5 gives 005.
	/// </summary>
	private string DigitNumberFormat {
		get {
			StringBuilder digitNumberFormat = new StringBuilder();

			for (int i = 0; i < numberOfDigit; i++) {
				digitNumberFormat.Append(isLeadingZeroesUsed || i == numberOfDigit - 1 ? "0" : "#");
			}

			return digitNumberFormat.ToString();
		}
	}

	public float DelayBetweenFrame {
		get {
			return delayBetweenFrame;
		}
		set {
			// Zero or negative delays fall back to the default.
			if (value <= 0f) {
				delayBetweenFrame = DEFAULT_DELAY_BETWEEN_FRAME;
			} else {
				delayBetweenFrame = value;
			}
		}
	}

	protected override IEnumerator AnimateForwardCoroutineImplementation()
	{
		yield return StartCoroutine(InternalAnimateCoroutine(fromIndex, toIndex));
	}

	protected override IEnumerator AnimateReverseCoroutineImplementation()
	{
		yield return StartCoroutine(InternalAnimateCoroutine(toIndex, fromIndex, isIncreasing: false));
	}

	public void ForceBreakLoop()
	{
		isInternalLooping = false;
	}

	private IEnumerator InternalAnimateCoroutine(int startingIndex, int endingIndex, int step = 0, bool isIncreasing = true)
	{
		// A step of 0 means the step is taken from the direction: +1 when increasing, -1
		// otherwise.
		if (step == 0) {
			step = isIncreasing ? 1 : -1;
		}

		if (canvas == null || StringExtensions.IsNullOrEmpty(spriteNamePrefix)) {
			yield break;
		}

		canvas.enabled = true;
		// Copied into a separate flag so that ForceBreakLoop can end this run without changing the
		// serialized setting.
		isInternalLooping = isLooping;

		do {
			for (int i = startingIndex; CheckIfLoopIsToBeContinued(startingIndex, endingIndex, i); i += step) {
				canvas.spriteName = string.Format(SpriteNameFormat, i);
				canvas.MakePixelPerfect();
				yield return new WaitForSeconds(delayBetweenFrame);
			}
		} while (isInternalLooping && startingIndex != endingIndex);

		if (isDefaultStateEmpty) {
			canvas.enabled = false;
		}
	}

	private bool CheckIfLoopIsToBeContinued(int start, int end, int current)
	{
		// Equal ends count as an empty range, so setting fromIndex equal to toIndex never shows a
		// frame.
		if (start == end) {
			return false;
		} else if (start > end) {
			return current >= end;
		} else if (start < end) {
			return current <= end;
		} else {
			return false;
		}
	}

	/// <summary>
	/// Resetting to the forward start means showing fromIndex, which is the same as skipping a
	/// reverse run.
	/// </summary>
	protected override void ResetForward()
	{
		SkipReverse();
	}

	protected override void ResetReverse()
	{
		SkipForward();
	}

	protected override void SkipForward()
	{
		InternalSkip(toIndex);
	}

	protected override void SkipReverse()
	{
		InternalSkip(fromIndex);
	}

	/// <summary>
	/// With an empty default state, skipping hides the canvas instead of showing the end frame.
	/// </summary>
	private void InternalSkip(int indexToShow)
	{
		if (isDefaultStateEmpty) {
			canvas.enabled = false;
		} else {
			canvas.enabled = true;
			canvas.spriteName = string.Format(SpriteNameFormat, indexToShow);
		}
	}
}
