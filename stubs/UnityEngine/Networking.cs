// Stand-in for UnityEngine.Networking's web requests: the URL (http, https or file) is fetched off
// the frame loop and the request completes on the first frame after the answer came. A texture
// download keeps the size a PNG states; anything else gives Unity's 8x8 error texture.
using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class UnityWebRequest : IDisposable
    {
        public string url { get; }
        public string error { get; private set; }
        public DownloadHandler downloadHandler { get; }
        public bool isDone { get; private set; }

        internal UnityWebRequest(string url, DownloadHandler handler) { this.url = url; downloadHandler = handler; }

        public static UnityWebRequest Get(string url) => new UnityWebRequest(url, new DownloadHandler());

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            var op = new UnityWebRequestAsyncOperation();
            Task<byte[]> task = Fetch(url);
            Action poll = null;
            poll = () =>
            {
                if (!task.IsCompleted) return;
                Engine.frameHooks.Remove(poll);
                if (task.IsFaulted) error = task.Exception.GetBaseException().Message;
                else downloadHandler.data = task.Result;
                isDone = true;
                op.Complete();
            };
            Engine.frameHooks.Add(poll);
            return op;
        }

        static async Task<byte[]> Fetch(string url)
        {
            var uri = new Uri(url);
            if (uri.IsFile) return File.ReadAllBytes(uri.LocalPath);
            using (var http = new HttpClient()) return await http.GetByteArrayAsync(uri);
        }

        public void Dispose() { }
    }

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
            if (!png) return new Texture2D(8, 8);
            return new Texture2D(d[16] << 24 | d[17] << 16 | d[18] << 8 | d[19], d[20] << 24 | d[21] << 16 | d[22] << 8 | d[23]);
        }
    }

    public static class UnityWebRequestTexture
    {
        public static UnityWebRequest GetTexture(string url) => new UnityWebRequest(url, new DownloadHandlerTexture());
    }
}
