/*
 * Serializable response class with nothing beyond a parameterless constructor.
 */
using System;
using Newtonsoft.Json;

namespace Niku.Models.Data.Response
{

	[System.Serializable]
	 public class SignupResponse : SignupResponseGenerated {
		public SignupResponse ()
		{
		}
	}

}
