// Stand-in for Stan's Assets plug-ins (SA.Common.Pattern, iOS Native's local notifications,
// Ultimate Mobile's game services): device services that can't be had. Calls are logged; no
// achievement has progress.
using UnityEngine;

namespace SA.Common.Pattern
{
    public abstract class Singleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        static T instance;

        public static T Instance
        {
            get
            {
                if (instance == null) instance = new GameObject(typeof(T).Name).AddComponent<T>();
                return instance;
            }
        }
    }
}

public class ISN_LocalNotificationsController : SA.Common.Pattern.Singleton<ISN_LocalNotificationsController>
{
    public void ShowGmaeKitNotification(string title, string message) => Debug.Log("iOS notification: " + title + ": " + message);
    public void CancelLocalNotificationById(int id) => Debug.Log("iOS notification cancelled: " + id);
    public void CancelAllLocalNotifications() => Debug.Log("iOS notifications cancelled");
}
