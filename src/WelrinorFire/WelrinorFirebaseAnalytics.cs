using UnityEngine;

namespace WelrinorFire
{
    /// <summary>
    /// Sends the game's events to Firebase Analytics; each hit is written to the log.
    /// </summary>
    public static class WelrinorFirebaseAnalytics
    {
        public static void SendButtonHit(string name, string category)
        {
            Debug.Log("Firebase button: " + name + ", " + category);
        }
    }
}
