/*
 * Wraps the analytics plugin's client so screen hits and event hits share one remembered screen
 * name; call SetScreen before sending events so they carry it.
 */
using System;
using System.Collections.Generic;
using SA.Analytics.Google;

namespace Welrinor
{
    /// <summary>
    /// Google Analytics: events go out tagged with the screen last set, unless a screen is given.
    /// </summary>
    public class WelrinorGoogleAnalytics : WelrinorSingleton<WelrinorGoogleAnalytics>
    {
        /// <summary>
        /// Null until SetScreen first runs, so earlier events fall back to whatever screenName they
        /// pass, possibly null.
        /// </summary>
        private string currentScreen;

        public static Client Client
        {
            get { return Manager.Client; }
        }

        public void SetScreen(string screen)
        {
            currentScreen = screen;
            Client.SendScreenHit(screen);
        }

        public void SendEventHit(string category, string action, string label, int value = -1, Action hitCallback = null,
            Dictionary<string, string> parameters = null, string screenName = null, bool nonInteraction = false)
        {
            Client.SendEventHit(category, action, label, value, hitCallback, parameters, screenName ?? currentScreen, nonInteraction);
        }
    }
}
