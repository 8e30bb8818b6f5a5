/*
 * Shows a notebook that flips its pages and then rests on a fixed sprite, with an option to swap
 * in a closed-book sprite. Init hides the closed sprite, stops and rewinds the page animation, and
 * applies the base scale; it skips any reference that is not assigned. PlayTurnOverAnime runs the
 * page animation and the page sound, and freezes on the last sprite after LoopWaiteTime. When
 * startOnEnable is set, it runs by itself each time the object is enabled.
 */
using UnityEngine;
using System.Collections.Generic;
using Beltelio;
using Beltelio.Scene;

public class RobinMemoNoteBook : BaseScript
{
	#pragma warning disable 0414
	[SerializeField]
	private Transform Base;
	[SerializeField]
	private UISprite NoteBooks;
	[SerializeField]
	private UISprite CloseNote;
	[SerializeField]
	private UISpriteAnimation  SpriteAnimation;
	[SerializeField]
	private float LoopWaiteTime;
	[SerializeField]
	private Vector3 BaseScale = Vector3.one;
	[SerializeField]
	private int  TurnOverLoopNum  = 1;
	[SerializeField]
	private float TurnOverOneDely = 0.15f;
	[SerializeField]
	private bool startOnEnable;
	#pragma warning restore 0414

	private const string LastSpriteName = "MemoNote_001";

	public override void Init()
	{
		base.Init();

		if( CloseNote )
		{
			CloseNote.enabled = false;
		}
		if( SpriteAnimation )
		{
			SpriteAnimation.enabled = false;
			SpriteAnimation.Reset();
		}
		if( Base )
		{
			Base.localScale = BaseScale;
		}
	}

    public override void OnEnable()
    {
        base.OnEnable();

        if(startOnEnable)
        {
            // Runs again on every enable, so turning the object off and on replays the page flip.
            StartCoroutine(PlayTurnOverAnime());
        }
    }

	public System.Collections.IEnumerator PlayTurnOverAnime()
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		// If either reference is missing, the method ends quietly and no sound or animation plays.
		if( SpriteAnimation == null ||
		   NoteBooks == null )
		{
			yield break;
		}

		SpriteAnimation.Reset();
		SpriteAnimation.enabled = true;

		// The sound runs as its own coroutine with the loop count and per-flip delay, so it does
		// not hold up the wait below.
		StartCoroutine( SoundManagerUI.Instance.ContinuousPlaySE(SeId.SE_143, TurnOverLoopNum, TurnOverOneDely));

		yield return this.WaitForFixedSeconds( LoopWaiteTime );

		SpriteAnimation.enabled = false;
		// The animation is stopped before the sprite name is set, so the animation does not
		// overwrite the final sprite.
		NoteBooks.spriteName = LastSpriteName;
	}

	public void CloseBook()
	{
		if( CloseNote == null || NoteBooks == null )
		{
			return;
		}

		// Hides the open book and shows the closed one; the call does nothing unless both sprites
		// are assigned.
		NoteBooks.enabled = false;
		CloseNote.enabled = true;
	}
}
