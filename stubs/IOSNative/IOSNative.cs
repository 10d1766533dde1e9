// Stand-in for the iOS native plug-in (IOSNativeUtility, IOSDialog, ISN_LocalNotificationsController):
// a device. A dialog is kept open until the player's answer is given with Answer; notification
// calls are logged.
using System;
using UnityEngine;

public static class IOSNativeUtility
{
    public static bool IsRunningTestFlightBeta => false;
}

public enum IOSDialogResult { FIRST_BUTTON }

public class IOSDialog
{
    /// <summary>Stand-in only: the dialog on screen, if any.</summary>
    public static IOSDialog Open { get; private set; }

    static IOSDialog() => Engine.resetHooks.Add(() => Open = null);

    public string Title { get; private set; }
    public string Message { get; private set; }

    public event Action<IOSDialogResult> OnComplete = delegate { };

    public static IOSDialog Create(string title, string message, string yes, string no)
    {
        Debug.Log("iOS dialog: " + title + " / " + message + " [" + yes + "] [" + no + "]");
        return Open = new IOSDialog { Title = title, Message = message };
    }

    /// <summary>Stand-in only: the player taps a button.</summary>
    public void Answer(IOSDialogResult result)
    {
        Open = null;
        OnComplete(result);
    }
}

public class ISN_LocalNotificationsController : SA.Common.Pattern.Singleton<ISN_LocalNotificationsController>
{
    public void ShowGmaeKitNotification(string title, string message) => Debug.Log("iOS banner: " + title + " / " + message);

    public void CancelLocalNotificationById(int id) => Debug.Log("iOS notification cancelled: " + id);

    public void CancelAllLocalNotifications() => Debug.Log("iOS notifications cancelled");
}
