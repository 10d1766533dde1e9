// Stand-in for the Google Analytics plug-in (SA.Analytics.Google) and the plug-ins' shared singleton
// (SA.Common.Pattern): a service that can't be had here. Hits are logged and kept, nothing is sent.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SA.Common.Pattern
{
    /// <summary>The plug-ins' scene singleton: created on first use.</summary>
    public abstract class Singleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        static T instance;

        public static bool HasInstance => instance != null;

        public static T Instance => instance != null ? instance : (instance = new GameObject(typeof(T).Name).AddComponent<T>());
    }
}

namespace SA.Analytics.Google
{
    public class GA_Settings
    {
        public static GA_Settings Instance { get; } = new GA_Settings();

        public string AppVersion => Application.version;
    }

    public static class Manager
    {
        public static Client Client { get; } = new Client();
    }

    public class Client
    {
        /// <summary>Stand-in only: every hit sent, oldest first.</summary>
        public static readonly List<string> Hits = new List<string>();

        static Client() => Engine.resetHooks.Add(Hits.Clear);

        public void SendEventHit(string category, string action, string label = null, int value = -1, Action hitCallback = null,
            Dictionary<string, string> parameters = null, string screenName = null, bool nonInteraction = false)
        {
            Keep("event " + category + "/" + action + "/" + label + "/" + value + " on " + screenName);
            hitCallback?.Invoke();
        }

        public void SendScreenHit(string screenName) => Keep("screen " + screenName);

        static void Keep(string hit)
        {
            Hits.Add(hit);
            Debug.Log("Google Analytics: " + hit);
        }
    }
}
