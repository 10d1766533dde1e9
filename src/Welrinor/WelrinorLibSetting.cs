namespace Welrinor
{
    /// <summary>
    /// Settings of the build and the device it runs on.
    /// </summary>
    public static class WelrinorLibSetting
    {
        /// <summary>
        /// True on an Amazon device; this build runs on none.
        /// </summary>
        public static bool IsAmazonRuntime()
        {
            return false;
        }
    }
}
