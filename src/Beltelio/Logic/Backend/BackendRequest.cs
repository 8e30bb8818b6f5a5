/*
 * Describes one backend call: method, URI, parameters, headers and timeout. GetUrlQueryString
 * serialises the parameters into an escaped query string, which CreateWWW uses for GET and
 * GetDocument uses in the signed text for both methods. SetupSignature builds that text with the
 * current epoch and session id, signs it with HMAC-SHA256, and adds the session, epoch and
 * signature headers.
 */
using System.Collections.Generic;
using System.Text;
using Newtonsoft.Json;

using UnityEngine;
using System;
using System.Collections;

using Beltelio;
using Beltelio.Util;
using Beltelio.Extensions;

namespace Beltelio.Logic.Backend
{
    public class BackendRequest
    {
        public BackendRequest(string url) : this(RequestMethod.GET, url) {}

        public BackendRequest(RequestMethod method, string url)
        {
            // The Uri constructor throws for a string that is not an absolute URI, so a bad url
            // fails here.
            uri = new Uri(url);
            this.method = method;
            parameters = new Dictionary<string, object>();
            headers = new Dictionary<string, string>();
        }

        /// <summary>
        /// Seconds of game time the sender waits for a response; it stays 0 unless set.
        /// </summary>
        public int timeout {get; set;}
        public Dictionary<string, string> headers { get; set; }
        public Dictionary<string, object> parameters { get; set; }
        public RequestMethod method {get; private set;}
        public bool isGet {get { return this.method == RequestMethod.GET; }}
        public bool isPost {get { return this.method == RequestMethod.POST; }}
        public Uri uri {get; private set;}
        /// <summary>
        /// Throws KeyNotFoundException until SetupSignature has added the header.
        /// </summary>
        public string signature {get { return headers["X-Signature"]; }}

        public string GetUrlQueryString()
        {
            StringBuilder queryBuilder = new StringBuilder();

            // This adds a pair to parameters itself, so a POST with no parameters permanently
            // gains empty=empty, and any form built afterwards contains it too.
            if (method == RequestMethod.POST && parameters.Count == 0) {
                parameters.Add("empty", "empty");
            }
            foreach (KeyValuePair<string, object> pair in parameters)
            {
                var key = pair.Key;
                // List values repeat the key, for example {id: 5, tags: [a, b]} gives
                // "id=5&tags=a&tags=b"; values are URL-escaped, keys are not.
                if (pair.Value is IList) {
                    foreach (var value in pair.Value as IList) {
                        queryBuilder.AppendFormat("&{0}={1}",key, (WWW.EscapeURL(value.ToString())));
                    }
                } else {
                    queryBuilder.AppendFormat("&{0}={1}",key, (WWW.EscapeURL(pair.Value.ToString())));
                }
            }
            if (queryBuilder.Length > 0)
            {
                // Drops the leading '&' added before the first pair.
                queryBuilder.Remove(0, 1);
            }
            return queryBuilder.ToString();
        }

        public byte[] BuildPostData()
        {
            string json = JsonConvert.SerializeObject(parameters);
            return Encoding.UTF8.GetBytes(json);
        }

        public string GetDocument(string sessionId, long epoch)
        {
            string epochString = epoch.ToString();
            string methodString = method.ToString();
            string path = uri.LocalPath;
            // The six lines are method, path, epoch, GET query, POST parameters and session id;
            // the query fills the fourth line for GET and the fifth for POST, leaving the other
            // empty.
            string getQuery = isGet ? GetUrlQueryString() : string.Empty;
            string postParams = isPost ? GetUrlQueryString() : string.Empty;
            string document = string.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}",
                methodString,
                path,
                epochString,
                getQuery,
                postParams,
                sessionId);

            return document;
        }

        public string document {get; private set;}

        public void SetupSignature(string sessionId) {
            long epoch = DateTimeUtil.Now.ToEpoch ();
            document = GetDocument (sessionId, epoch);
            // headers.Add throws on a duplicate key, so SetupSignature can run only once per
            // request.
            var hmac = DigestUtil.HmacSha256Hex(document, "API_SECRET_KEY_PLACEHOLDER");

            headers.Add ("X-Api-Session", sessionId);
            headers.Add ("X-Epoch", epoch.ToString());
            headers.Add ("X-Signature", hmac);
        }

        public enum RequestMethod
        {
            GET,
            POST
        }
    }
}
