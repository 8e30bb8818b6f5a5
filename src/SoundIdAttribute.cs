/*
 * Attaches file and loop data to members of the BgmId and SeId enums and serves it through static
 * lookups keyed by the enum value. Each lookup first fills a static cache by reflecting on that
 * member's attribute, so reflection runs once per value. The constructor derives the stored names:
 * for a loop method with an intro, one base name yields separate "_loop" and "_intro" files.
 * BgmList and SeList hold every value of each enum for the extension classes to filter.
 */
using System;
using System.Linq;
using System.Collections.Generic;

[AttributeUsage(AttributeTargets.Field, AllowMultiple = false, Inherited = false)]
internal class SoundIdAttribute : AbsEnumCustomAttribute
{
	public static List<BgmId> BgmList = Enum.GetValues(typeof(BgmId)).Cast<BgmId>().ToList();
	public static List<SeId> SeList = Enum.GetValues(typeof(SeId)).Cast<SeId>().ToList();

	/// <summary>
	/// Keys are boxed enums, and Enum equality compares type as well as value, so a BgmId and a
	/// SeId with the same number get separate entries.
	/// </summary>
	private static Dictionary<Enum, SoundIdAttribute> attributesCache = new Dictionary<Enum, SoundIdAttribute>();

	public string filename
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
	public bool obsolete
	{
		get;
		private set;
	}

	/// <summary>
	/// loopStart and loopEnd are -1 unless given. As an example, ("se_a") stores "se_a" for both
	/// names, and ("bgm_a", SEPARATE_INTRO_WITH_LOOP_BUFFER) stores "bgm_a_loop" and "bgm_a_intro".
	/// </summary>
	public SoundIdAttribute(string filename, LoopMethod loopMethod = LoopMethod.SINGLE_FILE, float loopStart = -1.0f, float loopEnd = -1.0f, bool obsolete = false)
	{
		this.filename = loopMethod.HasIntro() ? filename + "_loop" : filename;
		this.loopStart = loopStart;
		this.loopEnd = loopEnd;
		this.loopMethod = loopMethod;
		this.introFilename = loopMethod.HasIntro() ? filename + "_intro" : filename;
		this.obsolete = obsolete;
	}

	public static string GetFilename(Enum value)
	{
		CheckCache(value);
		return attributesCache[value].filename;
	}

	public static LoopMethod GetLoopMethod(Enum value)
	{
		CheckCache(value);
		return attributesCache[value].loopMethod;
	}

	public static string GetIntroFilename(Enum value)
	{
		CheckCache(value);
		return attributesCache[value].introFilename;
	}

	public static float GetLoopStart(Enum value)
	{
		CheckCache(value);
		return attributesCache[value].loopStart;
	}

	public static float GetLoopEnd(Enum value)
	{
		CheckCache(value);
		return attributesCache[value].loopEnd;
	}

	public static bool HasIntro(Enum value)
	{
		CheckCache(value);
		return attributesCache[value].loopMethod.HasIntro();
	}

	public static bool IsObsolete(Enum value)
	{
		CheckCache(value);
		return attributesCache[value].obsolete;
	}

	/// <summary>
	/// If the member has no attribute, GetAttribute throws before Add, so nothing is cached for
	/// that value and the next call fails again.
	/// </summary>
	private static void CheckCache(Enum value)
	{
		if (!attributesCache.ContainsKey(value))
		{
			attributesCache.Add(value, GetAttribute<SoundIdAttribute>(value));
		}
	}
}
