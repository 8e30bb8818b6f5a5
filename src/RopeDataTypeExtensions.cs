/*
 * Reads a rope type's gimick type, bound type and damage type from the extended rope record that
 * ExtendRopeClasses returns for it.
 */
using Niku.Models.Data;

public static class RopeDataTypeExtensions
{
	public static RopeData.Type GetRopeGimickType(this RopeData.Type thisVal)
	{
		return ExtendRopeClasses.GetExtendRopeType(thisVal).ropeGimickType;
	}

	public static RopeData.Type GetRopeBoundType(this RopeData.Type thisVal)
	{
		return ExtendRopeClasses.GetExtendRopeType(thisVal).ropeBoundType;
	}

	public static NIKU_ENUMS.EXDMAGE GetRopeDamageType(this RopeData.Type thisVal)
	{
		return ExtendRopeClasses.GetExtendRopeType(thisVal).ropeDamageType;
	}
}
