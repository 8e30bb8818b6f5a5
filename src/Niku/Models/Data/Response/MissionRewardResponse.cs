/*
 * Concrete mission reward response that adds only a public constructor to its generated base.
 */
using System;

namespace Niku.Models.Data.Response
{
	[Serializable]
	public class MissionRewardResponse : MissionRewardResponseGenerated
	{
		public MissionRewardResponse()
			: base()
		{
		}
	}
}
