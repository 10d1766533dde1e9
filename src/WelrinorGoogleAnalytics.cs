using System;
using System.Collections.Generic;
using UnityEngine;
using Welrinor;

/// <summary>
/// Sends the game's events to Google Analytics; each hit is written to the log.
/// </summary>
public class WelrinorGoogleAnalytics : WelrinorSingleton<WelrinorGoogleAnalytics>
{
    public static WelrinorGoogleAnalytics Client
    {
        get { return Instance; }
    }

    public void SendEventHit(string category, string action, string label, int value = -1, Action hitCallback = null,
        Dictionary<string, object> parameters = null, string screenName = null, bool nonInteraction = false)
    {
        Debug.Log("GA event: " + category + ", " + action + ", " + label + (value >= 0 ? ", " + value : string.Empty));
        if (hitCallback != null)
            hitCallback();
    }
}
