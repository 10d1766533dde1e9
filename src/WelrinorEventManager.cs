using System;
using System.Globalization;
using UnityEngine;
using Welrinor;

/// <summary>
/// Timed events by key: each one ends at a saved time.
/// </summary>
public class WelrinorEventManager : WelrinorSingleton<WelrinorEventManager>
{
    private const string KEY_PREFIX = "WelrinorEvent.";

    /// <summary>
    /// Restarts the event so that it ends at the given time; an end further than the event's
    /// length away is brought in to that length.
    /// </summary>
    public void ResetEventTo(string key, int seconds, DateTime end)
    {
        DateTime latest = UnbiasedTime.Instance.UtcNow().AddSeconds(seconds);
        DateTime at = end < latest ? end : latest;
        PlayerPrefs.SetString(KEY_PREFIX + key, at.ToString("o", CultureInfo.InvariantCulture));
    }

    /// <summary>
    /// The time left until the event ends; zero once it has ended or when it was never set.
    /// </summary>
    public TimeSpan GetTimeRemaining(string key)
    {
        string end = PlayerPrefs.GetString(KEY_PREFIX + key, null);
        if (string.IsNullOrEmpty(end))
        {
            return TimeSpan.Zero;
        }
        TimeSpan left = DateTime.Parse(end, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind) - UnbiasedTime.Instance.UtcNow();
        return left > TimeSpan.Zero ? left : TimeSpan.Zero;
    }
}
