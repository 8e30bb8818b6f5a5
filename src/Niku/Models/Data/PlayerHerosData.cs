/*
 * Serializable model that adds only a parameterless constructor to its generated base.
 */
using UnityEngine;
using System;

namespace Niku.Models.Data
{
	[Serializable]
	public class PlayerHerosData : PlayerHerosDataGenerated
	{
		public PlayerHerosData()
		{
	    }
	}
}
