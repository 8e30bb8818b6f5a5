/*
 * Classifies ability types by membership in two fixed static sets: one for the rope guard group
 * and one for abilities counted as turn-start recovery.
 */
using System.Collections.Generic;
using Niku.Models.Data;

public static class AbilityDataTypeExtensions
{
	/// <summary>
	/// Hash sets give constant-time lookups, and any type not listed returns false.
	/// </summary>
	private static HashSet<AbilityData.Type> containsRopeGuardAbilitySet = new HashSet<AbilityData.Type>
	{
		AbilityData.Type.NRopeGuard,
		AbilityData.Type.NRopeRecover,
		AbilityData.Type.NRopeBoost
	};

	private static HashSet<AbilityData.Type> turnStartRecoverAbilitySet = new HashSet<AbilityData.Type>
	{
		AbilityData.Type.PyramidPower,
		AbilityData.Type.PrismComeBack,
		AbilityData.Type.ReverseBodyClock
	};

	public static bool ContainsRopeGuard(this AbilityData.Type thisVal)
	{
		return containsRopeGuardAbilitySet.Contains(thisVal);
	}

	public static bool IsTurnStartRecover(this AbilityData.Type thisVal)
	{
		return turnStartRecoverAbilitySet.Contains(thisVal);
	}
}
