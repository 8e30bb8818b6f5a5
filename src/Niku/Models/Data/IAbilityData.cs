/*
 * Defines a shared view of ability data: a null flag, a sort order, full and short names, and the
 * AbilityData list it covers.
 */
using System.Collections.Generic;

namespace Niku.Models.Data
{
	public interface IAbilityData
	{
		/// <summary>
		/// isNull, sortOrder and abilityDataList are read-only here, while both names can be set.
		/// </summary>
		bool isNull { get; }

		int sortOrder { get; }

		string name { get; set; }

		string shortName { get; set; }

		List<AbilityData> abilityDataList { get; }
	}
}
