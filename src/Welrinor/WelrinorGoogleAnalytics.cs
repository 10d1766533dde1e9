using System;
using System.Collections.Generic;
using UnityEngine;

namespace Welrinor
{
    /// <summary>
    /// Google Analytics hits: screens and events, written to the log.
    /// </summary>
    public class WelrinorGoogleAnalytics : WelrinorSingleton<WelrinorGoogleAnalytics>
    {
        private string screen;

        public static WelrinorGoogleAnalytics Client
        {
            get { return Instance; }
        }

        public void SetScreen(string screenName)
        {
            screen = screenName;
        }

        public void SendEventHit(string category, string action, string label = null, long value = -1,
            Action hitCallback = null, Dictionary<string, string> parameters = null, string screenName = null, bool nonInteraction = false)
        {
            Debug.Log("GA event " + category + "/" + action + "/" + label + " " + value + " on " + (screenName ?? screen));
            if (hitCallback != null) hitCallback();
        }
    }
}
