/*
 * Declares how a backend request is sent, with its outcome returned through a callback instead of
 * a return value.
 */
using System;

namespace Beltelio.Logic.Backend
{
	public interface IBackendSender
	{
		/// <summary>
		/// Takes the request, a callback that receives the BackendResult, and any number of
		/// options. Because of params, callers can pass no options at all.
		/// </summary>
		void Execute(BackendRequest request, Action<BackendResult> onSendComplete, params BackendOption[] options);
	}
}
