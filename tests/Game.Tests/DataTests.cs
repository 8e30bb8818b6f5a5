using System.Collections.Generic;
using Beltelio.Logic.Backend;
using Beltelio.Util;
using Xunit;

namespace Game.Tests
{
	public class DataTests
	{
		const string Key = "API_SECRET_KEY_PLACEHOLDER";

		static BackendResult Reply(string body, string epoch, string signature)
		{
			var result = BackendResult.CreateSuccess(200);
			result.responseText = body;
			result.responseHeaders = new Dictionary<string, string> { { "X-EPOCH", epoch }, { "X-SIGNATURE", signature } };
			return result;
		}

		[Fact]
		public void ResponseSignatureCoversRequestSignatureEpochAndBody()
		{
			UnityEngine.EngineLoop.Reset();
			const string requestSignature = "abc123";
			const string body = "{\"error_code\":0,\"result\":{}}";
			string full = "1" + DigestUtil.HmacSha256Hex(requestSignature + "\n100\n" + body, Key);

			Assert.True(Reply(body, "100", full).CheckSignature(requestSignature));
			// A changed body, epoch or request signature no longer matches.
			Assert.False(Reply(body + " ", "100", full).CheckSignature(requestSignature));
			Assert.False(Reply(body, "101", full).CheckSignature(requestSignature));
			Assert.False(Reply(body, "100", full).CheckSignature("abc124"));
			// Scheme "0" signs the request signature alone; an unknown scheme never matches a HMAC.
			Assert.True(Reply(body, "100", "0" + DigestUtil.HmacSha256Hex(requestSignature, Key)).CheckSignature(requestSignature));
			Assert.False(Reply(body, "100", "2" + DigestUtil.HmacSha256Hex(requestSignature, Key)).CheckSignature(requestSignature));
		}
	}
}
