using UnityEngine;

namespace Welrinor
{
    /// <summary>
    /// What the device keeps of the player's history: the levels played, the money spent in the app,
    /// and whether a resume continues the session (back within 5 minutes) or starts a new one.
    /// </summary>
    public class LocalAnalytics : WelrinorSingleton<LocalAnalytics>
    {
        private const string PP_LEVEL_PLAYS = "LocalAnalytics.LevelPlays";
        private const string PP_DOLLARS_SPENT = "LocalAnalytics.DollarsInAppPurchase";
        private const float SESSION_TIMEOUT_SECONDS = 5 * 60;

        private float pausedAt = float.NegativeInfinity;

        /// <summary>
        /// Asked when the app resumes: true when the pause was short enough to count as the same
        /// session.
        /// </summary>
        public bool IsContinuedSession
        {
            get { return Time.realtimeSinceStartup - pausedAt < SESSION_TIMEOUT_SECONDS; }
        }

        public long GetDollarsInAppPurchase()
        {
            return PlayerPrefs.GetInt(PP_DOLLARS_SPENT, 0);
        }

        public void ReportLevelPlay(int level)
        {
            PlayerPrefs.SetInt(PP_LEVEL_PLAYS, PlayerPrefs.GetInt(PP_LEVEL_PLAYS, 0) + 1);
        }

        protected override void Save()
        {
            pausedAt = Time.realtimeSinceStartup;
            base.Save();
        }
    }
}
