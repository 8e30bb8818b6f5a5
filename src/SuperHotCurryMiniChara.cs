/*
 * Draws a small copy of a ChrBall's head and body with red overlays that fill vertically over
 * them. BaseChrBall must be set before a reset, which copies the ball's sprites into the four
 * parts through SetSprite. The forward and reverse animations tween the red fill from 0 to 1 and
 * back. _fillAmount and isInvert hold the fill state the next SetSprite applies, and isSetSprite
 * makes the animations wait until that setup is done.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;

/// <summary>
/// カレーのミニキャラ
/// "生成->リセット->アニメーション"の順でないとおかしくなる
/// </summary>
public class SuperHotCurryMiniChara : AbstractAnimatedObject
{
	#region Fields

	[SerializeField]
	private GameObject head;

	[SerializeField]
	private GameObject body;

	[SerializeField]
	private GameObject redHead;

	[SerializeField]
	private GameObject redBody;

	[SerializeField]
	private Shader shader;

	[SerializeField]
	private Color color;

	private ChrBall _baseChrBall;

	private float _fillAmount;

	private bool isInvert;

	private bool isSetSprite;

	[SerializeField]
	private float animationTime = 1.0f;

	#endregion

	#region Properties 
	
	/// <summary>
	/// Only a setter exists; SetSprite and both animations do nothing without a ball.
	/// </summary>
	public ChrBall BaseChrBall
	{
		set
		{
			_baseChrBall = value;
		}
	}

	/// <summary>
	/// Each of these getters looks the component up on its object again; nothing is stored in a
	/// field.
	/// </summary>
	private UISprite HeadSprite
	{
		get
		{
			return head.SafeGetComponent<UISprite>();
		}
	}

	private UISprite BodySprite
	{
		get
		{
			return body.SafeGetComponent<UISprite>();
		}
	}

	private UISprite RedHeadSprite
	{
		get
		{
			return redHead.SafeGetComponent<UISprite>();
		}
	}

	private UISprite RedBodySprite
	{
		get
		{
			return redBody.SafeGetComponent<UISprite>();
		}
	}

	private UISpriteChangeShader HeadChanger
	{
		get
		{
			return head.SafeGetComponent<UISpriteChangeShader>();
		}
	}

	private UISpriteChangeShader BodyChanger
	{
		get
		{
			return body.SafeGetComponent<UISpriteChangeShader>();
		}
	}

	private UISpriteChangeShader RedHeadChanger
	{
		get
		{
			return redHead.SafeGetComponent<UISpriteChangeShader>();
		}
	}

	private UISpriteChangeShader RedBodyChanger
	{
		get
		{
			return redBody.SafeGetComponent<UISpriteChangeShader>();
		}
	}

	#endregion

	#region Implementation of AbstractAnimatedObject 
	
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

	#endregion

	#region Public Methods 

	public Coroutine SetSprite()
	{
		if(_baseChrBall == null)
		{
			// Without a ball nothing is set up, but callers still get a short wait to yield on.
			return this.WaitForFixedSeconds(0.05f);
		}

		return StartCoroutine(SetSprite_Inner());
	}

	private IEnumerator SetSprite_Inner()
	{
		isSetSprite = true;
		// Each changer gets the ball's head or body sprite, the shader and the ball's name, so the
		// red and plain parts show the same artwork.
		RedHeadChanger.Init(_baseChrBall.headSprite, shader, _baseChrBall.gameObject.name, 5);
		RedBodyChanger.Init(_baseChrBall.bodySprite, shader, _baseChrBall.gameObject.name, 3);

		HeadChanger.Init(_baseChrBall.headSprite, shader, _baseChrBall.gameObject.name, 4);
		BodyChanger.Init(_baseChrBall.bodySprite, shader, _baseChrBall.gameObject.name, 2);

		yield return YieldInstructionCache.WaitForFixedUpdate;

		HeadSprite.alpha = 1;

		BodySprite.alpha = 1;

		// The red parts become vertically filled sprites; invert flips which end the fill starts
		// from, so after a forward run the reverse tween drains from the other end.
		RedHeadSprite.type = UIBasicSprite.Type.Filled;
		RedHeadSprite.fillDirection = UIBasicSprite.FillDirection.Vertical;
		RedHeadSprite.invert = isInvert;
		RedHeadSprite.fillAmount = _fillAmount;
		RedHeadSprite.color = color;
		RedHeadSprite.alpha = 1;

		RedBodySprite.type = UIBasicSprite.Type.Filled;
		RedBodySprite.fillDirection = UIBasicSprite.FillDirection.Vertical;
		RedBodySprite.invert = isInvert;
		RedBodySprite.fillAmount = _fillAmount;
		RedBodySprite.color = color;
		RedBodySprite.alpha = 1;

		yield return YieldInstructionCache.WaitForFixedUpdate;

		isSetSprite = false;
	}

	protected override IEnumerator AnimateForwardCoroutineImplementation()
	{
		if(_baseChrBall == null)
		{
			yield break;
		}

		while(isSetSprite)
		{
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}

		var coList = new List<Coroutine>();

		coList.Add(StartCoroutine(HOTween.To(RedBodySprite, animationTime, new TweenParms().
			Prop("fillAmount", 1f)).WaitForCompletion()));

		// The head starts filling halfway through the body's fill, so with animationTime 1 the
		// whole forward run takes 1.5 seconds.
		yield return this.WaitForFixedSeconds(animationTime / 2);
		coList.Add(StartCoroutine(HOTween.To(RedHeadSprite, animationTime, new TweenParms().
			Prop("fillAmount", 1f)).WaitForCompletion()));

		yield return this.WaitForCoroutineGroup(coList);

		_fillAmount = 1;
		isInvert = true;
	}

	protected override IEnumerator AnimateReverseCoroutineImplementation()
	{
		if(_baseChrBall == null)
		{
			yield break;
		}

		while(isSetSprite)
		{
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}

		var coList = new List<Coroutine>();
		coList.Add(StartCoroutine(HOTween.To(RedHeadSprite, animationTime, new TweenParms().
			Prop("fillAmount", 0f)).WaitForCompletion()));

		// Reverse drains the head first and starts the body a third of animationTime later, about
		// 1.33 seconds in all at the default.
		yield return this.WaitForFixedSeconds(animationTime / 3);
		coList.Add(StartCoroutine(HOTween.To(RedBodySprite, animationTime, new TweenParms().
			Prop("fillAmount", 0f)).WaitForCompletion()));
		yield return this.WaitForCoroutineGroup(coList);
	}

	protected override void SkipForward()
	{
		// Skipping forward jumps straight to the full, inverted end state; skipping reverse jumps
		// to the empty start.
		ResetReverse();
	}

	protected override void SkipReverse()
	{
		ResetForward();
	}

	#endregion
}
