using UnityEngine;

namespace Welrinor
{
    public static class WelrinorLibSetting
    {
        /// <summary>
        /// True on an Amazon device, which has no Google services.
        /// </summary>
        public static bool IsAmazonRuntime()
        {
            return Application.platform == RuntimePlatform.Android && SystemInfo.deviceModel.StartsWith("Amazon");
        }
    }
}
