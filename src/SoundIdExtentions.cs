/*
 * Extension methods that let BgmId and SeId values read their file and loop data directly, each
 * passing the call to SoundIdAttribute's cached lookups. The BGM side also builds the list of
 * files that make up one track and checks whether a given clip name belongs to it. Both sides list
 * the ids that have a file by filtering the full enum lists.
 */
using System.Collections.Generic;
public static class BgmIdExtention
{
	public static string GetFilename(this BgmId thisValue)
	{
		return SoundIdAttribute.GetFilename(thisValue);
	}

	public static float GetLoopStart(this BgmId thisValue)
	{
		return SoundIdAttribute.GetLoopStart(thisValue);
	}

	public static float GetLoopEnd(this BgmId thisValue)
	{
		return SoundIdAttribute.GetLoopEnd(thisValue);
	}

	public static LoopMethod GetLoopMethod(this BgmId thisValue)
	{
		return SoundIdAttribute.GetLoopMethod(thisValue);
	}

	public static string GetIntroFilename(this BgmId thisValue)
	{
		return SoundIdAttribute.GetIntroFilename(thisValue);
	}

	public static bool HasIntro(this BgmId thisValue)
	{
		return SoundIdAttribute.HasIntro(thisValue);
	}

	public static bool IsObsolete(this BgmId thisValue)
	{
		return SoundIdAttribute.IsObsolete(thisValue);
	}

	/// <summary>
	/// An intro id gives [name_loop, name_intro], and a single file id gives [name].
	/// </summary>
	public static List<string> GetFileNameList(this BgmId thisValue)
	{
		List<string> fileNameList = new List<string>();
		fileNameList.Add(GetFilename(thisValue));

		if (HasIntro(thisValue))
		{
			fileNameList.Add(GetIntroFilename(thisValue));
		}

		return fileNameList;
	}

	/// <summary>
	/// True when clipName exactly equals either the loop or the intro file name of this id.
	/// </summary>
	public static bool IsCurrentClip(this BgmId thisValue, string clipName)
	{	
		return GetFileNameList(thisValue).Contains(clipName);
	}

	/// <summary>
	/// Every id that has a file of its own: None, NoChange and obsolete ids are left out, as AssetBundleListMaker does.
	/// </summary>
	public static List<BgmId> GetAllBgm()
	{
		// FindAll returns a new list, so callers may edit it without touching BgmList. The order
		// is that of Enum.GetValues, by underlying value. IsObsolete reads every other id's
		// attribute, so a member without one makes this throw.
		return SoundIdAttribute.BgmList.FindAll(id => id != BgmId.None && id != BgmId.NoChange && !id.IsObsolete());
	}
}

public static class SeIdExtention
{
	public static string GetFilename(this SeId thisValue)
	{
		return SoundIdAttribute.GetFilename(thisValue);
	}

	public static float GetLoopStart(this SeId thisValue)
	{
		return SoundIdAttribute.GetLoopStart(thisValue);
	}

	public static float GetLoopEnd(this SeId thisValue)
	{
		return SoundIdAttribute.GetLoopEnd(thisValue);
	}

	public static LoopMethod GetLoopMethod(this SeId value)
	{
		return SoundIdAttribute.GetLoopMethod(value);
	}

	public static string GetIntroFilename(this SeId value)
	{
		return SoundIdAttribute.GetIntroFilename(value);
	}

	public static bool IsObsolete(this SeId thisValue)
	{
		return SoundIdAttribute.IsObsolete(thisValue);
	}

	/// <summary>
	/// Every id that has a file of its own: None and obsolete ids are left out, as AssetBundleListMaker does.
	/// </summary>
	public static List<SeId> GetAllSE()
	{
		// Same filtering as GetAllBgm, with the same ordering and the same throw for a member
		// without an attribute.
		return SoundIdAttribute.SeList.FindAll(id => id != SeId.None && !id.IsObsolete());
	}
}
