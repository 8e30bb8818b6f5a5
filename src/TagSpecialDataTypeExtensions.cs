/*
 * Treats odd enum values as main tag special types and pairs each one with the next even value as
 * its sub type; for example, 3 pairs with 4.
 */
using Niku.Models.Data;

public static class TagSpecialDataTypeExtensions
{
	public static bool IsMain(this TagSpecialData.Type thisValue)
	{
		return (int)thisValue % 2 == 1;
	}

	public static bool IsSub(this TagSpecialData.Type thisValue)
	{
		return !IsMain(thisValue);
	}

	public static TagSpecialData.Type GetMainType(this TagSpecialData.Type thisValue)
	{
		return (!IsMain(thisValue)) ? (thisValue - 1) : thisValue;
	}

	public static TagSpecialData.Type GetSubType(this TagSpecialData.Type thisValue)
	{
		return (!IsMain(thisValue)) ? thisValue : (thisValue + 1);
	}
}
