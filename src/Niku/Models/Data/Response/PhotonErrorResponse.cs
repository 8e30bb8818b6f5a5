/*
 * Concrete Photon error response that adds only a public constructor to its generated base.
 */
using System;

namespace Niku.Models.Data.Response
{
	[Serializable]
	public class PhotonErrorResponse : PhotonErrorResponseGenerated
	{
		public PhotonErrorResponse()
			: base()
		{
		}
	}
}
