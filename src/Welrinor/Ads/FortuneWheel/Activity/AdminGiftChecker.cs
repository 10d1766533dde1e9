namespace Welrinor.Ads.FortuneWheel.Activity
{
    /// <summary>
    /// Gifts that the game's admins send by push message.
    /// </summary>
    public class AdminGiftChecker : WelrinorSingleton<AdminGiftChecker>
    {
        public void ReceivedPushAdminGift(string gift)
        {
            WelrinorLog.Info("Admin gift received: " + gift);
        }
    }
}
