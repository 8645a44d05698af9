// Stand-in for BestHTTP's HTTPRequest: sent with HttpClient on a background task; the callback runs on the game's thread.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;

namespace BestHTTP
{
    public class HTTPRequest
    {
        private readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public HTTPRequest(Uri uri)
            : this(uri, HTTPMethods.Get, null)
        {
        }

        public HTTPRequest(Uri uri, HTTPMethods methodType)
            : this(uri, methodType, null)
        {
        }

        public HTTPRequest(Uri uri, HTTPMethods methodType, OnRequestFinishedDelegate callback)
        {
            Uri = uri;
            MethodType = methodType;
            Callback = callback;
            Timeout = TimeSpan.FromSeconds(60);
            ConnectTimeout = TimeSpan.FromSeconds(20);
        }

        public Uri Uri { get; private set; }

        public HTTPMethods MethodType { get; set; }

        /// <summary>
        /// Read when the request ends, so it may be set after Send.
        /// </summary>
        public OnRequestFinishedDelegate Callback { get; set; }

        /// <summary>
        /// Limit for the whole request, connecting included.
        /// </summary>
        public TimeSpan Timeout { get; set; }

        public TimeSpan ConnectTimeout { get; set; }

        /// <summary>
        /// The body as it is; when set, the fields are not sent.
        /// </summary>
        public byte[] RawData { get; set; }

        /// <summary>
        /// A form field; the fields go as application/x-www-form-urlencoded.
        /// </summary>
        public void AddField(string fieldName, string value)
        {
            fields.Add(new KeyValuePair<string, string>(fieldName, value ?? string.Empty));
        }

        public HTTPRequest Send()
        {
            HttpRequestMessage message = new HttpRequestMessage(MethodType == HTTPMethods.Post ? HttpMethod.Post : HttpMethod.Get, Uri);
            if (RawData != null)
            {
                message.Content = new ByteArrayContent(RawData);
            }
            else if (fields.Count > 0)
            {
                message.Content = new FormUrlEncodedContent(fields);
            }
            TimeSpan timeout = Timeout;
            TimeSpan connectTimeout = ConnectTimeout;
            Task.Run(() => Run(message, timeout, connectTimeout));
            return this;
        }

        private async Task Run(HttpRequestMessage message, TimeSpan timeout, TimeSpan connectTimeout)
        {
            HTTPResponse response = null;
            Exception error = null;
            try
            {
                using (SocketsHttpHandler handler = new SocketsHttpHandler { ConnectTimeout = connectTimeout, UseCookies = false })
                using (HttpClient client = new HttpClient(handler) { Timeout = System.Threading.Timeout.InfiniteTimeSpan })
                using (CancellationTokenSource cts = new CancellationTokenSource(timeout))
                using (HttpResponseMessage reply = await client.SendAsync(message, cts.Token).ConfigureAwait(false))
                {
                    byte[] body = await reply.Content.ReadAsByteArrayAsync(cts.Token).ConfigureAwait(false);
                    response = new HTTPResponse((int)reply.StatusCode, body);
                }
            }
            catch (Exception e)
            {
                error = e;
            }
            finally
            {
                message.Dispose();
            }
            // When the request fails, the callback gets a null response and the exception only
            // goes to the log. BestHTTP also records the failure on the request (its State and
            // Exception), but this stub keeps no failure state on the request.
            EngineHost.Post(() =>
            {
                if (error != null)
                {
                    Debug.Log("HTTPRequest " + Uri + " failed: " + error.Message);
                }
                OnRequestFinishedDelegate callback = Callback;
                if (callback != null)
                {
                    callback(this, response);
                }
            });
        }
    }
}
