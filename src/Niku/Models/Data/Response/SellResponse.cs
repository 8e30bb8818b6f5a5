/*
 * Serializable response class that adds only an empty constructor.
 */
using System;
using Newtonsoft.Json;

namespace Niku.Models.Data.Response
{

	[System.Serializable]
	 public class SellResponse : SellResponseGenerated {
		public SellResponse ()
		{
		}
	}

}
