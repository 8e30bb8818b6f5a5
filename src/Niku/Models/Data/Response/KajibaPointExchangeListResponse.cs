/*
 * Concrete kajiba point exchange list response that adds only a public constructor to its
 * generated base.
 */
using System;

namespace Niku.Models.Data.Response
{
	[Serializable]
	public class KajibaPointExchangeListResponse : KajibaPointExchangeListResponseGenerated
	{
		public KajibaPointExchangeListResponse()
			: base()
		{
		}
	}
}
