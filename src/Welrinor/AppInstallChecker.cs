/*
 * Picks the least-shown promo image URL by keeping a view count per URL in ObscuredPrefs, which
 * Viewed raises by one.
 */
using CodeStage.AntiCheat.ObscuredTypes;

namespace Welrinor
{
    /// <summary>
    /// Counts how often each promo image was shown, so the least seen comes next.
    /// </summary>
    public class AppInstallChecker : WelrinorSingleton<AppInstallChecker>
    {
        private const string VIEWS_KEY = "AppInstallChecker.Views.";

        public string GetLowestViewed(string[] urls)
        {
            string lowest = null;
            if (urls == null) return lowest;
            foreach (string url in urls)
            {
                // Ties keep the earlier URL: counts a=2, b=0, c=0 give b. Null or empty input
                // returns null.
                if (lowest == null || Views(url) < Views(lowest))
                {
                    lowest = url;
                }
            }
            return lowest;
        }

        public void Viewed(string url)
        {
            ObscuredPrefs.SetInt(VIEWS_KEY + url, Views(url) + 1);
        }

        private int Views(string url)
        {
            return ObscuredPrefs.GetInt(VIEWS_KEY + url, 0);
        }
    }
}
