using UnityEngine;

namespace Welrinor
{
    /// <summary>
    /// The build's store: this build is for Google Play.
    /// </summary>
    public static class WelrinorLibSetting
    {
        public static bool AMAZON_BUILD = false;

        public static bool IsAmazon()
        {
            return AMAZON_BUILD;
        }

        /// <summary>An Amazon device running the build.</summary>
        public static bool IsAmazonRuntime()
        {
            return Application.platform == RuntimePlatform.Android && SystemInfo.deviceModel.StartsWith("Amazon");
        }
    }
}
