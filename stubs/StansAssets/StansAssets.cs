// Stand-in for Stan's Assets' iOS native plug-in: its singleton pattern and the local
// notifications controller. A device service: a plain stand-in that logs what it is asked.
using UnityEngine;

namespace SA.Common.Pattern
{
    public abstract class Singleton<T> where T : class, new()
    {
        static T instance;
        static Singleton() => Engine.resetHooks.Add(() => instance = null);
        public static T Instance => instance ?? (instance = new T());
    }
}

public class ISN_LocalNotificationsController : SA.Common.Pattern.Singleton<ISN_LocalNotificationsController>
{
    public void ShowGmaeKitNotification(string title, string message) => Debug.Log("GameKit banner: " + title + " " + message);
    public void CancelLocalNotificationById(int id) => Debug.Log("iOS notification " + id + " cancelled");
    public void CancelAllLocalNotifications() => Debug.Log("iOS notifications cancelled");
}
