using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;

namespace Welrinor
{
    /// <summary>
    /// Downloads images; only a real image reaches the callback (a failed decode gives Unity's 8x8
    /// error texture, which is dropped).
    /// </summary>
    public class DownloadImage : WelrinorSingleton<DownloadImage>
    {
        /// <summary>A texture that came down whole: Unity gives an 8x8 one when a download fails.</summary>
        public bool IsValidTex2D(Texture2D texture)
        {
            return texture != null && !(texture.width == 8 && texture.height == 8);
        }

        public void DownloadValid(string url, Action<Texture2D> onDownloaded, bool logErrors)
        {
            StartCoroutine(Download(url, onDownloaded, logErrors));
        }

        private IEnumerator Download(string url, Action<Texture2D> onDownloaded, bool logErrors)
        {
            using (UnityWebRequest request = UnityWebRequestTexture.GetTexture(url))
            {
                yield return request.SendWebRequest();
                Texture2D texture = request.error == null ? DownloadHandlerTexture.GetContent(request) : null;
                if (!IsValidTex2D(texture))
                {
                    if (logErrors) WelrinorLog.Error("Image download failed: " + url + " " + request.error);
                    yield break;
                }
                onDownloaded(texture);
            }
        }
    }
}
