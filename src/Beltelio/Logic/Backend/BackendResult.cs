/*
 * Carries the outcome of a backend call: an Error code, the HTTP status, the raw response text and
 * headers, and, after parsing, the response envelope. Instances come only from CreateSuccess and
 * CreateError. CheckSignature verifies the response against the request signature using the
 * X-SIGNATURE and X-EPOCH headers. The signature header's first character selects which text was
 * signed.
 */
using System.Collections.Generic;
using Beltelio.Util;



namespace Beltelio.Logic.Backend
{
    public class BackendResult
    {
        public enum Error {
            NoError,
            Timeout,
            ConnectionFailed,
            ApplicationError,
            InvalidJson,
        }

        private const string HeaderKeyXSignature = "X-SIGNATURE";
        private const string HeaderKeyXEpoch = "X-EPOCH";

        /// <summary>
        /// Set by the sender: 200 for a WWW success, the parsed leading number of the error text
        /// for connection failures, and 0 for timeouts.
        /// </summary>
        public int statusCode { get; set; }

        public Error errorCode { get; set; }
        
        public string responseText;

        public Dictionary<string, string> responseHeaders { get; set; }

        /// <summary>
        /// Filled by BackendLogic after JSON parsing, for success and application errors alike, and
        /// left null otherwise.
        /// </summary>
        public JsonNetBackendResponse<object> responseObject {get;set;}

        BackendResult()
        {
            statusCode = 0;
            errorCode = Error.NoError;
            responseText = string.Empty;
            responseHeaders = new Dictionary<string, string>();
        }

        /// <summary>
        /// Only NoError counts as success, so CreateSuccess results always report false.
        /// </summary>
        public bool hasError { get { return errorCode != Error.NoError; } }

        private string xEpoch
        {
            get {
                // A missing header yields an empty string, which still occupies its line in the
                // signed document.
                return this.responseHeaders.ContainsKey (HeaderKeyXEpoch) ? this.responseHeaders [HeaderKeyXEpoch] : string.Empty;
            }
        }

        private string xSignature
        {
            get {
                return this.responseHeaders.ContainsKey (HeaderKeyXSignature)
                    ? this.responseHeaders [HeaderKeyXSignature]
                    : "1"; // 後方互換性
            }
        }

        private string xSignatureTop
        {
            get {
                // The received signature is this one-character scheme prefix followed by the hex
                // HMAC.
                return this.xSignature.Substring (0, 1);
            }
        }

        /// <summary>
        /// X-Epoch と responseText から署名を作って検証する
        /// </summary>
        /// <param name="requestSignature">Request header から取ってきた署名</param>
        /// <returns>検証OKなら true</returns>
        public bool CheckSignature (string requestSignature)
        {
            // Trace: a header of "1" plus 64 hex digits selects an HMAC-SHA256 over the request
            // signature, X-EPOCH and body, and the check passes only if "1" plus that hex equals
            // the header. A missing header defaults to "1", which never equals the longer computed
            // value.
            string responseSignature = this.CalucurateSignature (requestSignature);
            string repsonseSignature = xSignature;

            bool res = responseSignature == repsonseSignature;
            return res;
        }

        /// <summary>
        /// X-Epoch と responseText から署名を計算する
        /// </summary>
        /// <returns>header から取ってきた responseText から計算した署名</returns>
        private string CalucurateSignature (string requestSignature)
        {
            string hmac = string.Empty;

            // "0" signs only the request signature. "1" signs the request signature, X-EPOCH and
            // the body. Any other character produces null, which matches no received header.
            if (this.xSignatureTop == "0") {
                hmac = DigestUtil.HmacSha256Hex (requestSignature, "API_SECRET_KEY_PLACEHOLDER"); 
            } else if (this.xSignatureTop == "1") {
                string doc = this.GetDocument (requestSignature);

                hmac = DigestUtil.HmacSha256Hex (doc, "API_SECRET_KEY_PLACEHOLDER");
            } 

            if (hmac.Length == 0) {
                return null;
            }
            // The scheme prefix is put back so the result has the same shape as the received
            // header.
            string res = this.xSignatureTop + hmac;
            return res;
        }

        private string GetDocument (string requestSignature)
        {
            // The signed text has three lines: request signature, X-EPOCH value and the raw body
            // text, so the body is compared exactly as received.
            return requestSignature + "\n" + this.xEpoch + "\n" + this.responseText;
        }
        
        
        public static BackendResult CreateSuccess(int statusCode = 0)
        {
            return new BackendResult()
            {
                errorCode = Error.NoError,
                statusCode = statusCode,
            };
        }

        public static BackendResult CreateError(Error errorCode, int statusCode = 0)
        {
            return new BackendResult()
            {
                errorCode = errorCode,
                statusCode = statusCode,
            };
        }
    }

}
