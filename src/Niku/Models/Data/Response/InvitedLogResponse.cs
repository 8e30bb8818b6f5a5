/*
 * Concrete invited log response that adds only a public constructor to its generated base.
 */
using System;

namespace Niku.Models.Data.Response
{
	[Serializable]
	public class InvitedLogResponse : InvitedLogResponseGenerated
	{
		public InvitedLogResponse()
			: base()
		{
		}
	}
}
