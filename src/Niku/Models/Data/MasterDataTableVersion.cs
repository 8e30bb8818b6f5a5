/*
 * Serializable table-version type that adds nothing to its generated base.
 */
using System;


namespace Niku.Models.Data
{
	[Serializable]
	public class MasterDataTableVersion : MasterDataTableVersionGenerated
	{
	}
}
