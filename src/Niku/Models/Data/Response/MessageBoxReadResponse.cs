/*
 * Concrete message box read response that adds only a public constructor to its generated base.
 */
using System;

namespace Niku.Models.Data.Response
{
	[Serializable]
	public class MessageBoxReadResponse : MessageBoxReadResponseGenerated
	{
		public MessageBoxReadResponse()
			: base()
		{
		}
	}
}
