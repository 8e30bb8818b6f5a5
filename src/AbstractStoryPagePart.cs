/*
 * Base for story page parts. A subclass plays a story list and reports progress through isPlaying,
 * which Skip clears after the subclass's OnSkip runs.
 */
using UnityEngine;
using System.Collections.Generic;
using Niku.Models.Data;


public abstract class AbstractStoryPagePart : Beltelio.Scene.BaseScript
{
	protected bool _isPlaying;
	public virtual bool isPlaying {
		get { return _isPlaying; }
	}

	public AbstractStoryPagePart () {
		_isPlaying = false;
	}
	public void Skip () {
		OnSkip();
		_isPlaying = false;
	}
	public abstract void PlayStoryList (List<StoryData> storyDataList);
	protected abstract void OnSkip();
	public abstract void Initialize();
}
