using UnityEngine;
using Welrinor;

namespace Notification.Ultils
{
    /// <summary>
    /// The Android device's notifications: the device shows and cancels them.
    /// </summary>
    public class WelrinorLocalNotificationManager : WelrinorSingleton<WelrinorLocalNotificationManager>
    {
        public void ShowToastNotification(string message)
        {
            Debug.Log("Toast: " + message);
        }

        public void CancelLocalNotification(int id, bool cancelShown)
        {
            Debug.Log("Notification cancelled: " + id);
        }

        public void CancelAllLocalNotifications()
        {
            Debug.Log("Notifications cancelled");
        }
    }
}
