using System;
using System.Collections.Generic;
using UnityEngine;

namespace Welrinor.Notification
{
    /// <summary>
    /// The device's local notifications on Android: what is scheduled, by id, with its fire time.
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
        private int nextId = 1;

        public int ScheduleLocalNotification(int delaySeconds, string title, string message)
        {
            int id = nextId++;
            scheduled[id] = new Scheduled { fireTime = UnbiasedTime.Instance.UtcNow().AddSeconds(delaySeconds), title = title, message = message };
            Debug.Log("Notification " + id + " in " + delaySeconds + " s: " + title);
            return id;
        }

        public void CancelLocalNotification(int id, bool clearShown)
        {
            scheduled.Remove(id);
        }

        public void CancelAllLocalNotifications()
        {
            scheduled.Clear();
        }

        public void ShowToastNotification(string message)
        {
            Debug.Log("Toast: " + message);
        }
    }
}
