/*
 * Swaps a character's displayed body for an outfit sprite: ChangeOutfit runs all change
 * animations, shows the sprite and sets the character to body-only display with idle off, and
 * RemoveOutfit reverses that. Setup must supply the character status before either is called.
 */
using System.Collections.Generic;
using UnityEngine;
using Beltelio.Scene;

public class SanzaruBody : BaseScript
{
	[SerializeField]
	private UISprite bodySprite;

	[SerializeField]
	private List<FrameByFrameAnimation> changeAnimation;

	private ChrStatus chrStatus;

	public override void Init()
	{
		base.Init();

		bodySprite.alpha = 0f;
	}

	public void Setup(ChrStatus _chrStatus)
	{
		chrStatus = _chrStatus;
	}

	public System.Collections.IEnumerator ChangeOutfit()
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		var coList = new List<Coroutine>();

		changeAnimation.ForEach(_anim =>
		{
			_anim.AnimateForward();
			coList.Add(_anim.WaitForAnimation());
		});

		yield return YieldInstructionCache.WaitForFixedUpdate;

		bodySprite.alpha = 1f;

		chrStatus.chrBall.SetCharaDispBodyOnly();
		chrStatus.chrBall.ChgChrIdleOFF();

		// Waits until every change animation started above has finished.
		yield return this.WaitForCoroutineGroup(coList);
	}

	public void RemoveOutfit()
	{
		chrStatus.chrBall.SetBodyDispON();
		chrStatus.chrBall.ChgChrIdleON();

		bodySprite.alpha = 0f;
	}
}
