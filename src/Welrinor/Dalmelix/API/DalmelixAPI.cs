using System;
using System.Collections;
using System.Text;
using UnityEngine.Networking;

namespace Welrinor.Dalmelix.API
{
    /// <summary>
    /// The game's client for its backend: posts a JSON body to a named function at the endpoint
    /// that DalmelixAPISetting names, and hands the answer to the callback.
    /// </summary>
    public class DalmelixAPI : WelrinorSingleton<DalmelixAPI>
    {
        public string DalmelixGameId
        {
            get { return DalmelixAPISetting.getGameId(); }
        }

        public IEnumerator CallLambda(string functionName, string jsonBody, Action<bool, string> callback)
        {
            using (var request = new UnityWebRequest(DalmelixAPISetting.Instance.endpoint + functionName, "POST"))
            {
                request.uploadHandler = new UploadHandlerRaw(Encoding.UTF8.GetBytes(jsonBody));
                request.downloadHandler = new DownloadHandlerBuffer();
                request.SetRequestHeader("Content-Type", "application/json");
                request.SetRequestHeader("x-api-key", DalmelixAPISetting.getAPIKey());
                request.SetRequestHeader("x-game-id", DalmelixGameId);
                yield return request.SendWebRequest();

                bool success = request.result == UnityWebRequest.Result.Success;
                if (!success)
                {
                    WelrinorLog.Error("Dalmelix " + functionName + " failed: " + request.error);
                }
                callback(success, success ? request.downloadHandler.text : request.error);
            }
        }
    }
}
