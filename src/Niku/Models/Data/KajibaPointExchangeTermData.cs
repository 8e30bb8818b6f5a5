/*
 * Serializable master-data row that adds nothing to its generated base.
 */
using System;
using Valtetec.Models.Data;

namespace Niku.Models.Data
{
	[Serializable]
	public class KajibaPointExchangeTermData : KajibaPointExchangeTermDataGenerated
	{

    }
}
