/*
 * Read-only contract a request type fills in: its path, a BackendRequest method, the parameter
 * keys it takes, and whether a signature is required.
 */
using System.Collections.Generic;

namespace Niku.Models.Data.Request{
  using Beltelio.Logic.Backend;

	public interface IAbstractRequest
	{
		string path{get;}
		BackendRequest.RequestMethod requestMethod{get;}
		/// <summary>
		/// Maps each parameter key to an AbstractRequest.Requirement value.
		/// </summary>
		Dictionary<string, AbstractRequest.Requirement> parameterKeys{ get; }
		bool isSignatureRequired{get;}
}
}
