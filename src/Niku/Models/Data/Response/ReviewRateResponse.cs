/*
 * Serializable response type with nothing beyond a parameterless constructor.
 */
using System;
using Newtonsoft.Json;

namespace Niku.Models.Data.Response
{
	[System.Serializable]
	 public class ReviewRateResponse : ReviewRateResponseGenerated {
		public ReviewRateResponse ()
		{
		}
	}
}
