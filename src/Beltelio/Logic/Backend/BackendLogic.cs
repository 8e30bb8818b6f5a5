/*
 * Coordinates a backend call from start to finish. Send raises onStartRequest, hands the request
 * to the sender and writes the exchange to the API log. It then turns the raw BackendResult into a
 * parsed one before invoking the caller's callback and raising onFinishRequest. ProcessResponse
 * does the parsing, sets the server clock from the response timestamp and maps failures to error
 * results, while ProcessResponseAsync runs the same parsing on a worker thread under a static
 * lock. GetFromCache reads a cached response text from a file named after the request path.
 */
using System;
using System.Threading;
using Beltelio;
using Beltelio.Util;
using Beltelio.Extensions;
using Newtonsoft.Json;

namespace Beltelio.Logic.Backend
{
    public class BackendLogic
    {
        protected static BackendLogic _instance;

        protected IBackendSender _sender;

        public static BackendLogic Instance
        {
            // Created lazily on first access; the constructor is protected, so other code obtains
            // the instance here or through a subclass.
            get{ return _instance ?? ( _instance = new BackendLogic()); }
        }

        protected BackendLogic()
        {
            // Binds the WWW-based sender singleton; subclasses can replace _sender.
            _sender = Singleton<BackendWWWAsynchronousSender>.Instance;
        }

        private static readonly object _processResponseSyncLock = new object();

        /// <summary>
        /// Only takes effect when Config.isDebug is set; it makes every parsed response take the
        /// application-error path.
        /// </summary>
        public static bool forceMeintenanceDebug = false;

        public event Action onStartRequest;
        public event Action onFinishRequest;

        public void Send<T>(BackendRequest request, Action<BackendResult> callback, bool isAsync, params BackendOption[] options)
        {
            onStartRequest.Call();
            DebugScreen.Log(request.uri.ToString() + " -s- " + UnityEngine.Time.unscaledTime.ToString("F2"));

            // The lambda runs when the sender completes; the log is written for every result,
            // failures included, before any parsing.
            _sender.Execute(request, result =>
                {
					DebugScreen.Log(request.uri.ToString() + " -p- " + UnityEngine.Time.unscaledTime.ToString("F2"));

                    ApiLogUtil.WriteToAPILogFile(
                        request.uri.ToString(),
                        request.method.ToString(),
                        request.headers,
                        request.parameters,
                        request.document,
                        result.responseHeaders,
                        result.errorCode.ToString(),
                        result.responseText);

                    if(isAsync){
                        // Raises the sub-thread priority while parsing runs off the main thread
                        // and restores Normal once the parsed result is back.
                        LoadingManager.subThreadPriority = LoadingManager.SubThreadPriority.Highest;
                        ProcessResponseAsync<T>(result, (backendResult)=>{
                            LoadingManager.subThreadPriority = LoadingManager.SubThreadPriority.Normal;
                            DebugScreen.Log(request.uri.ToString() + " -e- " + UnityEngine.Time.unscaledTime.ToString("F2"));
                            callback.Invoke (backendResult);
                            onFinishRequest.Call();
                        });
                    }else{
                        ProcessResponse<T>(result, (backendResult)=>{
                            DebugScreen.Log(request.uri.ToString() + " -e- " + UnityEngine.Time.unscaledTime.ToString("F2"));
                            callback.Invoke (backendResult);
                            onFinishRequest.Call();
                        });
                    }
                }, options);
        }

        private void ProcessResponse<T>(BackendResult result, Action<BackendResult> callback)
        {
            BackendResult res = null;

            // Each failure path assigns res before throwing, and the finally block hands res to
            // the callback, so the callback runs exactly once on every path.
            try
			{
                // A transport error such as a timeout or connection failure is passed through
                // unchanged.
                if (result.hasError) {
                    res = result;
                    throw new BackendException ("CONNECTION_FAILED");
                }

                JsonNetBackendResponse<T> response;
                try {
                    // A null deserialization result, for example for the body text null, also
                    // lands in the catch because the next line dereferences it.
                    response = JsonConvert.DeserializeObject<JsonNetBackendResponse<T>> (result.responseText);
                    response.sourceJson = result.responseText;
                } catch (Exception e) {
                    UnityEngine.Debug.LogException(e);
					res = BackendResult.CreateError (BackendResult.Error.InvalidJson, result.statusCode);
                    throw new BackendException ("INVALID_JSON");
                }

                // サーバー時刻を設定
                long timestamp = response.timestamp;
                // A timestamp of 0, the constructor default, is treated as absent and leaves the
                // server clock alone.
                if (timestamp != 0) {
                    DateTimeUtil.SetServerTime (timestamp);
                }

                if (Config.isDebug && forceMeintenanceDebug) {
                    response.error_code = 503503;
                }

                if (response.error_code != 0) {
                    // The error result keeps the HTTP status and carries the parsed envelope, so
                    // the caller can read error_code and error_message.
                    res = BackendResult.CreateError (BackendResult.Error.ApplicationError, result.statusCode);
                    res.responseObject = response.ToObject ();
                    throw new BackendException ("APPLICATION_ERROR");
                }

                // On success the original result object is reused, now with the parsed envelope
                // attached.
                result.responseObject = response.ToObject ();
                res = result;

            } catch (BackendException e) {
                // Only BackendException is caught here; any other exception still reaches the
                // caller after the finally block has invoked the callback with the last assigned
                // res, which may be null.
                if (Config.isDebug) {
					LogUtil.LogFor(this).Debug(e);
                }
            } finally {
                callback.Invoke (res);
            }
        }

        private void ProcessResponseAsync<T>(BackendResult result, Action<BackendResult> callback)
        {
            BackendResult processedResult = null;

            // The first action parses under _processResponseSyncLock and stores the result in a
            // captured local; the second reads it under the same lock and passes it on, so the
            // read sees the worker's write.
            ThreadManager.instance.RunAsync(()=>{
                lock(_processResponseSyncLock){
                    ProcessResponse<T>(result, (processed)=>{processedResult = processed;});
                }

            },()=>{
                BackendResult result2 = null;
                lock(_processResponseSyncLock) result2 = processedResult;
                callback.Invoke (result2);
            }, true, ShieldLoadingType.Short, ThreadPriority.Highest);
        }

        public static string GetFromCache (string path, params BackendOption[] options) {
            // Returns null when no cache file exists for the path.
            string filepath = CacheFilePath (path);

            if (!System.IO.File.Exists (filepath)) {
                return null;
            }

            string product;

            // With the Compressed option the file is read through the decompressing reader instead
            // of as plain text.
            if (System.Array.IndexOf (options, BackendOption.Compressed) >= 0) {
                product = TextFileUtil.ReadTextFromCompressFile (filepath);
            } else {
                product = TextFileUtil.ReadAllFromFile(filepath);
            }

            return product;
        }

        private static string CacheFilePath(string path)
        {
			// Slashes become underscores so the whole path maps to one file in the cache
			// directory, for example "user/info" becomes CachePath() + "/user_info".
			return TextFileUtil.CachePath() + "/" + path.Replace("/", "_");
        }
    }
}
