using UnityEngine;

namespace Welrinor
{
    /// <summary>
    /// The store prompts.
    /// </summary>
    public class BuyDialog : WelrinorSingleton<BuyDialog>
    {
        /// <summary>
        /// When the device is offline, asks the player to go online and returns true.
        /// </summary>
        public bool ShowEnableInternet()
        {
            if (WelrinorSingleton<WelrinorReachability>.Instance.IsReachable)
            {
                return false;
            }
            WelrinorSingletonSafe<WelrinorToast>.Instance.Show(TextStrings.Get(Google2u.Localization.rowIds.ID_NO_INTERNET), 3);
            return true;
        }
    }
}
