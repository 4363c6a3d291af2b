// Stand-in for UnityEngine.WWW and WWWForm (Unity engine), handing on to HttpClient: a coroutine that yields the
// WWW waits until the answer has come; error is null on success.
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value));
    }

    public class WWW : CustomYieldInstruction, System.IDisposable
    {
        internal static readonly HttpClient client = new HttpClient { Timeout = System.TimeSpan.FromSeconds(10) };

        readonly Task<(string error, byte[] bytes)> request;

        public WWW(string url) : this(url, null)
        {
        }

        public WWW(string url, WWWForm form)
        {
            request = Send(url, form);
            EngineLoop.requests.Add(request);
        }

        static async Task<(string, byte[])> Send(string url, WWWForm form)
        {
            try
            {
                using var response = form == null
                    ? await client.GetAsync(url).ConfigureAwait(false)
                    : await client.PostAsync(url, new FormUrlEncodedContent(form.fields)).ConfigureAwait(false);
                var bytes = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                return response.IsSuccessStatusCode ? (null, bytes) : ((int)response.StatusCode + " " + response.ReasonPhrase, bytes);
            }
            catch (System.Exception e)
            {
                return (e.Message, new byte[0]);
            }
        }

        public bool isDone => request.IsCompleted;

        public override bool keepWaiting => !isDone;

        public string error => isDone ? request.Result.error : null;

        public string text => isDone ? System.Text.Encoding.UTF8.GetString(request.Result.bytes) : "";

        /// <summary>
        /// This texture only holds the raw bytes, empty until the request is done, whereas Unity
        /// decodes the downloaded image.
        /// </summary>
        public Texture2D texture => new Texture2D { bytes = isDone ? request.Result.bytes : new byte[0] };

        /// <summary>
        /// Does nothing in this stub, whereas Unity's Dispose aborts a download that is still in
        /// progress.
        /// </summary>
        public void Dispose()
        {
        }
    }

    public class Texture2D : Object
    {
        public byte[] bytes;
    }

    public class Material : Object
    {
        public Texture2D mainTexture { get; set; }
    }
}

// Named by a using line of the game; no type of it is used.
namespace UnityEngine.Scripting
{
    internal static class Marker
    {
    }
}
