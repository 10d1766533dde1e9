using UnityEngine;

namespace Welrinor
{
    /// <summary>
    /// What the device and the store build are.
    /// </summary>
    public static class WelrinorLibSetting
    {
        /// <summary>
        /// True on an Amazon device, where Firebase is not served.
        /// </summary>
        public static bool IsAmazonRuntime()
        {
            return SystemInfo.deviceModel.StartsWith("Amazon");
        }
    }
}
