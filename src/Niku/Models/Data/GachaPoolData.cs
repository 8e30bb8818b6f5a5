/*
 * Serializable pool record with no members beyond its generated base.
 */
using UnityEngine;
using System;
using Valtetec.Models.Data;

namespace Niku.Models.Data
{
	[Serializable]
	public class GachaPoolData : GachaPoolDataGenerated
	{

	}
}
