/*
 * Concrete hero box extension response that adds only a public constructor to its generated base.
 */
using System;

namespace Niku.Models.Data.Response
{
	[Serializable]
	public class HeroBoxExtendResponse : HeroBoxExtendResponseGenerated
	{
		public HeroBoxExtendResponse()
			: base()
		{
		}
	}
}
