/*
 * Cycles a UISprite through the atlas sprites whose names start with prefix, in the order left
 * after shuffling the matching names. Init builds the list and, if playOnEnable is set, starts
 * PlayCo, which advances frames using fixed-update time. Reset and Play restart from the first
 * listed name. Stop clears mActive, which ends the coroutine on its next check.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Trivial sprite animation -- attaching this to a sprite will make it animate through adjacently named sprites
/// as if they were frames in an animation.
/// </summary>

[RequireComponent(typeof(UISprite))]
public class RandomSpriteAnimation : Beltelio.Scene.BaseScript
{
	private UISprite	_mSprite = null;
	/// <summary>
	/// Handle of the running PlayCo, kept so Reset can stop it before starting another.
	/// </summary>
	private Coroutine	_mPlayCo = null;
	
	[SerializeField] protected int fps = 30;
	[SerializeField] protected string prefix = string.Empty;
	[SerializeField] protected bool loop = true;
	[SerializeField] protected bool snap = true;						// pivotをはめるやな
	[SerializeField] protected bool playOnEnable = true;				// OnEnableでやるかどうか
	
	protected float			mDelta	= 0f;
	protected int 			mIndex	= 0;
	protected bool 			mActive	= true;
	protected List<string>	mSpriteNames = new List<string>();

	//=============================================================
	public int Frames { get { return mSpriteNames.Count; } }

	public int FramesPerSecond { get { return fps; } set { fps = value; } }

	public float Rate { get { return 1.0f / fps; } }

	public string NamePrefix
	{
		get
		{
			return prefix;
		}
		set
		{
			if (prefix != value)
			{
				prefix = value;
				RebuildSpriteList();
			}
		}
	}

	public bool Loop { get { return loop; } set { loop = value; } }

	public bool IsPlayOnEnable
	{
		get
		{
			return 	playOnEnable;
		}
	}

	public bool IsPlaying { get { return mActive; } }

	protected UISprite mSprite
	{
		get
		{
			if (_mSprite == null)
				_mSprite = GetComponent<UISprite>();

			return _mSprite;
		}
	}

	//==================================================
	public override void	Init()
	{
		base.Init();
		RebuildSpriteList();
		if (IsPlayOnEnable) {
			_mPlayCo = StartCoroutine (PlayCo ());
		}
	}
	//==================================================
	/// <summary>
	/// 再生
	/// </summary>
	public void Play() { Reset(); }

	protected IEnumerator PlayCo()
	{
		// Exits when stopped, when there are fewer than two frames, outside play mode or when fps
		// is not positive; after that only Reset starts it again.
		while (mActive && 
			Frames > 1 &&
			Application.isPlaying && 
			FramesPerSecond > 0)
		{
			// Subtracting Rate keeps the leftover time: at 30 fps Rate is about 0.0333, so an
			// mDelta of 0.04 becomes about 0.0067, and at most one frame advances per fixed step.
			if (Rate < mDelta)
			{
				mDelta = (Rate > 0f) ? mDelta - Rate : 0f;
				// Past the last name, the index wraps to 0, and a non-looping animation sets
				// mActive false, which leaves the last frame shown.
				if (++mIndex >= mSpriteNames.Count)
				{
                    mIndex = 0;
					mActive = loop;
				}

				if (mActive)
				{
					mSprite.spriteName = mSpriteNames[mIndex];
					if (snap) mSprite.MakePixelPerfect();
				}
			}

			yield return YieldInstructionCache.WaitForFixedUpdate;
			mDelta += Time.fixedDeltaTime;
		}
	}

    /// <summary>
    /// Rebuilds the sprite list.
    /// </summary>
    public void RebuildSpriteList()
	{
		mSpriteNames.Clear();

		if (mSprite != null && mSprite.atlas != null)
		{
			List<UISpriteData> sprites = mSprite.atlas.spriteList;

			for (int i = 0, imax = sprites.Count; i < imax; ++i)
			{
				UISpriteData sprite = sprites[i];

				// An empty prefix accepts every sprite in the atlas.
				if (string.IsNullOrEmpty(prefix) || sprite.name.StartsWith(prefix))
				{
					mSpriteNames.Add(sprite.name);
				}
			}
			mSpriteNames.Shuffle();
		}
	}

    public void Reset()
	{
		mActive = true;
		mIndex = 0;

		if (mSprite != null && mSpriteNames.Count > 0)
		{
			mSprite.spriteName = mSpriteNames[mIndex];
			if (snap) mSprite.MakePixelPerfect();
		}
		// Each Reset stops the running PlayCo before starting a new one, so only one loop runs.
		if (_mPlayCo != null) StopCoroutine (_mPlayCo);
		_mPlayCo = StartCoroutine (PlayCo ());
	}

	public void Stop() { mActive = false; }
}
