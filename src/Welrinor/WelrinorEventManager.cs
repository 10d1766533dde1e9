using System;
using UnityEngine;

namespace Welrinor
{
    /// <summary>
    /// Named timers kept in the prefs: an event is ready once the time registered for it has passed.
    /// </summary>
    public class WelrinorEventManager : WelrinorSingleton<WelrinorEventManager>
    {
        private const string PP_PREFIX = "WelrinorEventManager.";

        /// <summary>
        /// An event never registered is ready when readyIfNew is set.
        /// </summary>
        public bool IsReady(string key, bool readyIfNew = true)
        {
            string due = PlayerPrefs.GetString(PP_PREFIX + key, string.Empty);
            if (string.IsNullOrEmpty(due))
                return readyIfNew;
            return DateTime.UtcNow.Ticks >= long.Parse(due);
        }

        public void ResetRegisterEventHours(string key, float hours)
        {
            PlayerPrefs.SetString(PP_PREFIX + key, DateTime.UtcNow.AddHours(hours).Ticks.ToString());
        }
    }
}
