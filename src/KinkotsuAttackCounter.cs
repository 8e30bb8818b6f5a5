/*
 * Shows a turn count as a numbered sprite and animates it whenever the count changes. The sprite
 * pops in from 5x scale. A count of 0 or 1 tweens toward red, and a count of 2 turns yellow.
 * SetCounter is the only entry point, and it remembers the shown value, so a repeated call with
 * the same number does nothing.
 */
using UnityEngine;

/// <summary>
/// Turn counter
/// </summary>
public class KinkotsuAttackCounter : MonoBehaviour
{
	/// <summary>
	/// Color animation type
	/// </summary>
	private enum ColorAnimeType
	{
		DANGER,
		OUT,
	}

	// Sprite name prefix
	private const string NumSpritePrefix = "num_turnCount_";

	[SerializeField] private UISprite AttackCounterSprite;
	[SerializeField] private TweenScale AttackCounterTweenScale;
	[SerializeField] private TweenColor AttackCounterTweenColor;

	// parameter
	private int CurrentCount;

	/// <summary>
	/// Sets the counter
	/// </summary>
	/// <param name="_val"></param>
	public void SetCounter(int _val)
	{
		if (AttackCounterSprite == null)
		{
			return;
		}

		// CurrentCount starts at 0, so a first SetCounter(0) draws nothing. The check runs before
		// clamping, so passing -1 while 0 is shown replays the animation.
		if (CurrentCount == _val)
		{
			return;
		}

		if (_val < 0)
		{
			_val = 0;
		}

		// For a count of 3 the sprite name is num_turnCount_3, and MakePixelPerfect sizes the
		// sprite to match it.
		AttackCounterSprite.spriteName = NumSpritePrefix + _val;
		AttackCounterSprite.MakePixelPerfect();

		ChangeCounterAnime(_val);

		CurrentCount = _val;
	}

	/// <summary>
	/// Animation on counter change
	/// </summary>
	/// <param name="_val"></param>
	private void ChangeCounterAnime(int _val)
	{
		// Counts of 3 or more settle at 1.2x, while 0 to 2 settle at 1x.
		bool isAnimateScaleUp = _val > 2;
		PlayScaleAnime(isAnimateScaleUp);

		switch (_val)
		{
			case 0:
				PlayColorAnime(ColorAnimeType.OUT);
				AttackCounterSprite.color = Color.white;
				break;

			case 1:
				PlayColorAnime(ColorAnimeType.DANGER);
				AttackCounterSprite.color = Color.white;
				break;

			case 2:
				StopColorAnime();
				AttackCounterSprite.color = Color.yellow;
				break;

			default:
				StopColorAnime();
				AttackCounterSprite.color = Color.white;
				break;
		}
	}

	/// <summary>
	/// Scale animation
	/// </summary>
	/// <param name="_isScaleUp"></param>
	private void PlayScaleAnime(bool _isScaleUp)
	{
		if (AttackCounterTweenScale != null)
		{
			// A scale tween that is still running is not restarted, so a second change during the
			// pop keeps the first target scale.
			if (!AttackCounterTweenScale.enabled)
			{
				AttackCounterTweenScale.to = _isScaleUp ? new Vector3(1.2f, 1.2f, 1f) : Vector3.one;
				AttackCounterTweenScale.from = new Vector3(5f, 5f, 1f);
                AttackCounterTweenScale.ResetToBeginning();
                AttackCounterTweenScale.PlayForward();
			}
		}
	}

	/// <summary>
	/// Color animation
	/// </summary>
	/// <param name="_type"></param>
	private void PlayColorAnime(ColorAnimeType _type)
	{
		if (AttackCounterTweenColor != null)
		{
			if (_type == ColorAnimeType.DANGER)
			{
				// Both types tween toward red. DANGER (count 1) uses 0.28 seconds and OUT (count
				// 0) the shorter 0.15.
				AttackCounterTweenColor.duration = 0.28f;
				AttackCounterTweenColor.to = Color.red;
			}
			else if (_type == ColorAnimeType.OUT)
			{
				AttackCounterTweenColor.duration = 0.15f;
				AttackCounterTweenColor.to = Color.red;
			}
			else
			{
				return;
			}

			AttackCounterTweenColor.ResetToBeginning();
			AttackCounterTweenColor.PlayForward();
		}
	}

	/// <summary>
	/// Stops the color animation
	/// </summary>
	private void StopColorAnime()
	{
		if (AttackCounterTweenColor == null || !AttackCounterTweenColor.enabled)
		{
			return;
		}

		// Rewinds the tween to its start and then disables it. A tween that is already disabled
		// returns early above.
		AttackCounterTweenColor.ResetToBeginning();
		AttackCounterTweenColor.PlayForward();
		AttackCounterTweenColor.enabled = false;
	}
}
