/*
 * Training response that exposes its integer status as the nested Status enum.
 */
using System;
using Newtonsoft.Json;

namespace Niku.Models.Data.Response
{

	[System.Serializable]
	 public class TrainResponse : TrainResponseGenerated {

		public Status statusEnum {
			get {
				// This is a plain cast: an int outside 0 to 3 gives an unnamed Status value.
				return (Status)status;
			}
		}

		public enum Status {
			None = 0,
			Success = 1,
			High = 2,
			Super = 3,
		}

		public TrainResponse ()
		{
		}


	}

}
