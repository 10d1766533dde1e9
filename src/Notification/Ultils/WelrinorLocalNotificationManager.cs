/*
 * Tracks Android notifications scheduled through the plug-in by id, with their title, message and
 * fire time, so they can be cancelled one by one or all together; it also shows Android toasts
 * through the Java bridge.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Welrinor;
using Welrinor.Notification;

namespace Notification.Ultils
{
    /// <summary>
    /// Android notifications: keeps what is scheduled, by id, with its fire time; cancels and clears
    /// them through the notification plug-in, and shows toasts.
    /// </summary>
    public class WelrinorLocalNotificationManager : WelrinorSingleton<WelrinorLocalNotificationManager>
    {
        public class Scheduled
        {
            public DateTime fireTime;
            public string title;
            public string message;
        }

        public readonly Dictionary<int, Scheduled> scheduled = new Dictionary<int, Scheduled>();
        /// <summary>
        /// Ids start at 1 and grow by one per schedule call, so no two scheduled in this instance
        /// share one.
        /// </summary>
        private int nextId = 1;

        public int ScheduleLocalNotification(int delaySeconds, string title, string message)
        {
            int id = nextId++;
            // The fire time is the unbiased UTC now plus the delay, e.g. a 60 s delay fires a
            // minute later.
            scheduled[id] = new Scheduled { fireTime = UnbiasedTime.Instance.UtcNow().AddSeconds(delaySeconds), title = title, message = message };
            Debug.Log("Notification " + id + " in " + delaySeconds + " s: " + title);
            WelrinorLocalNotification.ScheduleLocalNotification(new WelrinorAndroidNotificationBuilder { Id = id, TimeInSeconds = delaySeconds, Title = title, Message = message });
            return id;
        }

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
            // An unknown id removes nothing here but is still passed to the plug-in to cancel.
            scheduled.Remove(id);
            WelrinorLocalNotification.CancelNotification(id);
            if (clearShowing)
                WelrinorLocalNotification.ClearNotifications();
        }

        public void CancelAllLocalNotifications()
        {
            // The plug-in cancels each id before the dictionary is cleared; clearing inside the
            // loop would break its enumeration.
            foreach (int id in scheduled.Keys)
                WelrinorLocalNotification.CancelNotification(id);
            scheduled.Clear();
            WelrinorLocalNotification.ClearNotifications();
        }
    }
}
