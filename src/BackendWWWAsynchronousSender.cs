/*
 * Sends a backend request through Unity's WWW inside a coroutine and reports one BackendResult to
 * the caller's callback. Execute starts SendRequest on the singleton instance. SendRequest builds
 * the WWW through CreateWWW, using a form body for POST and a query string for GET. It polls once
 * per frame until the request finishes or its timeout passes, then maps the outcome to Timeout,
 * ConnectionFailed or a success result. The text of the last WWW error is kept in a field shared
 * across requests.
 */
using System;
using System.Collections;
using Beltelio;
using Beltelio.Logic.Backend;

/// <summary>
/// WWW クラスで非同期通信をする Sender.
/// </summary>
public class BackendWWWAsynchronousSender : Singleton<BackendWWWAsynchronousSender>, IBackendSender {

    /// <summary>
    /// Holds the text of the last failed request.
    /// </summary>
    string wwwError = string.Empty;


	// ---

	public void Execute (BackendRequest request, Action<BackendResult> onSendComplete, params BackendOption[] options) 
    {
        // Starts the coroutine on the shared singleton instance; this call returns at once, and
        // the callback fires on a later frame.
        BackendWWWAsynchronousSender.Instance.StartCoroutine(this.SendRequest(request, onSendComplete, options));
	}

	/// <summary>
	/// Reads give the lower-cased text of the last stored error; writes store the text unchanged.
	/// </summary>
	public string WwwError {
		get {
			return wwwError.ToLower();
		}
		set {
			wwwError = value;
		}
	}

    // MonoBehaviour として定義されている処理

    IEnumerator SendRequest(BackendRequest request, Action<BackendResult> onSendComplete, params BackendOption[] options)
    {
        // Waits until the end of the current frame before creating the WWW, so the callback never
        // runs inside Execute's own call.
        yield return YieldInstructionCache.WaitForEndOfFrame;

        using ( var www = this.CreateWWW(request) ) {
            www.threadPriority = UnityEngine.ThreadPriority.Low;
		    // timeout is in seconds of game time; with the default of 0 the loop below never waits
		    // and the request is reported as a timeout.
		    float expireTime = UnityEngine.Time.time + request.timeout;
		    
            while (!www.isDone && UnityEngine.Time.time < expireTime)
            {
                yield return YieldInstructionCache.WaitForEndOfFrame;
            }

            int statusCode = 200;
            // The time check comes first, so a request that completes on the same frame its
            // deadline passes is still reported as Timeout.
            if (UnityEngine.Time.time >= expireTime)
            {
                onSendComplete(BackendResult.CreateError(BackendResult.Error.Timeout));
            }
            else if (www.error != null)
            {
                // The status code comes from the first word of the error text, for example "404
                // Not Found" gives 404; text without a leading number gives -1.
                string[] statusLine = www.error.Split(' ');
                try {
                    statusCode = Int32.Parse(statusLine[0]);
                } catch {
                    statusCode = -1;
                }
                // Stored for WwwError; it is overwritten by the next failing request and not
                // cleared by successful ones.
                this.wwwError = www.error;

                if(Config.isDebug)
                {
                    UnityEngine.Debug.LogError(www.error);
					DebugScreen.Log("www.error: " + www.error);
                }
                onSendComplete(BackendResult.CreateError(BackendResult.Error.ConnectionFailed, statusCode));
            }
            else
            {
                bool compressed = System.Array.IndexOf (options, BackendOption.Compressed) >= 0;
                BackendResult result = BackendResult.CreateSuccess(statusCode);
                if (compressed) {
                    result.responseText = Beltelio.Util.StringUtil.CompressedDataToText (www.bytes);
                } else {
                    result.responseText = www.text;
                }
                result.responseHeaders = www.responseHeaders;
                onSendComplete(result);
            }    
        }
    }

	// ---

    UnityEngine.WWW CreateWWW(BackendRequest request)
    {
        // POST sends the parameters as a form body; GET appends '?' plus the query string, so a
        // GET with no parameters ends in a bare '?'.
        var url = request.uri.ToString ();

		UnityEngine.WWW www;
		if (request.method == BackendRequest.RequestMethod.POST) {
			var form = CreateWWWForm (request.parameters);
			www = new UnityEngine.WWW(url, form.data, request.headers);
		} else {
			var q = request.GetUrlQueryString();
			www = new UnityEngine.WWW(url + '?' + q, null, request.headers);
		}
		return www;

    }

    /// <summary>
    /// Each value is added as its ToString text, so a list value becomes one field rather than the
    /// repeated keys GetUrlQueryString produces.
    /// </summary>
    public static UnityEngine.WWWForm CreateWWWForm(System.Collections.Generic.Dictionary<string, object> parameter)
    {
        UnityEngine.WWWForm form = new UnityEngine.WWWForm();
        foreach( var key in parameter.Keys ) {
            form.AddField(key, parameter[key].ToString());
        } 

        return form;
    }
}
