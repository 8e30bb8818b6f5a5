/*
 * Concrete news response that adds only a public constructor to its generated base.
 */
using System;

namespace Niku.Models.Data.Response
{
	[Serializable]
	public class NewsResponse : NewsResponseGenerated
	{
		public NewsResponse()
			: base()
		{
		}
	}
}
