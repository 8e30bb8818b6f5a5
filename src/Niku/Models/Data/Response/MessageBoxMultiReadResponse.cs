/*
 * Concrete message box multi-read response that adds only a public constructor to its generated
 * base.
 */
using System;

namespace Niku.Models.Data.Response
{
	[Serializable]
	public class MessageBoxMultiReadResponse : MessageBoxMultiReadResponseGenerated
	{
		public MessageBoxMultiReadResponse()
			: base()
		{
		}
	}
}
