/*
 * Concrete panel mission achieve response that adds only a public constructor to its generated
 * base.
 */
using System;

namespace Niku.Models.Data.Response
{
	[Serializable]
	public class PanelMissionAchieveResponse : PanelMissionAchieveResponseGenerated
	{
		public PanelMissionAchieveResponse()
			: base()
		{
		}
	}
}
