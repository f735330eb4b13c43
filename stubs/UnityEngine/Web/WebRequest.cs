// Stand-in for the Unity engine: UnityWebRequest and WWWForm doing real HTTP with HttpClient on a task, so the frame loop never waits.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading;

namespace UnityEngine
{
    public class WWWForm
    {
        readonly List<(string name, byte[] data, string file, string mime)> fields = new List<(string, byte[], string, string)>();
        bool binary;

        public void AddField(string fieldName, string value) => fields.Add((fieldName, Encoding.UTF8.GetBytes(value ?? ""), null, null));

        internal HttpContent Content()
        {
            if (!binary)
            {
                var pairs = new List<KeyValuePair<string, string>>();
                foreach (var f in fields) pairs.Add(new KeyValuePair<string, string>(f.name, Encoding.UTF8.GetString(f.data)));
                return new FormUrlEncodedContent(pairs);
            }
            var m = new MultipartFormDataContent();
            foreach (var f in fields)
            {
                var part = new ByteArrayContent(f.data);
                if (f.file == null) m.Add(part, f.name);
                else { part.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue(f.mime); m.Add(part, f.name, f.file); }
            }
            return m;
        }
    }
}

namespace UnityEngine.Networking
{
    public class UnityWebRequest : IDisposable
    {
        public enum Result { InProgress, Success, ConnectionError, ProtocolError, DataProcessingError }
        public const string kHttpVerbGET = "GET", kHttpVerbPOST = "POST";

        static readonly HttpClient client = new HttpClient { Timeout = System.Threading.Timeout.InfiniteTimeSpan };
        readonly Dictionary<string, string> requestHeaders = new Dictionary<string, string>();
        Dictionary<string, string> responseHeaders;
        HttpContent body;
        CancellationTokenSource cancel;
        volatile bool done;
        public UnityWebRequest(string url, string method) { this.url = url; this.method = method; }

        public string url { get; set; }
        public string method { get; set; } = kHttpVerbGET;
        public int timeout { get; set; }
        public DownloadHandler downloadHandler { get; set; }
        public bool isDone => done;
        public Result result { get; private set; } = Result.InProgress;
        public string error { get; private set; }
        public long responseCode { get; private set; }

        public static UnityWebRequest Get(string uri) => new UnityWebRequest(uri, kHttpVerbGET) { downloadHandler = new DownloadHandlerBuffer() };
        public static UnityWebRequest Post(string uri, WWWForm formData) =>
            new UnityWebRequest(uri, kHttpVerbPOST) { downloadHandler = new DownloadHandlerBuffer(), body = formData?.Content() };

        public void SetRequestHeader(string name, string value) => requestHeaders[name] = value;
        public string GetResponseHeader(string name)
        {
            if (responseHeaders != null) foreach (var kv in responseHeaders) if (string.Equals(kv.Key, name, StringComparison.OrdinalIgnoreCase)) return kv.Value;
            return null;
        }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            var op = new UnityWebRequestAsyncOperation(this);
            // A second SendWebRequest only hands back a new operation and sends nothing; Unity
            // throws InvalidOperationException when a request is sent again.
            if (cancel != null) return op;
            cancel = timeout > 0 ? new CancellationTokenSource(TimeSpan.FromSeconds(timeout)) : new CancellationTokenSource();
            var msg = new HttpRequestMessage(new HttpMethod(method ?? kHttpVerbGET), url);
            msg.Content = body;
            foreach (var kv in requestHeaders)
                if (!msg.Headers.TryAddWithoutValidation(kv.Key, kv.Value)) msg.Content?.Headers.TryAddWithoutValidation(kv.Key, kv.Value);
            Run(msg, cancel.Token);
            return op;
        }

        async void Run(HttpRequestMessage msg, CancellationToken token)
        {
            try
            {
                using (var reply = await client.SendAsync(msg, token).ConfigureAwait(false))
                {
                    var data = await reply.Content.ReadAsByteArrayAsync(token).ConfigureAwait(false);
                    var headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                    foreach (var h in reply.Headers) headers[h.Key] = string.Join(", ", h.Value);
                    foreach (var h in reply.Content.Headers) headers[h.Key] = string.Join(", ", h.Value);
                    responseHeaders = headers;
                    responseCode = (long)reply.StatusCode;
                    downloadHandler?.Receive(data);
                    if (reply.IsSuccessStatusCode) result = Result.Success;
                    else { result = Result.ProtocolError; error = "HTTP/1.1 " + responseCode + " " + reply.ReasonPhrase; }
                }
            }
            catch (Exception e)
            {
                result = Result.ConnectionError;
                error = e is OperationCanceledException ? "Request timeout" : "Cannot connect to destination host";
            }
            done = true;
        }

        /// <summary>
        /// Dispose does nothing here, so a request still in flight keeps running, whereas Unity's
        /// Dispose aborts it and frees its resources.
        /// </summary>
        public void Dispose() { }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        internal UnityWebRequestAsyncOperation(UnityWebRequest request) { webRequest = request; }
        public UnityWebRequest webRequest { get; }
        public override bool isDone => webRequest.isDone;
    }

    public class DownloadHandler : IDisposable
    {
        byte[] bytes;
        internal void Receive(byte[] received) { bytes = received; }
        public byte[] data => bytes;
        public string text => bytes == null ? "" : Encoding.UTF8.GetString(bytes);
        public void Dispose() { }
    }

    public class DownloadHandlerBuffer : DownloadHandler { }

    /// <summary>
    /// Empty here, so there is no texture property; Unity's DownloadHandlerTexture decodes the
    /// response into a Texture2D.
    /// </summary>
    public class DownloadHandlerTexture : DownloadHandler
    {
    }

    /// <summary>
    /// Empty here; Unity's UnityWebRequestTexture offers GetTexture, which builds a GET request
    /// with a texture download handler.
    /// </summary>
    public static class UnityWebRequestTexture
    {
    }
}
