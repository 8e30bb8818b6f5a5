/*
 * Concrete message box response that adds only a public constructor to its generated base.
 */
using System;

namespace Niku.Models.Data.Response
{
	[Serializable]
	public class MessageBoxResponse : MessageBoxResponseGenerated
	{
		public MessageBoxResponse()
			: base()
		{
		}
	}
}
