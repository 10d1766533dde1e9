using UnityEngine;
using Welrinor;
using Welrinor.Notification;

namespace Notification.Ultils
{
    /// <summary>
    /// Android notifications: cancels and clears them through the notification plug-in, and shows
    /// toasts.
    /// </summary>
    public class WelrinorLocalNotificationManager : WelrinorSingleton<WelrinorLocalNotificationManager>
    {
        public void ShowToastNotification(string message)
        {
            var activity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
            new AndroidJavaClass("android.widget.Toast").CallStatic<AndroidJavaObject>("makeText", activity, message, 0).Call("show");
        }

        /// <summary>
        /// Cancels the pending notification; clearShowing also takes those shown off the status bar.
        /// </summary>
        public void CancelLocalNotification(int id, bool clearShowing)
        {
            WelrinorLocalNotification.CancelNotification(id);
            if (clearShowing)
                WelrinorLocalNotification.ClearNotifications();
        }

        public void CancelAllLocalNotifications()
        {
            WelrinorLocalNotification.ClearNotifications();
        }
    }
}
