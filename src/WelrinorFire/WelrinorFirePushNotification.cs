/*
 * Initialize hooks OnMessageReceived to FirebaseMessaging; each message that then arrives is
 * logged with whether the player opened it and passed to the NotificationClickHandler singleton.
 */
using Firebase.Messaging;
using Welrinor;
using Welrinor.Notification;

namespace WelrinorFire
{
    /// <summary>
    /// Firebase push messages: each one that arrives is handed to the NotificationClickHandler.
    /// </summary>
    public class WelrinorFirePushNotification : WelrinorSingleton<WelrinorFirePushNotification>
    {
        public void Initialize()
        {
            // Removing the handler before adding it keeps a single subscription when Initialize
            // runs more than once.
            FirebaseMessaging.MessageReceived -= OnMessageReceived;
            FirebaseMessaging.MessageReceived += OnMessageReceived;
        }

        void OnMessageReceived(object sender, MessageReceivedEventArgs args)
        {
            WelrinorLog.Info("Firebase push message received, opened: " + args.Message.NotificationOpened);
            NotificationClickHandler.Instance.SaveFireNotificationMessage(args.Message);
        }
    }
}
