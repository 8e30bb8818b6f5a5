/*
 * Concrete mission achieve response that adds only a public constructor to its generated base.
 */
using System;

namespace Niku.Models.Data.Response
{
	[Serializable]
	public class MissionAchieveResponse : MissionAchieveResponseGenerated
	{
		public MissionAchieveResponse()
			: base()
		{
		}
	}
}
