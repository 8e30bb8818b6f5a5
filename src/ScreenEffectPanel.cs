/*
 * Plays one full-screen effect per story step: mask fades, a flash, speed lines, a shake or a
 * persistent dark shield. PlayScreenEffect resets the visuals through InitPlay, then runs the
 * coroutine mapped to the requested type. Each coroutine raises isPlaying while it runs and clears
 * it when it ends. The black-shield state survives resets: InitPlay redraws the 60% dim mask while
 * it is set, and playing any other effect type clears it.
 */
using UnityEngine;
using System.Collections;
using System;
using Niku.Models.Data;
using System.Collections.Generic;


public class ScreenEffectPanel : AbstractStoryPagePart {
	#region フィールド
	private const float AnimationDuration = 0.3f;

	[SerializeField] private UISprite maskSprite;
	[SerializeField] private GameObject saturatedLineworkObj;
	[SerializeField] private MotionObject shakeBase;
	/// <summary>
	/// Set by the BlackSheld effect and cleared when a later effect of another type is requested.
	/// </summary>
	private bool isBlackShield;
	#endregion フィールド
	#region プロパティ
	private Dictionary<StoryData.ScreenEffectType, Func<IEnumerator>> _screenEffectDict;

	/// <summary>
	/// Debug cycle index. It starts at -1 so the first tap plays entry 0.
	/// </summary>
	private int nextScreenEffectAction = -1;
	#endregion プロパティ
	#region 公開メソッド
	public override void PlayStoryList(List<StoryData> storyDataList)
	{
		// Uses only the first entry's effect type, so the list must not be empty.
		PlayScreenEffect(storyDataList[0].screenEffectType);
	}
	protected override void OnSkip()
	{
		InitPlay();
		_isPlaying = false;
	}
	public override void Initialize()
	{
		InitPlay();
	}
	#endregion 公開メソッド
	#region privateメソッド
	private void PlayScreenEffect(StoryData.ScreenEffectType screenEffectType)
	{
		// Keeps the shield only when BlackSheld is requested again. This runs before InitPlay so
		// the reset draws the right mask.
		if (isBlackShield)
		{
			isBlackShield = screenEffectType == StoryData.ScreenEffectType.BlackSheld;
		}
		InitPlay();
		// Types not in the map fall back to a one-frame no-op.
		Func<IEnumerator> onEnd = PlayNone;
		if(screenEffectDict.ContainsKey(screenEffectType))
		{
			onEnd = screenEffectDict[screenEffectType];
		}
		StartCoroutine(onEnd());
	}

	/// <summary>
	/// Built on first use and reused afterwards.
	/// </summary>
	private Dictionary<StoryData.ScreenEffectType, Func<IEnumerator>> screenEffectDict {
		get {
			if (_screenEffectDict == null)
			{
				_screenEffectDict = new Dictionary<StoryData.ScreenEffectType, Func<IEnumerator>>();
				_screenEffectDict.Add(StoryData.ScreenEffectType.None, PlayNone);
				_screenEffectDict.Add(StoryData.ScreenEffectType.SaturatedLinework, PlaySaturatedLinework);
				_screenEffectDict.Add(StoryData.ScreenEffectType.Flash, PlayFlash);
				_screenEffectDict.Add(StoryData.ScreenEffectType.BlackOut, PlayBlackOut);
				_screenEffectDict.Add(StoryData.ScreenEffectType.WhiteOut, PlayWhiteOut);
				_screenEffectDict.Add(StoryData.ScreenEffectType.BlackIn, PlayBlackIn);
				_screenEffectDict.Add(StoryData.ScreenEffectType.WhiteIn, PlayWhiteIn);
				_screenEffectDict.Add(StoryData.ScreenEffectType.Shake, PlayShake);
				_screenEffectDict.Add(StoryData.ScreenEffectType.BlackSheld, PlayBlackSheld);
			}
			return _screenEffectDict;
		}
	}

	private void InitPlay () {
		// The mask is 60% black while the shield is active; otherwise it is fully transparent.
		maskSprite.color = isBlackShield ? new Color(0, 0, 0, 0.6f) : new Color (0, 0, 0, 0);
		saturatedLineworkObj.SetActive(false);
		shakeBase.transform.Identify();
	}
	
