using Notification.Ultils;

namespace Welrinor.Notification
{
    /// <summary>
    /// The game's reminders.
    /// </summary>
    public class LocalNotifications : WelrinorSingleton<LocalNotifications>
    {
        /// <summary>
        /// Reminds the player when the free bonus-mode ticket is ready.
        /// </summary>
        public int ScheduleNeverlandTicket(int delaySeconds)
        {
            return WelrinorSingleton<WelrinorLocalNotificationManager>.Instance.ScheduleLocalNotification(delaySeconds,
                TextStrings.Get(Google2u.Localization.rowIds.ID_NEVERLAND_TICKET_READY_TITLE),
                TextStrings.Get(Google2u.Localization.rowIds.ID_NEVERLAND_TICKET_MSG));
        }
    }
}
