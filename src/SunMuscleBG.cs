/*
 * Controls a background sprite on its own panel. It sets the panel's render queue, flips the
 * sprite horizontally at a fixed interval until stopped, and fades its alpha in or out with eased
 * fades.
 */
using UnityEngine;
using System.Collections;

public class SunMuscleBG : MonoBehaviour
{
	public int RenderQueue
	{
		get
		{
			return bgPanel.startingRenderQueue;
		}
		set
		{
			// The panel uses startingRenderQueue only in StartAt mode, so the mode is set before
			// the value.
			bgPanel.renderQueue = UIPanel.RenderQueue.StartAt;
			bgPanel.startingRenderQueue = value;
		}
	}

	protected UISprite BG
	{
		get
		{
			return _bg;
		}
		set
		{
			_bgTransform = value.transform;
			_bg = value;
		}
	}
	protected Transform bgTransform
	{
		get 
		{ 
			// Caches the sprite's transform on first use when none was assigned, as when _bg comes
			// from serialization rather than the BG setter.
			if(_bgTransform == null && BG != null)
			{
				_bgTransform = BG.transform;
			}
			return _bgTransform;
		}
		set
		{
			_bgTransform = value;
		}
	}

	[SerializeField]
	protected UIPanel	bgPanel;

	/// <summary>背景</summary>
	[SerializeField]
	private UISprite	_bg;
	private Transform	_bgTransform;

	/// <summary>背景のアニメーションを中断させる用</summary>
	protected bool		isPlaying	= false;

	/// <summary>背景の左右反転アニメーションを始める</summary>
	public Coroutine StartBGAnimation(float durationPerFrame)
	{
		return StartCoroutine(_PlayBGAnimation(durationPerFrame));
	}
	/// <summary>背景のアニメーションを再生</summary>
	private IEnumerator _PlayBGAnimation(float durationPerFrame)
	{
		isPlaying = true;

		// The flag is checked only after each wait and flip, so a stop during a wait still lets
		// that flip happen.
		while(isPlaying)
		{
			yield return this.WaitForFixedSeconds(durationPerFrame);

			// Negating x mirrors the sprite, and an even number of flips restores its original
			// facing.
			bgTransform.localScale = new Vector2(-bgTransform.localScale.x, bgTransform.localScale.y);
		}
	}
	/// <summary>背景のアニメーションを中断</summary>
	public void StopBGAnimation()
	{
		isPlaying = false;
	}

	/// <summary>フェードインのスタート</summary>
	public Coroutine FadeIn(float duration, NikuEase.EASING easing = NikuEase.EASING.Linear)
	{
		return StartCoroutine(_FadeIn(duration, easing));
	}
	/// <summary>フェードイン</summary>
	private IEnumerator _FadeIn(float duration, NikuEase.EASING easing = NikuEase.EASING.Linear)
	{
		yield return NORVIRIX.Fade.FloatFade(_t =>
			{
				_bg.alpha = NikuEase.Lerp(0f, 1f, _t, easing);
			}, duration);
	}

	/// <summary>フェードアウトのスタート</summary>
	public Coroutine FadeOut(float duration, NikuEase.EASING easing = NikuEase.EASING.Linear)
	{
		return StartCoroutine(_FadeOut(duration, easing));
	}
	/// <summary>フェードアウト</summary>
	private IEnumerator _FadeOut(float duration, NikuEase.EASING easing = NikuEase.EASING.Linear)
	{
		yield return NORVIRIX.Fade.FloatFade(_t =>
			{
				_bg.alpha = NikuEase.Lerp(1f, 0f, _t, easing);
			}, duration);
	}
}
