/*
 * Shakes the attached sprite diagonally using an HOTween sequence that is built and started in
 * Awake. SetAnimation must run before PlayEffect, because PlayEffect rewinds and plays the
 * sequence that SetAnimation stores.
 */
using Holoville.HOTween;
using Beltelio.Scene;
using UnityEngine;

public class MeatChallengeArrowEffect : BaseScript
{
	[SerializeField]
	private bool AutoPlay;

	[SerializeField]
	private float animTime = 0.1f;

	[SerializeField]
	private float shakeOffset = 5f;

	[SerializeField]
	private float startDelay = 2f;

	[SerializeField]
	private int shakeCount = 2;

	private UISprite arrowIcon;

	private Sequence arrowIconEffect;

	public override void Awake()
	{
		base.Awake();
		this.arrowIcon = base.GetComponent<UISprite>();
		this.SetAnimation();
		this.PlayEffect();
	}

	public void PlayEffect()
	{
		if (this.AutoPlay)
		{
			// A loop count of -1 repeats forever. Without AutoPlay the sequence still plays once,
			// from Awake.
			this.arrowIconEffect.loops = -1;
		}
		this.arrowIconEffect.Rewind();
		this.arrowIconEffect.Play();
	}

	private void SetAnimation()
	{
		// All moves are relative. First comes a half-length step to (-offset, offset). Each shake
		// then swings a further (-2×offset, 2×offset) and back, so the arrow ends at (-offset,
		// offset) from its start. With the defaults one run lasts 2 + 0.05 + 4 × 0.1 = 2.45
		// seconds.
		this.arrowIconEffect = new Sequence();
		this.arrowIconEffect.AppendInterval(this.startDelay);
		this.arrowIconEffect.Append(HOTween.To(this.arrowIcon.transform, this.animTime / 2f, new TweenParms().Prop("localPosition", new Vector3(-this.shakeOffset, this.shakeOffset, 0f), true)));
		for (int i = 0; i < this.shakeCount; i++)
		{
			this.arrowIconEffect.Append(HOTween.To(this.arrowIcon.transform, this.animTime, new TweenParms().Prop("localPosition", new Vector3(-this.shakeOffset * 2f, this.shakeOffset * 2f, 0f), true)));
			this.arrowIconEffect.Append(HOTween.To(this.arrowIcon.transform, this.animTime, new TweenParms().Prop("localPosition", new Vector3(this.shakeOffset * 2f, -this.shakeOffset * 2f, 0f), true)));
		}
		this.arrowIconEffect.Pause();
		// Keeping the sequence alive after it completes lets PlayEffect rewind and replay it.
		this.arrowIconEffect.autoKillOnComplete = false;
	}
}
