// Stand-in for UnityEngine.Networking's web requests: a real HTTP call (or a file read for a file
// URL) made off the frame loop, whose result is handed back on the first frame after the answer
// came, as Unity does. A texture download keeps the size a PNG states; anything else gives Unity's
// 8x8 error texture.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class UploadHandler { public byte[] data { get; protected set; } }
    public class UploadHandlerRaw : UploadHandler { public UploadHandlerRaw(byte[] data) { this.data = data; } }
    public class DownloadHandlerBuffer : DownloadHandler { }
    public class UnityWebRequestAsyncOperation : AsyncOperation { }

    public class DownloadHandler
    {
        public byte[] data { get; internal set; }
        public string text => data == null ? null : System.Text.Encoding.UTF8.GetString(data);
    }

    public class DownloadHandlerTexture : DownloadHandler
    {
        public static Texture2D GetContent(UnityWebRequest request)
        {
            byte[] d = request.downloadHandler.data;
            bool png = d != null && d.Length >= 24 && d[1] == 'P' && d[2] == 'N' && d[3] == 'G';
            // No pixels are decoded and only the PNG size is read, so a JPEG, which Unity would
            // decode, also gives the 8x8 texture.
            if (!png) return new Texture2D(8, 8);
            return new Texture2D(d[16] << 24 | d[17] << 16 | d[18] << 8 | d[19], d[20] << 24 | d[21] << 16 | d[22] << 8 | d[23]);
        }
    }

    public static class UnityWebRequestTexture
    {
        public static UnityWebRequest GetTexture(string url) => new UnityWebRequest(url, "GET") { downloadHandler = new DownloadHandlerTexture() };
    }

    public class UnityWebRequest : IDisposable
    {
        /// <summary>
        /// Unity's Result also has DataProcessingError, which this stub never reports.
        /// </summary>
        public enum Result { InProgress, Success, ConnectionError, ProtocolError }

        static readonly HttpClient client = new HttpClient();
        readonly Dictionary<string, string> headers = new Dictionary<string, string>();

        public UnityWebRequest(string url, string method) { this.url = url; this.method = method; }

        public static UnityWebRequest Get(string url) => new UnityWebRequest(url, "GET") { downloadHandler = new DownloadHandler() };

        public string url { get; }
        public string method { get; }
        public UploadHandler uploadHandler { get; set; }
        public DownloadHandler downloadHandler { get; set; }
        public Result result { get; private set; }
        public string error { get; private set; }
        public bool isDone { get; private set; }

        public void SetRequestHeader(string name, string value) => headers[name] = value;

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            var op = new UnityWebRequestAsyncOperation();
            Task<(int code, byte[] body)> send = Send();
            Action done = null;
            done = () =>
            {
                if (!send.IsCompleted) return;
                Engine.frameHooks.Remove(done);
                if (send.IsFaulted || send.IsCanceled)
                {
                    result = Result.ConnectionError;
                    error = send.Exception?.GetBaseException().Message ?? "Cancelled";
                }
                else
                {
                    int code = send.Result.code;
                    result = code >= 200 && code < 300 ? Result.Success : Result.ProtocolError;
                    if (result != Result.Success) error = "HTTP/1.1 " + code;
                    if (downloadHandler != null) downloadHandler.data = send.Result.body;
                }
                isDone = true;
                op.Complete();
            };
            Engine.frameHooks.Add(done);
            return op;
        }

        async Task<(int, byte[])> Send()
        {
            var uri = new Uri(url);
            if (uri.IsFile) return (200, File.ReadAllBytes(uri.LocalPath));
            var message = new HttpRequestMessage(new HttpMethod(method), uri);
            if (uploadHandler != null) message.Content = new ByteArrayContent(uploadHandler.data);
            foreach (var header in headers)
                if (!message.Headers.TryAddWithoutValidation(header.Key, header.Value))
                    message.Content?.Headers.TryAddWithoutValidation(header.Key, header.Value);
            HttpResponseMessage response = await client.SendAsync(message);
            return ((int)response.StatusCode, await response.Content.ReadAsByteArrayAsync());
        }

        /// <summary>
        /// Empty here, while Unity's Dispose releases the request's native resources and aborts one
        /// still running.
        /// </summary>
        public void Dispose() { }
    }
}
