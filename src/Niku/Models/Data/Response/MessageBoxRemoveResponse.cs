/*
 * Concrete message box remove response that adds only a public constructor to its generated base.
 */
using System;

namespace Niku.Models.Data.Response
{
	[Serializable]
	public class MessageBoxRemoveResponse : MessageBoxRemoveResponseGenerated
	{
		public MessageBoxRemoveResponse()
			: base()
		{
		}
	}
}
