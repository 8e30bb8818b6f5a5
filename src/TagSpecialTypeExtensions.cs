/*
 * Classifies TagSpecialData.Type by parity: odd values are main, and everything else is sub.
 */
using Niku.Models.Data;

public static class TagSpecialTypeExtensions
{
	public static bool IsMain (this TagSpecialData.Type thisValue)
	{
		// A negative odd value gives -1 here, so it counts as sub.
		return (int)thisValue % 2 == 1;
	}

	public static bool IsSub (this TagSpecialData.Type thisValue)
	{
		return !TagSpecialTypeExtensions.IsMain (thisValue);
	}
}
