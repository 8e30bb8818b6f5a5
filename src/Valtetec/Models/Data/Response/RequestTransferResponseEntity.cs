/*
 * Declares a transfer-code result with a player code, a code string and an expiry time.
 */
using System;

namespace Valtetec.Models.Data.Response {
	public interface RequestTransferResponseEntity {
		int playerCode { get; set; }
		string transferCode { get; set; }
		DateTime expireTime { get; set; }
	}

}
