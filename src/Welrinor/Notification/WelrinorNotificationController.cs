/*
 * Routes notification requests to the platform's own manager: WelrinorLocalNotificationManager on
 * Android and ISN_LocalNotificationsController on iPhone. Each method switches on
 * Application.platform and does nothing on any other platform, such as the editor or a desktop
 * build.
 */
using Welrinor;
using Welrinor.Ads;
using Notification.Ultils;
using UnityEngine;

namespace Welrinor.Notification
{
    public class WelrinorNotificationController : WelrinorSingleton<WelrinorNotificationController>
    {
        /// <summary>
        /// The title is used only on iPhone, and on Android only the message is shown, as a toast.
        /// </summary>
        public void ShowNotificationPoup(string title, string message)
        {
            switch (Application.platform)
            {
                case RuntimePlatform.Android:
                    WelrinorSingleton<WelrinorLocalNotificationManager>.Instance.ShowToastNotification(message);
                    break;

                case RuntimePlatform.IPhonePlayer:
                    SA.Common.Pattern.Singleton<ISN_LocalNotificationsController>.Instance.ShowGmaeKitNotification(title, message);
                    break;
            }
        }

        /// <summary>
        /// The id goes unchanged to whichever platform manager matches, and on Android it goes with
        /// an extra true argument.
        /// </summary>
        public void CancelLocalNotification(int id)
        {
            switch (Application.platform)
            {
                case RuntimePlatform.Android:
                    WelrinorSingleton<WelrinorLocalNotificationManager>.Instance.CancelLocalNotification(id, true);
                    break;

                case RuntimePlatform.IPhonePlayer:
                    SA.Common.Pattern.Singleton<ISN_LocalNotificationsController>.Instance.CancelLocalNotificationById(id);
                    break;
            }
        }

        /// <summary>
        /// Clears every scheduled local notification through the current platform's manager, and
        /// leaves other platforms as they are.
        /// </summary>
        public void CancelAllLocalNotifications()
        {
            switch (Application.platform)
            {
                case RuntimePlatform.Android:
                    WelrinorSingleton<WelrinorLocalNotificationManager>.Instance.CancelAllLocalNotifications();
                    break;

                case RuntimePlatform.IPhonePlayer:
                    SA.Common.Pattern.Singleton<ISN_LocalNotificationsController>.Instance.CancelAllLocalNotifications();
                    break;
            }
        }
    }
}
