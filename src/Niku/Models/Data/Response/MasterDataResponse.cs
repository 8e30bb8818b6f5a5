/*
 * Concrete master data response that adds only a public constructor to its generated base.
 */
using System;

namespace Niku.Models.Data.Response
{
	[Serializable]
	public class MasterDataResponse : MasterDataResponseGenerated
	{
		public MasterDataResponse()
			: base()
		{
		}
	}
}
