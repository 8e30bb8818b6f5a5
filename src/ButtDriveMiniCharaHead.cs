/*
 * Fills and drains a vertical gauge sprite on redHead, using the shader and head sprite of the
 * assigned ChrBall. HOTween tweens fillAmount to 1 on forward and to 0 on reverse. Reset and skip
 * overrides store a fill amount and invert flag, then reapply them through SetSprite. SetSprite's
 * coroutine raises isSetSprite, and both animation coroutines wait until it clears.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;

/// <summary>茜さい専用のミニキャラ頭
/// </summary>
public class ButtDriveMiniCharaHead : AbstractAnimatedObject
{
	#region Inspector

	/// <summary>赤頭</summary>
	[SerializeField]
	private GameObject redHead;

	[SerializeField]
	private Shader shader;

	[SerializeField]
	private Color color;

	#endregion

	#region Variables

	private ChrBall _baseChrBall;

	/// <summary>アニメーションの長さ</summary>
	private float _animationTime;

	/// <summary>投入時からのゲージ量</summary>
	private float _fillAmount;

	/// <summary>ゲージを反転</summary>
	private bool isInvert;

	/// <summary>画像を設定中</summary>
	private bool isSetSprite;

	#endregion

	/// <summary>ミニキャラスクリプトをセット</summary>
	public ChrBall BaseChrBall { set { _baseChrBall = value; } }

	/// <summary>アニメーションの長さ</summary>
	public float AnimationTime { set { _animationTime = value; } }

	/// <summary>赤頭のUISpriteを返す</summary>
	private UISprite RedHeadSprite { get { return redHead.SafeGetComponent<UISprite>(); } }

	private UISpriteChangeShader RedHeadChanger { get { return redHead.SafeGetComponent<UISpriteChangeShader>(); } }

	#region OverrideMethod

	protected override void ResetForward()
	{
		_fillAmount = 0;
		isInvert = false;
		SetSprite();
	}

	protected override void ResetReverse()
	{
		_fillAmount = 1;
		isInvert = true;
		SetSprite();
	}

	/// <summary>色とか向きとか</summary>
	public Coroutine SetSprite()
	{
		// With no ChrBall there is nothing to draw, so a 0.05 second wait is returned instead;
		// callers can still yield on the result.
		if(_baseChrBall == null) return this.WaitForFixedSeconds(0.05f);

		return StartCoroutine(SetSprite_Inner());
	}

	/// <summary>画像の変更</summary>
	private IEnumerator SetSprite_Inner()
	{
		isSetSprite = true;

		RedHeadChanger.Init(_baseChrBall.headSprite, shader, _baseChrBall.gameObject.name);
		// One fixed update passes between Init and the fill setup below, and another passes before
		// isSetSprite clears.
		yield return YieldInstructionCache.WaitForFixedUpdate;
		RedHeadSprite.type = UIBasicSprite.Type.Filled;
		RedHeadSprite.fillDirection = UIBasicSprite.FillDirection.Vertical;
		// Invert and fill come from the last reset or finished forward play: 0 and false after
		// ResetForward, and 1 and true after ResetReverse or a completed forward tween.
		RedHeadSprite.invert = isInvert;
		RedHeadSprite.fillAmount = _fillAmount;
		RedHeadSprite.color = color;
		RedHeadSprite.alpha = 1;

		yield return YieldInstructionCache.WaitForFixedUpdate;

		isSetSprite = false;
	}

	/// <summary>画像の変更（フィニッシュ用）</summary>
	public IEnumerator SetSprite_InnerFinish()
	{
		isSetSprite = true;

		RedHeadChanger.Init(_baseChrBall.headSprite, shader, _baseChrBall.gameObject.name);
		yield return YieldInstructionCache.WaitForFixedUpdate;
		RedHeadSprite.type = UIBasicSprite.Type.Filled;
		RedHeadSprite.fillDirection = UIBasicSprite.FillDirection.Vertical;
		RedHeadSprite.invert = isInvert;
		// Unlike SetSprite_Inner, the fill is forced to full whatever _fillAmount holds, while the
		// invert flag still comes from stored state.
		RedHeadSprite.fillAmount = 1f;
		RedHeadSprite.color = color;
		RedHeadSprite.alpha = 1;

		yield return YieldInstructionCache.WaitForFixedUpdate;

		isSetSprite = false;
	}

	/// <summary>投入時</summary>
	protected override IEnumerator AnimateForwardCoroutineImplementation()
	{
		if(_baseChrBall == null) yield break;

		// Polls each fixed update until SetSprite's coroutine has finished configuring the sprite.
		while(isSetSprite)
		{
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}

		var coList = new System.Collections.Generic.List<Coroutine>();

		// fillAmount runs from its current value to 1 over _animationTime seconds, and the single
		// tween coroutine is awaited as a group.
		coList.Add(StartCoroutine(HOTween
			.To(RedHeadSprite, //オブジェクト
				_animationTime,
				new TweenParms().Prop("fillAmount", 1f) //パラメータ設定
			).WaitForCompletion()));

		yield return this.WaitForCoroutineGroup(coList);

		// Records the full state so that a later SetSprite redraws the gauge full and inverted,
		// the same values ResetReverse sets.
		_fillAmount = 1;
		isInvert = true;
	}

	/// <summary>退出時</summary>
	protected override IEnumerator AnimateReverseCoroutineImplementation()
	{
		if(_baseChrBall == null) yield break;

		while(isSetSprite)
		{
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}

		var coList = new System.Collections.Generic.List<Coroutine>();

		coList.Add(StartCoroutine(HOTween
								  .To(RedHeadSprite, //オブジェクト
									  _animationTime,
									  new TweenParms().Prop("fillAmount", 0f) //パラメータ設定
		).WaitForCompletion()));

		yield return this.WaitForCoroutineGroup(coList);
	}

	/// <summary>
	/// Skipping forward lands on the forward end state, which ResetReverse sets; SkipReverse
	/// likewise uses ResetForward.
	/// </summary>
	protected override void SkipForward()
	{
		ResetReverse();
	}

	protected override void SkipReverse()
	{
		ResetForward();
	}

	#endregion
}
