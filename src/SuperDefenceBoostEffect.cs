/*
 * Init resets the start sprite to frame 1 at zero alpha and hides the loop sprite. If the object
 * is active, Init then runs PlayAnimation, which fades the start sprite in, steps its frames from
 * startIndex to endIndex at startFps, shows the loop sprite, then hides the start sprite.
 * StopAnimation fades the loop sprite out over 0.5 s and returns the Coroutine so callers can
 * yield on it.
 */
using UnityEngine;
using System.Collections;
using NORVIRIX;
using Beltelio.Scene;

public class SuperDefenceBoostEffect : BaseScript
{
	[SerializeField] private UISprite startSprite;
	[SerializeField] private UISprite loopSprite;
	
	[SerializeField] private string startSpritePrefix = "Airbag_Start_";
	[SerializeField] private int startFps = 30;
	[SerializeField] private int startIndex = 1;
	[SerializeField] private int endIndex = 5;
	
	string StartSpriteName(int index)
	{
		// The index is padded to three digits: index 3 gives "Airbag_Start_003".
		return string.Format(startSpritePrefix + "{0:000}", index);
	}
	
	public override void Init()
	{
		base.Init();
		// Frame 1 is used here as a literal, not startIndex.
		startSprite.spriteName = StartSpriteName(1);
		startSprite.MakePixelPerfect();
		startSprite.alpha = 0;
		loopSprite.gameObject.SetActive(false);
		loopSprite.alpha = 1.0f;
		
		// StartCoroutine needs an active object, so the animation is skipped when the object is
		// inactive.
		if (gameObject.activeInHierarchy)
		{
			StartCoroutine(PlayAnimation());
		}
	}
	
	IEnumerator PlayAnimation()
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		yield return Fade.FloatFade((_t) =>
			{
				startSprite.alpha = NikuEase.Lerp(0, 1, _t, NikuEase.EASING.Linear);
			}, 0.1f);
		
		// The direction is +1 for the default 1→5 and -1 for a reversed range. Mathf.Sign(0) is 1,
		// so equal indices play a single frame.
		int dir = (int)Mathf.Sign(endIndex - startIndex);
		// At 30 fps each frame waits about 0.033 s, so five frames take about 0.17 s.
		float interval = 1f / startFps;
		for (int i = startIndex; dir > 0 ? i <= endIndex : i >= endIndex; i += dir)
		{
			startSprite.spriteName = StartSpriteName(i);
			startSprite.MakePixelPerfect();
			yield return this.WaitForFixedSeconds(interval);
		}
		
		// The loop sprite appears one fixed step before the start sprite is hidden, so no gap
		// shows between them.
		yield return YieldInstructionCache.WaitForFixedUpdate;
		loopSprite.gameObject.SetActive(true);
		
		yield return YieldInstructionCache.WaitForFixedUpdate;
		startSprite.alpha = 0;
	}
	
	public Coroutine StopAnimation()
	{
		return StartCoroutine(_StopAnimation());
	}
	
	IEnumerator _StopAnimation()
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		yield return Fade.FloatFade((_t) =>
			{
				loopSprite.alpha = NikuEase.Lerp(1, 0, _t, NikuEase.EASING.Linear);
			}, 0.5f);
	}
}
