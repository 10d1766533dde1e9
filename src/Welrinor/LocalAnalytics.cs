using CodeStage.AntiCheat.ObscuredTypes;

namespace Welrinor
{
    /// <summary>
    /// Play and spend records kept on the device.
    /// </summary>
    public class LocalAnalytics : WelrinorSingleton<LocalAnalytics>
    {
        private const string DOLLARS_KEY = "LocalAnalytics.DollarsInAppPurchase";
        private const string PLAYS_KEY = "LocalAnalytics.LevelPlays.";

        public long GetDollarsInAppPurchase()
        {
            return ObscuredPrefs.GetLong(DOLLARS_KEY, 0);
        }

        public void ReportLevelPlay(int level)
        {
            ObscuredPrefs.SetInt(PLAYS_KEY + level, ObscuredPrefs.GetInt(PLAYS_KEY + level, 0) + 1);
        }
    }
}