	private IEnumerator PlayNone () {
		_isPlaying = true;
		yield return 0;
		_isPlaying = false;
	}
	
	private IEnumerator PlaySaturatedLinework () {
		_isPlaying = true;
		saturatedLineworkObj.SetActive(true);
		yield return YieldInstructionCache.WaitForEndOfFrame;
		_isPlaying = false;
	}
	private IEnumerator PlayFlash () {
		_isPlaying = true;
		// Goes to white over 0.2 s and back, as two yoyo loops.
		Holoville.HOTween.Tweener t = Holoville.HOTween.HOTween.To(maskSprite, 0.2f, new Holoville.HOTween.TweenParms().Prop("color", Color.white).Loops(2, Holoville.HOTween.LoopType.Yoyo));
		yield return StartCoroutine(t.WaitForCompletion());
		_isPlaying = false;
	}
	private IEnumerator PlayBlackOut () {
		_isPlaying = true;
		Holoville.HOTween.Tweener t = Holoville.HOTween.HOTween.To(maskSprite, AnimationDuration, new Holoville.HOTween.TweenParms().Prop("color", Color.black));
		yield return StartCoroutine(t.WaitForCompletion());
		_isPlaying = false;
	}
	private IEnumerator PlayWhiteOut () {
		_isPlaying = true;
		Holoville.HOTween.Tweener t = Holoville.HOTween.HOTween.To(maskSprite, AnimationDuration, new Holoville.HOTween.TweenParms().Prop("color", Color.white));
		yield return StartCoroutine(t.WaitForCompletion());
		_isPlaying = false;
	}
	private IEnumerator PlayBlackIn () {
		_isPlaying = true;
		maskSprite.color = Color.black;
		// Starts from solid black and fades to a transparent mask.
		Holoville.HOTween.Tweener t = Holoville.HOTween.HOTween.To(maskSprite, AnimationDuration, new Holoville.HOTween.TweenParms().Prop("color", new Color(0, 0, 0, 0)));
		yield return StartCoroutine(t.WaitForCompletion());
		_isPlaying = false;
	}
	private IEnumerator PlayWhiteIn () {
		_isPlaying = true;
		maskSprite.color = Color.white;
		// Starts from solid white and fades to transparent. The end color is transparent black, so
		// the white fades as its alpha drops.
		Holoville.HOTween.Tweener t = Holoville.HOTween.HOTween.To(maskSprite, AnimationDuration, new Holoville.HOTween.TweenParms().Prop("color", new Color(0, 0, 0, 0)));
		yield return StartCoroutine(t.WaitForCompletion());
		_isPlaying = false;
	}
	private IEnumerator PlayShake () {
		_isPlaying = true;
		shakeBase.Shake(20, null, 0.1f);
		yield return YieldInstructionCache.WaitForEndOfFrame;
		_isPlaying = false;
	}
	private IEnumerator PlayBlackSheld () {
		_isPlaying = true;
		// Set before the fade so that resets triggered during or after it keep the dim mask.
		isBlackShield = true;
		Holoville.HOTween.Tweener t = Holoville.HOTween.HOTween.To(maskSprite, AnimationDuration, new Holoville.HOTween.TweenParms().Prop("color", new Color(0, 0, 0, 0.6f)));
		yield return StartCoroutine(t.WaitForCompletion());
		_isPlaying = false;
	}

	/// <summary>
	/// Steps through the effect types in order and wraps by the map's size. With nine entries,
	/// indices run 0 to 8 and then return to 0.
	/// </summary>
	private void DebugPlay () {
		nextScreenEffectAction++;;
		nextScreenEffectAction %= screenEffectDict.Count;
		PlayScreenEffect((StoryData.ScreenEffectType)nextScreenEffectAction);
	}
	#endregion privateメソッド
	#region イベント
	public void OnClickPanel () {
		DebugPlay();
	}

	/// <summary>
	/// Resets visuals immediately without changing isPlaying.
	/// </summary>
	public void OnCancelAnim () {
		InitPlay();
	}
	#endregion イベント
	
}
