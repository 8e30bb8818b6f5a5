/*
 * Holds playback data for one background track: loop file, intro file, loop points, loop method
 * and volume, taken from a BgmData record or from given values. The Get methods do not read the
 * instance's own fields. Each first registers the instance in a static dictionary under its clip
 * name if that name is absent, then reads from whichever instance was registered first under that
 * name. So two containers with the same clipName but different loop points both report the first
 * one's values, while the public properties still show each instance's own.
 */
using UnityEngine;
using System.Collections.Generic;
using Niku.Models.Data;

public class BgmDataContainer
{
	/// <summary>
	/// Shared by every instance; entries are only added, never removed, so the first container seen
	/// for a clip name stays in use for all later lookups.
	/// </summary>
	private static Dictionary<string, BgmDataContainer> clipNameInBgmDataContainer = new Dictionary<string, BgmDataContainer>();

	public string clipName
	{
		get;
		private set;
	}
	public int bgmId
	{
		get;
		private set;
	}
	public string introFilename
	{
		get;
		private set;
	}
	public float loopStart
	{
		get;
		set;
	}
	public float loopEnd
	{
		get;
		set;
	}
	public LoopMethod loopMethod
	{
		get;
		private set;
	}
	public float volume
	{
		get;
		private set;
	}


	/// <summary>
	/// clipName stays null here, and Dictionary throws on a null key, so the Get methods fail on a
	/// container made this way.
	/// </summary>
	public BgmDataContainer()
	{
		bgmId = 0;
	}

	public BgmDataContainer(BgmData bgmData)
	{
		// With loopType true and clipName "bgm01", this gives "bgm01_loop", introFilename
		// "bgm01_intro" and the intro loop method; with false, both names are "bgm01" and the
		// method is SINGLE_FILE.
		clipName = bgmData.loopType ? bgmData.clipName + "_loop" : bgmData.clipName;
		bgmId = bgmData.bgmId;
		introFilename = bgmData.loopType ? bgmData.clipName + "_intro" : bgmData.clipName;
		loopStart = bgmData.loopStart;
		loopEnd = bgmData.loopEnd;
		volume = bgmData.volumeData;
		loopMethod = bgmData.loopType ? LoopMethod.SEPARATE_INTRO_WITH_LOOP_BUFFER : LoopMethod.SINGLE_FILE;
	}

	public BgmDataContainer(string clipName, int bgmId, string introFilename, float loopStart, float loopEnd, LoopMethod loopMethod)
	{
		this.clipName = clipName;
		this.bgmId = bgmId;
		this.introFilename = introFilename;
		this.loopStart = loopStart;
		this.loopEnd = loopEnd;
		// Volume is fixed at full here, unlike the BgmData constructor, which copies volumeData.
		this.volume = 1.0f;
		this.loopMethod = loopMethod;
	}

	public string GetFilename()
	{
		CheckCache();
		return clipNameInBgmDataContainer[clipName].clipName;
	}

	public LoopMethod GetLoopMethod()
	{
		CheckCache();

		return clipNameInBgmDataContainer[clipName].loopMethod;
	}

	public string GetIntroFilename()
	{
		CheckCache();

		return clipNameInBgmDataContainer[clipName].introFilename;
	}

	public float GetLoopStart()
	{
		CheckCache();

		return clipNameInBgmDataContainer[clipName].loopStart;
	}

	public float GetLoopEnd()
	{
		CheckCache();

		return clipNameInBgmDataContainer[clipName].loopEnd;
	}

	public bool HasIntro()
	{
		CheckCache();
		return LoopMethodExtensions.HasIntro(clipNameInBgmDataContainer[clipName].loopMethod);
	}

	/// <summary>
	/// The loop file comes first and the intro is added only for an intro method, giving
	/// ["bgm01_loop", "bgm01_intro"] or just ["bgm01"].
	/// </summary>
	public List<string> GetFileNameList()
	{
		List<string> fileNameList = new List<string>();
		fileNameList.Add(this.GetFilename());
		if (this.HasIntro())
		{
			fileNameList.Add(this.GetIntroFilename());
		}
		return fileNameList;
	}


	/// <summary>
	/// Exact string match against both names, so a clip that is either the intro or the loop part
	/// counts as this track.
	/// </summary>
	public bool IsCurrentClip(string clipName)
	{
		return GetFileNameList().Contains(clipName);
	}

	private void CheckCache()
	{
		if (!clipNameInBgmDataContainer.ContainsKey(clipName))
		{
			clipNameInBgmDataContainer.Add(clipName, this);
		}
	}
}
