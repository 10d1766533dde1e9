using UnityEngine;

namespace WelrinorFire
{
    /// <summary>
    /// Firebase Analytics events of the game, written to the log.
    /// </summary>
    public static class WelrinorFirebaseAnalytics
    {
        public static void SendButtonHit(string name, string category)
        {
            Debug.Log("Firebase button " + category + "/" + name);
        }

        public static void SendLevelStartHit(int level)
        {
            Debug.Log("Firebase level_start " + level);
        }

        public static void SendLevelMonitorHit(int level, int balls, int score, string result, int stars)
        {
            Debug.Log("Firebase level_end " + level + " " + result + " balls " + balls + " score " + score + " stars " + stars);
        }
    }
}
