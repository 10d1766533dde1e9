using UnityEngine;
using Firebase;
using Welrinor;

namespace WelrinorFire
{
    public static class WelrinorFire
    {
        public static bool IsEnabled()
        {
            //  Firebase not support for Amazon Device, but Device is for test only so need to check first.
            if (WelrinorLibSetting.IsAmazonRuntime())
                return false;

            // Both flags are set by the initializer: availability after the dependency check,
            // initialization once the components are loaded.
            return IsAvailable && isInitialized;
        }

        public static bool IsAvailable;
        public static FirebaseApp app = null;
        public static bool isInitialized = false;
    }
}
