// Stand-in for BestHTTP (a Unity asset-store HTTP client), handing on to HttpClient: a request is sent with its
// form fields and its State moves on to Finished (with a Response) or Error when the answer comes.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace BestHTTP
{
    public enum HTTPMethods
    {
        Get,
        Post,
    }

    public enum HTTPRequestStates
    {
        Initial,
        Queued,
        Processing,
        Finished,
        Error,
        Aborted,
        ConnectionTimedOut,
        TimedOut,
    }

    public class HTTPResponse
    {
        public int StatusCode { get; internal set; }

        public bool IsSuccess => StatusCode >= 200 && StatusCode < 300;

        public string DataAsText { get; internal set; }
    }

    public class HTTPRequest
    {
        /// <summary>
        /// Every request shares this one client with a fixed ten-second timeout. Real BestHTTP lets
        /// each request set its own Timeout and ConnectTimeout.
        /// </summary>
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

        readonly Uri uri;
        readonly HTTPMethods method;
        readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        Task<HTTPResponse> sending;

        public HTTPRequest(Uri uri, HTTPMethods methodType)
        {
            this.uri = uri;
            method = methodType;
        }

        public Exception Exception { get; private set; }

        public HTTPResponse Response => State == HTTPRequestStates.Finished ? sending.Result : null;

        public HTTPRequestStates State
        {
            get
            {
                if (sending == null)
                    return HTTPRequestStates.Initial;
                if (!sending.IsCompleted)
                    return HTTPRequestStates.Processing;
                // In this stub, State only ever gives Initial, Processing, Error or Finished.
                // BestHTTP also moves requests through Queued and reports Aborted, TimedOut or
                // ConnectionTimedOut.
                return sending.IsFaulted ? HTTPRequestStates.Error : HTTPRequestStates.Finished;
            }
        }

        public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value));

        public HTTPRequest Send()
        {
            sending = Run();
            UnityEngine.EngineLoop.requests.Add(sending);
            return this;
        }

        async Task<HTTPResponse> Run()
        {
            try
            {
                using var response = method == HTTPMethods.Post
                    ? await client.PostAsync(uri, new FormUrlEncodedContent(fields)).ConfigureAwait(false)
                    : await client.GetAsync(uri).ConfigureAwait(false);
                var text = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                return new HTTPResponse { StatusCode = (int)response.StatusCode, DataAsText = text };
            }
            catch (Exception e)
            {
                Exception = e;
                throw;
            }
        }
    }
}
