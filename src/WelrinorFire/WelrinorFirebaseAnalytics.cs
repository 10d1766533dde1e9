using System.Collections.Generic;
using UnityEngine;

namespace WelrinorFire
{
    /// <summary>
    /// The game's Firebase events: each one is logged and kept.
    /// </summary>
    public static class WelrinorFirebaseAnalytics
    {
        public static readonly List<string> Events = new List<string>();

        public static void SendButtonHit(string button, string screen)
        {
            Events.Add(button + "/" + screen);
            Debug.Log("Firebase button: " + button + " on " + screen);
        }
    }
}
