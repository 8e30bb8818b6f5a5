/*
 * Result wrapper for backend calls, holding a success or error status, the raw BackendResult and
 * an ErrorData. CreateError(BackendResult) maps transport and application failures onto the
 * error's action, code and message. For connection failures whose error text mentions an internal
 * server error, it counts failures in PlayerPrefs; past a threshold it records the time and blocks
 * game start. Those static counters persist across launches.
 */
using System;
using Beltelio;
using Beltelio.Util;
using Beltelio.Logic.Backend;
using Niku.Service;
using Niku.Models;

namespace Niku.Models.Data
{
	public class Metadata {
		public enum Status {
			OK = 0,
			NG,
		}

		public Status status { get; private set; }
		public bool isSuccess { get { return status == Status.OK ? true : false; } }

		public BackendResult backendResult { get; private set; }
		public ErrorData error { get; private set; }
		
		/// <summary>
		/// Prefers the status in the parsed response, falls back to the transport status code, and
		/// gives 0 when there is no backend result, as with CreateSuccess() or
		/// CreateError(ErrorData).
		/// </summary>
		public int statusCode {
			get {
				if (backendResult != null) {
					if (backendResult.responseObject != null) {
						return backendResult.responseObject.status;
					}
					else {
						return backendResult.statusCode;
					}
				}
				return 0;
			}
		}
		public string message { get { return error != null ? error.message : "no error message"; } }

		/// <summary>
		/// Stored through PlayerPrefsX, so the count survives restarts; it defaults to 0, and
		/// canStartGame defaults to true.
		/// </summary>
		public static int loginErrorCount {
			set { PlayerPrefsX.SetInt("login_error_count", value); }
			get { return PlayerPrefsX.GetInt("login_error_count", 0); }
		}

		public static System.DateTime lastLoginErrorTime {
			set { PlayerPrefsX.SetDateTime("last_login_error_time", value); }
			get { return PlayerPrefsX.GetDateTime("last_login_error_time");}
		}

		public static bool canStartGame {
			set { PlayerPrefsX.SetBool("can_start_game", value); }
			get { return PlayerPrefsX.GetBool("can_start_game", true); }
		}
		
		/// <summary>
		/// Throws when backendResult is null, as it is for the parameterless and ErrorData
		/// factories.
		/// </summary>
		public T GetResponseContents<T>()
		{
			return (T)backendResult.responseObject.GetContent();
		}

		/// <summary>
		/// Casts the content and invokes onComplete synchronously on the caller's thread.
		/// </summary>
		public void GetResponseContents<T>(Action<T> onComplete, bool showLoading = true, ShieldLoadingType loadingType = ShieldLoadingType.Short) where T : AbstractEntity
		{
			var content = (T)backendResult.responseObject.GetContent();
			
			onComplete.Call(content);
		}

		public static Metadata CreateSuccess(){
			return new Metadata {
				status = Status.OK,
				backendResult = null,
				error = null,
			};
		}

		public static Metadata CreateSuccess(BackendResult result){
			var metadata = CreateSuccess();
			metadata.backendResult = result;
			return metadata;
		}

		/// <summary>
		/// Starts from ErrorData code 100001; the BackendResult overload and CreateCustomError
		/// begin here and overwrite fields.
		/// </summary>
		public static Metadata CreateError(){
			return CreateError(new ErrorData(100001));
		}

		public static Metadata CreateError(ErrorData error){
			return new Metadata {
				status = Status.NG,
				backendResult = null,
				error = error,
			};
		}

		public static Metadata CreateError(BackendResult result)
		{
			var metadata = CreateError();
			metadata.backendResult = result;

			// Error codes not listed keep the default ErrorData from CreateError().
			switch(result.errorCode) {
				case BackendResult.Error.Timeout:
				case BackendResult.Error.ConnectionFailed:
					// Matched by all three words appearing in the transport error text,
					// case-sensitively.
					var wwwError = Singleton<BackendWWWAsynchronousSender>.Instance.WwwError;

					if (wwwError.Contains("internal") && wwwError.Contains("server") && wwwError.Contains("error"))
					{
						DebugScreen.Log("-------loginErrorCount: " + loginErrorCount);

						// Trace: counts 0, 1 and 2 show the connection dialog and increment; at 3
						// the time is saved, the count becomes 4 and game start is blocked; from
						// then on errorCode is 999999 and no dialog action is set.
						if (loginErrorCount >= 3)
						{
							if (loginErrorCount == 3)
							{
								lastLoginErrorTime = DateTimeUtil.Now;

								loginErrorCount = loginErrorCount + 1;
								canStartGame = false;
							}

							metadata.error.errorCode = 999999;
						}
						else
						{
							metadata.error.actionType = ErrorData.ActionType.DialogConfirm;
							metadata.error.message = Localization.Get("connection_error_message");

							loginErrorCount = loginErrorCount + 1;
						}
					}
					else
					{
						metadata.error.actionType = ErrorData.ActionType.DialogConfirm;
						metadata.error.message = Localization.Get("connection_error_message");
					}
					break;
				case BackendResult.Error.InvalidJson:
					metadata.error.actionType = ErrorData.ActionType.ReturnTop;
					break;
				// Message, code and action come from the response body; error_action is cast
				// straight to the enum.
				case BackendResult.Error.ApplicationError:
					var errorData = metadata.error;
					errorData.message = result.responseObject.error_message;
					errorData.errorCode = result.responseObject.error_code;
					errorData.actionType = (ErrorData.ActionType)result.responseObject.error_action;
					metadata.error = errorData;
					break;
			}
			
			return metadata;
		}

		/// <summary>
		/// Keeps the default error code and action, replacing only the message.
		/// </summary>
		public static Metadata CreateCustomError(string message)
		{ 
			var metadata = CreateError();
			metadata.error.message = message;

			return metadata;
		}
	}
}
