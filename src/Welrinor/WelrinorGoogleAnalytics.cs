using System.Collections.Generic;
using UnityEngine;

namespace Welrinor
{
    /// <summary>
    /// The game's Google Analytics events: each hit is logged and kept.
    /// </summary>
    public class WelrinorGoogleAnalytics : WelrinorSingleton<WelrinorGoogleAnalytics>
    {
        public readonly List<string> Hits = new List<string>();

        public void SendEventHit(string category, string action, string label)
        {
            string hit = category + "/" + action + "/" + label;
            Hits.Add(hit);
            Debug.Log("GA event: " + hit);
        }
    }
}
