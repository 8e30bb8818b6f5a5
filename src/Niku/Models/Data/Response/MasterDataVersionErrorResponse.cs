/*
 * Concrete master data version error response that adds only a public constructor to its generated
 * base.
 */
using System;

namespace Niku.Models.Data.Response
{
	[Serializable]
	public class MasterDataVersionErrorResponse : MasterDataVersionErrorResponseGenerated
	{
		public MasterDataVersionErrorResponse()
			: base()
		{
		}
	}
}
