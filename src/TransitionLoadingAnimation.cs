/*
 * Runs an endless loading animation started from Init. Every 0.15 seconds the highlighted ball
 * moves on by one, and the label text advances on every second tick.
 */
using UnityEngine;
using System.Collections;

public class TransitionLoadingAnimation : Beltelio.Scene.BaseScript
{
	private const float _interval = 0.15f;
	private const int _ballAnimationSkipCount = 5;
	
	[SerializeField] private UISprite[] _ballSprites;
	[SerializeField] private string[] _ballSpriteNames;
	[SerializeField] private UILabel _loadingLabel;
	[SerializeField] private string[] _loadingTexts;
	private int _ballIndex = 0;
	
	private int _currentTextIndex = 0;
	private bool _updateText = false;

	public override void Init ()
	{
		base.Init ();
		StartCoroutine(CoAnimate());
	}

	private IEnumerator CoAnimate()
	{
		while (true)
		{
			this._updateText = !this._updateText;
			if (this._updateText)
			{
				this._currentTextIndex = (this._currentTextIndex + 1) % this._loadingTexts.Length;
				this._loadingLabel.text = this._loadingTexts[this._currentTextIndex];
			}
			
			// The index cycles over the ball count plus five, so for five steps no ball is lit.
			// For example, with 3 balls the index runs 0 to 7, and only 0 to 2 highlight a ball.
			this._ballIndex = (this._ballIndex + 1) % (this._ballSprites.Length + _ballAnimationSkipCount);
			for (int i = 0; i < this._ballSprites.Length; i++)
			{
				// The current ball gets the sprite name at index 1, and every other ball gets the
				// one at index 0.
				this._ballSprites[i].spriteName = this._ballSpriteNames[i == this._ballIndex ? 1 : 0];
			}
			yield return new WaitForSeconds(_interval);
		}
	}

}
