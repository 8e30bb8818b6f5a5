/*
 * Serializable master-data row with no behaviour beyond its generated base.
 */
using System;
using Valtetec.Models.Data;

namespace Niku.Models.Data
{
	[Serializable]
	public class KajibaPointExchangeListData : KajibaPointExchangeListDataGenerated
	{

    }
}
