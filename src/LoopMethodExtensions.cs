/*
 * Tells whether a loop method plays a separate intro file before its loop; only
 * SEPARATE_INTRO_WITH_LOOP_BUFFER is in the set.
 */
using System.Collections.Generic;
public static class LoopMethodExtensions
{
	private static HashSet<LoopMethod> hasIntroLoopMethodSet = new HashSet<LoopMethod>()
	{
		LoopMethod.SEPARATE_INTRO_WITH_LOOP_BUFFER
	};

	public static bool HasIntro(this LoopMethod thisValue)
	{
		return hasIntroLoopMethodSet.Contains(thisValue);
	}
}
