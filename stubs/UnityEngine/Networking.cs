// Stand-in for UnityEngine.Networking's web requests: a real HTTP call made with HttpClient, whose
// result is handed back on the frame loop, as Unity does.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class UploadHandler { public byte[] data { get; protected set; } }
    public class UploadHandlerRaw : UploadHandler { public UploadHandlerRaw(byte[] data) { this.data = data; } }
    public class DownloadHandler { public string text { get; internal set; } }
    public class DownloadHandlerBuffer : DownloadHandler { }
    public class UnityWebRequestAsyncOperation : AsyncOperation { }

    public class UnityWebRequest : IDisposable
    {
        public enum Result { InProgress, Success, ConnectionError, ProtocolError }

        static readonly HttpClient client = new HttpClient();
        readonly Dictionary<string, string> headers = new Dictionary<string, string>();

        public UnityWebRequest(string url, string method) { this.url = url; this.method = method; }

        public string url { get; }
        public string method { get; }
        public UploadHandler uploadHandler { get; set; }
        public DownloadHandler downloadHandler { get; set; }
        public Result result { get; private set; }
        public long responseCode { get; private set; }
        public string error { get; private set; }

        public void SetRequestHeader(string name, string value) => headers[name] = value;

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            var op = new UnityWebRequestAsyncOperation();
            var message = new HttpRequestMessage(new HttpMethod(method), url);
            if (uploadHandler != null) message.Content = new ByteArrayContent(uploadHandler.data);
            foreach (var header in headers)
                if (!message.Headers.TryAddWithoutValidation(header.Key, header.Value))
                    message.Content?.Headers.TryAddWithoutValidation(header.Key, header.Value);
            Task<HttpResponseMessage> send = client.SendAsync(message);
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
                    responseCode = (long)send.Result.StatusCode;
                    result = send.Result.IsSuccessStatusCode ? Result.Success : Result.ProtocolError;
                    if (result != Result.Success) error = "HTTP/1.1 " + responseCode;
                    if (downloadHandler != null) downloadHandler.text = send.Result.Content.ReadAsStringAsync().Result;
                }
                op.Complete();
            };
            Engine.frameHooks.Add(done);
            return op;
        }

        public void Dispose() { }
    }
}
