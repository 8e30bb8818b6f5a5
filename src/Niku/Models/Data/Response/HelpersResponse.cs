/*
 * Response model for a helpers list that starts helpers as an empty FriendData list rather than
 * null.
 */
using System;

namespace Niku.Models.Data.Response
{
	[Serializable]
	public class HelpersResponse : HelpersResponseGenerated
	{
		public HelpersResponse()
			: base()
		{
			helpers = new System.Collections.Generic.List<Niku.Models.Data.FriendData>();
		}
	}
}
