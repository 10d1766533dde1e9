// Stand-in for Stan's Assets plug-ins (SA.Common.Pattern, iOS Native's local notifications,
// Ultimate Mobile's game services): device and sign-in services that can't be had. Calls are logged;
// the player is signed out unless a test's own call connects.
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

/// <summary>Ultimate Mobile's game services: signed out until a test's own call connects; an
/// unlocked achievement has progress 100.</summary>
public class UM_GameServiceManager : SA.Common.Pattern.Singleton<UM_GameServiceManager>
{
    readonly System.Collections.Generic.HashSet<string> unlocked = new System.Collections.Generic.HashSet<string>();
    public bool IsConnected { get; private set; }
    public void Connect() => IsConnected = true;
    public float GetAchievementProgress(string id) => unlocked.Contains(id) ? 100f : 0f;
    public void UnlockAchievement(string id) { unlocked.Add(id); Debug.Log("Achievement unlocked: " + id); }
}

public class ISN_LocalNotificationsController : SA.Common.Pattern.Singleton<ISN_LocalNotificationsController>
{
    public void ShowGmaeKitNotification(string title, string message) => Debug.Log("iOS notification: " + title + ": " + message);
    public void CancelLocalNotificationById(int id) => Debug.Log("iOS notification cancelled: " + id);
    public void CancelAllLocalNotifications() => Debug.Log("iOS notifications cancelled");
}
