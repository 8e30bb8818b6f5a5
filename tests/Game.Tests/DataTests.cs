/*
 * Checks how backend replies and requests are signed and how a bad reply body is handled. Replies
 * are verified against the request's signature, with a leading scheme digit that chooses what the
 * HMAC-SHA256 covers. Requests sign method, path, epoch, query and body lines and the session. The
 * Reply helper builds a successful result carrying the epoch and signature headers that
 * CheckSignature reads. OneReply installs itself as the backend and its sender, so Execute
 * completes inside the call with a fixed body.
 */
using System;
using System.Collections.Generic;
using Beltelio.Logic.Backend;
using Beltelio.Util;
using Niku.Models.Data;
using Niku.Models.Data.Request;
using Niku.Models.Data.Response;
using Xunit;

namespace Game.Tests
{
	public class DataTests
	{
		/// <summary>
		/// Every expected digest below is built with this key, so the assertions hold only while
		/// the game signs with the same one.
		/// </summary>
		const string Key = "API_SECRET_KEY_PLACEHOLDER";

		/// <summary>
		/// Wraps a body in a 200 success result whose X-EPOCH and X-SIGNATURE headers are the
		/// values each assertion varies.
		/// </summary>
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
			// Scheme "1" is the digit followed by the hex HMAC of request signature, epoch and
			// body joined by newlines, here "abc123\n100\n" plus the body.
			string full = "1" + DigestUtil.HmacSha256Hex(requestSignature + "\n100\n" + body, Key);

			Assert.True(Reply(body, "100", full).CheckSignature(requestSignature));
			// A changed body, epoch or request signature no longer matches.
			Assert.False(Reply(body + " ", "100", full).CheckSignature(requestSignature));
			Assert.False(Reply(body, "101", full).CheckSignature(requestSignature));
			Assert.False(Reply(body, "100", full).CheckSignature("abc124"));
			// Scheme "0" signs the request signature alone; an unknown scheme never matches, even alone.
			Assert.True(Reply(body, "100", "0" + DigestUtil.HmacSha256Hex(requestSignature, Key)).CheckSignature(requestSignature));
			Assert.False(Reply(body, "100", "2" + DigestUtil.HmacSha256Hex(requestSignature, Key)).CheckSignature(requestSignature));
			// A bare scheme digit with no digest after it is refused as well.
			Assert.False(Reply(body, "100", "2").CheckSignature(requestSignature));
		}

		[Fact]
		public void RequestSignatureSignsMethodPathEpochParametersAndSession()
		{
			UnityEngine.EngineLoop.Reset();
			var post = new BackendRequest(BackendRequest.RequestMethod.POST, "http://127.0.0.1/api/edit_name");
			post.parameters["name"] = "A B";
			post.parameters["ids"] = new List<int> { 1, 2 };
			post.SetupSignature("sid");
			// The epoch is read back from the header SetupSignature set, so the expected digest
			// uses the same value.
			string epoch = post.headers["X-Epoch"];
			Assert.Equal("sid", post.headers["X-Api-Session"]);
			// The lines are method, path, epoch, an empty query line and the body. Parameters keep
			// insertion order, a space becomes "+", and a list repeats its key for each item
			// (ids=1&ids=2). The session comes last.
			Assert.Equal(DigestUtil.HmacSha256Hex("POST\n/api/edit_name\n" + epoch + "\n\nname=A+B&ids=1&ids=2\nsid", Key), post.signature);

			// GET parameters take the query line; a POST with none signs "empty=empty".
			var get = new BackendRequest("http://127.0.0.1/api/userinfo");
			get.parameters["a"] = 1;
			get.SetupSignature("sid");
			// For GET the parameters fill the query line and the body line stays empty.
			Assert.Equal(DigestUtil.HmacSha256Hex("GET\n/api/userinfo\n" + get.headers["X-Epoch"] + "\na=1\n\nsid", Key), get.signature);
			var empty = new BackendRequest(BackendRequest.RequestMethod.POST, "http://127.0.0.1/api/agreement");
			empty.SetupSignature("");
			// An empty session still leaves the newline that comes before it.
			Assert.Equal(DigestUtil.HmacSha256Hex("POST\n/api/agreement\n" + empty.headers["X-Epoch"] + "\n\nempty=empty\n", Key), empty.signature);
		}

		/// <summary>The backend with a sender that answers every request with one body.</summary>
		class OneReply : BackendLogic, IBackendSender
		{
			readonly string body;
			/// <summary>
			/// Assigning both _sender and _instance makes this object the backend that requests go
			/// through and the sender that answers them.
			/// </summary>
			public OneReply(string body) { this.body = body; _sender = this; _instance = this; }
			public static void Remove() { _instance = null; }

			public void Execute(BackendRequest request, Action<BackendResult> onSendComplete, params BackendOption[] options)
			{
				var result = BackendResult.CreateSuccess(200);
				result.responseText = body;
				// Completes at once, so in the test below got is already set when Execute returns.
				onSendComplete(result);
			}
		}

		[Fact]
		public void ABodyThatIsNoEnvelopeSendsThePlayerBackToTheTitle()
		{
			UnityEngine.EngineLoop.Reset();
			// Markup, an empty body and a result of another shape alike.
			foreach (string body in new[] { "<html>busy</html>", "", "{\"error_code\":0,\"result\":5}" })
			{
				new OneReply(body);
				try
				{
					Metadata got = null;
					// The request takes its errors itself, so the action the handler would take shows.
					ApplicationLogic.instance.Execute<RequestChallengeResponse>(new RequestChallengeRequest { ignoreErrorHandle = true }, m => got = m);
					Assert.False(got.isSuccess);
					Assert.Equal(BackendResult.Error.InvalidJson, got.backendResult.errorCode);
					Assert.Equal(ErrorData.ActionType.ReturnTop, got.error.actionType);
				}
				finally
				{
					// Clearing the instance in finally keeps the fixed-reply backend from reaching
					// the next loop pass or test, even when an assertion fails.
					OneReply.Remove();
				}
			}
		}
	}
}
