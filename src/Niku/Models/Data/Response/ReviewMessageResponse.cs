/*
 * Serializable response class that adds only an empty constructor to its base.
 */
using System;
using Newtonsoft.Json;

namespace Niku.Models.Data.Response
{
	[System.Serializable]
	 public class ReviewMessageResponse : ReviewMessageResponseGenerated {
		public ReviewMessageResponse ()
		{
		}
	}
}
