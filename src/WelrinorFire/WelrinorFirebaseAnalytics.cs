using Firebase.Analytics;

namespace WelrinorFire
{
    /// <summary>
    /// Sends the game's events and user properties to Firebase Analytics once Firebase is up; before
    /// that, and where Firebase is off, nothing is sent.
    /// </summary>
    public static class WelrinorFirebaseAnalytics
    {
        public static void Log(string eventName)
        {
            if (WelrinorFire.IsEnabled())
                FirebaseAnalytics.LogEvent(eventName);
        }

        public static void SetUserProperty(string name, string value)
        {
            if (WelrinorFire.IsEnabled())
                FirebaseAnalytics.SetUserProperty(name, value);
        }

        public static void SendButtonHit(string button, string category)
        {
            if (WelrinorFire.IsEnabled())
                FirebaseAnalytics.LogEvent("button_hit", new Parameter("button", button), new Parameter("category", category));
        }

        public static void SendLevelStartHit(int level)
        {
            if (WelrinorFire.IsEnabled())
                FirebaseAnalytics.LogEvent(FirebaseAnalytics.EventLevelStart, new Parameter(FirebaseAnalytics.ParameterLevel, level));
        }

        /// <summary>
        /// A level's result: the balls it took, the score, "Win", "Lose" or "LevelUp", and the stars.
        /// </summary>
        public static void SendLevelMonitorHit(int level, int balls, int score, string result, int stars)
        {
            if (WelrinorFire.IsEnabled())
                FirebaseAnalytics.LogEvent(FirebaseAnalytics.EventLevelEnd, new Parameter(FirebaseAnalytics.ParameterLevel, level),
                    new Parameter("balls", balls), new Parameter(FirebaseAnalytics.ParameterScore, score),
                    new Parameter("result", result), new Parameter("stars", stars));
        }
    }
}
