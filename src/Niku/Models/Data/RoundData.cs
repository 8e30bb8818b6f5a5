/*
 * Extends round data with a check over its stored trial ids.
 */
using Niku.Util;

namespace Niku.Models.Data
{
	public partial class RoundData
	{
		public bool isExistsTrial(TrialData.Type trialType)
		{
			foreach(var id in trials)
			{
				// Each stored int is compared as a TrialData.Type; the first match returns true,
				// and an empty list returns false.
				if (((TrialData.Type)id) == trialType)
				{
					return true;
				}
			}
			return false;
		}
	}
}
